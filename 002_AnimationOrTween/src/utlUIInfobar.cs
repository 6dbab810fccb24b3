/*
 * Scrolls a list of strings through one UILabel like a ticker. Each string slides in from the
 * right at inSpeed, stops with its left edge at text_left for interval seconds, then slides out at
 * outSpeed and is replaced by the next, wrapping to the first. Start picks the stop position by
 * mode and shows the first item; Update then drives one mode. In expand mode a state machine runs
 * the label through entry, display and exit animations on utlVirtualAreaAnimation objects. A
 * synchronised mode copies another infobar's index, and the no-slide mode runs the same timing on
 * a hidden value while the label stays still.
 */
using UnityEngine;

[AddComponentMenu("PJK/UI/UIInfobar")]
public class utlUIInfobar : MonoBehaviour {
	
	// 表示テキストゲーム上の親子構造:  FORE -> TEXT

	public float interval = 3.0f;			// 文字が表示される時間。

	public float inSpeed = 1000.0f;			// 文字が流れてくるスピード。
	public float outSpeed = 250.0f;         // 文字が対応まで交渉して流れていくスピード。
	public UILabel label;					// 表示するテキスト情報
	public UISprite foreground = null;		// テキストの表示背景 null の場合不要
	public string[] item_list;				// 表示するテキストのリスト
	
	private float text_left;				// 左端がこの座標に到達したら文字を流すのをやめる
	private readonly int InfoNoError = -1;	// 現在表示中白テキスト番号で-1の場合は表示中断
	private readonly float StartPosition = 640f;	// 文字が右から流れてくる時に右端の座標
	private int currentNo = 0;            // 現在表示中白テキスト番号
	/// <summary>
	/// Seconds held at text_left; it can start slightly above zero when the slide-in overshoots.
	/// </summary>
	private float wait_time;              // 待ち時間
	private bool cachedLabelActive;       // 表示中の時はtrue そうでない時はfalse
	
	// 表示演出用を追加開始 -----------------
	public bool _Expand_Flg = false;					// ラベルの演出を行うかのフラグ
	public float _Expand_LeftLimit = 0.0f;				// 演出として始めに置かれる位置
	public GameObject _Expand_CallEffect_Object = null;	// ラベル呼び出し演出時のオブジェクトを指定(MiscのAIRから参照できたほうが好ましい
	public GameObject _Expand_BackBar_Object = null;	// ラベルを表示する為のバーのオブジェクトを指定
	private GameObject _Expand_HideAnime_Object = null;	// バーの表示対象オブジェクトを指定
	public string _Expand_HideAnime_ObjectName = string.Empty;		// バーの表示対象オブジェクトを指定 de Name
	private enum enmExpandStatus{
		Expand_None,		// アニメーション演出なし
		Expand_In,			// 登場演出
		Expand_Active,		// 起動状態
		Expand_Out,			// 退場演出
		Expand_End,			// アニメーションの終了
	}
	private enmExpandStatus _Expand_Status = enmExpandStatus.Expand_None;	// アニメーション演出なし
	private bool _item_end = false;		// アイテムのリストを終了したか
	/// <summary>
	/// True when foreground is assigned; a looping bar keeps showing after the list wraps and
	/// leaves the call effect object's active state alone.
	/// </summary>
	private bool _Expand_Loop = false;
	private bool _AnimationEnd = false;	// アニメーションが終了したかを確認するフラグ
	
	// 表示演出用を追加終了 -----------------------------
	
	// アニメーションなし演出
	public bool _No_SlideAnimation_Flg = false;
	/// <summary>
	/// Position the no-slide mode moves instead of the label; when it crosses the same thresholds,
	/// the text switches at once.
	/// </summary>
	private float _No_SlideAnimation_DummyValue = 0.0f;
	
	// 表示演出用を追加開始 -----------------
	public bool _SamePeriod_Flg = false;				// ラベルをほかとタイミングを合わせて表示するかのフラグ
	public utlUIInfobar _SamePeriod_Infobar = null;		// ラベルを表示する為のバーのオブジェクトを指定
	// キャラ選択用
	public bool _exit_parent_Enable = false;				// ラベル表示終了時に親ごと退場する
	private GameObject _exit_Parent_Object = null;			// 親ごと退場する場合は対象
	// 表示演出用を追加終了 -----------------------------
	
