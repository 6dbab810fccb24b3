/*
 * Drives a staged card presentation as a per-frame state machine that moves through START,
 * MATERIAL_CARD_IN, COMPOSITE, END and END_WAIT. On each step change it plays the matching clips
 * on a display object, an optional second display object, an attached carton object and the
 * camera, and it spawns the configured effect prefabs. Update first waits for scene loading to
 * finish and runs Initialize once, which hides and registers UI objects by name and builds the
 * step-to-clip tables. It then waits until FileManager has no pending requests before any step
 * runs. Card images come from pjkDeckSystemData, where card 0 is the result, card 1 the base and
 * the rest the materials, and LateUpdate keeps the rank icon laid over the base card.
 */
using UnityEngine;
using System.Collections.Generic;


public class pjkCompositeDirect : MonoBehaviour
{
	/// <summary>
	/// Name of the UI root; IsEnableUI checks for it on every call, and its presence switches
	/// between the gauge-driven UI flow and the timed flow without UI.
	/// </summary>
	const string	UI_OBJECT_NAME		= "UI_composite_direct";
	/// <summary>
	/// Objects that StopUISoundEffect deactivates on a tap skip; START stops both of them,
	/// MATERIAL_CARD_IN only the second.
	/// </summary>
	const string	UI_SE_NAME_0        = "_compositeSe2";
    const string    UI_SE_NAME_1        = "_compositeSe3";
    /// <summary>
    /// Name and offsets passed to SystemDataShift.doShiftOffsetOfTop: offset 1 on entering
    /// COMPOSITE and offset 2 on entering END_WAIT.
    /// </summary>
    const string    SHIFT_DATA_NAME     = "FusionData";
    const int       SHIFT_NO_1          = 1;
    const int       SHIFT_NO_2          = 2;
	const string	UI_RESULT_NAME		= "UI_composite_result";
	const string	UI_START_OBJECT_NAME	     = "composite_direct_start_btn";
	const string	UI_SKIP_OBJECT_NAME	         = "composite_direct_skip_btn";
	const string	UI_NEXT_OBJECT_NAME	         = "composite_direct_next_btn";
	const string	UI_BACK_OBJECT_NAME	         = "composite_direct_back_btn";
	const string	UI_BASECARD_OBJECT_NAME	     = "composite_direct_basecard_img";
	/// <summary>
	/// Prefix for the material layouts: the layout for N cards adds N as two digits, and its image
	/// slots add _01_img upward, e.g. N = 3 gives composite_direct_materialcard_03 with slots
	/// composite_direct_materialcard_03_01_img to composite_direct_materialcard_03_03_img.
	/// </summary>
	const string	UI_MATERIALCARD_OBJECT_NAME	 = "composite_direct_materialcard_";
	const string	UI_EXPGAUGE_OBJECT_NAME		 = "composite_direct_exp_gauge";
	const string	UI_LVUP_OBJECT_NAME			 = "composite_direct_lv_up";
    const string    UI_INFO_EXPUP_OBJECT_NAME    = "composite_direct_info";
	const string	UI_EFF_PLANE1_OBJECT_NAME	 = "composite_direct_eff_circle_01";
	const string	UI_EFF_PLANE2_OBJECT_NAME	 = "composite_direct_eff_circle_02";
	const string	UI_EFF_CIRCLE_OBJECT_NAME	 = "composite_direct_eff_halo";
    const string    UI_BASE_CARD_RANK_ICON       = "Panel/rank_icon";

	/// <summary>
	/// Upper bound on material cards; with the UI present, Initialize rejects a deck of more than
	/// CARD_MAX + 2 cards and hides the layouts 01 to CARD_MAX other than the one in use.
	/// </summary>
	const int         CARD_MAX            = 10;


    // インスペクタで設定する項目
    private bool		m_IsInitialize = false;
	/// <summary>
	/// Becomes true once FileManager has no pending requests and no level is loading; until then
	/// Update runs no step logic.
	/// </summary>
	public bool			m_IsLoad = false;
    /// <summary>
    /// Per-step clip names for the display object (AnimName), the second display object
    /// (AnimName2), the camera (CamName) and the carton object (CartonName); Initialize copies them
    /// into the step dictionaries, so changing these fields afterwards has no effect.
    /// </summary>
    public string       m_AnimNameSTART;
    public string       m_AnimName2START;
    public string       m_CamNameSTART;
    public string       m_CartonNameSTART;
    public string       m_AnimNameMATERIAL_CARD_IN;
    public string       m_AnimName2MATERIAL_CARD_IN;
    public string       m_CamNameMATERIAL_CARD_IN;
    public string       m_CartonNameMATERIAL_CARD_IN;
    public string       m_AnimNameCOMPOSITE;
    public string       m_AnimName2COMPOSITE;
    public string       m_CamNameCOMPOSITE;
    public string       m_CartonNameCOMPOSITE;
    public string       m_AnimNameEND;
    public string       m_AnimName2END;
    public string       m_CamNameEND;
    public string       m_CartonNameEND;
    public string       m_CamNameEND_WAIT;
    public string       m_CartonNameEND_WAIT;
	/// <summary>
	/// Requested step; Update compares it with m_CurrentStep, and any difference counts as a step
	/// entry that runs the entry actions once and restarts m_Time.
	/// </summary>
	public STEP			m_Step = STEP.START;
	/// <summary>
	/// Seconds spent in the current step; it is reset on entry and advanced at the end of Update
	/// after the step logic, so the entry frame reads 0.
	/// </summary>
	private float		m_Time = 0.0f;

	/// <summary>
	/// Effects spawned on entry to each step; entries with an empty name are skipped and the rest
	/// are matched by name against m_EffectSeed.
	/// </summary>
	public EffectInfo[]	m_EffectSTART = new EffectInfo[0];
	public EffectInfo[]	m_EffectMATERIAL_CARD_IN = new EffectInfo[0];
	public EffectInfo[]	m_EffectCOMPOSITE = new EffectInfo[0];
	public EffectInfo[]	m_EffectEND = new EffectInfo[0];
	public EffectInfo[]	m_EffectEND_WAIT = new EffectInfo[0];
	
