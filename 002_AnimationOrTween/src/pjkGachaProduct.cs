/*
 * Runs a card-draw presentation as a per-frame step machine. Update first waits for scene loading
 * and for pending file requests to finish. Each STEP then plays a model clip, a camera clip and a
 * set of spawned effects, and moves on when a clip ends or the mouse is released. Initialize runs
 * once on the first Update outside scene loading: it looks up and hides the UI objects by name,
 * maps steps to clip names and picks the visible carton from the "gacha_type" value. Cards are
 * shown one at a time until the last one exposes the back button.
 */
using UnityEngine;
using System.Collections.Generic;

public class pjkGachaProduct : MonoBehaviour
{
	/// <summary>
	/// Cast to int, a value indexes m_ObjectCarton and is compared against the entries of
	/// m_KiraIgnoreList.
	/// </summary>
	public enum GACHA_TYPE
	{
		NORMAL,
		PREMIUM,
		PREMIUM10,
		RAID,
		RARERAID,
		GACHA_05,
		GACHA_06,
		GACHA_07,
		GACHA_08,
		GACHA_09,
		MAX,
	};
	/// <summary>
	/// Static, so it is shared by every instance; SetGachaType resets it to NORMAL before reading
	/// the dictionary value.
	/// </summary>
	public static GACHA_TYPE m_GachaType = GACHA_TYPE.NORMAL;
	
	private const string UI_OBJECT_NAME = "UI_gacha_product";
	private const string UI_START_OBJECT_NAME = "gacha_product_start_btn";
	private const string UI_SKIP_OBJECT_NAME = "gacha_product_skip_btn";
	private const string UI_NEXT_OBJECT_NAME = "gacha_product_next_btn";
	private const string UI_BACK_OBJECT_NAME = "gacha_product_back_btn";
	private const string UI_CARD_OBJECT_NAME = "gacha_product_card";
	private const string UI_CARD_CARD_OBJECT_NAME = "gacha_product_card_card_img";
	private const string UI_CARD_NEW_OBJECT_NAME = "gacha_product_card_new_get";
	private const string UI_CARD_RARE_OBJECT_NAME = "gacha_product_card_rare_text";
	private const string UI_RESULT_OBJECT_NAME = "gacha_product_result";
	private const string UI_RESULT_INFO_OBJECT_NAME = "gacha_product_result_info_text";
	private const string UI_EFF_PLANE1_OBJECT_NAME = "gacha_product_eff_circle_01";
	private const string UI_EFF_PLANE2_OBJECT_NAME = "gacha_product_eff_circle_02";
	private const string UI_EFF_CIRCLE_OBJECT_NAME = "gacha_product_eff_halo";
	
	/// <summary>
	/// Used as the card count whenever the UI root object cannot be found.
	/// </summary>
	private const int CARD_MAX = 10;
		
	/// <summary>
	/// MAX also serves as the "nothing yet" value for the current step fields, so the first
	/// comparison against m_Step always counts as a change.
	/// </summary>
	public enum STEP
	{
		START = 0,	//GACHA開始
		WAIT,
		GACHA_DIRECTION,//演出
		GACHA_END,	//カードの表示
		GACHA_END_WAIT,//消去
		GACHA_END_WAIT_LAST,//最後
		GACHA_END_EXIT,//最後退去

		MAX,
	};

	/// <summary>
	/// Initialize fills both maps only for START through GACHA_END_WAIT, so SetAnimStep and
	/// SetCamStep must only be called with those five steps.
	/// </summary>
	private Dictionary<STEP, string>	m_StepAnimName = new Dictionary<STEP, string>();
	private Dictionary<STEP, string>	m_StepCamName = new Dictionary<STEP, string>();


	/// <summary>
	/// Number of cards to present; the last card has index m_CardDisp-1.
	/// </summary>
	private int							m_CardDisp = (int)CARD_MAX;
	/// <summary>
	/// Because this starts at MAX while m_Step defaults to START, the first frame after loading
	/// runs START's entry work.
	/// </summary>
	private STEP						m_CurrentStep = STEP.MAX;
	private STEP						m_CurrentAnimStep = STEP.MAX;
	private STEP						m_CurrentCamStep = STEP.MAX;
	
	private bool			m_IsInitialize;
	/// <summary>
	/// Stays false, and blocks the step machine, until the file manager reports no error, no
	/// pending requests and no level load.
	/// </summary>
	public bool			m_IsLoad;
	
