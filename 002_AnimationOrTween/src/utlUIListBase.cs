/*
 * Base list component holding link parameters and shift settings; reset and activeAll are empty
 * virtual hooks.
 */
using UnityEngine;

public class utlUIListBase : MonoBehaviour
{
	//shift
	public string shift_info;
	
	//link_target
	public string[] link_target;	//flgLink のパラメータターゲット
	public JSONparams[] param_list;	//リンク用パラメータ
	
	void Start ()
	{
	}
	
	void Update () {}
	
	public virtual void reset()
	{
	}
	
	public virtual void activeAll()
	{
	}
	
	/// <summary>
	/// リンク情報設定
	/// </summary>
	public void setParam(int no)
	{
		//setting ?
		if( param_list==null ){
			return;
		}
		
		// Indices at or past the end are ignored, e.g. no 3 with three entries.
		if( no >= param_list.Length ){
			return;
		}
		
		// Passes entry no's key and value together with all link_target names.
		JSON_common.setPramToTargetLink( link_target, param_list[no].key, param_list[no].value );
	}
	
	public void setShiftInfo(int no)
	{
		//setting ?
		if( string.IsNullOrEmpty(shift_info) ){
			return;
		}
		
		// Only runs when shift_info is non-empty; the row number is passed along unchanged.
		SystemDataShift.doShiftOffsetOfTop( shift_info, no );
	}
}