	/// <summary>
	/// Material card count, the deck size minus the result and base cards; with the UI present it
	/// must be 1 to CARD_MAX, and without the UI it stays 0.
	/// </summary>
	private int						m_CardDisp;

	private GameObject				m_ObjSkipBtn = null;
	private GameObject				m_ObjBaseCard = null;
	private GameObject				m_ObjMaterialCard = null;
	private GameObject				m_ObjExpGauge = null;
	private GameObject				m_ObjLvUp = null;
	private GameObject				m_ObjEffCircleDisp = null;

	/// <summary>
	/// Legacy Animation component of m_SetCamera, taken in Initialize and used by SetCamStep,
	/// IsCamEnd and SkipEffect.
	/// </summary>
	private Animation				m_CamAnim = null;
	
	/// <summary>
	/// Object whose Animation plays the per-step clips; effects and the carton object are attached
	/// under its hierarchy by child name.
	/// </summary>
	public  GameObject m_DispObj = null;
    public  GameObject m_DispObj2 = null;
	/// <summary>
	/// Cross-fade time in seconds passed to SetAnimStep; a value of 0 makes it call Play instead of
	/// CrossFade.
	/// </summary>
	public  float      m_DispObjInterpolate = 0.256f;
	
	/// <summary>
	/// Set when a tap skips START or MATERIAL_CARD_IN; COMPOSITE then starts its clips without a
	/// cross-fade.
	/// </summary>
	private bool       m_IsSkip = false;

	/// <summary>
	/// Name of the child under m_DispObj that the carton object is reparented to in Initialize;
	/// with no match, the carton keeps its parent.
	/// </summary>
	public  string          m_CartonAttachName;
	public  GameObject      m_ObjectCarton = null;

	/// <summary>
	/// Gauge _limitCount seen on the previous COMPOSITE frame; a rise from this value shows the
	/// level-up UI.
	/// </summary>
	private int				m_TimerGaugeLimitCountOld = 0;
	public	Camera			m_SetCamera	= null;
	/// <summary>
	/// Set during START; Update enables m_SetCamera only while this flag and m_IsInitialize are
	/// both true.
	/// </summary>
	private bool			m_SetCameraEnable = false;

	public	string			m_CamNameCardDisp;
	/// <summary>
	/// Frame number, counted at 60 frames per second from step entry, at which the card is revealed
	/// during the camera clip named m_CamNameCardDisp; 90 means 1.5 seconds. SkipEffect also uses
	/// it as a sound skip time.
	/// </summary>
	public	float			m_CardDispFrame     = 0.0f;
	/// <summary>
	/// Ensures that the card reveal in setCardDisp runs only once.
	/// </summary>
	private	bool			m_IsCardDisp		= false;
	
	/// <summary>
	/// Name-to-prefab table that generateEffect searches; the first entry with a matching name is
	/// used.
	/// </summary>
	public EffectSeed[]		m_EffectSeed;

	/// <summary>
	/// The two circle planes that setCardDisp shows and animates in.
	/// </summary>
	private	GameObject[] m_ObjEffPlaneDisp = new GameObject[2];

    /// <summary>
    /// Step-to-clip tables filled once in Initialize; Dictionary.Add throws on a repeated key, so
    /// that filling must not run twice.
    /// </summary>
    Dictionary<STEP, string> m_StepAnimName = new Dictionary<STEP, string>();
    Dictionary<STEP, string> m_StepAnimName2 = new Dictionary<STEP, string>();
    Dictionary<STEP, string> m_StepCamName = new Dictionary<STEP, string>();
	Dictionary<STEP, string> m_StepCartonName = new Dictionary<STEP, string>();

    // 現在実行中のアニメーション名
    STEP m_CurrentStep   = STEP.MAX;
    /// <summary>
    /// Last step applied to each track. They start at MAX, so the first request for a real step
    /// always counts as a change, and each track plays its clip again only when the step changes.
    /// </summary>
    STEP m_CurrentAnimStep = STEP.MAX;
    STEP m_CurrentAnimStep2 = STEP.MAX;
    STEP m_CurrentCamStep = STEP.MAX;
	STEP m_CurrentCartonStep = STEP.MAX;
    /// <summary>
    /// Effect instances spawned by PlayEffect since the last PlayEffect(null), across step
    /// boundaries; SkipEffect walks the same list.
    /// </summary>
    List<GameObject> m_CurrentExecuteEffect = new List<GameObject>();

	public  bool                m_isPlayerData  = false;
    GameObject                  m_base_card_rank_icon = null;
    /// <summary>
    /// Rank icon geometry in card design pixels: the icon size, its top-left offset inside the
    /// card, the card size and the card's reciprocal size, all used by LateUpdate.
    /// </summary>
    private readonly Vector2    _RANK_SIZE      = new Vector2(145.0f, 145.0f);
    private readonly Vector2    _RANK_DEFPOS    = new Vector2(510.0f, 56.0f);
    private readonly Vector2    _CARD_SIZE      = new Vector2(650.0f, 860.0f);
    private readonly Vector2    _CARD_SIZE_RATE = new Vector2( 1.0f / 650.0f, 1.0f / 860.0f);

	/// <summary>
	/// Names that InitializeUI registered with SceneRootInfo, removed again in OnDestroy; each call
	/// that finds an object adds one entry.
	/// </summary>
	List<string>				m_ObjectNames = new List<string>();

    // 初期化
    void Awake()
    {
        // カメラのセットアップ
		if(m_SetCamera != null){
			// The camera starts off; Update enables it only after Initialize has run and START has
			// set m_SetCameraEnable.
			m_IsInitialize = false;
			m_SetCamera.enabled = false;
			m_SetCameraEnable = false;
		}
    }