	public string m_AnimNameSTART;
	public string m_CamNameSTART;
	public string m_AnimNameWAIT;
	public string m_CamNameWAIT;
	public string m_AnimNameGACHA_DIRECTION;
	public string m_CamNameGACHA_DIRECTION;
	public string m_AnimNameGACHA_END;
	public string m_CamNameGACHA_END;
	public string m_AnimNameGACHA_END_WAIT;
	public string m_CamNameGACHA_END_WAIT;
	/// <summary>
	/// Index of the card currently shown; GACHA_END_WAIT increments it after each click.
	/// </summary>
	public int m_CardDispNow = 0;
	
	public STEP m_Step;
	
	/// <summary>
	/// Seconds since the last step change; only START reads it, to delay the start button by half a
	/// second.
	/// </summary>
	private float m_Time = 0.0f;
	
	private GameObject m_ObjStartBtn;
	private GameObject m_ObjSkipBtn;
	private GameObject m_ObjNextBtn;
	private GameObject m_ObjBackBtn;
	private GameObject m_ObjCard;
	private GameObject m_ObjCardImg;
	private GameObject m_ObjNew;
	private GameObject m_ObjRareText;
	private GameObject m_ObjResult;
	private GameObject m_ObjInfoText;
	
	private GameObject m_ObjEffCircleDisp;	
	private GameObject[] m_ObjEffPlaneDisp = new GameObject[2];

	private Animation m_CamAnim;
	
	public GameObject m_GachaObj;
	/// <summary>
	/// Cross-fade length in seconds used when moving into WAIT, GACHA_DIRECTION and GACHA_END_WAIT
	/// clips.
	/// </summary>
	public float m_GachaObjInterpolate = 0.256f;

	/// <summary>
	/// m_Name selects an entry in m_EffectSeed, and m_AttachName names a transform under
	/// m_GachaObj. m_Pos is a local offset when that transform is found, and a world position
	/// otherwise.
	/// </summary>
	[System.Serializable]
	public class EffectInfo
	{
		public string m_Name;
		public string m_AttachName;
		public Vector3 m_Pos = new Vector3();
	};

	public EffectInfo[] m_EffectSTART = new EffectInfo[0];
	public EffectInfo[] m_EffectWAIT = new EffectInfo[0];
	public EffectInfo[] m_EffectGACHA_DIRECTION = new EffectInfo[0];
	public EffectInfo[] m_EffectGACHA_END = new EffectInfo[0];
	public EffectInfo[] m_EffectGACHA_END_WAIT = new EffectInfo[0];

	public string m_CartonAttachName;
	public GameObject[] m_ObjectCarton;
	/// <summary>
	/// Gacha type indices for which effects whose name contains m_KiraName are not spawned.
	/// </summary>
	public int[] m_KiraIgnoreList;
	public string m_KiraName;

	/// <summary>
	/// Every effect spawned by PlayEffect; passing null to PlayEffect destroys them all and empties
	/// this list.
	/// </summary>
	private List<GameObject> m_CurrentExecuteEffect = new List<GameObject>();

	/// <summary>
	/// Parents each non-null carton to the transform named m_CartonAttachName, searched anywhere
	/// under m_GachaObj. The local pose is zeroed so the carton follows that animated node.
	/// </summary>
	private void Awake()
	{
		for (int i = 0; i < m_ObjectCarton.Length; i++)
		{
			if (m_ObjectCarton[i] != null && m_GachaObj != null)
			{
				Transform parent = SearchTransform(m_GachaObj.transform, m_CartonAttachName);
				if (parent != null)
				{
					m_ObjectCarton[i].transform.parent = parent;
					m_ObjectCarton[i].transform.localPosition = Vector3.zero;
					m_ObjectCarton[i].transform.localRotation = Quaternion.identity;
				}
			}
		}
	}

