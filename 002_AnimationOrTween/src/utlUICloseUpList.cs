using UnityEngine;

/// <summary>
/// 詰めリスト: lays its child rows out top-down, itemInterval apart, leaving out inactive rows so
/// the rows below close up. The first row sits offset below this object (none after
/// setPageDelOffset(true)). The rows are laid out again by listUpData and whenever a row is shown
/// or hidden.
/// The utlUIFullScroll of the scene adds GetChgScrollSize to its scroll size: the scroll size is
/// made for all rows with the offset, and shrinks by each closed row and a deleted offset
/// (utlUIAnnounceBack shrinks its background the same way).
/// </summary>
public class utlUICloseUpList : MonoBehaviour
{
	// 行の間隔
	public float itemInterval = 100.0f;

	// 先頭行の上の空き（ページ表示の分）
	private int _offset = 0;
	// trueならオフセットを無くす
	private bool _pageDelOffset = false;
	// 詰めた（非アクティブの）行数
	private int _closeNum = 0;
	// 前回並べた時の行の表示状態
	private bool[] _rowActive = null;

	void Start()
	{
		utlUIFullScroll scroll = FindObjectOfType(typeof(utlUIFullScroll)) as utlUIFullScroll;
		if (scroll != null)
		{
			scroll.AddUICloseUpList(this);
		}
		listUpData();
	}

	void Update()
	{
		if (isRowChanged())
		{
			listUpData();
		}
	}

	/// <summary>
	/// 今のオフセットで並べ直す
	/// </summary>
	public void listUpData()
	{
		listUpData(_offset);
	}

	/// <summary>
	/// オフセットを指定して並べ直す
	/// </summary>
	public void listUpData(int offset)
	{
		_offset = offset;

		Transform t = transform;
		int num = t.GetChildCount();
		_rowActive = new bool[num];
		_closeNum = 0;

		float y = _pageDelOffset ? 0.0f : -(float)_offset;
		for (int i = 0; i < num; ++i)
		{
			Transform row = t.GetChild(i);
			_rowActive[i] = row.gameObject.active;
			if (!_rowActive[i])
			{
				_closeNum++;
				continue;
			}
			row.localPosition = new Vector3(row.localPosition.x, y, row.localPosition.z);
			y -= itemInterval;
		}
	}

	/// <summary>
	/// ページ分のオフセットを無効にする
	/// </summary>
	public void setPageDelOffset(bool b)
	{
		_pageDelOffset = b;
	}

	/// <summary>
	/// スクロールサイズの変化量（詰めた行と無効にしたオフセットの分だけ縮む）
	/// </summary>
	public Vector2 GetChgScrollSize()
	{
		float chg = _closeNum * itemInterval;
		if (_pageDelOffset)
		{
			chg += _offset;
		}
		return new Vector2(0.0f, -chg);
	}

	private bool isRowChanged()
	{
		Transform t = transform;
		int num = t.GetChildCount();
		if (_rowActive == null || _rowActive.Length != num)
		{
			return true;
		}
		for (int i = 0; i < num; ++i)
		{
			if (_rowActive[i] != t.GetChild(i).gameObject.active)
			{
				return true;
			}
		}
		return false;
	}
}
