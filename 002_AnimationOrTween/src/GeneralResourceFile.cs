/*
 * Loads one asset bundle from one of three sources: raw bytes, a locally cached copy whose version
 * matches, or a download with a version query appended. It then exposes the bundle and its main
 * texture. setup starts the work, and callers poll isDone until it reports true. Each poll
 * advances a small state machine: it retries a failed download once, may write the downloaded
 * bytes to local storage, and turns bytes into an AssetBundleCreateRequest. The shared cache list
 * records which versions are stored locally, and kill releases the bundle afterwards.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;

public class GeneralResourceFile
{

	// リトライ上限
	private static readonly byte _gRetryMax = 2;
	public static readonly bool _enableCache = true;



	/**
	 *	公開メソッド以下
	 */
	
	public void kill()
	{
		// Only a load that succeeded is released; Unload(false) frees the bundle but leaves assets
		// already taken from it, such as the texture, loaded.
		if( isDone==true && string.IsNullOrEmpty(error)==true )
		{
			if( _www!=null )
			{
				if( _www.assetBundle != null )
				{
					_www.assetBundle.Unload(false);
				}
				_www.Dispose();
				_www=null;
			}
			if( _assetBundle!=null)
			{
				_assetBundle.Unload(false);
			}
		}
	}
	public bool isSame( GeneralResourceFile resource )
	{
		return ( resource!=null && name.CompareTo(resource.name)==0 );
	}
	public bool checkFineVersion(int version)
	{
		return (version==_version);
	}
	public int _readVersion{
		get{
			return _version;
		}
	}
	// コンストラクタ系
	public GeneralResourceFile( string name , byte[] source , bool isResident )
	{
		// Builds the request straight from the given bytes and does not run setup, so this
		// constructor does no cache lookup or download.
		_isResident	= isResident;
		_isDone		= false;
		_needCache = false;
		_name		=	name;
		_localName	=	Path.GetFileName( _name );
		
		initRequest( source );
	}
	public GeneralResourceFile( string source ,int version , bool needCache , bool isResident )
	{
		init( source , version, needCache, isResident , true  );
	}
	
	public GeneralResourceFile( string source ,int version , bool needCache , bool isResident , bool withSetup )
	{
		init( source , version , needCache, isResident , withSetup );
	}

	/**
	 *	非公開メソッド以下
	 */

	// 各種パラメータ代入
	private void init( string source ,int version, bool needCache , bool isResident , bool withSetup  )
	{
		_isDone			= false;
		_isSetuped		= false;
		_needCache		= needCache;		// ローカルにCACHEするかどうか
		_isResident		= isResident;		// ファイル送受信が終わっても保持する
		_name			= source;

		// ファイル読み込み関係
		_version		= version;
		// With withSetup false the caller must call setup itself before polling isDone; after the
		// first call, setup returns at once.
		if( withSetup )setup();
	}
	public void setup()
	{
		if( _isSetuped )return;
		_isSetuped		= true;

		// キャッシュを使う準備
		SystemCacheList	cacheList = null;
		if(_enableCache)cacheList = SystemGlobalData.instance.cache;
		_localName = Path.GetFileName( _name );

		// キャッシュされていて、バージョンが同じなら
		if( cacheList!=null && cacheList.checkCached( _localName , _version ) )
		{
			// During pack loading a non-resident file only needs to be in the cache, so it is
			// marked done without building a bundle.
			if(ScenePackLoad._gIsPackLoading && _isResident==false)
			{
				_isDone = true;
				return;
			}
			
			// ローカルからファイルを読み込みリクエスト発生
			initRequest( SystemLocalStrage.readBinary( _localName ));

			// バイナリ読み込みOKならリキエストを生成して終了
			if( _request!=null )return;

			// だめならキャッシュ情報を訂正
			cacheList.repairCached( _localName );
			// initRequest marks the file done when the local copy cannot become a request, so the
			// flag is cleared again before falling through to the download.
			_isDone = false;
		}
		// バージョン違いならダウンロード
		string requestName = string.Format( "{0}{1}{2}" , _name  ,_name.Contains("?")?"&":"?",  getRequestExtention() );
		// The version query is appended with ? or &; for example, name a.unity3d, version 3 and
		// fix count 0 give a.unity3d?vi=3_1.
		_www = new WWW( requestName );
		if( _www==null )
		{
			_isDone	= true;
			return;
		}
		if( JSONscene.checkIsUISceneName( _localName  ) )
		{
			// とても一時的（試算で必要な事に対して応急処置、実データは要処理高速化）
			_www.threadPriority = ThreadPriority.High;	
		}
	}
	private string getRequestExtention()
	{
		int count=0;
		if(_enableCache)
		{
			count=SystemGlobalData.instance.cache.find( _localName ).fixCount;
		}
		// The second number is the cache entry's fixCount plus one, so the query changes whenever
		// that count changes.
		return string.Format( "vi={0}_{1}" , _version , count+1 );
	}

	// AssetBundleをバイナリから構築する
	private void initRequest( byte[] source )
	{
		try
		{
			// Any exception, including one from a null source, leaves _request null, and the file
			// then counts as done with no bundle and no error text.
			_size = source.Length;
			_request = AssetBundle.CreateFromMemory( GeneralCrypter.decript(source) );
			if( JSONscene.checkIsUISceneName( _localName  ) )
			{
				// とても一時的（試算で必要な事に対して応急処置、実データは要処理高速化）
				_request.priority = int.MaxValue;
			}
		}
		catch
		{
			_request=null;
		}
		if( _request==null )
		{
			_isDone	= true;
			return;
		}
	}

	//
	public string url{
		get{
			return _name;
		}
	}
	public string error{
		get{
			return _error;
		}
	}
	public string name{
		get{
			return _name;
		}
	}
	public Texture2D texture{
		get{
			return _texture;
		}
	}
	public int size{
		get{
			return _size;
		}
	}


	/// <summary>
	/// リクエスト終了チェック兼フラグ設定子
	/// </summary>
	public bool isDone
	{
		get{


			// The poll that finishes the work mostly still returns false and the next poll returns
			// true; only the broken-file case returns true at once.
			if( _isDone )
			{
				return true;
			}
			// まずはキャッシュかどうか
			if( _request!=null )
			{
				// リクエスト終了後なら
				if( _request.isDone )
				{
					// 処理終了扱い
					_isDone = true;
					// DLが終わっていればwwwを破棄する
					if( _www!=null )
					{
						_www.Dispose();
						_www=null;
					}
					// アセットがなかったらエラー
					if( _request.assetBundle==null )
					{
						_request=null;
						_error = "file is broken";
						return true;
					}
					// 取得したバンドルとテクスチャを得る
					_assetBundle	= _request.assetBundle;
					_texture		= _assetBundle.mainAsset as Texture2D;

					// キャッシュが有効でファイルの上書きに成功したら登録
					if( _enableCache && _needCache && _enableFixed)
					{
						// The version is recorded in the cache only when caching is wanted and the
						// earlier local write did not fail.
						SystemCacheList	cacheList = SystemGlobalData.instance.cache;
						if(cacheList!=null)cacheList.fixCache( _localName , _version );
					}
				}

			}
			// リクエストが終了していなかったら
			else if( _www!=null )
			{
				// 取得が終了したら
				if( _www.isDone )
				{
					// エラーが起きていたら
					if(string.IsNullOrEmpty( _www.error )==false )
					{
						// _gRetryMax is 2, so the first error raises _retry to 1 and downloads
						// again, and the second raises it to 2 and ends with the WWW error.
						_retry++;
						// リトライ回数以下なら同じ操作を続ける
						if( _retry<_gRetryMax )
						{
							_www.Dispose();
							_www = new WWW( string.Format( "{0}{1}{2}" , _name  ,_name.Contains("?")?"&":"?",  getRequestExtention() ) );
						}
						// リトライ回数以上だったらエラーとして終了
						else
						{
							_isDone = true;

							// ダウンロード誤りか何でエラー
							_error = _www.error;
						}
					}
					// 取得したアセットバンドルが0バイトだったらエラー
					else if( _www.bytes.Length==0 )
					{
						_isDone=true;
						_error = "file is empty";
					}
					else if( GeneralCrypter._useCrypt )
					{
						// 暗号化精度オンなら
						if( _enableCache && _needCache && SystemLocalStrage.writeBinary( _localName , _www.bytes ) == false )
						{
							_enableFixed = false;	// キャッシュ登録出来なかったので反映しない
						}
						// パック内で常駐化で無い情報は
						if( ScenePackLoad._gIsPackLoading && _isResident==false )
						{
							// まだキャッシュに登録だけで終了
							_isDone = true;
							// Non-resident files stop here during pack loading once stored. All
							// others go through initRequest, which decrypts the bytes, and later
							// polls then follow the request branch.
							_www.Dispose();
							_www=null;
						}
						else
						{
							// リクエストにする
							initRequest( _www.bytes );
						}
					}
					else
					{
						// Without encryption the bundle and texture come straight from the WWW,
						// and no create request is built.
						_isDone = true;

						// アセットをキャッシュに登録
						_assetBundle	= _www.assetBundle;

						// テクスチャならアセットバンドルから読む
						if( _assetBundle!=null )
						{
							_texture		= _assetBundle.mainAsset as Texture2D;
						}
						// テクスチャロードは本体だけ欲しいのでパック単位でのロード中文え常駐化指定していないリソースは
						// ここで解放する
						if( ScenePackLoad._gIsPackLoading && _isResident==false && _www.assetBundle!=null )
						{
							_www.assetBundle.Unload( false );
						}
						_www.Dispose();
						_www=null;
					}
				}
			}
			// リクエストもなく通常のダウンロードでもなかったら
			// サイズ0のファイルとして終了
			else
			{
				_isDone=true;
			}
			return false;
		}
	}
	
	public AssetBundle assetBundle{
		get{
			return _assetBundle;
		}
	}
	/**
	 *	非公開メンバ
	 */
	private int			_version;
	private WWW			_www;

	private string		_name;					// 元々のファイル名
	private string		_localName;				// 外部アクセスを考慮したファイル名
	private int			_size;					// ファイルサイズ
	private byte		_retry;					// リトライ回数
	private string		_error;

	// キャッシュ使用フラグ
	private AssetBundleCreateRequest	_request;
	private AssetBundle					_assetBundle;
	private Texture2D					_texture;

	private bool		_isResident;

	private bool		_isDone=true;			// 中身が同じだった場合はフラグＯＮで始める
	private bool		_needCache=true;
	/// <summary>
	/// Cleared when the write to local storage fails, which keeps fixCache from recording that
	/// version.
	/// </summary>
	private bool		_enableFixed=true;
	private bool		_isSetuped=false;




}
