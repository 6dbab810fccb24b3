/*
 * Works out, once per run, a UI height for a fixed 640-unit width from the screen size, along with
 * several width, aspect and scale ratios that other code reads through the static getters. When
 * the derived height is below 960, the height is held at 960 and a centred, narrower camera rect
 * is produced instead. Awake runs init and hands the height to the UIRoot on the same object.
 * Start then removes the component, and the static values stay set.
 */
using UnityEngine;
[AddComponentMenu("ZALNOVIA/UI/NGUIルート補正")]
public class utlUIAutoRoot : MonoBehaviour
{
    static public readonly int _gWidth = 640;////定数
	static private int __gHeight = 960;
    static private bool _gIsInit = false;

    static private float __gWidthRate = 1.0f;
    static private float __gAspectRate = 1.0f;
    static private float __gVAspectRate = 1.0f;
    static private float __gScaleRatio = 1.0f;
    static private float __gRevScaleRatio = 1.0f;
    static private Rect __gCameraRect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
    static private float __gVAspectDiffRate = 1.0f;
    static private bool __gNeedFGCamera = false;
	static public float _gWidthRate {
		get {
			return __gWidthRate;
		}
	}
	static public float _gAspectRate {
        get {
            return __gAspectRate;
        }
    }
    static public float _gVAspectRate {
        get {
            return __gVAspectRate;
        }
    }
    static public float _gScaleRatio {
		get {
			return __gScaleRatio;
		}
	}
    static public float _gRevScaleRatio {
        get {
            return __gRevScaleRatio;
        }
    }
    static public Rect _gCameraRect {
		get {
			return __gCameraRect;
		}
	}
    static public float _gVAspectDiffRate {
        get {
            return __gVAspectDiffRate;
        }
    }
	static public bool _gNeedFGCamera{
		get{ 
			return __gNeedFGCamera;
		}
	}
	static public int _gHeight{
		get{
			return __gHeight;
		}
	}

	static public void init()
	{
		// Only the first call computes anything, so a later change in screen size has no effect on
		// these values.
		if (!_gIsInit) {
			float width = (float)Screen.width;
			float height = (float)Screen.height;
			_gIsInit = true;
			// Scales the screen height to a 640 width and drops the fraction, e.g. 1080x1920 gives
			// 1920/(1080/640) = 1137.
			__gHeight = (int)((float)height / ((float)width / _gWidth));
			// Example: 1536x2048 gives 853, so adjust is 853/960 ≈ 0.889, width becomes ≈ 1365,
			// and the rect is x ≈ 0.056, w ≈ 0.889.
			if( _gHeight < 960 ){
				__gNeedFGCamera = true;

				float adjust = _gHeight / 960.0f;
				width *= adjust;
				__gHeight = 960;
				__gCameraRect = new Rect((1.0f - adjust) * 0.5f, 0.0f, adjust, 1.0f);
			}
			// These ratios use the possibly narrowed width but the real screen height.
			__gWidthRate = _gWidth / width;
			__gAspectRate = width / height;
			__gVAspectRate = height / width;
			__gScaleRatio = ( ( 1.0f / 1.5f ) / __gAspectRate );
			__gRevScaleRatio = ( 1.0f / __gScaleRatio );
			__gVAspectDiffRate = __gVAspectRate / ( ( 960.0f / _gWidth ) );
		}
    }

    void Awake()
    {
		init();
        UIRoot _uiRoot = gameObject.GetComponent<UIRoot>();
        if (_uiRoot != null)
        {
			// Turning automatic off makes the root use the manualHeight set on the next line.
			_uiRoot.automatic = false;
            _uiRoot.manualHeight = _gHeight;
        }
		else{
			this.enabled = false;
		}
    }

    void Start()
    {
        // By this point Awake has already applied the height, and the static values outlive the
        // component.
        DestroyImmediate(this);
    }
}
