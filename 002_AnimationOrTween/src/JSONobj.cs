/*
 * Describes a target object in the loaded scene by name, with an action and an optional new
 * position. onApplyAction looks the name up through SceneRootInfo, in the visible scene or the
 * hidden registry depending on the action, and applies the action. applyActionByList does the same
 * with a finder supplied by the caller. Hiding records the object in SceneRootInfo's hidden
 * registry, and showing removes it, so an object hidden earlier can be found again. setPosition
 * moves a target only when both coordinates are set.
 */
using UnityEngine;

[System.Serializable]
public class JSONobj : JSONbase
{
	//位置情報の未設定値
	private const int INIT_POSITION = -100000;

    public string	source;         //貼り換えるソース名//
    public string	target;         //貼り付けるタゲ名//
    /// <summary>
    /// Both coordinates start at the unset value; see setPosition.
    /// </summary>
    public Pos		pos;            //変更後の位置情報
    public int		add = 0;        //マウスクリック減算(負の値)
    /// <summary>
    /// The default of −1 matches no ACTION, so onApplyAction returns null and applyAction returns
    /// the object unchanged.
    /// </summary>
    public int		action = -1;    //ターゲットへのアクション

	public delegate GameObject getObjectFunction(string arg);

	public GameObject findByList( getObjectFunction getFunc )
	{
		// With no target name the finder is not called.
		if ( string.IsNullOrEmpty( target ) )
		{
			return null;
		}
		
		GameObject result = getFunc( target );
		return result;
	}
	
	public GameObject applyActionByList( getObjectFunction getFunc )
	{
		// When the finder returns null, applyAction also returns null.
		return applyAction( findByList( getFunc ), action );
	}

	public GameObject applyAction( GameObject obj, int act )
	{
		if(obj != null)
    	{
			switch(act)
    		{
			case (int)ACTION.HIDE:		//非表示にする
				// An object already recorded as hidden is sent OUT before it is deactivated.
				if ( SceneRootInfo.checkHidedByName( target ) ) {
					obj.SendMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, SendMessageOptions.DontRequireReceiver );	//アニメしない
				}
				if ( obj.active ) {
                    obj.active = false;
					obj.SetActiveRecursively( false );
                }
				
				// The object is registered as hidden under the target name.
				SceneRootInfo.addHideWithName(target, obj);
				break;
    		case (int)ACTION.SHOW:		//表示させる
				
				// The object leaves the hidden registry before it is reactivated.
				SceneRootInfo.removeHideByName( target );
                if ( !obj.active ) {
                    obj.active = true;
					obj.SetActiveRecursively( true );
                }

				break;
			case (int)ACTION.IN_ANIME:	//パーツ単位で移動アニメを開始(天空の城ラピュタで爆発音がなる様なアニメ)  "IN"
				
				SceneRootInfo.removeHideByName( target );
                if ( !obj.active ) {
                    obj.active = true;
					obj.SetActiveRecursively( true );
                }
                obj.SendMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.IN, SendMessageOptions.DontRequireReceiver );
				break;
				
			// OUT_ANIME and ACTIVE only send the message; visibility is unchanged, and an object
			// with no receiver raises no error.
			case (int)ACTION.OUT_ANIME:	//パーツ単位で移動アニメを開始(あまりない) "OUT"
             	obj.SendMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, SendMessageOptions.DontRequireReceiver );
				break;

			case (int)ACTION.ACTIVE:	//残ったアニメを実行していくアニメ
				