	private void Initialize()
	{
		// Queues card image downloads only when the UI root exists. Update holds m_IsLoad false
		// until the request count drops to zero.
		if (IsEnableUI())
		{
            int z_max = pjkDeckSystemData.getCardNum();
			for(int z=z_max-1; z>=0; z--)
			{
				pjkDeckDataCard card = pjkDeckSystemData.getCardDataFromNo(z);
				FileManager._instance.addLoadRequestGET(card.l_image, true, card.l_image_ver);
			}
		}
		
		// GameObject.Find skips inactive objects, so every lookup below has to happen before
		// something deactivates the object or its ancestors. The card and result objects are
		// looked up after the image and labels.
		InitializeUIPosition();
		
		m_ObjStartBtn = InitializeUI(UI_START_OBJECT_NAME, false);
		m_ObjSkipBtn = InitializeUI(UI_SKIP_OBJECT_NAME, false);
		m_ObjNextBtn = InitializeUI(UI_NEXT_OBJECT_NAME, false);
		m_ObjBackBtn = InitializeUI(UI_BACK_OBJECT_NAME, false);
		m_ObjCardImg = InitializeUI(UI_CARD_CARD_OBJECT_NAME, false);
		m_ObjNew = InitializeUI(UI_CARD_NEW_OBJECT_NAME, false);
		m_ObjRareText = InitializeUI(UI_CARD_RARE_OBJECT_NAME, false);
		m_ObjInfoText = InitializeUI(UI_RESULT_INFO_OBJECT_NAME, false);

		m_ObjCard = InitializeUI(UI_CARD_OBJECT_NAME, false);
		m_ObjResult = InitializeUI(UI_RESULT_OBJECT_NAME, false);

		m_ObjEffPlaneDisp[0] = InitializeUI(UI_EFF_PLANE1_OBJECT_NAME, false);
		m_ObjEffPlaneDisp[1] = InitializeUI(UI_EFF_PLANE2_OBJECT_NAME, false);
		m_ObjEffCircleDisp = InitializeUI(UI_EFF_CIRCLE_OBJECT_NAME, false);

		m_CardDispNow = 0;
		// The legacy camera Animation component; IsCamEnd treats a missing or disabled one as
		// already finished.
		m_CamAnim = Camera.main.animation;
		
		m_StepAnimName.Add(STEP.START, m_AnimNameSTART);
		m_StepAnimName.Add(STEP.WAIT, m_AnimNameWAIT);
		m_StepAnimName.Add(STEP.GACHA_DIRECTION, m_AnimNameGACHA_DIRECTION);
		m_StepAnimName.Add(STEP.GACHA_END, m_AnimNameGACHA_END);
		m_StepAnimName.Add(STEP.GACHA_END_WAIT, m_AnimNameGACHA_END_WAIT);
		
		m_StepCamName.Add(STEP.START, m_CamNameSTART);
		m_StepCamName.Add(STEP.WAIT, m_CamNameWAIT);
		m_StepCamName.Add(STEP.GACHA_DIRECTION, m_CamNameGACHA_DIRECTION);
		m_StepCamName.Add(STEP.GACHA_END, m_CamNameGACHA_END);
		m_StepCamName.Add(STEP.GACHA_END_WAIT, m_CamNameGACHA_END_WAIT);

		InitializeCardInfo();

		SetGachaType();
		// Only the carton whose index equals the gacha type stays active; for example, PREMIUM (1)
		// leaves only m_ObjectCarton[1] enabled.
		for (int i = 0; i < m_ObjectCarton.Length; i++)
		{
			if (m_ObjectCarton[i] != null)
			{
				m_ObjectCarton[i].SetActiveRecursively((int)m_GachaType == i);
			}
		}

		SetAudioListener();
	}

	/// <summary>
	/// The stored value is 1-based. For example, "3" with at least three cartons gives index 2
	/// (PREMIUM10), while values outside 1..m_ObjectCarton.Length leave NORMAL. int.Parse throws on
	/// non-numeric text.
	/// </summary>
	public void SetGachaType()
	{
		m_GachaType = GACHA_TYPE.NORMAL;

		if (JSONdictionary.DataBase == null)
		{
			return;
		}
		
		string value = JSONdictionary.getValue("gacha_type");
		
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		
		int work = int.Parse(value);
		
		if (work < 1 || work > m_ObjectCarton.Length)
		{
			return;
		}
		
		m_GachaType = (GACHA_TYPE)(work-1);
	}

	/// <summary>
	/// A voice number of -1 means no voice is pending.
	/// </summary>
	private int			m_VoiceNumber = -1;
	private float		m_VoiceTimer = 0.0f;

	/// <summary>
	/// The key uses the 1-based card number, so the first card (index 0) reads "snd_no1"; a missing
	/// or negative value leaves any earlier pending voice as it was.
	/// </summary>
	private void SetVoice(int count)
	{
		if (JSONdictionary.DataBase == null)
		{
			return;
		}

		string key = "snd_no" + count.ToString();
			
		string value = JSONdictionary.getValue(key);
		
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		
		int work = int.Parse(value);
		
		if (work < 0)
		{
			return;
		}

		m_VoiceNumber = work;
		m_VoiceTimer = 0.0f;
	}
	
