
[UnityEngine.AddComponentMenu( "PJK/UI(System)/GREEヘッダ閉じ" )]
public class TitleCloseJalsatoHeader : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// クリック時処理.
	/// </summary>
	void OnClick()
	{
		// Closes the JALSATO SDK widget when this UI object is clicked.
		SystemJalsatoSDKWidget.Dismiss();
	}
}
