/*
 * Shows the SDK widget once and hides it on request, using static flags shared by all instances.
 * Start calls runWidget to clear the wait flag. Update then calls Show once scene jumps are
 * enabled, and _IsWidget stops repeat shows. Dismiss sets the wait flag again, so the widget stays
 * hidden until runWidget is called again.
 */
using UnityEngine;
using Jalsato;

public class SystemJalsatoSDKWidget : MonoBehaviour
{
	private static bool _IsWidget;
	private static bool _IsWidgetWait = true; 



	// Use this for initialization
	void Start() 
	{
		runWidget();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (_IsWidgetWait) return;
		if (!SceneCommonRequest._isEnableJump) return;
		Show ();
	}

	private static void Show ()
	{
		if (_IsWidget)	return;
		Jalsato.WidgetPosition noAnchor = default(Jalsato.WidgetPosition);
		Jalsato.Widget.Show(noAnchor, false, false);
		_IsWidget = true;
	}

	public static void Dismiss ()
	{
		if (!_IsWidget)	return;
		Jalsato.Widget.Dismiss();
		_IsWidget = false;
		
		_IsWidgetWait = true;
	}

	public static void runWidget()
	{
		_IsWidgetWait = false;
	}
}