	// Use this for initialization
	void Start () {
		if(label == null){
			// 文字を流さない場合はこのスクリプトは不要
			enabled = false;
			return;
		}

		label.text = " "; // 文字列が無いときは空白しか表示してない
		
		// 演出:表示開始
		if( _Expand_Flg ){
			text_left = _Expand_LeftLimit;
			// A foreground makes the expand mode loop instead of exiting after the last string.
			_Expand_Loop = (foreground != null)? true : false;

			// 文字の表示前(起動開始=False )は、透過状態にしたいので 表示状態 判定のBoxCollider を一時的に透過状態とする
			BoxCollider[] _tmp_BoxColliders = this.gameObject.GetComponentsInChildren<BoxCollider>() as BoxCollider[];
			foreach ( BoxCollider mBoxCollider in _tmp_BoxColliders ){
				mBoxCollider.enabled = false;
			}

			// ラベルと背景版の表示終了演出(終了演出 or もうなくなっちゃったよ演出)
			if( this.gameObject.transform.parent ){
				// Looked up by name among the parent's children, so the hide-animation object has
				// to sit under the same parent.
				Transform _ch_obj = this.gameObject.transform.parent.FindChild(_Expand_HideAnime_ObjectName);
				if( _ch_obj != null ){
					_Expand_HideAnime_Object = _ch_obj.gameObject;
				}
			}
			
			// キャラ選択を流用する
			if( _exit_parent_Enable && this.gameObject.transform.parent ){
				_exit_Parent_Object = this.gameObject.transform.parent.gameObject;
			}
		}
		else if( _No_SlideAnimation_Flg ){
			text_left = _Expand_LeftLimit;
			_No_SlideAnimation_DummyValue = 0f;
		}
		else {
			// Without a foreground there is no stop position, so the ticker turns off; otherwise
			// the stop is the foreground's x plus its x scale, e.g. 20 + 300 = 320.
			if(foreground == null){
				// 表示位置が不定の場合は判定が出来ないので スプライトが未登録の場合は文字を流さない
				enabled = false;
				return;
			}
			// 文字左端がスプライトの(右端＋表示開始位置)に到達したら、文字を流すのをやめる
			text_left = foreground.transform.localPosition.x + foreground.transform.localScale.x; 
		}
		// 文字列が要素一個以上の場合 最初の文字列を表示開始
		if(isInfoActive()){
			// Starting from -1 makes nextInfo's increment land on index 0.
			currentNo = InfoNoError;
			nextInfo();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// 古いスクリプトが修正しなくても動作するように動作分別
		switch( IsExpandMode() ){
		case false:
			// 表示演出以外の場合
			// 起動状態と描画状態が変わっていて、起動したら描画版に今のままのテキストが表示されているのを防ぐ
			if( this.cachedLabelActive != this.isInfoActive() ){
				// When the list switches between empty and filled, the index returns to 0.
				currentNo = 0;
			}
			// 描画状態の場合、label(文字列)を流します
			if(isInfoActive()){
				if( !_No_SlideAnimation_Flg ){
					updateLabel();
				}
				else{
					updateNoAnimationLabel();
				}
				label.gameObject.active = true;
			}
			else {
				label.gameObject.active = false;
			}
			// Read on the next frame to notice the list becoming empty or filled.
			this.cachedLabelActive = label.gameObject.active;
			break;
		case true:
			// 表示演出のみ
			if( _SamePeriod_Flg ){
				// Without a partner nothing happens; an index past this list's end leaves the
				// label unchanged, and the text sits at text_left without scrolling.
				if( _SamePeriod_Infobar == null ){break;}
				int _current_no = _SamePeriod_Infobar.getCurrentNo();
				if( _current_no < item_list.Length ){
					label.text = item_list[_current_no];
					label.transform.localPosition = new Vector3(text_left, label.transform.localPosition.y, label.transform.localPosition.z);
				}
			}
			else{
				updateExpand();
			}
		break;
		}
	}
	
	// 現在表示中の文字列を初めから再生開始
	public void restart () {
		if(isInfoActive()){
			currentNo = -1;
			nextInfo();
		}
		else {
			currentNo = 0;
		}
		
		// 文字の表示演出を初期化
		_Expand_Status = enmExpandStatus.Expand_None;
	}
	
	// 文字列が流れている最中で true (文字列が要素一個以上でtrue、0以下はfalse)
	private bool isInfoActive(){
		if(item_list == null){
			return false;
		}
		return (item_list.Length > 0);
	}
	
	// 次の文字列に切り替える
	private void nextInfo(){
		currentNo ++;
		// Wrapping sets _item_end, which the expand mode reads to end a non-looping run after the
		// last string.
		if(currentNo >= item_list.Length){
			currentNo = 0;

			// リストが最後まで編集したかのフラグ
			_item_end = true;
		}
		// 次の文字列に文字列置き換えと初期位置情報をつめる
		if(label.text.CompareTo(item_list[currentNo]) != 0){
			// The text is only reassigned when it differs.
			label.text = item_list[currentNo];
		}
		// In sliding mode the label restarts at x 640; in no-slide mode it jumps to text_left and
		// only the hidden value starts at 640.
		if( !_No_SlideAnimation_Flg ){
			label.transform.localPosition = new Vector3(StartPosition, label.transform.localPosition.y, label.transform.localPosition.z);
		}
		else {
			label.transform.localPosition = new Vector3(text_left, label.transform.localPosition.y, label.transform.localPosition.z);
		}
		wait_time = 0;

		_No_SlideAnimation_DummyValue = StartPosition;
	}
	
	// 文字列を更新
	private void updateLabel(){
		float dtime = Time.deltaTime; // Update()一周分にかかった時間
		// Three phases by x: right of text_left slides in, exactly at it waits, left of it slides
		// out; the wait phase relies on the exact snap below.
		if(label.transform.localPosition.x > text_left){
			// 左端の座標が設定され位置より右にあるウチはスクロール
			label.transform.localPosition = new Vector3(label.transform.localPosition.x - (inSpeed * dtime), label.transform.localPosition.y, label.transform.localPosition.z);
			
			// だが少しオーバーしてしまい過ぎた場合は戻す
			if(label.transform.localPosition.x < text_left){
				float overSpeed = label.transform.localPosition.x -text_left;
				label.transform.localPosition = new Vector3(text_left, label.transform.localPosition.y, label.transform.localPosition.z);
				// Example: text_left 100, x 110, inSpeed 1000 and a 0.016 s frame give x 94 and
				// overSpeed -6; x snaps to 100 and wait_time gains 0.006 s, the time spent past
				// the stop.
				wait_time -= overSpeed / inSpeed; // 戻し幅をタイマーに加えて保存して次フレームに送る
			}
		}
		else if(label.transform.localPosition.x == text_left){
			wait_time += dtime;
			if(wait_time >= interval){
				// The surplus beyond interval moves the label out by outSpeed times that surplus,
				// putting x left of text_left so the next frame slides it out.
				label.transform.localPosition = new Vector3(label.transform.localPosition.x - (outSpeed * (wait_time - interval)), label.transform.localPosition.y, label.transform.localPosition.z);
			}
		}
		else if(label.transform.localPosition.x < text_left){
			label.transform.localPosition = new Vector3(label.transform.localPosition.x - (outSpeed * dtime), label.transform.localPosition.y, label.transform.localPosition.z);
			UIPanel pnl = null;
			if(label.transform.parent != null){
				pnl = label.transform.parent.GetComponent<UIPanel>();
			}

			// With a clipping parent panel, the next string comes once the panel has no draw calls
			// left.
			if(pnl != null && pnl.clipping != UIDrawCall.Clipping.None){
				// 親子の関係にたまたまパネルがあった場合、
				// maxPerLineを複数行に設定している(折り返し)か、こちらの処理では追いつかない変数を設定している場合
				// パネル内の表示描画があってパネルに収まっているウチは表示を続けます
				if(pnl.drawCalls.Count == 0){
					nextInfo();
				}
			}else{
				// パネルは使用しない場合
				// 文字数×文字サイズが文字座標の移動値よりも大きいウチは表示を続けます
				// きれいに収まるので文字改行も 文字列変更の推奨
				float label_width = label.text.Length * label.transform.localScale.x;
				// Example: 10 characters at x scale 20 give 200, so the next string comes at x
				// -200; a text_left of -50 raises the width to 250.
				if(text_left < 0){
					label_width -= text_left;
				}
				if(label.transform.localPosition.x <= - label_width){
					nextInfo();
				}
			}
		}
	}
	

	// 表示中の要素番号 取得
	public int getCurrentNo(){
		return currentNo;	// テキストの
	}
	
	// 表示演出追加の関数ーーーー開始
	// 使用用途は表示を行うかなどの演出:  label.enable の置き換え。
	// 現在は、オブジェクトを表示オブジェクトを利用している箇所が多いので label.enable から判定する予定です
		// Expandモード か
	public bool IsExpandMode(){
		return _Expand_Flg;
	}
	
		// 安心して処理を動作出来るか
	public bool IsExpandSetParam(){
		// True when no expand animation is in progress, either not started or finished.
		return( _Expand_Status == enmExpandStatus.Expand_None || _Expand_Status == enmExpandStatus.Expand_End ) ? true : false;	// 処理が出来る(処理が可能かの判定) return TRUE;
	}
	
	// 表示演出を切替え、起動する
	private void updateExpand(){
		// Runs None, In, Active, Out, End in order; End is only left through restart, which
		// returns to None.
		switch(_Expand_Status){
		// An empty list or a missing call effect object goes straight to End without showing
		// anything.
		case enmExpandStatus.Expand_None:
			// アニメーション演出なし
			if( updateAnimateCallEffect() ){
				// テキストの呼び出し演出が見つかった
				setAnimateObj(label.gameObject, true);
				setAnimateObj(_Expand_BackBar_Object, true);
				_AnimationEnd = false;
				setAnimateObj(_Expand_HideAnime_Object, true);
				// アニメーションフラグを初期化
				this._item_end = false;
				_Expand_Status = enmExpandStatus.Expand_In;
			}else{
				// テキストの呼び出し演出が見つかかからない
				_Expand_Status = enmExpandStatus.Expand_End;		// テキストの表示演出がトリガーとして動くオブジェクトが見つからない場合を考慮する
			}
			break;
		// In and Out wait until reachAnimationEnd sets _AnimationEnd; with no back bar they pass
		// at once.
		case enmExpandStatus.Expand_In:
			// 登場演出中
			if( IsExpandCallAnimation() ){
				break;
			}
			// テキストが更新され、表示準備が終了したフラグをたてる
			_Expand_Status = enmExpandStatus.Expand_Active;
			break;
		case enmExpandStatus.Expand_Active:
			// テキスト表示中
			if(isInfoActive()){
				updateLabel();
				label.gameObject.active = true;
				
				// Ends only after the list has wrapped once and when not looping; with
				// _exit_parent_Enable the parent plays the hide animation instead of the hide
				// object.
				if( this._item_end && !_Expand_Loop ){
					// ループ設定を行っていない場合、文字リストの描画が終了したらアニメーションが終了する
					setAnimateObj(label.gameObject, false);
					setAnimateObj(_Expand_BackBar_Object, false);
					_AnimationEnd = false;
					if( _exit_parent_Enable ){
						setAnimateObj(_exit_Parent_Object, false);
					}
					else{
						setAnimateObj(_Expand_HideAnime_Object, false);
					}
					_Expand_Status = enmExpandStatus.Expand_Out;
				}
			}else{
				label.gameObject.active = false;
				_Expand_Status = enmExpandStatus.Expand_End;
			}
			break;
		case enmExpandStatus.Expand_Out:
			// 退場演出中
			if( IsExpandCallAnimation() ){
				break;
			}
			_Expand_Status = enmExpandStatus.Expand_End;
			break;
		// The call effect object is hidden here only if the list is empty, the bar does not loop
		// and the object is still active.
		case enmExpandStatus.Expand_End:
			// 各ステータスが完了したのでテキストの
			if( (!isInfoActive()) && (_Expand_CallEffect_Object != null) && (!_Expand_Loop) && (_Expand_CallEffect_Object.active) ){
				_Expand_CallEffect_Object.SetActiveRecursively(false);
			}
			break;
		}
	}
	
	// アニメーションのステータスの切り替える
	private void setAnimateObj(GameObject obj, bool state){
		// Objects without utlVirtualAreaAnimation are skipped, so each target is optional.
		if( obj == null ){return;}
		utlVirtualAreaAnimation va_an = obj.GetComponent<utlVirtualAreaAnimation>();
		if( va_an == null ){return;}
		va_an.setAnimationTYPE((state)? utlVirtualAreaAnimation.TYPE.INFO_CALL : utlVirtualAreaAnimation.TYPE.INFO_HIDE);
		return;
	}
	
	// テキストの開始用演出
	private bool updateAnimateCallEffect(){
		// Returns true only when the list has items and a call effect object is assigned; a
		// looping bar does not change that object's active state.
		if( isInfoActive() ){
			if( _Expand_CallEffect_Object == null ){ return false;}
			// ループ設定を行ったら演出オブジェクトは表示しない
			if( (_Expand_CallEffect_Object != null) && (!_Expand_Loop) ){
				_Expand_CallEffect_Object.SetActiveRecursively(true);
			}
			// エフェクトアニメーションバーストを呼び出す
			setAnimateObj( _Expand_CallEffect_Object, true );
			// テキスト表示中オブジェクトを表示とすに切り替える
			return true;
		}else{
			// テキスト表示中オブジェクトを非表示
			if( (_Expand_CallEffect_Object != null) && (!_Expand_Loop) ){
				_Expand_CallEffect_Object.SetActiveRecursively(false);
			}
		}
		return false;
	}
	
		// テキストの演出の終了を判定
	private bool IsExpandCallAnimation(){
		if( (_Expand_BackBar_Object == null) ){
			return false;
		}
		// アニメーションが終了してるかどうかを判定
		return (_AnimationEnd)? false : true;
	}
	
		// アニメーションの終了時に反応するメソッド
	private void reachAnimationEnd(){
		// Ends the wait of the In or Out phase; starting an animation clears it again.
		_AnimationEnd = true;
	}
	
	// 表示演出追加の関数ーーーー終了
	
	private void updateNoAnimationLabel(){
		// 文字列を更新
		// スライドアニメーションしない、バポンッ!と、消えて切り替わる
		float dtime = Time.deltaTime; // Update()一周分にかかった時間
		// Same timing as updateLabel, applied to _No_SlideAnimation_DummyValue while the label
		// stays at text_left, so strings replace each other without visible movement.
		if(_No_SlideAnimation_DummyValue > text_left){
			// 左端の座標が設定され位置より右にあるウチはスクロール
			_No_SlideAnimation_DummyValue -= (inSpeed * dtime);
			
			// だが少しオーバーしてしまい過ぎた場合は戻す
			if(_No_SlideAnimation_DummyValue < text_left){
				float overSpeed = _No_SlideAnimation_DummyValue -text_left;
				_No_SlideAnimation_DummyValue = text_left;
				wait_time -= overSpeed / inSpeed; // 戻し幅をタイマーに加えて保存して次フレームに送る
			}
		}
		else if(_No_SlideAnimation_DummyValue == text_left){
			wait_time += dtime;
			if(wait_time >= interval){
				_No_SlideAnimation_DummyValue -= (outSpeed * (wait_time - interval));
			}
		}
		else if(_No_SlideAnimation_DummyValue < text_left){
			_No_SlideAnimation_DummyValue -= (outSpeed * dtime);
			UIPanel pnl = null;
			if(label.transform.parent != null){
				pnl = label.transform.parent.GetComponent<UIPanel>();
			}
			// Unlike updateLabel, a parent panel counts regardless of its clipping, and only when
			// it has no draw calls; otherwise the width test below decides.
			if(pnl != null && pnl.drawCalls.Count == 0){
				// 親子の関係にたまたまパネルがあった場合、
				// maxPerLineを複数行に設定している(折り返し)か、こちらの処理では追いつかない変数を設定している場合
				// パネル内の表示描画があってパネルに収まっているウチは表示を続けます
				nextInfo();
			}else{
				// パネルは使用しない場合
				// The label itself stays put here, so a panel that still draws it goes by the
				// moving value too.
				// 文字数×文字サイズが文字座標の移動値よりも大きいウチは表示を続けます
				// きれいに収まるので文字改行も 文字列変更の推奨
				float label_width = label.text.Length * label.transform.localScale.x;
				if(text_left < 0){
					label_width -= text_left;
				}
				if(_No_SlideAnimation_DummyValue <= - label_width){
					nextInfo();
				}
			}
		}
	}
}
