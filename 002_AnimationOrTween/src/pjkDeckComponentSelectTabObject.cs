/*
 * Makes a clicked tab the active tab of its tab control. Start routes the listener's click to
 * pressTabButton and adds a slide sound player when none exists. A click hands this tab to the
 * control, then plays that sound unless the control reports a check-box update.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent(typeof(UIEventListener))]
[RequireComponent(typeof(BoxCollider))]
public class pjkDeckComponentSelectTabObject : MonoBehaviour {
    public pjkDeckComponentSelectTabControl _tabControl;

	// Use this for initialization
	void Start () {
        UIEventListener uIEventListener = this.gameObject.GetComponent<UIEventListener>();
        if (uIEventListener == null)
        {
            // Without a listener no click can arrive, so the component switches itself off before
            // any sound setup.
            this.enabled = false;
            return;
        }
        uIEventListener.onClick = pressTabButton;

        SystemPlaySE _se = this.GetComponent<SystemPlaySE>();
        if (_se == null)
        {
            _se = this.gameObject.AddComponent<SystemPlaySE>();
            _se._seNo = SystemSound.enmPrefabsSE.se_slide;
        }
    }
	
	// Update is called once per frame
	void Update () {
	}

	public void  pressTabButton (GameObject go)
	{
		if(_tabControl==null)
		{
			return;
		}
        _tabControl.setActiveTabObject(this);
        if (!_tabControl.IsCheckBoxUpdate)
        {
            SystemPlaySE _se = this.GetComponent<SystemPlaySE>();
            if (_se)
                _se.playSound();
        }
	}
}
