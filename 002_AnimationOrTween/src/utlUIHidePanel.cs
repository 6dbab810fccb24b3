using UnityEngine;

/// <summary>
/// Turns on the UIPanel on this object once loading is over, then removes itself.
/// </summary>
public class utlUIHidePanel : MonoBehaviour {
	
	private int cnt = 1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( !SceneCommonRequest._isLoading ){
			// Waits two frames after loading ends before enabling, counting 1, 0, then firing
			// below 0.
			if( cnt < 0 ){
				
				UIPanel panel = this.gameObject.GetComponent<UIPanel>();
				if( panel != null ){
					panel.enabled = true;
				}
				
				// Removed at once so the panel is enabled only a single time.
				DestroyImmediate( this );
			}
			else{
				cnt--;
			}
		}
	
	}
}
