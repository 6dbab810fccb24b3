using UnityEngine;

/// <summary>
/// MGSprite: a sprite drawn with the "Mobile/MGSprite" shader (see utlUIReplaceMGSprite), whose
/// image is split into 16 parts that are shown or hidden one by one.
/// </summary>
public class utlUIMGSprite : UISprite
{
	// パーツ16分割の表示フラグ（0 = 非表示、それ以外 = 表示）。置き換え前は全て表示。
	private int[] _parts_flg = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

	/// <summary>
	/// パーツの表示フラグを設定する
	/// </summary>
	/// <param name="index">パーツ番号 0-15（範囲外は無視）</param>
	/// <param name="flag">0 = 非表示、それ以外 = 表示</param>
	public void setActive(int index, int flag)
	{
		if (index < 0 || index >= _parts_flg.Length)
		{
			return;
		}
		if (_parts_flg[index] != flag)
		{
			_parts_flg[index] = flag;
			MarkAsChanged();
		}
	}
}
