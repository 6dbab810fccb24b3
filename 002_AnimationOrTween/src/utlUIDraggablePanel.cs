using UnityEngine;

/// <summary>
/// ドラッグパネル: the scrolling panel of the deck skill list (pjkDeckComponentSkillListArea),
/// used as NGUI's UIDraggablePanel (ResetPosition puts the list back at its start).
/// </summary>
public class utlUIDraggablePanel : UIDraggablePanel
{
}
