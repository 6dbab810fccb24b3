/*
 * Runs a banner that slides between the UISprite children of its object, either when swiped or on
 * a timer. Start hooks press and drag callbacks, and these only set state (pressDrag, move_value,
 * moveDir, actionLink). Update consumes that state once per frame. It collects the children again,
 * fires a pending tap link, and otherwise counts press time, steps move_value toward a target and
 * lays the sprites out. Slides animate only while SceneCommonRequest._isEnableJump is true; when
 * it is false, the index changes at once, and the timed advance also stops.
 */
using UnityEngine;

[AddComponentMenu("ZALNOVIA/UI/UIBanner")]
public class  utlUIBanner  : utlUIListBase 
{
	public enum enmMoveDirection{
		DIR_STOP = 0,
		DIR_PREV,
		DIR_NEXT
	}

	private readonly float showOffset = 0.0f ;
	/// <summary>
	/// Sprites that should not be seen are moved to this y.
	/// </summary>
	private readonly float hideOffset = -10000.0f ;

	//******************************************
	public float interval = 5.0f ;		//切り替わり時間
	/// <summary>
	/// Compared against the summed drag delta x, so a release past ±30 counts as a swipe.
	/// </summary>
	private readonly float fixLength = 30.0f ;					//開始時点から動いた場合、指を離しても移行を行う距離

	private float timer = 0.0f ;		//切り替わり管理
	private int    currentNo = 0 ;		//表示用画像添え字
	
	/// <summary>
	/// Applied per frame, not per second, so a full 640 slide from rest takes 7 frames.
	/// </summary>
	private float  move_speed = 100.0f ;		//移動速度の１フレームににおける値
	private float  move_value = 0.0f ;		//移動データ

	private  UISprite[]    childrenSprite = null;

	private enmMoveDirection    moveDir  = enmMoveDirection.DIR_STOP ;		//移動方向

	public float preesActionLength  = 320.0f;				//タップ、スライド判定距離
	public float pressCickTime = 0.5f;						//タップ判定時間
	
	private bool    actionLink = false;		//リンク実行
	
	private bool    pressMode = false;		//プレス時にはtrue;
	private float   pressTimer = 0.0f;		//プレス時の時間
	private float   pressDrag = 0.0f;			//プレス中の移動量

	/// <summary>
	/// Because this stays true, the drag condition always passes, even when there is only one
	/// sprite.
	/// </summary>
	private bool singleMove  = true ;		//１つ単位で動かすをtrueに固定

	/// <summary>
	/// Starting at -1 makes the first frame that has children reset currentNo.
	/// </summary>
	private  int cashedChildrenNum = -1 ;					//子供の存在確認用


	void   Start ()
	{
		UIEventListener  _listener  = UIEventListener.Get( this.gameObject ) ;
		_listener.onPress   = this.OnBannerAreaPress;
		_listener.onDrag    = this.OnBannerAreaDrag;

		actionLink = false;
		
		SystemPlaySE	se  = this.GetComponent<SystemPlaySE>() ;
		if( se==null )
		{
			// The added component is what runActionLink plays when a tap fires.
			se = (SystemPlaySE)this.gameObject.AddComponent<SystemPlaySE>();
			se._seNo = SystemSound.enmPrefabsSE.se_enter;
		}

		
	}

	void   Update ()
	{
		updateParameter();			//表示データ更新
		if( childrenSprite==null )
			return ;
		
		// Resets the index whenever the child count changes, e.g. index 2 would be out of range
		// after going from 3 children to 2.
		if( cashedChildrenNum != childrenSprite.Length )
		{
			currentNo = 0;
		}

		// A frame that fires a link skips movement and layout.
		if( !runActionLink() )
		{

			updateAction();		//アクション実行
			updateMove();		//移動操作
			updateSprite();		//スプライト設定
		}
		
		cashedChildrenNum = childrenSprite.Length ;
	}

	public override void   reset ()
	{

	}