	/// <summary>
	/// Plays the pending voice once, after at least 0.25 seconds of accumulated frame time since
	/// SetVoice, and then clears it.
	/// </summary>
	private void CallVoice()
	{
		if(m_VoiceNumber>=0)
		{
			m_VoiceTimer += Time.deltaTime;
			if(m_VoiceTimer>=0.25f)
			{
				m_VoiceTimer = 0.0f;
				SoundVoice.generate(m_VoiceNumber);
				m_VoiceNumber = -1;
			}
		}
	}

	private void SetAudioListener()
	{
		//SE/VOICEを混ざらないようにAudioListenerをカメラに付ける
		if (!IsEnableUI())
		{
			GameObject camera = GameObject.Find("Main Camera");
			if (camera != null)
			{
				camera.AddComponent<AudioListener>();
			}
		}
	}
	
	public bool		m_isPlayerData = false;
	
	/// <summary>
	/// The new step is picked up at the start of the next Update, which also runs that step's entry
	/// work.
	/// </summary>
	public void SetStep(STEP step)
	{
		m_Step = step;
	}

	//--------------------------------------------------------------------
	public Transform SearchTransform(Transform current, string name)
	{
		if(current.name == name)
		{
			return current;
		}
		
		for(int i=0; i<current.GetChildCount(); ++i)
		{
			Transform child;
			child = SearchTransform(current.GetChild(i), name);
			if(child != null) return child;
		}
		
		return null;
	}

	//ある程度寄せる
	private void SetAnimStep(STEP step, float interp = 0.0f)
	{
		// Repeat calls with the same step do nothing, so calling it every frame does not restart
		// the clip. The step is recorded even when the name is empty or the clip is missing, and
		// then the previous clip keeps playing. An interp of 0 plays at once; otherwise the clip
		// cross-fades over interp seconds.
		if (m_CurrentAnimStep != step)
		{
			m_CurrentAnimStep = step;

			string animName = m_StepAnimName[m_CurrentAnimStep];

			if (animName != null && animName != string.Empty)
			{
				AnimationClip clip = m_GachaObj.animation.GetClip(animName);

				if (clip != null)
				{
					if (interp == 0.0f)
					{
						m_GachaObj.animation.Play(animName);
					}
					else
					{
						m_GachaObj.animation.CrossFade(animName, interp);
					}
				}
			}
		}
	}

	private STEP GetAnimStep()
	{
		return m_CurrentAnimStep;
	}
	
	private void SetCamStep(STEP step)
	{
		// Same once-per-step rule as SetAnimStep, but camera clips always start at once, without a
		// cross-fade.
		if (m_CurrentCamStep != step)
		{
			m_CurrentCamStep = step;
			
			string animName = m_StepCamName[m_CurrentCamStep];
			if (animName != null && animName != string.Empty)
			{
				AnimationClip clipEnd = m_CamAnim.GetClip(animName);
				if (clipEnd != null)
				{
					m_CamAnim.Play(animName);
				}
			}
		}
	}

	private STEP GetCamStep()
	{
		return m_CurrentCamStep;
	}	
	
	private bool IsAnimEnd()
	{
		// A missing model or Animation component counts as finished, so the flow is never held by
		// it.
		if (m_GachaObj == null || m_GachaObj.animation == null || !m_GachaObj.animation.isPlaying)
		{
			return true;
		}

		return false;
	}

	private bool IsCamEnd()
	{
		// A disabled camera animation also counts as ended; START then moves on to WAIT in its
		// first frame, and GACHA_DIRECTION moves on to GACHA_END.
		if (m_CamAnim == null || !m_CamAnim.isPlaying || !m_CamAnim.enabled)
		{
			return true;
		}

		return false;
	}
	
