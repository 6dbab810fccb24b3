/*
 * Adds a simple shadow to the UILabel on this object. Start creates a sibling object under the
 * same parent with its own UILabel. Update copies the source label's text, font, line width and
 * pivot onto it, colours it with font_color, places it one depth below and shifts it by
 * pos_offset. OnEnable and OnDisable switch the sibling along with this component.
 */
using UnityEngine;

/// <summary>
/// ラベルの簡易影作成スクリプト
/// </summary>
[AddComponentMenu("ZALNOVIA/UI/UILabelShadow")]
public class utlUILabelShadow : MonoBehaviour {
	private GameObject	shadowLabelObj;
	private UILabel		_label;
	private UILabel		_labelShadow;
	
	public Color		font_color;
	public Vector3		pos_offset;
	private Vector3		_last_pos_offset;

	private int		_hash;
	
	void Start ()
	{
		_label = gameObject.GetComponent<UILabel>();
		// Without a UILabel there is nothing to shadow, so the component switches itself off and
		// builds no sibling.
		if (!_label) {
			enabled = false;
			return;
		}
		
		shadowLabelObj = new GameObject();
		
		// Sharing the parent keeps the offset in the label's local space, e.g. label at (10,0,0)
		// with offset (2,-2,0) puts the shadow at (12,-2,0).
		shadowLabelObj.transform.parent = gameObject.transform.parent;
		shadowLabelObj.transform.localPosition = gameObject.transform.localPosition + pos_offset;
		shadowLabelObj.transform.localRotation = Quaternion.identity;
		shadowLabelObj.transform.localScale = gameObject.transform.localScale;
		shadowLabelObj.layer = utlUICommon._gUILayer;
		shadowLabelObj.name = gameObject.name + "_shadow";
		
		_labelShadow = shadowLabelObj.AddComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( _labelShadow!=null && _label!=null ){
			// Resyncs only when the text hash, position, scale or offset changed since the last
			// copy; the first frame normally triggers it because _hash starts at 0.
			if( _hash!=_label.text.GetHashCode()
			||  shadowLabelObj.transform.localPosition != gameObject.transform.localPosition
			||  shadowLabelObj.transform.localScale != gameObject.transform.localScale
			||  _last_pos_offset != pos_offset
			){
				_hash = _label.text.GetHashCode();
				_last_pos_offset = pos_offset;
				shadowLabelObj.transform.localPosition = gameObject.transform.localPosition + pos_offset;
				shadowLabelObj.transform.localScale = gameObject.transform.localScale;
				
				_labelShadow.lineWidth = _label.lineWidth;
				_labelShadow.font = _label.font;
				_labelShadow.text = _label.text;
				_labelShadow.pivot = _label.pivot;
				// One depth below the source so the shadow draws behind the label.
				_labelShadow.depth = _label.depth - 1;
				_labelShadow.color = font_color;
			}
		}
	}
	
	void OnEnable()
	{
		if (shadowLabelObj != null) shadowLabelObj.active = true;
	}

	void OnDisable()
	{
		if (shadowLabelObj != null) shadowLabelObj.active = false;
	}
}
