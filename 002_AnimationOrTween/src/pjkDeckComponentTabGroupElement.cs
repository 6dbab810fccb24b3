/*
 * Each tab's listener calls pressTabButton, which records the tab and repaints the group. The
 * recorded tab gets _activeColor labels and the 00_tab_02 sprite, and every other tab gets
 * _inactiveColor and 00_tab_01. resetColor paints all tabs inactive without forgetting _activeTab,
 * so the next repaint brings the highlight back.
 */
using UnityEngine;

/// <summary>
/// デッキ編成画面のタブボタン群。押されたタブを選択色に、他を通常色にする。
/// resetTabActive で選択を外し、resetColor で選択はそのままに全タブを通常色に戻す。
/// </summary>
public class pjkDeckComponentTabGroupElement : MonoBehaviour
{
	public GameObject[] _tabButton;		///< タブボタン(UIEventListener 付き)

	/// <summary>
	/// Each component is a 0-255 value divided by 255 into Unity's 0-1 range.
	/// </summary>
	public Color _activeColor = new Color(23.0f/255.0f, 64.0f/255.0f, 0f, 1);
	public Color _inactiveColor = Color.white;

	private GameObject _activeTab = null;

	void Start()
	{
		if (_tabButton == null)	return;
		for (int i = 0; i < _tabButton.Length; i++)
		{
			if (_tabButton[i] == null)	continue;
			UIEventListener ev = _tabButton[i].GetComponent<UIEventListener>();
			if (ev != null)
			{
				ev.onClick = pressTabButton;
			}
		}
	}

	///< タブが押された
	private void pressTabButton(GameObject go)
	{
		_activeTab = go;
		updateTabColor();

		// The sound comes from the pressed tab's own SystemPlaySE, if it has one.
		SystemPlaySE se = go.GetComponent<SystemPlaySE>();
		if (se != null)
		{
			se.playSound();
		}
	}

	///< タブをoffにする
	public void resetTabActive()
	{
		_activeTab = null;
		updateTabColor();
	}

	///< 全タブを通常色で表示する(選択は残す)
	public void resetColor()
	{
		if (_tabButton == null)	return;
		for (int i = 0; i < _tabButton.Length; i++)
		{
			setTabColor(_tabButton[i], false);
		}
	}

	private void updateTabColor()
	{
		if (_tabButton == null)	return;
		for (int i = 0; i < _tabButton.Length; i++)
		{
			// When _activeTab is null, as after resetTabActive, no tab matches and all tabs are
			// painted inactive.
			setTabColor(_tabButton[i], _tabButton[i] == _activeTab);
		}
	}

	///< ラベルの色とタブのスプライト(00_tab_01:通常 / 00_tab_02:選択)を切り替える
	private void setTabColor(GameObject tab, bool active)
	{
		if (tab == null)	return;

		UILabel[] labels = tab.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].color = active ? _activeColor : _inactiveColor;
		}
		UISprite[] sprites = tab.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sprites.Length; i++)
		{
			// Sprites with any other name are left unchanged.
			if (active && sprites[i].spriteName == "00_tab_01")
			{
				sprites[i].spriteName = "00_tab_02";
			}
			else if (!active && sprites[i].spriteName == "00_tab_02")
			{
				sprites[i].spriteName = "00_tab_01";
			}
		}
	}
}