	private void PlayEffect(EffectInfo[] effectInfoList)
	{
		//NULLなら全消し
		if (effectInfoList == null)
		{
			foreach (GameObject effect in m_CurrentExecuteEffect)
			{
				if (effect != null)
				{
					Object.Destroy(effect);
				}
			}

			m_CurrentExecuteEffect.Clear();
			return;
		}

		// An empty list neither spawns anything nor clears effects from earlier steps.
		if (effectInfoList != null && effectInfoList.Length == 0)
		{
			return;
		}
		
		// New effects are added to those already tracked; earlier ones are removed only through
		// the null branch above.
		foreach (EffectInfo effectInfo in effectInfoList)
		{
			if (effectInfo.m_Name == null || effectInfo.m_Name == string.Empty)
			{
				continue;
			}

			//キラ演出の無視チェック
			bool ignore = false;
			// An effect is skipped only when the current gacha type is listed and m_KiraName is
			// non-empty and contained in the effect name.
			foreach (int ignoreCapsule in m_KiraIgnoreList)
			{
				if ((int)m_GachaType == ignoreCapsule && !string.IsNullOrEmpty(m_KiraName) && effectInfo.m_Name.Contains(m_KiraName))
				{
					ignore = true;
					break;
				}
			}

			if (ignore)
			{
				continue;
			}

			// Returns null when no seed name matches, in which case nothing is tracked.
			GameObject effect = generateEffect(m_EffectSeed, effectInfo.m_Name);
			if (effect != null)
			{
				m_CurrentExecuteEffect.Add(effect);
				Transform parent = SearchTransform(m_GachaObj.transform, effectInfo.m_AttachName);
				if (parent != null)
				{
					effect.transform.parent = parent;
					effect.transform.localPosition = effectInfo.m_Pos;
					effect.transform.localRotation = Quaternion.identity;
				}
				else
				{
					effect.transform.position = effectInfo.m_Pos;
					effect.transform.rotation = Quaternion.identity;
				}
			}
		}
	}

	private bool IsEnableUI()
	{
		// GameObject.Find only finds active objects, so an inactive UI root counts as absent.
		GameObject ui = GameObject.Find(UI_OBJECT_NAME);

		if (ui != null)
		{
			return true;
		}

		return false;
	}

