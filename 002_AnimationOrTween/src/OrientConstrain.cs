/*
 * Copies the target's world rotation onto this object in every LateUpdate. Without a target it
 * switches itself off. While playing it adds the baseConstrain suffix to its name. Awake saves the
 * original name first, so OnDestroy can strip the rotation curves bound to that name and restore
 * it.
 */
using UnityEngine;
[ExecuteInEditMode]
[AddComponentMenu("Mobile/Constrain/OrientConstrain")]
public class OrientConstrain : baseConstrain
{
	private string _baseName;

	void Awake()
	{
		//本来の名前の退避
		_baseName = gameObject.transform.name;
	}

    void Start ()
    {
        if(_target == null)
		{
			enabled = false;
			return;
		}

		if(Application.isPlaying)
		{
			//移植先でアイテム付け替えて、元のクリップを殺せるように
			gameObject.transform.name = _baseName+_gDummyName;
		}
    }

	void OnDestroy()
	{
		killAnimationCurve(gameObject.transform,string.Empty,_baseName);
		if(gameObject.transform.name.CompareTo(_baseName+_gDummyName) == 0)
		{
			//名前を元に戻しておく
			gameObject.transform.name = _baseName;
		}
	}

	void LateUpdate ()
	{
		gameObject.transform.rotation = _target.rotation;
	}
}
