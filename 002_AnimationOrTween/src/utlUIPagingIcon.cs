/*
 * Draws a row of page-indicator icons for a paging list and shows at most pageIconMax of them at a
 * time. Each Update loads the icon prefab from Resources once. It rebuilds the icons when the
 * list's page count changes, then recolours, shows or hides, and re-centres them around the
 * current page. Last, it toggles the left and right arrow sprites. lowMode is shared state: it
 * records whether the visible window is pinned to the first pages or the last ones, and the arrows
 * read it too.
 */
using System;
using UnityEngine;

public class utlUIPagingIcon: MonoBehaviour
{
	public utlUIPagingList uiPage;

	private GameObject pageIconPrefab;
	private readonly string pageIconPrefabPath = "Prefabs/UI/announce_page_icon";

    public Color current = Color.white;
    public Color notCurrent = Color.grey;
    public float duration = 0.2f;
    public float pageIconInterval = 16.0f;
    public float pageIconScale = 1.0f;

	private GameObject[] pageIcon;
	/// <summary>
	/// Starts at -1 so the first Update with a loaded prefab rebuilds the icons for any
	/// non-negative page count.
	/// </summary>
	private int cashedPageIconNum = -1;
	private int pageIconNum;

    public UISprite leftSprite, rightSprite;
    public int pageIconMax = 5;

	private int currentNum;

	/// <summary>
	/// True while the window is pinned to the first pages, false once it is pinned to the last
	/// ones.
	/// </summary>
	private bool lowMode = true;

	private void updateIconPrefab()
	{
		if (pageIconPrefab != null) {
			return;
		}

		UnityEngine.Object obj
			= Resources.Load (pageIconPrefabPath, typeof(GameObject));
		if (obj == null) {
			return;
		}

		pageIconPrefab = obj as GameObject;
	}

	private void Start()
	{
		if (uiPage == null) {
			return;
		}
	}

	private void Update()
	{
		updateIconPrefab ();

		if (uiPage == null) {
			return;
		}

		if (pageIconPrefab == null) {
			return;
		}

		pageIconNum = uiPage.GetLength ();
		if (cashedPageIconNum != pageIconNum) {
			createIconPrefab ();
		}

		currentNum = uiPage.GetCurrentNo ();

		changeIconColor ();

		cashedPageIconNum = pageIconNum;

        updateLeftSprite();
        updateRightSprite();
	}

	private void createIconPrefab()
	{
		// デストロイ
		for (int i = transform.GetChildCount() -1; i >= 0; --i) {
			UnityEngine.Object.Destroy( transform.GetChild(i).gameObject );
		}

		int len = uiPage.GetLength();
		if (len == 0) {
			return;
		}

		pageIcon = new GameObject[len];
		// Centres the row on the parent; for example, with len 3 and interval 16, the icons sit at
		// -16, 0 and 16.
		float x = -pageIconInterval*(float)(len-1) * 0.5f;

		for (int no = 0; no < len; ++no) {
			Vector3 position = new Vector3(0, 0, 0);
			Quaternion rotation = Quaternion.identity;
			pageIcon[no] = Instantiate(pageIconPrefab, position, rotation) as GameObject;
			pageIcon[no].transform.parent = transform;
			pageIcon[no].transform.localPosition = new Vector3( x, 0, 0 );
			pageIcon[no].transform.localScale = new Vector3( pageIconScale, pageIconScale, 1 );
			// Icons start hidden; changeIconColor decides which ones become active.
			pageIcon[no].SetActiveRecursively( false );
			x += pageIconInterval;
		}
	}

	private void changeIconColor()
	{
		if (pageIconNum == 0) {
			return;
		}

		// デフォルト
		bool isLow = (currentNum < pageIconMax);
		// If the page count is small, both flags can be true; lowMode then keeps the previous
		// anchoring so the window does not flip between ends.
		bool isHigh = (currentNum >= pageIconNum - pageIconMax);

		// 2つともtrue
		if (isHigh) {
			if (isLow && lowMode == true) {
				isHigh = false;
			} else {
				lowMode = false;
			}
		// 2つ目がfalse
		}else if (isLow) {
			lowMode = true;
		}


		int cnt = 0;
		if (isHigh) {
			// Walks backwards so the count in setIconObj fills the window from the last page.
			for (int i = pageIconNum - 1; i >= 0; --i) {
				cnt = setIconObj(cnt, i, isLow, isHigh);
			}
		} else if (isLow) {
			for (int i = 0; i < pageIconNum; ++i) {
				cnt = setIconObj(cnt, i, isLow, isHigh);
			}
		} else {
			// Shows the block of pageIconMax pages holding the current one; for example, with max
			// 5 and current 7, mod is 2, so pages 5 to 9 are shown.
			int mod = currentNum % pageIconMax;
			for (int i = 0; i < pageIconNum; ++i) {
				bool isActive = (i >= (currentNum-mod)) && (i < (currentNum+pageIconMax-mod));

				pageIcon[i].SetActiveRecursively( isActive );
				
				GameObject spriteObj = pageIcon[i].transform.FindChild("icon").gameObject;
				if (spriteObj) {
					Color c = (i == currentNum) ? current : notCurrent;
					TweenColor.Begin( spriteObj, duration, c );
				}
			}
		}

		// localposition調整
		int posCnt = 0;
		// Counts the active icons so they can be re-centred just like in createIconPrefab.
		for (int i = 0; i < pageIconNum; ++i) {
			if (pageIcon[i].active) {
				posCnt++;
			}
		}
		if (posCnt >= 1) {
			// localposition調整
			float x = -pageIconInterval*(float)(posCnt-1) * 0.5f;
			for (int i = 0; i < pageIconNum; ++i) {
				if (pageIcon[i].active) {
					pageIcon[i].transform.localPosition = new Vector3( x, 0, 0 );
					x += pageIconInterval;
				}
			}
		}
	}

	int setIconObj(int cnt, int i, bool isLow, bool isHigh)
	{
		int ret = cnt;

		GameObject sprit_obj = pageIcon[i].transform.FindChild("icon").gameObject;

		bool isActive = false;
		Color color = notCurrent;
		if (currentNum == i) {
			color = current;
			isActive = true;
			++ret;
		} else if (i < pageIconMax && isLow == true) {
			// The current page also increments the count, so no more than pageIconMax icons become
			// active.
			if ((++ret) <= pageIconMax) {
				isActive = true;
			}
		} else if (i >= pageIconNum - pageIconMax && isHigh == true) {
			if ((++ret) <= pageIconMax) {
				isActive = true;
			}
		}

		pageIcon[i].SetActiveRecursively(isActive);
		TweenColor.Begin( sprit_obj, duration, color );
		return ret;
	}

    private void updateLeftSprite()
    {
		bool f = true;
        if (leftSprite == null) {
            return;
        }

		// isDisp means the window is at the start or every page fits, and then the left arrow is
		// hidden.
		bool isDisp = (currentNum < pageIconMax && lowMode == f);
        if (uiPage.GetLength() <= pageIconMax) {
            isDisp = true;
        }
        leftSprite.gameObject.SetActiveRecursively( !isDisp );
    }

    private void updateRightSprite()
    {
        if (rightSprite == null) {
            return;
        }

		// The right arrow is hidden while the window is pinned to the last pages or every page
		// fits.
		bool isDisp = (currentNum >= pageIconNum - pageIconMax && lowMode == false);
        if (uiPage.GetLength() <= pageIconMax) {
            isDisp = true;
        }
        rightSprite.gameObject.SetActiveRecursively( !isDisp );
    }
} 