				obj.SendMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.ACTIVE, SendMessageOptions.DontRequireReceiver );
				break;
			// Only an inactive object is unregistered and reactivated; an active one is left
			// alone.
			case (int)ACTION.DISABLE:	
                if ( !obj.active ) {
                    SceneRootInfo.removeHideByName( target );
                    if ( !obj.active ) {
                        obj.active = true;
                        obj.SetActiveRecursively( true );
                    }
                }
				break;
    		}
    	}
        // Returns the object passed in, whatever the action.
        return obj;
    }

    //JSON構文読み込み直後の処理
    public override void onPostLoadScene()
	{
        //◆アクション実行
        onApplyAction();
    }

    //◆アクション処理
    public GameObject onApplyAction()
	{
        // Unlike applyAction, this finds the object itself, so an empty name returns null at once.
        if(string.IsNullOrEmpty(target) == true)
		{
			return null;
		}
		
        GameObject targetObject = null;
		switch(action)
		{
		case (int)ACTION.HIDE:		//非表示にする
            // HIDE searches only the visible scene.
            targetObject = SceneRootInfo.findByName(target);
			if(targetObject == null)
			{
				return null;
			}
			if ( SceneRootInfo.checkHidedByName( target ) ) {
				targetObject.SendMessage( utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, SendMessageOptions.DontRequireReceiver );	//アニメしない
			}
            targetObject.active = false;
            targetObject.SetActiveRecursively(false);
            SceneRootInfo.addHideWithName(target, targetObject);
            break;
		case (int)ACTION.SHOW:		//表示させる
            // SHOW searches the hidden registry first, then by name.
            targetObject = SceneRootInfo.findHideByName(target);
			if(targetObject == null)
			{
				targetObject = SceneRootInfo.findByName(target);
				if(targetObject == null)
				{
					return null;
				}
			}

            SceneRootInfo.removeHideByName(target);
            targetObject.active = true;
            targetObject.SetActiveRecursively(true);
            break;
		case (int)ACTION.IN_ANIME:	//パーツ単位で移動アニメを開始(天空の城ラピュタで爆発音がなる様なアニメ)  "IN"
            targetObject = SceneRootInfo.findHideByName(target);
			if(targetObject == null)
			{
				targetObject = SceneRootInfo.findByName(target);
				if(targetObject == null)
				{
					return null;
				}
			}

            SceneRootInfo.removeHideByName(target);
            targetObject.active = true;
            targetObject.SetActiveRecursively(true);
            targetObject.SendMessage(utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.IN, SendMessageOptions.DontRequireReceiver);
            break;
		case (int)ACTION.OUT_ANIME:	//パーツ単位で移動アニメを開始(あまりない) "OUT"
            targetObject = SceneRootInfo.findByName(target);
			if(targetObject == null)
			{
				return null;
			}
            targetObject.SendMessage(utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, SendMessageOptions.DontRequireReceiver);
			break;
		case (int)ACTION.ACTIVE:	//残ったアニメを実行していくアニメ
            targetObject = SceneRootInfo.findByName(target);
			if(targetObject == null)
			{
				return null;
			}
            targetObject.SendMessage(utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.ACTIVE, SendMessageOptions.DontRequireReceiver);
			break;
		// DISABLE searches the visible scene first, then the hidden registry.
		case (int)ACTION.DISABLE:	
			targetObject = SceneRootInfo.findByName(target);
			if(targetObject == null)
			{
				targetObject = SceneRootInfo.findHideByName(target);
				if(targetObject == null)
				{
					return null;
				}
			}
			
			if(targetObject.active == false)
			{
				SceneRootInfo.removeHideByName(target);
				if(targetObject.active == false)
				{
					targetObject.active = true;
					targetObject.SetActiveRecursively(true);
				}
			}
			break;
		}
        
        // Null when no object was found or the action is not an ACTION value.
        return targetObject;
    }

	//◆探す//
	public GameObject getTargetObject()
	{
		// Uses the same search order as DISABLE but applies no action.
		GameObject result = null;
		
		//表示中のオブジェクトの中にターゲットがあるか探す//
		result = (SceneRootInfo.findByName(target));
		if(result == null)
		{
			//もしかすると非表示かもしれないので、非表示にしたリストを見てみる//
			result = SceneRootInfo.findHideByName(target);
		}
		
		return result;
	}

	//位置情報があれば設定
	public void setPosition(GameObject targetObject)
	{
		// Both coordinates must exceed −100000, so a value equal to it counts as unset.
		if(pos != null && 
			pos.x > INIT_POSITION && pos.y > INIT_POSITION)
		{
			// Position (10, −20) on an object at z 5 gives (10, −20, 5).
			targetObject.transform.localPosition = new Vector3(pos.x, pos.y, targetObject.transform.localPosition.z);	//(更新)パーツの位置変更、Z軸は動かさない//
		}
	}
	
	[System.Serializable()]
	public class Pos
	{
		public int x = INIT_POSITION;       //X座標
		public int y = INIT_POSITION;       //Y座標
	}
	
	//操作対象オブジェクトに対するアクションの種類//
	public enum ACTION
	{
		/// <summary>
		/// These values are cast to int and compared with action; JSONimg's 2 to 4 range refers to
		/// IN_ANIME to ACTIVE.
		/// </summary>
		HIDE = 0,		//非表示にする
		SHOW = 1,		//表示させる
		IN_ANIME = 2,	//パーツ単位で移動アニメを開始(天空の城ラピュタで爆発音がなる様なアニメ)  "IN"
		OUT_ANIME = 3,	//パーツ単位で移動アニメを開始(あまりない) "OUT"
		ACTIVE = 4,		//残ったアニメを実行していくアニメ
		DISABLE = 5,	//非表示なら表示させる
	};
}