	/// <summary>
	/// Runs once from Update on the first frame after scene loading. With the UI present it
	/// validates the card count and queues large images; it then hides and registers the UI
	/// objects, fills card images, builds the step tables and attaches the carton object. An
	/// out-of-range card count sets SystemError._gErrorCode and returns before any of the later
	/// setup.
	/// </summary>
	private void Initialize()
	{
		if (IsEnableUI()) {
            GameObject ui_result = GameObject.Find(UI_RESULT_NAME);
            if (ui_result == null)
            {
                // Without the result UI, requests the large images of card 0 (result) and card 1
                // (base); Update waits for these requests before the first step runs.
                for (int i = 0; i < 2; i++)
                {
                    pjkDeckDataCard dc = pjkDeckSystemData.getCardDataFromNo(i);
                    if (dc != null)
                    { if (dc.l_image != null && dc.l_image != "")
                      {
                         FileManager._instance.addLoadRequestGET(dc.l_image);
                      }
                    }
                }
                
            }

            // Cards 0 and 1 are the result and the base, so a 5-card deck gives 3 material cards.
            m_CardDisp = pjkDeckSystemData.getCardNum() - 2;
            if( m_CardDisp < 1 ){
                SystemError._gErrorCode = SystemError.CODE.UNKNOWN;
                return;
            }
            if (m_CardDisp > CARD_MAX)
            {
                SystemError._gErrorCode = SystemError.CODE.UNKNOWN;
                return;
            }
        }
		
		// Puts the panels at their anchors' origin before the objects are hidden.
		InitializeUIPosition();
		// Every UI object found here is deactivated; the step logic shows each one later.
		GameObject objStartBtn		= InitializeUI( UI_START_OBJECT_NAME, false );
		m_ObjSkipBtn				= InitializeUI( UI_SKIP_OBJECT_NAME, false );
		GameObject objNextBtn		= InitializeUI( UI_NEXT_OBJECT_NAME, false );
		GameObject objBackBtn		= InitializeUI( UI_BACK_OBJECT_NAME, false );
		m_ObjBaseCard				= InitializeUI( UI_BASECARD_OBJECT_NAME, false );
        // Finds each material card's image slot inside the layout for m_CardDisp cards; a slot
        // that is not found stays null, and SetImageUI then skips it.
        GameObject[] objMaterialCard = new GameObject[m_CardDisp];
        string baseUIName = string.Format(UI_MATERIALCARD_OBJECT_NAME + "{0:D2}", m_CardDisp);
        for (int n = 0; n < m_CardDisp; n++)
        {
            string posfix = string.Format(baseUIName+"_{0:D2}_img", n+1);
            objMaterialCard[n] = InitializeUI(posfix, false);
        }
        
		// The layout is looked up after its image slots, because GameObject.Find returns only
		// active objects and deactivating the layout first would hide the slots from it.
		m_ObjMaterialCard			= InitializeUI( baseUIName, false );
        // Loads the base and material images now; the result image is applied later by
        // setCardDisp. m_base_card_rank_icon is still null at this point, so this call leaves the
        // rank icon alone.
        SetCardInfoToUI(null, m_ObjBaseCard, objMaterialCard);

        // Hides the layouts for the other card counts; with 3 materials it hides 01, 02 and 04 to
        // 10.
        for (int n = 0; n < CARD_MAX; n++)
        {
            if (n != m_CardDisp - 1)
            {
                string otherUIName = string.Format(UI_MATERIALCARD_OBJECT_NAME + "{0:D2}", n+1);
                
                InitializeUI(otherUIName, false);
            }
        }

		m_ObjExpGauge		    = InitializeUI( UI_EXPGAUGE_OBJECT_NAME, false );
        InitializeUI(UI_INFO_EXPUP_OBJECT_NAME, false);
		m_ObjLvUp			    = InitializeUI( UI_LVUP_OBJECT_NAME, false );
		m_ObjEffPlaneDisp[0]	= InitializeUI( UI_EFF_PLANE1_OBJECT_NAME, false);
		m_ObjEffPlaneDisp[1]	= InitializeUI( UI_EFF_PLANE2_OBJECT_NAME, false);
		m_ObjEffCircleDisp		= InitializeUI( UI_EFF_CIRCLE_OBJECT_NAME, false);
        m_base_card_rank_icon   = InitializeUI( UI_BASE_CARD_RANK_ICON, false);
        // The icon first shows card 1's rank, and setCardDisp later switches it to card 0's rank;
        // an empty rank name hides the icon instead.
        if(m_base_card_rank_icon != null){
            pjkDeckDataCard card    = pjkDeckSystemData.getCardDataFromNo( 1 );
            string sprite_name      = card.getRankImageName();
            UISprite rank_icon_sprite = m_base_card_rank_icon.gameObject.GetComponent<UISprite>();
            if(sprite_name == string.Empty){
                m_base_card_rank_icon.gameObject.active = false;
            }
            else{
                if( rank_icon_sprite != null ){
                    rank_icon_sprite.spriteName = sprite_name;
                    rank_icon_sprite.OnUpdate();
                    m_base_card_rank_icon.gameObject.active = true;
                }
            }
        }

		// Requires m_SetCamera to be assigned, since this component is read unconditionally.
		m_CamAnim = m_SetCamera.animation;

	    m_StepAnimName.Add(STEP.START, m_AnimNameSTART);
        m_StepAnimName2.Add(STEP.START, m_AnimName2START);
	    m_StepCartonName.Add(STEP.START, m_CartonNameSTART);
	    m_StepAnimName.Add(STEP.MATERIAL_CARD_IN, m_AnimNameMATERIAL_CARD_IN); 
        m_StepAnimName2.Add(STEP.MATERIAL_CARD_IN, m_AnimName2MATERIAL_CARD_IN);
	    m_StepCartonName.Add(STEP.MATERIAL_CARD_IN, m_CartonNameMATERIAL_CARD_IN);
	    m_StepAnimName.Add(STEP.COMPOSITE, m_AnimNameCOMPOSITE);
        m_StepAnimName2.Add(STEP.COMPOSITE, m_AnimName2COMPOSITE);
	    m_StepCartonName.Add(STEP.COMPOSITE, m_CartonNameCOMPOSITE);
	    m_StepAnimName.Add(STEP.END, m_AnimNameEND);
        m_StepAnimName2.Add(STEP.END, m_AnimName2END);
	    m_StepCartonName.Add(STEP.END, m_CartonNameEND);
	    // END_WAIT is registered only for the carton and the camera, so SetAnimStep(END_WAIT)
	    // leaves both display objects on their END clips.
	    m_StepCartonName.Add(STEP.END_WAIT, m_CartonNameEND_WAIT);
	    
	    m_StepCamName.Add(STEP.START, m_CamNameSTART);
	    m_StepCamName.Add(STEP.MATERIAL_CARD_IN, m_CamNameMATERIAL_CARD_IN); 
	    m_StepCamName.Add(STEP.COMPOSITE, m_CamNameCOMPOSITE);
	    m_StepCamName.Add(STEP.END, m_CamNameEND);
	    m_StepCamName.Add(STEP.END_WAIT, m_CamNameEND_WAIT);

		if (IsEnableUI()) {
			// The exp gauge's utlUITimerGauge is what COMPOSITE watches to decide when to end.
			utlUITimerGauge timerGauge = m_ObjExpGauge.GetComponent<utlUITimerGauge>();
			if(timerGauge != null) {
				timerGauge.SetUpdateSpeed();
			}
		}
		
		// Reparents the carton under the named child of m_DispObj with a zero local offset and
		// rotation, so it moves with that child.
		if (m_ObjectCarton != null && m_DispObj != null) {
			Transform attachTrans = SearchTransform(m_DispObj.transform, m_CartonAttachName);
			if (attachTrans != null) {	
				m_ObjectCarton.transform.parent = attachTrans;
				m_ObjectCarton.transform.localPosition = Vector3.zero;
				m_ObjectCarton.transform.localRotation = Quaternion.identity;
			}
		}
		
		SetAudioListener();
	}
	
