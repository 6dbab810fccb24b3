/*
 * Extends the countdown timer so its label changes color as time runs out. Each ChangeColor entry
 * pairs a threshold in seconds with a color. Every frame, after the base timer update, the list is
 * searched for the color to use. setChangeColorList rebuilds the list from JSON entries and adds
 * one second to each threshold, which matches the timer's one-second head start. A missing color
 * is taken from the previous list at the same index, or else from a fallback table.
 */
using System;
using UnityEngine;

/*
 UTimerLabel
*/
[AddComponentMenu("ZALNOVIA/UI/UITimerColor")]
public class utlUITimerColor : utlUITimer 
{
	[System.Serializable]
	public class ChangeColor
	{
		public	float	limit_sec;
		public	Color	after_color = Color.white;
	}
	
	public	ChangeColor[]	_color_list;
	
	private static Color[]	_color_table = new Color[]{ Color.red };	// 将来の拡張用
	
	void Awake () 
	{
		AwakeOut();
	}
	
	void Update () 
	{
		UpdateOut();
		
		UpDateSpriteColor();
	}
	
	private void UpDateSpriteColor()
	{
		UILabel sprite = getSprite();
		if	( sprite == null ) return;
		
		float currentTime = getCurrentTime();
		
		// The scan runs from the last entry back, and the first threshold above the remaining time
		// wins. With thresholds [60, 10], 5 s left picks the 10 s color and 30 s left picks the 60
		// s color.
		for	( int i = _color_list.Length-1 ; i >= 0 ; i -- )
		{
			ChangeColor cc = _color_list[i];
			
			if	( currentTime < cc.limit_sec )
			{
				// The color is assigned only when it differs from the current one.
				if	( !sprite.color.Equals( cc.after_color ) )
					sprite.color = cc.after_color;
				break;
			}
		}
	}
	
	public void setChangeColorList( JSONchange_color[] color_list )
	{
		if	( color_list == null ) return;
		
		ChangeColor[] org = _color_list;
		
		_color_list = new ChangeColor[ color_list.Length ];
		
		for	( int i = 0 ; i < color_list.Length ; i ++ )
		{
			JSONchange_color cc = color_list[i];
			_color_list[i] = new ChangeColor();
			/* json instance */
			_color_list[i].limit_sec = cc.limit_sec + 1.0f;
			if	( cc.after_color != null ) 
			{
				_color_list[i].after_color = (Color)(cc.after_color);
			}
			/* last instance */
			else
			if	( org != null && i < org.Length )
			{
				_color_list[i].after_color = org[i].after_color;
			}
			/* default instance */
			else
			{
				_color_list[i].after_color = getTableColor( i );
			}
		}
	}
	
	/// <summary>
	/// An index past the end of the table reuses its last color, so with the single red entry every
	/// index gets red.
	/// </summary>
	private static Color getTableColor( int no )
	{
		if	( _color_table == null ) return Color.white;
		if	( _color_table.Length <= 0 ) return Color.white;
		if	( no >= _color_table.Length )
			return _color_table[ _color_table.Length - 1 ];
		return _color_table[ no ];
	}
}
