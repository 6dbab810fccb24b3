using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ページ切り替えリスト（JSON sw_list）: each active child is one page, laid out side by side
/// pageInterval apart with the current page at x = 0. A swipe of fixLength or more turns one page
/// (no wrap at the ends); the pages slide into place by moveSpeed a frame. Turning to a page pushes
/// its link parameter (param_list) and runs its step of the data shift (shift_info).
/// utlUIPagingIcon shows the page dots from GetLength / GetCurrentNo.
/// </summary>
public class utlUIPagingList : utlUIListBase
{
	public float pageInterval = 640.0f;			//ページの間隔
	private readonly float fixLength = 30.0f;	//ページ送りになるドラッグ量
	private readonly float moveSpeed = 100.0f;	//移動速度の１フレームにおける値

	private int currentNo = 0;			//表示中のページ
	private float moveValue = 0.0f;		//表示中のページの x

	private bool pressMode = false;		//プレス時にはtrue
	private float pressDrag = 0.0f;		//プレス中の移動量

	void Start()
	{
		UIEventListener listener = UIEventListener.Get(this.gameObject);
		listener.onPress = this.OnPagingAreaPress;
		listener.onDrag = this.OnPagingAreaDrag;
	}

	void Update()
	{
		if (!pressMode)
		{
			// The page eases back to its place after a swipe or a page turn.
			if (moveValue > 0.0f)
			{
				moveValue = Mathf.Max(moveValue - moveSpeed, 0.0f);
			}
			else if (moveValue < 0.0f)
			{
				moveValue = Mathf.Min(moveValue + moveSpeed, 0.0f);
			}
		}
		updatePages();
	}

	//ページ（アクティブな子）
	private List<Transform> getPages()
	{
		List<Transform> pages = new List<Transform>();
		for (int i = 0; i < transform.GetChildCount(); ++i)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.active)
			{
				pages.Add(child);
			}
		}
		return pages;
	}

	//配置
	private void updatePages()
	{
		List<Transform> pages = getPages();
		// Pages hidden by data may leave the current number past the end.
		if (currentNo >= pages.Count)
		{
			currentNo = Mathf.Max(pages.Count - 1, 0);
		}
		for (int i = 0; i < pages.Count; ++i)
		{
			Vector3 pos = pages[i].localPosition;
			pages[i].localPosition = new Vector3((i - currentNo) * pageInterval + moveValue, pos.y, pos.z);
		}
	}

	public int GetLength()
	{
		return getPages().Count;
	}

	public int GetCurrentNo()
	{
		return currentNo;
	}

	/// <summary>
	/// 指定ページを表示する
	/// </summary>
	public void setCurrentNo(int no)
	{
		moveValue = 0.0f;
		changePage(no);
		updatePages();
	}

	//ページを切り替えてリンク情報とシフトを設定
	private void changePage(int no)
	{
		currentNo = no;
		setParam(no);
		setShiftInfo(no);
	}

	public override void activeAll()
	{
		for (int i = 0; i < transform.GetChildCount(); ++i)
		{
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}

	public override void reset()
	{
		pressMode = false;
		pressDrag = 0.0f;
		moveValue = 0.0f;
		updatePages();
	}

	//******************************************
	//アクション
	void OnPagingAreaPress(GameObject go, bool state)
	{
		if (state)
		{
			pressDrag = 0.0f;
			pressMode = true;
		}
		else
		{
			int length = GetLength();
			// A drag to the right shows the previous page, a drag to the left the next one. The
			// page keeps its place on screen and eases in from there.
			if (pressDrag >= fixLength && currentNo > 0)
			{
				moveValue -= pageInterval;
				changePage(currentNo - 1);
			}
			else if (pressDrag <= -fixLength && currentNo < length - 1)
			{
				moveValue += pageInterval;
				changePage(currentNo + 1);
			}
			pressMode = false;
		}
	}

	//ドラッグ
	void OnPagingAreaDrag(GameObject go, Vector2 delta)
	{
		if (!pressMode)
		{
			return;
		}
		pressDrag += delta.x;
		moveValue += delta.x;
	}
}