	/// <summary>
	/// Without the UI root, adds an AudioListener to the object named Main Camera.
	/// </summary>
	private void SetAudioListener()
	{
		if (!IsEnableUI()) {
			var cam = GameObject.Find("Main Camera");
			if (cam != null) {
				cam.AddComponent<AudioListener>();
			}
		}
	}
	
	/// <summary>
	/// Requests a step; Update treats the change as a step entry on its next run.
	/// </summary>
	public void SetStep(STEP step)
	{
		m_Step = step;
	}

	/// <summary>
	/// Depth-first search of current and its descendants in child order; returns the first
	/// Transform whose name matches exactly, or null.
	/// </summary>
	public Transform SearchTransform( Transform current,string name)
	{	
		if (current.name == name) {
			
			return current;
		}
	
		for (int i = 0; i < current.GetChildCount(); i++) {
			
			Transform t = SearchTransform( current.GetChild(i), name );
			
			if (t != null) {
				
				return t;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Drives three tracks: the display object, the second display object and the carton object.
	/// Each track acts only when its own last step differs from step, so calling this every frame
	/// starts each clip once. An interp of 0 uses Play, and any other value cross-fades over interp
	/// seconds. A step with no table entry, or a clip the Animation lacks, still updates the
	/// track's last step but plays nothing.
	/// </summary>
	private void SetAnimStep(STEP step,float interp = 0.0f)
	{
		if (m_CurrentAnimStep != step) {
			m_CurrentAnimStep = step;
			
			string name;
			if(m_StepAnimName.TryGetValue(m_CurrentAnimStep, out name))
			{
				AnimationClip clip = m_DispObj.animation.GetClip(name);
				if (clip != null) {
					if  (interp == 0.0f ) {	
						m_DispObj.animation.Play (name);	
					}
					else {
						m_DispObj.animation.CrossFade (name, interp);
					}
				}
			}
		}
		// The second display object is optional.
		if (m_DispObj2 != null) {
			if (m_CurrentAnimStep2 != step) {
				m_CurrentAnimStep2 = step;
				string name;
				if(m_StepAnimName2.TryGetValue(m_CurrentAnimStep2, out name))
				{
					AnimationClip clip = m_DispObj2.animation.GetClip(name);
					if(clip != null)
			        {
			            if (interp == 0.0f)
			            {
			                m_DispObj2.animation.Play(name);
			            }
			            else
			            {
			                m_DispObj2.animation.CrossFade(name, interp);
			            }
					}
				}
			}
		}
		
		// Without a carton object, the carton track is left untouched.
		if (m_ObjectCarton == null) return;

		if (m_CurrentCartonStep != step) {
			m_CurrentCartonStep = step;
			
			string name;
			if(m_StepCartonName.TryGetValue(m_CurrentCartonStep, out name) )
			{
				if (m_ObjectCarton.animation != null){
					AnimationClip clip = m_ObjectCarton.animation.GetClip(name);
					if (clip != null) {
						if  (interp == 0.0f ) {	
							m_ObjectCarton.animation.Play (name);	
						}
						else {
							m_ObjectCarton.animation.CrossFade (name, interp);
						}
					}
				}
			}
		}
	
	}

	private STEP GetAnimStep()
	{
		return m_CurrentAnimStep;
	}

	/// <summary>
	/// Same once-per-change rule for the camera clip, which is always started with Play.
	/// </summary>
	private void SetCamStep(STEP step)
	{
		if (m_CurrentCamStep != step) {
			m_CurrentCamStep = step;
			
			string name;
			if(m_StepCamName.TryGetValue(m_CurrentCamStep, out name))
			{
				AnimationClip clip = m_CamAnim.GetClip(name);
				if(clip != null)
				{
					m_CamAnim.Play(name);
				}
			}
		}
	}
	
	private STEP GetCamStep()
	{
		return m_CurrentCamStep;
	}
    /// <summary>
    /// True when the display object or its Animation is missing, or when nothing is playing on it.
    /// </summary>
    bool IsAnimEnd()
    {
        if (m_DispObj == null || m_DispObj.animation == null) return true;
        if (!m_DispObj.animation.isPlaying) return true;
        return false;
    }
    /// <summary>
    /// A missing, stopped or disabled camera animation all count as finished; this is what moves
    /// START and MATERIAL_CARD_IN forward without a tap.
    /// </summary>
    bool IsCamEnd()
    {
        if (m_CamAnim == null) return true;
        if (!m_CamAnim.isPlaying) return true;
		if (!m_CamAnim.enabled) return true;
        return false;
    }
    /// <summary>
    /// A null argument is a command: destroy every tracked effect and clear the list. An empty
    /// array does nothing. Otherwise each named effect is instantiated and tracked, so effects from
    /// earlier steps stay alive until the next PlayEffect(null).
    /// </summary>
    void PlayEffect(EffectInfo[] effectInfoList)
    {
        if (effectInfoList == null)
        { 
            // もう必要未必要が無いので破壊
            foreach (GameObject go in m_CurrentExecuteEffect)
            {
                if (go != null) Destroy(go);
            }
            m_CurrentExecuteEffect.Clear();
            return;
        }

        if ((effectInfoList != null) && (effectInfoList.Length < 1)) return;

        foreach (EffectInfo effectInfo in effectInfoList)
        {
            if ((effectInfo.m_Name == null) || (effectInfo.m_Name == string.Empty)) continue;

            GameObject go = generateEffect(m_EffectSeed, effectInfo.m_Name);
            
            if (go != null)
            {
                m_CurrentExecuteEffect.Add(go);

				// When a matching child exists under m_DispObj, m_Pos is a local offset from that
				// child; otherwise m_Pos is used as a world position.
				Transform parent = SearchTransform( m_DispObj.transform, effectInfo.m_AttachName );
				if (parent != null) {
					go.transform.parent = parent;
					go.transform.localPosition = effectInfo.m_Pos;
					go.transform.localRotation = Quaternion.identity;
				}
				else {
					go.transform.position = effectInfo.m_Pos;
					go.transform.rotation = Quaternion.identity;
				}
            }
        }
    }
    /// <summary>
    /// エフェクト系のアニメーションをスキップする
    /// </summary>
    void SkipEffect()
    {
        // Called on a tap in END. For every tracked effect, copies each utlEffectShowHide's time
        // into its schedule entries and passes a skip time to its utlEffectSoundPlay scripts.
        foreach (GameObject go in m_CurrentExecuteEffect)
        {
            if (go != null)
            {
                {   // utlEffectShowHideの切り替え
                    utlEffectShowHide[] ssArray = go.GetComponentsInChildren<utlEffectShowHide>();
                    foreach (utlEffectShowHide ss in ssArray)
                    {
                        if (ss != null)
                        {
                            foreach (utlEffectShowHide.Schedule sss in ss._schedule)
                            {
                                if (sss != null)
                                {
                                    sss._time = ss.time;
                                }
                            }
                        }
                    }
                }

                // The skip time depends on the current step's camera clip; with no registered or
                // loaded clip, the sounds are not touched.
                string CamName;
                if (m_StepCamName.TryGetValue(m_CurrentCamStep, out CamName) == true)
                {
                    AnimationClip clip = m_CamAnim.GetClip(CamName);
                    if (clip != null)
                    {
                        // 終了時間
                        float skipTime = m_CardDispFrame / 60.0f;
                        // m_CardDispFrame is read as frames at 60 per second. On the card-reveal
                        // camera clip the skip time is that point itself, and on any other clip it
                        // is the clip length minus that point; 90 frames with a 4 second clip give
                        // 1.5 or 2.5 seconds.
                        if (CamName.CompareTo(m_CamNameCardDisp) != 0)
                        {
                            skipTime = clip.length - skipTime;
                        }
                        utlEffectSoundPlay[] scriptArray = go.GetComponentsInChildren<utlEffectSoundPlay>();
                        foreach (utlEffectSoundPlay script in scriptArray)
                        {
                            if (script != null)
                            {
                                // 音だけスキップ
                                script.skipTime(skipTime, true);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Looks the UI root up by name on each call, so the answer reflects the scene at that moment.
    /// </summary>
    bool IsEnableUI()
    {
        GameObject go = GameObject.Find(UI_OBJECT_NAME);
        if (go != null)
        {
            return true;
        }

        return false;
    }
    void StopUISoundEffect(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go != null)
		{
			go.active = false;
		}
    }
    /// <summary>
    /// Moves each UIPanel that is a direct child of a UIAnchor under the UI root to that anchor's
    /// origin.
    /// </summary>
    void InitializeUIPosition()
    {
        GameObject go = GameObject.Find(UI_OBJECT_NAME);
        if (go != null)
        {
            UIAnchor[] anchors = go.GetComponentsInChildren<UIAnchor>();
            foreach (UIAnchor uianchor in anchors)
            {
				for (int i = 0; i < uianchor.transform.GetChildCount(); i++){

					Transform t = uianchor.transform.GetChild(i);

					if (t != null) {
						UIPanel panel = t.gameObject.GetComponent<UIPanel>();
						if (panel != null) {
							t.gameObject.transform.localPosition = Vector3.zero;
						}
					}
				}
            }
        }
    }
    /// <summary>
    /// Finds an object by name, records it and registers it with SceneRootInfo.addHideWithName,
    /// then sets it and its children active or inactive. Returns null when nothing is found, and
    /// callers pass the result on to null-tolerant helpers.
    /// </summary>
    GameObject InitializeUI(string name, bool isEnable = false)
    {
        GameObject go = GameObject.Find(name);
        if(go != null)
        {
            // GetComponents<Transform> on a single object yields only that object's own Transform,
            // so one name is recorded per found object.
            Transform[] transformArray = go.GetComponents<Transform>();
			
			foreach(Transform transform in transformArray){
				m_ObjectNames.Add(transform.gameObject.name);
				SceneRootInfo.addHideWithName(transform.gameObject.name, transform.gameObject);
			}
			
            go.SetActiveRecursively(isEnable);
        }
        return go;
    }
    void SetActiveUI(GameObject obj, bool isEnable)
    {
        if (obj != null)
        {
            obj.SetActiveRecursively(isEnable);
        }
    }
    /// <summary>
    /// Sets the IN or OUT type on the object's utlVirtualAreaAnimation, if it has one.
    /// </summary>
    void ApplyToTypeUI(GameObject obj, utlVirtualAreaAnimation.TYPE type)
    {
        if (obj != null)
        { 
            utlVirtualAreaAnimation ani = obj.GetComponent<utlVirtualAreaAnimation>();
            if (ani != null)
            {
                ani.setAnimationTYPE(type);
            }
        }
    }
    /// <summary>
    /// A null object, or one without the component, counts as finished.
    /// </summary>
    bool IsEndAnimUI(GameObject obj)
    {
        if (obj != null)
        {
            utlVirtualAreaAnimation ani = obj.GetComponent<utlVirtualAreaAnimation>();
            if (ani != null)
            {
                return ani.isEndAnimation();
            }
        }
        return true;
    }
    /// <summary>
    /// With a name, writes to the UILabel on the child found by that name; with null, writes to the
    /// object's own UILabel.
    /// </summary>
    void SetTextUI(GameObject obj, string name, string text)
    {
        if (obj != null)
        {
            if (name != null)
            {
                Transform t = obj.transform.FindChild(name);
                if (t != null)
                {
                    UILabel label = t.GetComponent<UILabel>();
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
    /// <summary>
    /// Returns false when the image name is empty, its resource is not in FileManager, the object
    /// is null or the named child is missing. Returns true once a target is found, even when it has
    /// no UISprite to replace.
    /// </summary>
    bool SetImageUI(GameObject obj, string name, string image_name)
    {
		if (string.IsNullOrEmpty(image_name)) {
			return false;
		}	

		GeneralResourceFile resource = FileManager._instance.getResource(image_name);
		if (resource == null) {	
			return false;
		}
        Texture2D tex = resource.texture;

        if (obj != null)
        {
            if (name != null)
            {
                Transform t = obj.transform.FindChild(name);
                if (t != null)
                {
                    UISprite sp = t.GetComponent<UISprite>();
                    if (sp != null)
                    {
                        utlUIReplaceSprite.replace(sp, tex);
                    }
                    return true;
                }
            }
            else
            {
                UISprite sp = obj.GetComponent<UISprite>();
                if (sp != null)
                {
                    utlUIReplaceSprite.replace(sp, tex);
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Applies deck images by card index: card 0's large image to resultObj, card 1 to baseObj, and
    /// cards 2 and up to materialObjs[i - 2] with their small images. Card 0 also refreshes the
    /// rank icon when it exists. Does nothing without the UI or with fewer than 3 cards.
    /// </summary>
    void SetCardInfoToUI(GameObject resultObj, GameObject baseObj, GameObject[] materialObjs)
    {
        if (IsEnableUI() == false) return;

        int c_num = pjkDeckSystemData.getCardNum();
        if (c_num < 3) return;

        for (int i = 0; i < c_num; i++)
        {
            pjkDeckDataCard dc = pjkDeckSystemData.getCardDataFromNo(i);
            if (dc != null)
            {
                if (i == 0)
                {
                    if (resultObj != null)
                    {
                        SetImageUI(resultObj, null, dc.l_image);
                    }
                }
                else if (i == 1)
                {
                    if (baseObj != null)
                    {
                        // The base card shows the small image without the result UI and the large
                        // one with it.
                        GameObject ui_result = GameObject.Find(UI_RESULT_NAME);
                        if (ui_result == null)
                        {
                            SetImageUI(baseObj, null, dc.image);
                        }
                        else
                        {
                            SetImageUI(baseObj, null, dc.l_image);
                        }
                    }
                }
                else
                {
                    if (materialObjs != null)
                    {
                        int index = i - 2;
                        // Cards beyond the slot array are ignored.
                        if (index < materialObjs.Length)
                        {
                            SetImageUI(materialObjs[index], null, dc.image);
                        }
                    }
                }
                // Runs even when resultObj is null; an empty rank name hides the icon.
                if (i == 0 && m_base_card_rank_icon != null)
                {
                    string sprite_name = dc.getRankImageName();
                    UISprite rank_icon_sprite = m_base_card_rank_icon.gameObject.GetComponent<UISprite>();
                    if (sprite_name == string.Empty)
                    {
                        m_base_card_rank_icon.gameObject.active = false;
                    }
                    else
                    {
                        if (rank_icon_sprite != null)
                        {
                            rank_icon_sprite.spriteName = sprite_name;
                            rank_icon_sprite.OnUpdate();
                            m_base_card_rank_icon.gameObject.active = true;
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// True when mouse button 0 is released this frame; the value holds for the whole frame, so the
	/// several calls within one Update agree.
	/// </summary>
	public bool GetInput()
	{
		return Input.GetMouseButtonUp( 0 );
	}

	// 更新
	void Update()
	{
		if ( m_SetCamera != null ) {
			if ( m_IsInitialize && m_SetCameraEnable ) {
				m_SetCamera.enabled = true;
			}
			else {
				m_SetCamera.enabled = false;
			}
		}

		// Nothing runs while SceneCommonRequest reports loading; Initialize runs on the first
		// frame after loading ends.
		if ( SceneCommonRequest._isLoading == false) {
			if ( m_IsInitialize == false ) {
				Initialize();
				m_IsInitialize = true;
			}
		}
		else {
			return;
		}
		
		if ( m_IsLoad == false ) {
						
			FileManager fm = FileManager._instance;
						
			// While FileManager reports an error, every frame returns here and no step runs.
			if ( fm.error != FileManager.ERROR.NONE ) {	
				return;
			}
			
			if ( fm.getRestRequest() == 0 && Application.isLoadingLevel == false ) {
				m_IsLoad = true;
			}
			else {
				return;
			}
		}

		// A change of m_Step, including the first frame, when m_CurrentStep is still MAX, marks a
		// step entry.
		bool isDirty = false;
		if (m_CurrentStep != m_Step) {
			isDirty = true;
			m_CurrentStep = m_Step;
		}
		
		if (isDirty) {
			m_Time = 0.0f;
		}
		
		switch( m_CurrentStep ) {
			case STEP.START:
				if (isDirty){
					PlayEffect(m_EffectSTART);
					// Shows the skip button and the card UI, with both cards set to their OUT
					// animation type.
					SetActiveUI(m_ObjSkipBtn, true);
					SetActiveUI(m_ObjBaseCard, true);
					ApplyToTypeUI(m_ObjBaseCard, utlVirtualAreaAnimation.TYPE.OUT);
					SetActiveUI(m_ObjMaterialCard, true);
					ApplyToTypeUI(m_ObjMaterialCard, utlVirtualAreaAnimation.TYPE.OUT);
				}
				SetAnimStep(STEP.START,m_DispObjInterpolate);
				SetCamStep(STEP.START);

				// The end of the camera clip advances to MATERIAL_CARD_IN. A tap instead hides the
				// cards and the icon, destroys effects, stops both sound objects and jumps
				// straight to COMPOSITE.
				if (IsCamEnd()) {
					m_Step = STEP.MATERIAL_CARD_IN;
				}
				else if(GetInput()) {
					SetActiveUI(m_ObjBaseCard, false);
					SetActiveUI(m_ObjMaterialCard, false);
					m_IsSkip = true;
					if(m_base_card_rank_icon != null){
					    m_base_card_rank_icon.gameObject.active = false;
					}
					PlayEffect(null);
					StopUISoundEffect(UI_SE_NAME_0);
                    StopUISoundEffect(UI_SE_NAME_1);
					m_Step = STEP.COMPOSITE;
				}				
				
				// The camera itself is switched on at the top of the next Update.
				m_SetCameraEnable = true;
				break;
				
			case STEP.MATERIAL_CARD_IN:
				if (isDirty) {
					// These effects join the START effects, which are still alive.
					PlayEffect(m_EffectMATERIAL_CARD_IN);
				}
				SetAnimStep(STEP.MATERIAL_CARD_IN,m_DispObjInterpolate);
				
				SetCamStep(STEP.MATERIAL_CARD_IN);

				if (IsCamEnd()) {
					m_Step = STEP.COMPOSITE;
				}
				else if(GetInput()) {
					SetActiveUI(m_ObjBaseCard, false);
					SetActiveUI(m_ObjMaterialCard, false);					
					m_IsSkip = true;
                    if (m_base_card_rank_icon != null){
					    m_base_card_rank_icon.gameObject.active = false;
					}
					PlayEffect(null);
					StopUISoundEffect(UI_SE_NAME_1);
					m_Step = STEP.COMPOSITE;
				}				
				break;
				
			// A tap here skips to COMPOSITE like in START, but stops only the second sound object.
			case STEP.COMPOSITE:
				if (isDirty) {
					PlayEffect(m_EffectCOMPOSITE);
					
					// Shifts FusionData once on entering COMPOSITE; END_WAIT shifts it again with
					// offset 2.
					SystemDataShift.doShiftOffsetOfTop(SHIFT_DATA_NAME, SHIFT_NO_1);
				}
				
				// After a skip, the clip starts at once instead of cross-fading from the skipped
				// pose.
				float interp = (m_IsSkip ? 0.0f : m_DispObjInterpolate);
				SetAnimStep(STEP.COMPOSITE,interp);
				SetCamStep(STEP.COMPOSITE);

				bool isEnd = false;
				// With the UI, the end condition comes from the exp gauge, and without the UI it
				// comes from elapsed time. With the UI but no gauge object or component, only a
				// tap ends this step.
				if (IsEnableUI()) {
					if (m_ObjExpGauge != null) {
						utlUITimerGauge timerGauge = m_ObjExpGauge.GetComponent<utlUITimerGauge>();
						if (timerGauge != null) {
							// Shows the level-up UI and animates it in on each frame the gauge's
							// limit count rises.
							if (timerGauge._limitCount > m_TimerGaugeLimitCountOld) {
								SetActiveUI(m_ObjLvUp, true);
								ApplyToTypeUI(m_ObjLvUp, utlVirtualAreaAnimation.TYPE.IN);
							}
							m_TimerGaugeLimitCountOld = timerGauge._limitCount;
						}
						
						if (timerGauge != null) {
							if (timerGauge._stop || timerGauge._increase <= 0) {
								isEnd = true;
							}
						}
					}
				}
				else if (m_Time > 2.0f) {
					isEnd = true;
				}

				if(isEnd == false && IsEnableUI()){
					m_Time = 0.0f;
				}
					
				// A tap ends the stage at once. Without a tap, the gauge's end condition must hold
				// for more than 1.5 seconds in a row, because m_Time is reset to zero on every
				// frame the condition is false; without the UI the stage ends after 2 seconds.
				if((isEnd && (m_Time > 1.5f)) || this.GetInput()){
					// Leaving COMPOSITE destroys all tracked effects, hides the gauge and stops
					// its sound.
					PlayEffect(null);
					if (m_ObjExpGauge != null) {
                        SetActiveUI(m_ObjExpGauge, false);
                        SystemPlaySE sps = m_ObjExpGauge.GetComponent<SystemPlaySE>();
                        if (sps != null)
                        {
                            sps.destroySE();
                        }
                        
					}
					m_Step = STEP.END;
				}
				break;
				
			case STEP.END:
				// Hides the cards, then spawns the END effects.
				if (isDirty) {
					SetActiveUI(m_ObjBaseCard, false);
					SetActiveUI(m_ObjMaterialCard, false);
					PlayEffect(m_EffectEND);
				}
				// No cross-fade in this step.
				SetAnimStep(STEP.END,0.0f);
				SetCamStep(STEP.END);
				
				// A tap skips effect sounds and sets each track's END clip to its last frame. The
				// same tap also reveals the card and advances to END_WAIT below.
				if (GetInput()) {
					SkipEffect();
                    
                    // カードの移動アニメーションのスキップ
					string animName;
					// All three lookups use m_CurrentAnimStep, which SetAnimStep above has just
					// set to END.
					if( m_StepAnimName.TryGetValue(m_CurrentAnimStep, out animName) && animName != string.Empty )
					{
						AnimationState state = m_DispObj.animation[animName];
						if( state != null ){
							state.time = state.length;
						}
					}
					// m_DispObj2 must be assigned whenever a non-empty END name is set for it.
					if( m_StepAnimName2.TryGetValue(m_CurrentAnimStep, out animName) && animName != string.Empty )
					{
						AnimationState state = m_DispObj2.animation[animName];
						if( state != null ){
							state.time = state.length;
						}
					}
					
					// 作物のルート切り替え用アニメーションのスキップ
					if( m_StepCartonName.TryGetValue(m_CurrentAnimStep, out animName) && animName != string.Empty )
					{
						AnimationState state = m_ObjectCarton.animation[animName];
						if( state != null ){
							state.time = state.length;
						}
					}
                    
				}
				
				// Reveals the card when the current camera clip is the reveal clip and its frame
				// is reached, or at once on a tap.
				setCardDisp(GetInput());
				
				if (IsCamEnd() || GetInput()) {
					m_Step = STEP.END_WAIT;
				}
				break;

			// This step has no exit; the sequence stays here until SetStep is called.
			case STEP.END_WAIT:
				if (isDirty) {
					SetActiveUI(m_ObjSkipBtn, false);
					PlayEffect(m_EffectEND_WAIT);
					
					SystemDataShift.doShiftOffsetOfTop(SHIFT_DATA_NAME, SHIFT_NO_2);
				}				
				
				// Only the carton and camera have END_WAIT clips.
				SetAnimStep(STEP.END_WAIT, m_DispObjInterpolate);
				SetCamStep(STEP.END_WAIT);
				// Without a tap, the card is still revealed here if END_WAIT's camera clip is the
				// reveal clip and the card is not already shown.
				setCardDisp();
				break;
				
			default :			
			break;
		}
		

		m_Time += Time.deltaTime;
	}

    /// <summary>
    /// Reads the base card's localScale as its size in pixels: rate = scale / card size, and icon
    /// scale = rate * 145. The offset (510, 56) is the icon's top-left corner in a 650 x 860 card
    /// with y pointing down; it becomes a center-to-center offset with y pointing up. At scale 650
    /// x 860 the rate is 1, giving icon scale 145 and offset (257.5, 301.5). m_ObjBaseCard must
    /// exist while the icon does.
    /// </summary>
    void LateUpdate(){
        if(m_base_card_rank_icon != null){
            Vector2 rate_arg = Vector2.zero;
            rate_arg.x = m_ObjBaseCard.transform.localScale.x * _CARD_SIZE_RATE.x;
            rate_arg.y = m_ObjBaseCard.transform.localScale.y * _CARD_SIZE_RATE.y;
            m_base_card_rank_icon.transform.localScale = new Vector3( rate_arg.x * _RANK_SIZE.x,
                                                                      rate_arg.y * _RANK_SIZE.y,
                                                                      1.0f);
            Vector2 pos_arg = Vector2.zero;
            pos_arg.x = ((_RANK_DEFPOS.x + _RANK_SIZE.x*0.5f) - _CARD_SIZE.x * 0.5f) * rate_arg.x;
            pos_arg.y = ((_CARD_SIZE.y * 0.5f - (_RANK_DEFPOS.y + _RANK_SIZE.y*0.5f))) * rate_arg.y;
            m_base_card_rank_icon.transform.localPosition = new Vector3(pos_arg.x + m_ObjBaseCard.transform.localPosition.x,
                                                                        pos_arg.y + m_ObjBaseCard.transform.localPosition.y,
                                                                        m_base_card_rank_icon.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Reveals the result card once, and only while the current camera clip is m_CamNameCardDisp.
    /// It fires when m_Time reaches m_CardDispFrame / 60 seconds, when the camera clip ends, or
    /// when isJump is set. It then puts card 0's large image and rank on the base card, animates in
    /// the base card, both circle planes and the halo, and plays the voice.
    /// </summary>
    private void setCardDisp(bool isJump = false)
    {
        if (m_IsCardDisp) return;
        string camName;
        if( m_StepCamName.TryGetValue(m_CurrentCamStep, out camName) && 
            camName.CompareTo(m_CamNameCardDisp) == 0) {
            if (((m_Time * 60.0f) >= m_CardDispFrame) || IsCamEnd() || isJump == true) {
                m_IsCardDisp = true;
                SetCardInfoToUI(m_ObjBaseCard, null, null);
                SetActiveUI(m_ObjBaseCard, true);
                ApplyToTypeUI(m_ObjBaseCard, utlVirtualAreaAnimation.TYPE.IN);
                for (int i = 0; i < 2; i++)
                {
                    SetActiveUI(m_ObjEffPlaneDisp[i], true);
                    ApplyToTypeUI(m_ObjEffPlaneDisp[i], utlVirtualAreaAnimation.TYPE.IN);
                }
                SetActiveUI(m_ObjEffCircleDisp, true);
                ApplyToTypeUI(m_ObjEffCircleDisp, utlVirtualAreaAnimation.TYPE.IN);
                CallVoice();
            }
        }
    }

	/// <summary>
	/// Plays the voice number read from the JSONdictionary key dir_snd_no. A missing database, an
	/// empty value or a negative number plays nothing, and int.Parse throws on a value that is not
	/// numeric.
	/// </summary>
	private void CallVoice()
	{
	    if (JSONdictionary.DataBase == null) return;

	    string no = JSONdictionary.getValue("dir_snd_no");
	    if (string.IsNullOrEmpty(no)) return;
	    int nNo = int.Parse(no);
	    if (nNo < 0) return;
	    SoundVoice.generate(nNo);
	}

	private void OnDestroy()
	{
		// Unregisters every name that InitializeUI recorded.
		foreach( string name in m_ObjectNames ){
			SceneRootInfo.removeHideByName( name );
		}
	}

    /// <summary>
    /// baseと同様にシードから検索して発行する.
    /// </summary>
    GameObject generateEffect(EffectSeed[] seed,string name)
    {
        // Returns a new instance of the first seed whose name equals name, or null when there are
        // no seeds or no match; PlayEffect tracks the instance and later destroys it.
        GameObject prefab = null;
        if (seed == null) return null;
        foreach (EffectSeed ee in seed)
        {
            if (ee.m_Name.CompareTo(name) == 0)
            {
                prefab = Instantiate(ee.m_prefab) as GameObject;
                return prefab;
            }
        }
        return prefab;
    }

	/// <summary>
	/// エフェクト情報
	/// </summary>
	[System.Serializable]
	public class EffectInfo {
		/// <summary>
		/// Seed name to spawn; a null or empty name skips the entry.
		/// </summary>
		public	string	m_Name;
		/// <summary>
		/// Child of m_DispObj to attach to; with no match, m_Pos is used as a world position.
		/// </summary>
		public  string  m_AttachName;
		public	Vector3	m_Pos = new Vector3( 0.0f, 0.0f, 0.0f );
	}

	/// <summary>
	/// エフェクトのシード
	/// </summary>
	[System.Serializable]
	public class EffectSeed {
		public	string		m_Name;
		public	GameObject	m_prefab = null;
	}
	
	/// <summary>
	/// ステップタイプ
	/// </summary>
	public enum STEP {
		START = 0,
		MATERIAL_CARD_IN,
		COMPOSITE,
		END,
		END_WAIT,
		/// <summary>
		/// Not a real step: it is the initial value of the current-step fields, so the first
		/// request always counts as a change, and Update does nothing for it.
		/// </summary>
		MAX
	}
}