	private void InitializeUIPosition()
	{
		GameObject ui = GameObject.Find(UI_OBJECT_NAME);

		if (ui != null)
		{
			// Only UIPanels that are direct children of a UIAnchor get their local position
			// zeroed; deeper panels are left alone.
			UIAnchor[] anchors = ui.GetComponentsInChildren<UIAnchor>();
			foreach (UIAnchor anchor in anchors)
			{
				for (int i = 0; i < anchor.transform.GetChildCount(); ++i)
				{
					Transform anchored = anchor.transform.GetChild(i);

					if (anchored != null)
					{
						UIPanel panel = anchored.gameObject.GetComponent<UIPanel>();

						if (panel != null)
						{
							panel.gameObject.transform.localPosition = Vector3.zero;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns null when no active object has that name; every UI helper below accepts null. A
	/// GameObject has exactly one Transform, so only its own name is recorded for OnDestroy to
	/// unregister.
	/// </summary>
	private GameObject InitializeUI(string name, bool isEnable = false)
	{
		GameObject ui = GameObject.Find(name);
		
		if (ui != null)
		{
			Transform[] transformList = ui.GetComponents<Transform>();
			foreach (Transform transform in transformList)
			{
				m_ObjectNames.Add(transform.gameObject.name);
				SceneRootInfo.addHideWithName(transform.gameObject.name, transform.gameObject);
			}
			
			ui.SetActiveRecursively(isEnable);
		}
		
		return ui;
	}

	private void SetActiveUI(GameObject obj, bool isEnable)
	{
		if (obj != null)
		{
			obj.SetActiveRecursively(isEnable);
		}
	}

	/// <summary>
	/// Does nothing when the object or its utlVirtualAreaAnimation component is absent.
	/// </summary>
	private void ApplyToTypeUI(GameObject obj, utlVirtualAreaAnimation.TYPE type)
	{
		if (obj != null)
		{
			utlVirtualAreaAnimation animation = obj.GetComponent<utlVirtualAreaAnimation>();

			if (animation != null)
			{
				animation.setAnimationTYPE(type);
			}
		}
	}

	private bool IsEndAnimUI(GameObject obj)
	{
		// Reports true when the object or component is absent, so a missing element never counts
		// as still animating.
		if (obj != null)
		{
			utlVirtualAreaAnimation animation = obj.GetComponent<utlVirtualAreaAnimation>();
			
			if (animation != null)
			{
				return animation.isEndAnimation();
			}
		}
		
		return true;
	}

	private void SetTextUI(GameObject obj, string name, string text)
	{
		if (obj != null)
		{
			// With a name, the label is taken from the child found by FindChild; with null, from
			// obj itself.
			if (name != null)
			{
				Transform transform = obj.transform.FindChild(name);
				if (transform != null)
				{
					UILabel label = transform.GetComponent<UILabel>();
					
					if (label != null)
					{
						label.text = text;
					}
				}
			}
			else
			{
				UILabel label = obj.GetComponent<UILabel>();
				
				if (label != null)
				{
					label.text = text;
				}
			}
		}
	}
	
	private void SetImageUI(GameObject obj, string name, string image_name)
	{
		GeneralResourceFile grf;

		//追加するレスポンスファイルがココから作成されるまでの間は、何もしない
		if(string.IsNullOrEmpty(image_name)) return;

		// An empty image name or a resource not yet loaded leaves the sprite unchanged.
		grf = FileManager._instance.getResource(image_name);

		//リソースがまだ生成されない場合は、何もしない
		if(grf==null) return;

		Texture2D texture = grf.texture;

		if (obj != null)
		{
			if (name != null)
			{
				Transform transform = obj.transform.FindChild(name);
				if (transform != null)
				{
					UISprite sprite = transform.GetComponent<UISprite>();
					
					if (sprite != null)
					{
						utlUIReplaceSprite.replace(sprite, texture);
					}
				}
			}
			else
			{
				UISprite sprite = obj.GetComponent<UISprite>();
				
				if (sprite != null)
				{
					utlUIReplaceSprite.replace(sprite, texture);
				}
			}
		}
	}

	private void InitializeCardInfo()
	{
		GameObject ui = GameObject.Find(UI_OBJECT_NAME);

		if (ui != null)
		{
			// When the UI root exists but there is no card list, the previous value (initially
			// CARD_MAX) is kept.
			if(pjkDeckSystemData.isCardList())
			{
				m_CardDisp = pjkDeckSystemData.getCardNum();	//ガチャで排出されるカード数
			}
		}
		else
		{
			m_CardDisp = CARD_MAX;
		}
	}

	private void SetCardInfoToUI(int card_no)
	{
		pjkDeckDataCard card = pjkDeckSystemData.getCardDataFromNo(card_no);
		
		// An unknown card index leaves the previous card's text, image and new mark on screen.
		if (card == null)
		{
			return;
		}
		
		// Any non-zero IsNew result shows the new mark.
		bool isNew = card.IsNew() == 0 ? false : true;
		SetActiveUI(m_ObjNew, isNew);
		SetTextUI(m_ObjRareText, null, card.rarity_str);
		SetTextUI(m_ObjInfoText, null, card.name);
		SetImageUI(m_ObjCardImg, null, card.l_image);
	}

	//クリックかのチェック
	public bool GetInput(GameObject button = null)
	{
		// With no button, any left-button release anywhere counts. With a button, the same global
		// release counts only while its UIButtonMessage is enabled and set to OnRelease.
		if (button != null)
		{
			UIButtonMessage buttonMessage = button.GetComponent<UIButtonMessage>();

			// Reports a click this frame while the button's message is enabled on release.
			if (buttonMessage != null && buttonMessage.enabled && buttonMessage.trigger == UIButtonMessage.Trigger.OnRelease)
			{
				return Input.GetMouseButtonUp(0);
			}

			return false;
		}

		return Input.GetMouseButtonUp(0);
	}

	/// <summary>
	/// Order per frame: loading guard, one-time Initialize, wait for file loads, detect the step
	/// change, run the step, advance time, hide the back button in early steps, then the pending
	/// voice.
	/// </summary>
	private void Update()
	{
		//シーン遷移共通処理
		if (SceneCommonRequest._isLoading)
		{
			return;
		}

		if (!m_IsInitialize)
		{
			Initialize();
			m_IsInitialize = true;
		}

		if (!m_IsLoad)
		{
			FileManager fm = FileManager._instance;

			// On a file manager error, the step machine never starts and this check repeats every
			// frame.
			if(fm.error!=FileManager.ERROR.NONE)
			{
				return;
			}

			if(fm.getRestRequest()!=0 || Application.isLoadingLevel)
			{
				return;
			}

			m_IsLoad = true;
		}

		//切り替え時に同じフレームでやりたいことがあるので
		//ここで切り替わった判定を取得
		bool isChangeStep = false;
		// Steps changed inside the switch below are only detected here on the next frame, so entry
		// work always runs one frame after the transition.
		if (m_CurrentStep != m_Step)
		{
			isChangeStep = true;
			m_CurrentStep = m_Step;
		}

		//時間リセット
		if (isChangeStep)
		{
			m_Time = 0.0f;
		}

		switch (m_CurrentStep)
		{
		case STEP.START:
			if (isChangeStep)
			{
				PlayEffect(m_EffectSTART);
			}

			//Waitに行っていたらそちらを優先するように
			if (GetAnimStep() != STEP.WAIT)
			{
				SetAnimStep(STEP.START);
			}

			SetCamStep(STEP.START);
			// Once the START clip finishes, the model cross-fades into its WAIT clip while the
			// step is still START.
			if (GetAnimStep() == STEP.START && IsAnimEnd())
			{
				SetAnimStep(STEP.WAIT, m_GachaObjInterpolate);
			}

			if (m_Time >= 0.5f)
			{
				SetActiveUI(m_ObjStartBtn, true);
			}

			// A finished camera clip takes priority over a click in the same frame, and it moves
			// to WAIT without clearing START's effects.
			if (IsCamEnd())
			{
				m_Step = STEP.WAIT;
			}
			else if (GetInput() && m_ObjStartBtn != null && m_ObjStartBtn.active)
			{
				PlayEffect(null);
				SetActiveUI(m_ObjStartBtn, false);
				SetActiveUI(m_ObjSkipBtn, true);
				
				m_Step = STEP.GACHA_DIRECTION;
			}
			break;
			
		case STEP.WAIT:
			if (isChangeStep)
			{
				PlayEffect(m_EffectWAIT);
			}
			if (GetAnimStep() == STEP.START && IsAnimEnd())
			{
				SetAnimStep(STEP.WAIT, m_GachaObjInterpolate);
			}

			SetCamStep(STEP.WAIT);
			SetActiveUI(m_ObjStartBtn, true);
			
			// Any release counts here, since the start button is forced visible every frame of
			// WAIT.
			if (GetInput())
			{
				PlayEffect(null);
				SetActiveUI(m_ObjStartBtn, false);
				SetActiveUI(m_ObjSkipBtn, true);
				
				m_Step = STEP.GACHA_DIRECTION;
			}
			break;
			
		case STEP.GACHA_DIRECTION:
			if (isChangeStep)
			{
				PlayEffect(m_EffectGACHA_DIRECTION);
			}

			SetAnimStep(STEP.GACHA_DIRECTION, m_GachaObjInterpolate);
			SetCamStep(STEP.GACHA_DIRECTION);
			// When the camera finishes, the step moves on and keeps the running effects; a click
			// skips ahead and destroys them.
			if (IsCamEnd())
			{
				SetActiveUI(m_ObjSkipBtn, false);
				
				m_Step = STEP.GACHA_END;
			}
			else if (GetInput())
			{
				PlayEffect(null);
				SetActiveUI(m_ObjSkipBtn, false);
				
				m_Step = STEP.GACHA_END;
			}
			break;
			
		case STEP.GACHA_END:
			// Entry work shows the card, result and ring objects with their IN animation. It also
			// fills in the current card and queues its voice.
			if (isChangeStep)
			{
				PlayEffect(m_EffectGACHA_END);
              	SetActiveUI(m_ObjCard, true);
				ApplyToTypeUI(m_ObjCard, utlVirtualAreaAnimation.TYPE.IN);
				SetActiveUI(m_ObjResult, true);
				ApplyToTypeUI(m_ObjResult, utlVirtualAreaAnimation.TYPE.IN);
				SetCardInfoToUI(m_CardDispNow);
				
				for (int i = 0; i < 2; i++)
				{
					SetActiveUI(m_ObjEffPlaneDisp[i], true);
					ApplyToTypeUI(m_ObjEffPlaneDisp[i], utlVirtualAreaAnimation.TYPE.IN);
				}
				SetActiveUI(m_ObjEffCircleDisp, true);
				ApplyToTypeUI(m_ObjEffCircleDisp, utlVirtualAreaAnimation.TYPE.IN);
				
				SetVoice(m_CardDispNow+1);
			}

			SetAnimStep(STEP.GACHA_END, 0.0f);
			SetCamStep(STEP.GACHA_END);
			// For example, with m_CardDisp 10, cards 0 through 8 offer the next button and card 9
			// offers the back button.
			if (IsCamEnd())
			{
				if (m_CardDispNow == m_CardDisp-1)
				{
					SetActiveUI(m_ObjBackBtn, true);
					m_Step = STEP.GACHA_END_WAIT_LAST;
				}
				else
				{
					SetActiveUI(m_ObjNextBtn, true);
					m_Step = STEP.GACHA_END_WAIT;
				}
			}
			break;
			
		case STEP.GACHA_END_WAIT:
			if (isChangeStep)
			{
				PlayEffect(m_EffectGACHA_END_WAIT);
			}

			SetAnimStep(STEP.GACHA_END_WAIT, m_GachaObjInterpolate);
			SetCamStep(STEP.GACHA_END_WAIT);
			if (GetInput())
			{
				PlayEffect(null);
				SetActiveUI(m_ObjNextBtn, false);
				SetActiveUI(m_ObjCard, false);
				SetActiveUI(m_ObjResult, false);

				for (int i = 0; i < 2; i++)
				{
					SetActiveUI(m_ObjEffPlaneDisp[i], false);
				}
				SetActiveUI(m_ObjEffCircleDisp, false);

				// The GACHA_END clips are started here, in the click frame, so the later
				// SetAnimStep and SetCamStep calls in GACHA_END see the same step and do not
				// restart them.
				m_CardDispNow++;
				
				SetAnimStep(STEP.GACHA_END, 0.0f);
				SetCamStep(STEP.GACHA_END);
				m_Step = STEP.GACHA_END;
			}
			break;
			
		case STEP.GACHA_END_WAIT_LAST:
			SetAnimStep(STEP.GACHA_END_WAIT, m_GachaObjInterpolate);
			SetCamStep(STEP.GACHA_END_WAIT);
			// Only a release accepted by GetInput for the visible back button counts here.
			if (m_ObjBackBtn != null && m_ObjBackBtn.active)
			{
				if (GetInput(m_ObjBackBtn))
				{
					// The OUT animations leave the objects active; GACHA_END_EXIT then does
					// nothing further.
					ApplyToTypeUI(m_ObjCard, utlVirtualAreaAnimation.TYPE.OUT);
					ApplyToTypeUI(m_ObjResult, utlVirtualAreaAnimation.TYPE.OUT);
					
					for (int i = 0; i < 2; i++)
					{
						ApplyToTypeUI(m_ObjEffPlaneDisp[i], utlVirtualAreaAnimation.TYPE.OUT);
					}
					ApplyToTypeUI(m_ObjEffCircleDisp, utlVirtualAreaAnimation.TYPE.OUT);
					
					m_Step = STEP.GACHA_END_EXIT;
				}
			}
			break;

		case STEP.GACHA_END_EXIT:
			//リザルト演出中止
			break;

		default:
			break;
		}

		m_Time += Time.deltaTime;

		// Relies on enum order: START, WAIT and GACHA_DIRECTION come before GACHA_END, so the back
		// button is hidden during them.
		if ((int)m_CurrentStep < (int)STEP.GACHA_END)
		{
			SetActiveUI(m_ObjBackBtn, false);
		}

		CallVoice();
	}
	
	//----------------------------------- シーンルートでアイテムのHide制御を行うためのリスト
	//
	//	敢えてタグ管理にしませんでした。
	//	
	private List<string>	m_ObjectNames = new List<string>();
	//	
	//-----------------------------------
	//
	private void OnDestroy()
	{
		//シーンルート
		foreach(string name in m_ObjectNames)
		{
			// Unregisters every name that InitializeUI registered with SceneRootInfo.
			SceneRootInfo.removeHideByName( name );
		}
		
		// The shared card and skill lists are emptied, so card data is not available after this
		// object is destroyed.
		pjkDeckSystemData.clearCardList();
		pjkDeckSystemData.clearSkillList();
	}

	public void SetNewMark(bool flag)
	{
		SetActiveUI(m_ObjNew, flag);
	}
	
	//GameObjectの種の設定
		//エフェクトのシード
	public EffectSeed[]	m_EffectSeed;
	/// <summary>
	/// Prefab source for generateEffect, looked up by m_Name.
	/// </summary>
	[System.Serializable]
	public class EffectSeed
	{
		public string m_Name;
		public GameObject m_prefab;
	};
	
	/// <summary>
	/// Instantiates the prefab of the first seed whose name compares equal. It returns null when
	/// seed is null or nothing matches, and the caller tracks the new object.
	/// </summary>
	private GameObject generateEffect(EffectSeed[] seed, string name)
	{
		GameObject work = null;
		if (seed == null)
		{
			return null;
		}
		foreach(EffectSeed cell in seed)
		{
			if(cell.m_Name.CompareTo(name)==0)
			{
				work = Instantiate(cell.m_prefab) as GameObject;
				return work;
			}
		}

		return work;
	}
}
