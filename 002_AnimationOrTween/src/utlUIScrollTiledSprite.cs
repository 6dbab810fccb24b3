using UnityEngine;

/// <summary>
/// スクロールするタイルスプライト（背景用）: a UITiledSprite whose pattern keeps moving by
/// scrollSpeed. GeneralBgCamera fades its colour.
/// </summary>
public class utlUIScrollTiledSprite : UITiledSprite
{
	// 1秒あたりのスクロール量（タイル1枚 = 1）
	public Vector2 scrollSpeed = Vector2.zero;

	// 今のずれ（0-1、タイル1枚で一周）
	private Vector2 _scrollOffset = Vector2.zero;

	void Update()
	{
		if (scrollSpeed == Vector2.zero)
		{
			return;
		}
		_scrollOffset += scrollSpeed * Time.deltaTime;
		_scrollOffset.x -= Mathf.Floor(_scrollOffset.x);
		_scrollOffset.y -= Mathf.Floor(_scrollOffset.y);
		MarkAsChanged();
	}
}
