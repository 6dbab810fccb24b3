using UnityEngine;

public class SystemJalsatoSDKRequestTarget : MonoBehaviour
{
	public UICheckbox _checkBox;
	
	/// <summary>
	/// Stays -1 until setParams is called, and getUserId returns it unchanged.
	/// </summary>
	public int _user_id = -1;
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public bool IsCheck()
	{
		if(_checkBox == null)
		{
			// A missing checkbox counts as unchecked.
			return	false;
		}
		
		return	_checkBox.isChecked;
	}
	//ユーザーIDを取得する
	public int getUserId()
	{
		return	_user_id;
	}
	
	//セットアップ
	public void setParams(int user_id)
	{
		_user_id = user_id;
	}
}
