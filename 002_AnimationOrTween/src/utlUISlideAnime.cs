using UnityEngine;

/// <summary>
/// スライドアニメーション: slides a panel in and out sideways with SpringPosition, for panels whose
/// utlVirtualAreaAnimation is off (it hands setAnimationTYPE over to setSlide).
/// IN springs the panel to x = _inX, OUT to x = _outX (the deck screens wait for 0 and -800);
/// the _targetObjs go along by the same amount from where they were placed. A null slot stays put.
/// </summary>
public class utlUISlideAnime : MonoBehaviour
{
	// 一緒にスライドするオブジェクト
	public GameObject[] _targetObjs;

	private readonly float _inX = 0.0f;
	private readonly float _outX = -800.0f;
	// SpringPositionの強さ
	private readonly float _strength = 10.0f;

	// _targetObjsの置かれた位置（IN時の位置）
	private Vector3[] _targetHome;
	private bool[] _hasHome;

	void Awake()
	{
		takeHome();
	}

	// Each slot takes its home the first time it holds an object (in Awake, or on a later slide
	// for targets set after Awake).
	private void takeHome()
	{
		if (_targetObjs == null)
		{
			return;
		}
		if (_targetHome == null || _targetHome.Length != _targetObjs.Length)
		{
			_targetHome = new Vector3[_targetObjs.Length];
			_hasHome = new bool[_targetObjs.Length];
		}
		for (int i = 0; i < _targetObjs.Length; ++i)
		{
			if (!_hasHome[i] && _targetObjs[i] != null)
			{
				_targetHome[i] = _targetObjs[i].transform.localPosition;
				_hasHome[i] = true;
			}
		}
	}

	public void setSlide(utlVirtualAreaAnimation.TYPE type)
	{
		float x;
		if (type == utlVirtualAreaAnimation.TYPE.IN)
		{
			x = _inX;
		}
		else if (type == utlVirtualAreaAnimation.TYPE.OUT)
		{
			x = _outX;
		}
		else
		{
			// IDLE / ACTIVE / INFO_* do not move the panel.
			return;
		}

		Vector3 pos = transform.localPosition;
		SpringPosition.Begin(gameObject, new Vector3(x, pos.y, pos.z), _strength);

		takeHome();
		if (_targetObjs != null)
		{
			for (int i = 0; i < _targetObjs.Length; ++i)
			{
				if (_targetObjs[i] == null)
				{
					continue;
				}
				Vector3 home = _targetHome[i];
				SpringPosition.Begin(_targetObjs[i], new Vector3(home.x + (x - _inX), home.y, home.z), _strength);
			}
		}
	}
}
