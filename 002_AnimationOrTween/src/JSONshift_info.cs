/*
 * Named list of shifts with a cursor. set jumps to an absolute position and move steps relative to
 * the cursor; both clamp to the list range and return false when clamping occurs. _currentShift
 * yields the entry at the cursor or null.
 */
using System;

[Serializable]
public class JSONshift_info : JSONbase {
	public string		name;
	public JSONshift_list[]	shift_list;
	
	private bool		__enableForceShift = true;
	/// <summary>
	/// -1 means no position, so _currentShift is null until set or move runs.
	/// </summary>
	[NonSerializedAttribute]	public	int				_shiftPosition = -1;
	
	public JSONshift_info() {
	}

	public bool	move(int offset)
	{
		if(shift_list == null)
		{
			return false;
		}
		
		bool	canMove = true;
		
		// With 3 entries at position 1, offset +5 gives 6, which is clamped to 2 and returns
		// false. An empty list ends at -1.
		_shiftPosition += offset;
		if(_shiftPosition < 0)
		{
			_shiftPosition = 0;
			canMove = false;
		}
		else if(_shiftPosition >= shift_list.Length)
		{
			_shiftPosition = shift_list.Length - 1;
			canMove = false;
		}
		
		return canMove;
	}
	
	public bool	set(int position)
	{
		if(shift_list == null)
		{
			return false;
		}
		
		// Resets to zero so move lands exactly on position; set(-1) clamps to 0 and returns false.
		_shiftPosition = 0;
		return move(position);
	}

	public bool		_enableForceShift
	{
		get	{	return __enableForceShift;	}
		set	{	__enableForceShift = value;	}
	}

	public JSONshift_list	_currentShift {	get {	return ((shift_list != null && _shiftPosition >= 0 && _shiftPosition < shift_list.Length) ? shift_list[_shiftPosition] : null);	}	}
}
