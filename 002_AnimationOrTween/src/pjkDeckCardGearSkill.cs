using UnityEngine;

/// <summary>
/// One skill chip of the deck screens (a gear skill slot or an entry of the skill list). Its first
/// label shows the skill name, or the empty-slot text for an empty slot. Locked slots (not
/// available, or level too low) keep the text of their model.
/// </summary>
public class pjkDeckCardGearSkill : MonoBehaviour
{
	public pjkDeckDataSkill data = new pjkDeckDataSkill();	///< 表示するスキル
	private bool _isLock = false;							///< 使えない枠

	void Update()
	{
		if (_isLock)	return;
		
		UILabel label = GetComponentInChildren<UILabel>();
		if (label == null)	return;
		// Empty slots carry a negative id.
		label.text = (data.user_skill_id < 0) ? pjkDeckSystem.getEmptySlotMessage() : data.name;
	}
	
	///< 使えない枠(ロック中)にする
	public void setLock(bool isLock)
	{
		_isLock = isLock;
	}
}