	//アイテム選択で決定した場合
	bool  runActionLink ()
	{
		if( !actionLink )
			return false ;
		// The flag is cleared before the count check, so a tap with no sprites is dropped.
		actionLink = false ;
		
		if( childrenSprite.Length <= 0 )
			return false ;


		SystemPlaySE	se  = this.GetComponent<SystemPlaySE>() ;
		if( se )
			se.playSound();

		childrenSprite[ currentNo ].gameObject.SendMessage("OnLinkTrigger");

		return true ;
	}
	//******************************************

	
	void   updateParameter ()
	{
		// Collected every frame, so adding or removing a child takes effect on the next frame.
		childrenSprite = this.gameObject.GetComponentsInChildren<UISprite>();
	}

	void  incrementNo ()
	{
		currentNo ++ ;
		if( currentNo >= childrenSprite.Length )
			currentNo = 0 ;
	}

	void  decrementNo ()
	{
		currentNo -- ;
		if( currentNo < 0 )
			currentNo = childrenSprite.Length-1  ;
	}

	void  updateTimer ()
	{
		//off なら無意味にしておく
		if( !SceneCommonRequest._isEnableJump )
			return ;

		// A press sets timer back to 0, so the countdown starts over after each touch.
		timer += Time.deltaTime ;
		if( timer >= interval )
		{
			timer = 0.0f ;
			//次の画像に自動で切り替え
			moveDir = enmMoveDirection.DIR_NEXT ;
		}
	}

	int  getNextNo ()
	{
		int	_no = currentNo + 1 ;
		if( childrenSprite.Length == _no )
			_no = 0 ;
		return _no ;
	}

	int  getPrevNo ()
	{
		int	_no = currentNo - 1 ;
		if( _no < 0 )
			_no = childrenSprite.Length -1  ;
		return _no ;
	}


	//移動処理
	void  updateMove ()
	{
		bool	equalFlag = SceneCommonRequest._isEnableJump ;
		
		//つけかえるように変更
		if( moveDir == enmMoveDirection.DIR_PREV  )
		{
			if( equalFlag )
			{
				// Example: releasing at move_value 40 steps through 140, 240 and so on, reaching
				// 640 on the sixth frame, where the index moves back.
				move_value += move_speed ;
				if( move_value >= 640.0f )
				{
					move_value = 0 ;
					this.decrementNo() ;
					moveDir = enmMoveDirection.DIR_STOP ;
				}
			}
			else
			{
				move_value = 0 ;
				this.decrementNo() ;
				moveDir = enmMoveDirection.DIR_STOP ;
			}
		}
		else if( moveDir == enmMoveDirection.DIR_NEXT  )
		{
			if( equalFlag )
			{
				move_value -= move_speed ;
				if( move_value <= -640.0f )
				{
					move_value = 0 ;
					this.incrementNo();
					moveDir = enmMoveDirection.DIR_STOP ;
				}
			}
			else
			{
				move_value = 0 ;
				this.incrementNo();
				moveDir = enmMoveDirection.DIR_STOP ;
			}
		}
		else
		if( moveDir == enmMoveDirection.DIR_STOP  && !pressMode )
		{
			// Springs back after a short drag, e.g. 20 becomes -80 and is clamped to 0.
			if( move_value > 0.0f )
			{
				move_value -= move_speed ;
				if( move_value <= 0.0f )
				{
					move_value = 0.0f ;
				}
			} 
			else if( move_value < 0.0f )
			{
				move_value += move_speed ;
				if( move_value >= 0.0f )
				{
					move_value = 0.0f ;
				}
			}
			else
			{
				//スライドさせていない
				if( childrenSprite.Length > 1 )
				{
					//２枚以上あれば自動切り替えを動作させる
					this.updateTimer() ;		//自動切り替え処理
				}
			}
		}
	}

