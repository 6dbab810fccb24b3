/*
 * Every frame, shrinks the background image's Y scale below its starting value by one itemInterval
 * for each inactive row. Rows are counted under every utlUICloseUpList in this object's hierarchy.
 * If no image is assigned, the component disables itself in Start.
 */
using UnityEngine;

/*
 * utlUIAnnounceBackクラス
 * このスクリプトをアタッチした背景オブジェを、内部に存在する行列用グリッドの
 * 非アクティブオブジェ数に合わせてサイズ変更を繰り返す。
 */
public class utlUIAnnounceBack : MonoBehaviour
{
    public GameObject backImgObj;
    private float backImgSize;

    private utlUICloseUpList[] _closeUpLists;
	
	void Awake()
	{
		// The lists are gathered once, from the whole hierarchy under the root, so lists added
		// later are not counted.
		_closeUpLists = gameObject.transform.root.gameObject.GetComponentsInChildren<utlUICloseUpList>();	
	}
	
	void Start () 
    {
        if (backImgObj != null)
        {
            backImgSize = backImgObj.transform.localScale.y;
        }
		else
		{
			enabled = false;
			return;
		}
	}
	
	// Update is called once per frame
	void Update () 
    {
		if(_closeUpLists == null || _closeUpLists.Length == 0)
		{
			return;
		}
		
		// For example, two inactive rows with an interval of 0.5 give a Y scale of the start value
		// minus 1.0. The size is recomputed from the start value each frame, so it never
		// accumulates.
		float disactiveMin = 0;

		// gridList - item
		for ( int j = 0; j < _closeUpLists.Length; j++ )	
		{
			// gridList num
			int childNum = _closeUpLists[j].transform.GetChildCount();
			
	       	for (int i = 0; i < childNum; i++)
        	{
	       	     if (_closeUpLists[j].transform.GetChild(i).gameObject.active == false)
	       	     {
	       	         disactiveMin += _closeUpLists[j].itemInterval;
	       	     }
	       	}
		}
		// 非アクティブ行数に合わせて背景Scaleを変更.
        if (backImgObj != null)
        {
            Vector3 tmpSize = backImgObj.transform.localScale;
            backImgObj.transform.localScale = new Vector3(tmpSize.x, backImgSize-disactiveMin, tmpSize.z);
        }
	}
}
