/*
 * While the announcement is showing, every other enabled BoxCollider in the scene is switched off,
 * leaving only the OK button and the pages clickable. SetEnd switches those colliders back on and
 * destroys the announcement object.
 */
using UnityEngine;
using System.Collections.Generic;

public class utlUIAnnounce : MonoBehaviour
{
	public GameObject ButtonOK;
	public GameObject Pages;

	/// <summary>
	/// This holds only the colliders this component disabled, so colliders that were already off
	/// stay off after SetEnd.
	/// </summary>
	private List<BoxCollider> ColliderList;
	
	// Use this for initialization
	void Start ()
	{
		BoxCollider buttonOK_Col = ButtonOK.GetComponent<BoxCollider>();
		BoxCollider pages_Col = Pages.GetComponent<BoxCollider>();

		BoxCollider[] colList = (FindObjectsOfType( typeof( BoxCollider ) ) as BoxCollider[]);
		ColliderList = new List<BoxCollider>();
		
		foreach (BoxCollider col in colList)
		{
			if( col.enabled == true && 
			    col != buttonOK_Col && 
			    col != pages_Col )
			{
				col.enabled = false;
				ColliderList.Add(col);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void SetEnd()
	{
		// 行列までの当たり判定を元に戻す.
		if(ColliderList!=null)
		{
			foreach (BoxCollider col in ColliderList)
			{
				col.enabled = true;
			}
		}

		// The announcement object goes away only after input has been restored to the rest of the
		// scene.
		Destroy(gameObject);
	}
}