	//配置計算
	void   updateSprite ()
	{
		// The current sprite sits at move_value and its neighbour sits 640 to one side. The
		// neighbour is lifted to hideOffset while the offset is 0, and every other sprite is
		// parked at x 1280.
		if( childrenSprite.Length >= 3 )
		{
			//3枚以上ある場合
			for( int i=0; i<childrenSprite.Length; i++ )
			{
				UISprite	_sprite  = childrenSprite[i] ;
				
				if( i == currentNo )
				{
					_sprite.transform.localPosition = new Vector3( move_value , showOffset  ) ;
				}
				else
				if( i == this.getNextNo() && moveDir != enmMoveDirection.DIR_PREV )
				{
					if( move_value != 0.0f ) 
					{
						_sprite.transform.localPosition = new Vector3( move_value + 640.0f , showOffset  ) ;
					}
					else
					{
						_sprite.transform.localPosition = new Vector3( move_value + 640.0f , hideOffset  ) ;
					}
				}
				else
				if( i == this.getPrevNo() && moveDir != enmMoveDirection.DIR_NEXT )
				{
					if( move_value != 0.0f ) 
					{
						_sprite.transform.localPosition = new Vector3( move_value - 640.0f , showOffset  ) ;
					}
					else
					{
						_sprite.transform.localPosition = new Vector3( move_value - 640.0f , hideOffset  ) ;
					}
				}
				else
				{
					_sprite.transform.localPosition = new Vector3( 1280.0f , hideOffset  ) ;
				}
			}
		}
		else
		if( childrenSprite.Length == 2 )
		{
			//２枚の場合

			//現表示
			UISprite	_sprite  = childrenSprite[currentNo] ;
			_sprite.transform.localPosition = new Vector3( move_value, showOffset ) ;
			
			//予備データ
			_sprite  = childrenSprite[ currentNo ^ 1 ] ;
			if( move_value > 0.0f )
			{
				_sprite.transform.localPosition = new Vector3( move_value-640.0f, showOffset ) ;
			}
			else if( move_value < 0.0f )
			{
				_sprite.transform.localPosition = new Vector3( move_value+640.0f, showOffset ) ;
			}
			else
			{
				_sprite.transform.localPosition = new Vector3( 1280.0f , hideOffset  ) ;
			}
		}
		else
		if( childrenSprite.Length == 1 )
		{
			//１枚の場合
			UISprite	_sprite  = childrenSprite[0] ;
			_sprite.transform.localPosition = new Vector3( move_value, showOffset ) ;

			_sprite.gameObject.SetActiveRecursively(true);
		}
	}
	//******************************************
	//アクション
	void  OnBannerAreaPress ( GameObject go, bool state )
	{
		if( state )
		{
			pressTimer = 0.0f ;
			pressDrag = 0.0f ;
			pressMode = true ;
			timer = 0.0f ;
		} 
		else
		if( !state )
		{
			// A rightward drag of 30 or more moves back. Even with one sprite, this branch still
			// blocks the tap check below.
			if( pressDrag >= fixLength )
			{
				//移動量が範囲を超えた場合
				if( childrenSprite.Length > 1 )
				{
					//２以上ある場合だけ
					moveDir = enmMoveDirection.DIR_PREV ;
				}
			}
			else if( pressDrag <= -fixLength )
			{
				//移動量が範囲を超えた場合
				if( childrenSprite.Length > 1 )
				{
					//２以上ある場合だけ
					moveDir = enmMoveDirection.DIR_NEXT ;
				}
			}
			else if( (pressDrag<move_speed && pressDrag>-move_speed ) && pressTimer < pressCickTime )
			{
				//クリック判定
				actionLink = true ;
			}
			pressMode = false ;
		}
	}
	//ドラッグ
	void  OnBannerAreaDrag ( GameObject go, Vector2 delta )
	{
		if( !pressMode )
			return ;
		// Drags are ignored while a slide is animating.
		if( moveDir != enmMoveDirection.DIR_STOP )
			return ;

		//スライド量記録
		pressDrag += delta.x ;

		//数に合わせてストップする処理。
		//２つ以上あれば常時移動
		if( singleMove || ( !singleMove && childrenSprite.Length > 1 ) )
			move_value += delta.x ;
	}


	/// <summary>
	/// Press time accumulates only while held, and it feeds the tap check on release.
	/// </summary>
	void   updateAction ()
	{
		if( !pressMode )
			return ;
		
		pressTimer += Time.deltaTime ;
	}
}
