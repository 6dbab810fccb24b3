/*
 * Fetches a texture for an image entry and pastes it onto an object in the loaded scene. When
 * parsing ends, onParseEnd turns obj.source into an asset-bundle file name in _src and tries to
 * fetch its texture. After the scene loads, onPostLoadScene finds the target object through obj
 * and fetches the texture again if it is still missing. It fills in a zero size from the target's
 * scale, then replaceTexture moves the target and swaps its sprite texture or attaches a
 * DummyUIImg. The static checkLoadError tests a file name against the two patterns and is also
 * used by JSONload.
 */
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;  //正規表現用

[System.Serializable]
public class JSONimg : JSON_link_base
{
	public JSONobj	obj;		//貼り付ける対象オブジェクト画像
	public int		width;		//貼り付ける対象オブジェクト画像の横幅
	public int		height;		//貼り付ける対象オブジェクト画像の縦幅

	private string	_src;		//貼り付けるソース画像
	public Texture2D		_tex;		//貼り付けるソース画像

	public JSONimg()
	{
	}	

	//とりあえず戦闘テロップ画像のみ対応
	static Regex topPattern = new Regex(@"^img_");

	//エリア東京カード画像対応
	static Regex defPattern = new Regex(@"\w+[\/\\]img_\w+\.");

	/*継承関数内容*/
    //リソース読み込み直後の処理を行う関数
    public override void onPostLoadScene()
	{
		if(obj == null)
		{
			return;
		}

		//◆貼り付ける対象となるテレメッセージ（窓）を取得
		GameObject targetObject = null;
		if(string.IsNullOrEmpty(_src) == true)
		{
			// Actions 2 to 4 are IN_ANIME, OUT_ANIME and ACTIVE in JSONobj.ACTION; only for these
			// is the animation list searched before the plain name lookup.
			if(obj.action >= 2 && obj.action <= 4)
			{
				targetObject = obj.applyActionByList(SceneRootInfo.findInAnimationAll);
			}
			if(targetObject == null)
			{
				targetObject = obj.onApplyAction();
			}
		}
		else
		{
			// With a source image set, the target is looked up among sprites first and then by the
			// object's own action.
			targetObject = obj.applyActionByList(SceneRootInfo.findInSpriteAll);
			if(targetObject == null)
			{
				targetObject = obj.onApplyAction();
			}
		}
		
		if(targetObject != null)
		{
			//◆テクスチャが読み込まれていない場合は再取得
			if(_tex == null)
			{
				GeneralResourceFile file = null;
				// _src is only set by onParseEnd, so with no source the texture is never fetched
				// again here.
				if(string.IsNullOrEmpty(_src) == false)
				{
					file = FileManager._instance.getResource(_src);
					if(file != null && file.texture != null)
					{
						_tex = file.texture;
					}
				}
			}
			
			// If either size is zero and a texture exists, both come from the target's scale,
			// truncated: a scale of (120.7, 40.2) gives 120 by 40.
			if(width == 0 || height == 0)
			{
				if ( _tex != null )
				{
					width = ((int)(targetObject.transform.localScale.x));
					height = ((int)(targetObject.transform.localScale.y));
				}
			}
			//◆テレメッセージ（窓）のテクスチャを貼り替え
			replaceTexture(targetObject);
		}
    }
	/*継承関数内容*/

	/*継承関数内容*/
    //JSONパース終了時の処理
    public override void onParseEnd()
	{
		if(obj != null && obj.source != null)
		{
			_src = obj.source;		//画像名
			if(_src.Length > 0)
			{
				// Directory and extension are dropped: "ui/img_a.png" becomes "img_a" followed by
				// the bundle extension.
				_src = Path.GetFileNameWithoutExtension(_src) + GeneralFileExtInfo._gAssetBundleExtention;
				GeneralResourceFile file = FileManager._instance.getResource(_src);
				if(file != null && file.texture != null)
				{
					_tex = file.texture;
				}
			}
		}
	}
	/*継承関数内容*/

	public static bool checkLoadError( string fileName )
	{
		return defPattern.IsMatch( fileName ) || topPattern.IsMatch( fileName );
	}

	//テレメッセージ画像を差し替える
	private void replaceTexture(GameObject targetObject)
	{
		//◆テレメッセージ（窓）の位置変更
		obj.setPosition(targetObject);
		
		//◆テレメッセージ（窓）のテクスチャを貼り替え
		if(obj.source != null && obj.source.Length > 0)
		{
			UISprite spr = null;
			// A utlUIMGSprite is taken first; it is held as a UISprite.
			if(targetObject.GetComponent<utlUIMGSprite>())
			{
				spr = targetObject.GetComponent<utlUIMGSprite>();
			}
			else
			{
				spr = targetObject.GetComponent<UISprite>();
			}
			
			if(spr != null)
			{
				// The sized replace runs when either dimension is non-zero.
				if(width != 0 || height != 0)
				{
					utlUIReplaceSprite.replace(spr, _tex, width, height);
				}
				else
				{
					utlUIReplaceSprite.replace(spr, _tex);
				}
			}
			else
			{
				//DummyUIImgを追加
				DummyUIImg dummyUIImg = targetObject.GetComponent<DummyUIImg>();
				// An existing DummyUIImg is reused, so repeated loads do not stack components.
				if(dummyUIImg == null)
				{
					dummyUIImg = targetObject.AddComponent<DummyUIImg>();
				}
				dummyUIImg._obj = obj;
			}
		}

		// Links are assigned whether or not a source image was given.
		asignLink( targetObject );
	}
}
