/*
 * Swaps an image on a scene object. At parse end, onParseEnd splits obj.source: a single name is
 * queued as its own asset-bundle file, while "bundle/texture" records the bundle name and the
 * texture name. After the scene loads, onPostLoadScene finds the target and takes the texture from
 * the bundle or file. It then hands the texture and the part flags to utlUIReplaceMGSprite.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class JSONmg_img : JSONbase
{
	public JSONobj			obj;					//イベント分岐後の差し替え対象
	public int[]			parts_flg_list;			//表示フラグ格納→広告命名規約変更
	public string			_src;		//貼り付けるソース画像
	public string			_asset;		//貼り付けるソース画像アセット名
	public Texture2D		_tex;		//貼り付けるソース画像

    //JSONパース後の処理
    public override void onPostLoadScene()
	{
		if(obj != null)
    	{
			//◆貼り付ける対象オブジェクトを探す
			GameObject targetObject = null;
			// With no source, only the object's own action is used; otherwise sprites are searched
			// first.
			if(string.IsNullOrEmpty(_src))
			{
				targetObject = obj.onApplyAction();
			}
			else
			{
				//ロードしてきたシーンからオブジェクトを探す//
				targetObject = obj.applyActionByList(SceneRootInfo.findInSpriteAll);
				if(targetObject == null)
				{
					targetObject = obj.onApplyAction();
				}
			}
			
			if(targetObject != null)
			{
				FileManager manager = FileManager._instance;
				GeneralResourceFile file = null;
				
				//◆テクスチャが読み込まれていない場合は再取得
				if(string.IsNullOrEmpty(_asset) == false)
				{
					file = manager.getResource(_asset);
					if(file != null && file.assetBundle != null)
					{
						_tex = file.assetBundle.Load(_src) as Texture2D;
					}
					else
					{
						//結構何回も通る
						return;
					}
				}
				else if(string.IsNullOrEmpty(_src) == false)
				{
					file = manager.getResource(_src);
					if(file != null && file.texture != null)
					{
						_tex = file.texture;
					}
				}

				//◆画像を差し替える
				replaceTexture(targetObject);
				
			}
		}
    }
	
	//JSONパース終了時の処理
	public override void onParseEnd()
	{
		FileManager fileManager = FileManager._instance;
		
		if(obj != null && obj.source != null)
		{
			//◆ファイルパス接続詞の"/"で文字列分割//
			string[] divReq = obj.source.Split( new char[]{'/'} );
			// "a.png" becomes "a" plus the bundle extension and is queued with version
			// int.MaxValue. "pack/tex" sets _asset to "pack" and _src to "tex"; segments after the
			// second are ignored.
			if(divReq.Length == 1)
			{
				//◆貼り付けるソース画像名//
				_src = divReq[0];		//アセットバンドル名
				if(_src.Length > 0)
				{
					_src = Path.GetFileNameWithoutExtension(_src) + GeneralFileExtInfo._gAssetBundleExtention;
					fileManager.addLoadRequestGET(_src, false, int.MaxValue);				//遅延ロード対象に加える
				}
			}
			else
			{
				_asset = divReq[0];		//アセットバンドル名
				//◆貼り付けるソース画像名//
				_src = divReq[1];		//テクスチャ名
			}
		}
	}
	
	//テレメッセージ画像を差し替える
	private void replaceTexture(GameObject targetObject)
	{
		//◆テレメッセージ（窓）の位置変更
		obj.setPosition(targetObject);
		
		//◆テレメッセージ（窓）のテクスチャを貼り替え
		UISprite spr = null;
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
			// Nothing is replaced when the target has no sprite.
			utlUIReplaceMGSprite.replace(spr, _tex, parts_flg_list);
		}
	}
}
