using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UISprite用の置き換え処理
/// 独自画像1枚だけのアトラスを対象に持たせる。（MGSprite用は utlUIReplaceMGSprite）
/// </summary>
public class utlUIReplaceSprite : MonoBehaviour {

	/// <summary>
	/// 横幅
	/// </summary>
	private float _width = 0;

	/// <summary>
	/// 縦幅
	/// </summary>
	private float _height = 0;

	/// <summary>
	/// 置き換える対象
	/// </summary>
	private UISprite _target = null;

	/// <summary>
	/// 対象オブジェクト
	/// </summary>
	private GameObject _targetObject = null;

	/// <summary>
	/// 独自画像
	/// </summary>
	private Texture2D _texture = null;

	/// <summary>
	/// 指定したUISpriteの画像を置き換える（大きさは今のまま）
	/// </summary>
	/// <param name="sprite">対象</param>
	/// <param name="tex">独自画像</param>
	public static void replace(UISprite sprite, Texture2D tex) {
		// The sprite's current local scale is used as its width and height.
		replace(sprite, tex, (int)sprite.gameObject.transform.localScale.x, (int)sprite.gameObject.transform.localScale.y);
	}

	/// <summary>
	/// 指定したUISpriteの画像を置き換える
	/// </summary>
	/// <param name="sprite">対象</param>
	/// <param name="tex">独自画像</param>
	/// <param name="width">横幅</param>
	/// <param name="height">縦幅</param>
	public static void replace(UISprite sprite, Texture2D tex, int width, int height) {
		if (sprite == null) {
			return;
		}

		GameObject obj = new GameObject("replacer");
		utlUIReplaceSprite replacer = obj.AddComponent<utlUIReplaceSprite>();
		replacer.setup(sprite, tex, width, height);

		utlUIReplaceManager.setReplacer(sprite.gameObject, replacer);
	}

	/// <summary>
	/// アトラスの初期化（独自画像1枚、スプライト名は画像名）
	/// </summary>
	/// <param name="atlas"></param>
	/// <param name="texture"></param>
	private static void initAtlas(ref UIAtlas atlas, Texture2D texture) {
		List<UIAtlas.Sprite> list = new List<UIAtlas.Sprite>();
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = (texture != null) ? texture.name : "";
		list.Add(sprite);

		// A fresh material per call, as in utlUIReplaceMGSprite, so atlases never share one.
		Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
		mat.mainTexture = texture;

		atlas.replacement = null;
		atlas.spriteMaterial = mat;
		// The one sprite covers the whole texture (0-1 texture coordinates).
		atlas.coordinates = UIAtlas.Coordinates.TexCoords;
		atlas.spriteList = list;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void setup(UISprite target, Texture2D texture, int width, int height) {
		_target = target;
		_targetObject = target.gameObject;
		_texture = texture;
		_width = width;
		_height = height;
	}

	void LateUpdate() {
		// The target may have been destroyed (e.g. swapped for an utlUIMGSprite) before this frame
		// ended; then nothing is replaced.
		if (_target != null) {
			// The atlas lives on the target object, so a shared scene atlas is never changed.
			UIAtlas atlas = _targetObject.GetComponent<UIAtlas>();

			if (atlas == null) {
				atlas = _targetObject.AddComponent<UIAtlas>();
			}

			initAtlas(ref atlas, _texture);

			_target.atlas = atlas;
			_target.spriteName = atlas.spriteList[0].name;
			_target.transform.localScale = new Vector3(_width, _height, _target.transform.localScale.z);
		}

		// The helper object exists only for this one LateUpdate.
		GameObject.Destroy(this.gameObject);
	}
}
