using UnityEngine;

/// <summary>
/// Keeps the card and the skill chip picked in the deck editor, and drops the picks (with the
/// highlights they caused) on a new pick, after a swap or when the editor slides in. It also holds
/// the model the skill list clones for each skill.
/// </summary>
public class pjkDeckComponentSelectManager : MonoBehaviour
{
	public GameObject _skillCloneObject = null;			///< スキル一覧に並べるモデル
	public pjkDeckComponentDeckArea _deckArea = null;	///< 編集中のデッキ

	private pjkDeckComponentSelect _activeObject = null;
	private pjkDeckComponentSkillSelect _activeSkillObject = null;

	public GameObject getSkillCloneObject()
	{
		return _skillCloneObject;
	}
	
	public pjkDeckComponentSelect getActiveObject()
	{
		return _activeObject;
	}
	
	///< カードを選択し、デッキ内の入れ替え先をハイライトする
	public void setActiveObject(pjkDeckComponentSelect obj)
	{
		resetActiveObject();
		_activeObject = obj;
		obj.setCardSelectMode(pjkDeckComponentSelect.enmSelectMode.CardSelect_Select);
		if (_deckArea != null)	_deckArea.updateSelectMode(obj);
	}
	
	///< カードの選択とハイライトを解除する(スキル効果の表示はそのまま)
	public void resetActiveObject()
	{
		_activeObject = null;
		pjkDeckComponentSelect[] objs = FindObjectsOfType(typeof(pjkDeckComponentSelect)) as pjkDeckComponentSelect[];
		for(int i = 0; i < objs.Length; i++) {
			if (objs[i].isSelect() || objs[i].isReplaceTargetObject()) {
				objs[i].setCardSelectMode(pjkDeckComponentSelect.enmSelectMode.CardSelect_None);
			}
		}
	}
	
	public pjkDeckComponentSkillSelect getActiveSkillObject()
	{
		return _activeSkillObject;
	}
	
	///< スキルチップを選択する(表示の切り替えはスキルチップ側)
	public void setActiveSkillObject(pjkDeckComponentSkillSelect obj)
	{
		resetActiveSkillObject();
		_activeSkillObject = obj;
	}
	
	///< スキルチップの選択とハイライトを解除する
	public void resetActiveSkillObject()
	{
		_activeSkillObject = null;
		pjkDeckComponentSkillSelect[] objs = FindObjectsOfType(typeof(pjkDeckComponentSkillSelect)) as pjkDeckComponentSkillSelect[];
		for(int i = 0; i < objs.Length; i++) {
			if (objs[i].IsSelected() || objs[i].isReplaceTargetObject()) {
				objs[i].setSkillSelectMode(pjkDeckComponentSkillSelect.enmSelectMode.SkillSelect_None);
			}
		}
	}
}
