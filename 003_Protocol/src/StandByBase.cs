/*
 * Tracks one pending server request as an on-screen progress bar and decides what happens when the
 * reply arrives or fails to arrive. A constructor stores one reply callback plus a fail callback,
 * then Init runs SetType and attaches the StandByProgress UI. Update, called from outside, eases
 * the bar forward and then, in a wait phase, runs CheckAction either when bIsRecieve is set or
 * after maxTime more seconds. The ReceiveEvent overload that matches the stored callback fires it
 * and tears the standby down through DestroyMe.
 */
using UnityEngine;

public class StandByBase 
{
	public StandByType type { get; private set; }
	public int protocolType { get; private set; }

	/// <summary>
	/// Runs inside Init before the StandByProgress UI exists, so it only picks strComment and may
	/// spawn a stamp bar; the attached Init later copies strComment onto the status label.
	/// </summary>
	protected void SetType(StandByType _type)
	{
		type = _type;

		if( type == StandByType.StructureInvenMove )
		{
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50416).explanation;
		}
		else
		{
			// The text id is the enum's numeric value plus a fixed offset, so a type whose value
			// is 3 reads entry 50017. Reordering or inserting StandByType members changes which
			// text each type shows, and the switch below can still replace the text.
			strComment = Singleton<LanguageMgr>.instance.GetEtc((int)type + 50014).explanation;
		}

		switch (type)
		{
		case StandByType.Harvest:
			break;
		case StandByType.Collect:
			break;
		case StandByType.Build:
		case StandByType.StructureSell:
		case StandByType.Upgrade:
		case StandByType.StructureInvenMove:
			break;
		case StandByType.InviteWorker:
			break;
		case StandByType.Dead:
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_harvest_decay_001");
			break;
		case StandByType.RanchHarvest:          // 목장 짤라오기
			break;
		case StandByType.FactoryMake:
			break;
		case StandByType.RecipeMake:
			break;
		case StandByType.HeartBoxOpen:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50555).explanation;
			break;
		case StandByType.FarmImmediately:
		case StandByType.BuildImmediately:
		case StandByType.FactoryImmediately:
		case StandByType.RanchImmediately:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50025).explanation;
			break;
		case StandByType.Revival:
			break;
		case StandByType.Frost:
			break;
		case StandByType.Stamp:
			// The stamp bar is created only when the drum page exists; otherwise stampbyProgress
			// stays null, and stampValue then reads 0 and ignores writes.
			if ((ManagerBase<GUIControlMgr>.instance.GetDrumPage() != null))
			{
				GameObject stampbyObj = (GameObject)Object.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/StampByProgress"));
				stampbyObj.transform.parent = ManagerBase<GUIControlMgr>.instance.GetDrumPage().gameObject.transform;
				stampbyObj.transform.localPosition = Singleton<GameInfo>.instance.stampPos;
                // Only the y offset is scaled by the resolution factor: with stampPos.y at 100 and
                // factor.y at 1.5, the bar sits at y 150, while x and z stay as set.
                float resPosition = stampbyObj.transform.localPosition.y * ManagerBase<ResolutionMgr>.instance.resolutionFactor.y;
                stampbyObj.transform.localPosition = new Vector3(stampbyObj.transform.localPosition.x, resPosition, stampbyObj.transform.localPosition.z);
				stampbyProgress = stampbyObj.GetComponent<StampByProgress>();
			}
			break;
		case StandByType.CloudStamp:
			if ((ManagerBase<GUIControlMgr>.instance.GetCloudPage() != null))
			{
				GameObject cloudStampbyObj = (GameObject)Object.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/StampByProgress"));
				cloudStampbyObj.transform.parent = ManagerBase<GUIControlMgr>.instance.GetCloudPage().gameObject.transform;
				cloudStampbyObj.transform.localPosition = Singleton<GameInfo>.instance.cloudStampPos;
                float resPosition = cloudStampbyObj.transform.localPosition.y * ManagerBase<ResolutionMgr>.instance.resolutionFactor.y;
                cloudStampbyObj.transform.localPosition = new Vector3(cloudStampbyObj.transform.localPosition.x, resPosition, cloudStampbyObj.transform.localPosition.z); ;
				strComment = Singleton<LanguageMgr>.instance.GetEtc(50031).explanation;
				stampbyProgress = cloudStampbyObj.GetComponent<StampByProgress>();
			}
			break;
		case StandByType.CandyStamp:
			{
				// Unlike the two stamp cases above, there is no page check and the bar is left at
				// the scene root, placed at cloudStampPos with the same y scaling.
				GameObject cloudStampbyObj = (GameObject)Object.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/StampByProgress"));
				cloudStampbyObj.transform.localPosition = Singleton<GameInfo>.instance.cloudStampPos;
                float resPosition = cloudStampbyObj.transform.localPosition.y * ManagerBase<ResolutionMgr>.instance.resolutionFactor.y;
                cloudStampbyObj.transform.localPosition = new Vector3(cloudStampbyObj.transform.localPosition.x, resPosition, cloudStampbyObj.transform.localPosition.z); ;
				cloudStampbyObj.transform.parent = null;
				stampbyProgress = cloudStampbyObj.GetComponent<StampByProgress>();
				strComment = Singleton<LanguageMgr>.instance.GetEtc(50363).explanation;
			}
			break;
		case StandByType.CollectHelp:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50076).explanation;
			break;
		case StandByType.ItemInfo:
			break;
		case StandByType.BoxItemOpen:
            {
                GameObject cloudStampbyObj = (GameObject)Object.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/StampByProgress"));
                cloudStampbyObj.transform.parent = Singleton<GameInfo>.instance.parantBoxItem;
                cloudStampbyObj.transform.localPosition = Singleton<GameInfo>.instance.boxItemPos;
                stampbyProgress = cloudStampbyObj.GetComponent<StampByProgress>();
            }
			break;
		case StandByType.TimeLeap:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50619).explanation;
			break;
		case StandByType.MaxHeart:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50619).explanation;
			break;
		case StandByType.Alba:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50248).explanation;
			break;
		case StandByType.AutoMade:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50032).explanation;
			break;
		case StandByType.AlbaAccept:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50771).explanation;
			break;
        case StandByType.AlbaReject:
            strComment = Singleton<LanguageMgr>.instance.GetEtc(50772).explanation;
			break;
		case StandByType.Lotto:
			strComment = Singleton<LanguageMgr>.instance.GetEtc(50363).explanation;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The extra seconds the wait phase allows without a reply before CheckAction runs; it is
	/// static, so every standby shares it.
	/// </summary>
	private static float maxTime = 6.0f;
	
	public long structureIndex;

	private float progress
	{
		get { return standbyProgress.progressBar.Value; }
		set { if (standbyProgress.progressBar != null) { standbyProgress.progressBar.Value = value; } }
	}

	/// <summary>
	/// Mirrors the optional stamp bar. It reads 0 and ignores writes when SetType made no stamp
	/// bar, so Update can feed it without checking.
	/// </summary>
	private float stampValue
	{
		get { if(stampbyProgress != null ) return stampbyProgress.progressBar.Value; return 0.0f; }
		set { if (stampbyProgress != null && stampbyProgress.progressBar != null) { stampbyProgress.progressBar.Value = value; } }
	}

	private StandByProgress standbyProgress;
	private StampByProgress stampbyProgress;

	private GameObject attachedObj;

	private System.Action receiveEvent;
	private System.Action<long> receiveDoubleEvent;
	private System.Action<int> receiveIntEvent;// 프로토콜 Header받았을때
	private System.Action<long, int> receiveDoubleIntEvent;// 프로토콜 Header받았을때
	private System.Action<int, int> recLvEvent;
	private System.Action<int, int, int, int> recEvent;
	/// <summary>
	/// Protected so QuestStandBy can set it; FailEvent invokes it at most once.
	/// </summary>
	protected System.Action failEvent;
	

	private Vector3 zBufferPos;

	public System.Action ActionCall;

	/// <summary>
	/// Seconds the bar may run before the wait phase starts: 15 by default, or the value passed to
	/// one of the two constructors that take one.
	/// </summary>
	private float waitTime = 15.0f;
	/// <summary>
	/// The bar's speed before a reply: progress is timer times 0.35, so 1 s gives 0.35 and the 0.99
	/// cap is reached at about 2.83 s.
	/// </summary>
	private float delayTime = 0.35f;	
	
	private float timer;
	private float timer2;

	private string strComment;
	private Texture typeTexture;
	private bool bWaitCheck;
	/// <summary>
	/// Set from outside when the reply has arrived; it speeds up the bar and lets the wait phase
	/// run CheckAction at once.
	/// </summary>
	public bool bIsRecieve;
	/// <summary>
	/// When false, the wait phase never runs CheckAction: it clears both timers, and the bar starts
	/// over from zero.
	/// </summary>
	public bool bIsWaitOff = true;

	/// <summary>
	/// Guards FailEvent so its callback, shake and teardown run only once.
	/// </summary>
	private bool wasFail;

    public StandByBase() { }

    /// <summary>
    /// Each constructor stores one callback in its own field. Only the ReceiveEvent overload with
    /// the same parameter types will invoke it; a mismatched overload just calls DestroyMe.
    /// Constructors that take a MonoBehaviour attach the bar to it, and the others make a hidden,
    /// unattached bar.
    /// </summary>
    public StandByBase(StandByType _type, MonoBehaviour attachedObj, int _protocolType, long _structureIndex, System.Action _receiveEvent, System.Action _failEvent)
    {
        receiveEvent = _receiveEvent;
        failEvent = _failEvent;
        Init(attachedObj, _structureIndex, _type, _protocolType);
    }
    public StandByBase(StandByType _type, MonoBehaviour attachedObj, int _protocolType, long _structureIndex, System.Action<long> _receiveEvent, System.Action _failEvent)
    {
        receiveDoubleEvent = _receiveEvent;
        failEvent = _failEvent;
        Init(attachedObj, _structureIndex, _type, _protocolType);
    }

    public StandByBase(StandByType _type, MonoBehaviour attachedObj, int _protocolType, long _structureIndex, System.Action<long, int> _receiveEvent, System.Action _failEvent)
    {
        receiveDoubleIntEvent = _receiveEvent;
        failEvent = _failEvent;
        Init(attachedObj, _structureIndex, _type, _protocolType);
    }

    public StandByBase(StandByType _type, MonoBehaviour attachedObj, int _protocolType, long _structureIndex, System.Action<int, int, int, int> _receiveEvent, System.Action _failEvent)
    {
        recEvent = _receiveEvent;
        failEvent = _failEvent;
        Init(attachedObj, _structureIndex, _type, _protocolType);
    }

    public StandByBase(StandByType _type, int _protocolType, long _structureIndex, System.Action<int, int> _receiveEvent, System.Action _failEvent)
    {
        recLvEvent = _receiveEvent;
        failEvent = _failEvent;
        Init(_structureIndex, _type, _protocolType);
    }

    public StandByBase(StandByType _type, int _protocolType, long _structureIndex, System.Action<long> _receiveEvent, System.Action _failEvent)
    {
        receiveDoubleEvent = _receiveEvent;
        failEvent = _failEvent;
        Init(_structureIndex, _type, _protocolType);
    }

    public StandByBase(StandByType _type, int _protocolType, long _structureIndex, System.Action<int> _receiveEvent, System.Action _failEvent)
    {
        receiveIntEvent = _receiveEvent;
        failEvent = _failEvent;
        Init(_structureIndex, _type, _protocolType);
    }

    public StandByBase(StandByType _type, int _protocolType, long _structureIndex, System.Action<int> _receiveEvent, System.Action _failEvent, float _dTime)
    {
        receiveIntEvent = _receiveEvent;
        failEvent = _failEvent;
        waitTime = _dTime;
        Init(_structureIndex, _type, _protocolType);
    }

    /// <summary>
    /// Defaults to a 4 s wait, so without a reply CheckAction runs about 10 s after creation (4 s
    /// plus maxTime's 6 s).
    /// </summary>
    public StandByBase(StandByType _type, MonoBehaviour attachedObj, int _protocolType, long _structureIndex, System.Action<int, int> _receiveEvent, System.Action _failEvent, float _dTime = 4.0f)
    {
        waitTime = _dTime;
        recLvEvent = _receiveEvent;
        failEvent = _failEvent;
        Init(attachedObj, _structureIndex, _type, _protocolType);
    }

    /// <summary>
    /// Unattached variant: the bar is created with no target, hidden at once and its label blanked,
    /// so the strComment chosen by SetType is not shown.
    /// </summary>
    void Init(long _structureIndex, StandByType _type, int _protocolType)
    {
        SetType(_type);
        structureIndex = _structureIndex;
        timer = 0f;
        protocolType = _protocolType;

        GUIControllerBase controller = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/StandByProgress", null, ATTACHTYPE.StandBy);
        standbyProgress = controller as StandByProgress;
        standbyProgress.gameObject.SetActiveRecursively(false);
        standbyProgress.statusText.Text = string.Empty;
    }

    void Init(MonoBehaviour attachedObj, long _structureIndex, StandByType _type, int _protocolType)
    {
        SetType(_type);
        structureIndex = _structureIndex;
        protocolType = _protocolType;
        timer = 0f;

        // For StandByType.None no UI is created, and standbyProgress stays null.
        if (_type != StandByType.None)
        {
            GUIControllerBase controller = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/StandByProgress", attachedObj, ATTACHTYPE.StandBy);
            standbyProgress = controller as StandByProgress;
            StructureController stController = attachedObj.GetComponent<StructureController>();
            // The structure's controller is given this bar; a MonoBehaviour without a
            // StructureController still gets the bar and its label.
            if (stController != null)
            {
                stController.standByProgress = standbyProgress;

                if (attachedObj != null)
                {
                    Singleton<GameInfo>.instance.CheckMainCamerView(stController, standbyProgress);
                }
                else
                {
                    standbyProgress.enabled = true;
                }
            }

            standbyProgress.statusText.Text = strComment;
        }
    }

    /// <summary>
    /// Works in two phases. In the progress phase, timer grows and the bar eases toward 0.99, or
    /// toward 1.0 once bIsRecieve is set. When timer reaches waitTime or the bar hits 1.0,
    /// bWaitCheck turns on, and the wait phase starts on the next call.
    /// </summary>
    public void Update()
    {
        if (!bWaitCheck)
        {
            timer = timer + Time.deltaTime;
        }

        if (bWaitCheck)
        {
            if (!bIsWaitOff)
            {
                bWaitCheck = false;
                timer = 0f;
                timer2 = 0f;
                return;
            }

            if (!bIsRecieve)
            {
                timer2 = timer2 + Time.deltaTime;
                // Default timeline without a reply: the bar caps at 0.99 near 2.83 s, the wait
                // phase starts at 15 s, and this fires at 21 s. timer2 is not cleared here, so
                // later calls can reach CheckAction again; FailEvent's wasFail guard keeps the
                // failure path to a single run.
                if (timer2 >= maxTime)
                {
                    progress = 0.99f;
                    stampValue = 0.99f;
                    CheckAction();
                    bWaitCheck = false;
                }
            }
            else
            {
                // The reply is in: run CheckAction, then clear both timers and both flags.
                CheckAction();
                timer2 = 0f;
                timer = 0f;
                bIsRecieve = false;
                bWaitCheck = false;
            }
        }

        if (timer < waitTime && progress < 1.0f && !bWaitCheck)
        {
            float tmpTime;
            if (bIsRecieve)
            {
                // With a reply, the bar accelerates from the elapsed timer. At 0.2 s, tmpTime is
                // 0.8 and progress is 0.16. At 0.3 s, progress is 0.35 times 1.44, about 0.50.
                // From about 0.4 s, where timer times tmpTime squared reaches 1, progress is 1.0.
                // timer is not reset when bIsRecieve turns on, so a late reply jumps the bar
                // straight to 1.0.
                tmpTime = (timer * 4);
                if (timer * tmpTime * tmpTime >= 1.0f)
                    progress = 1.0f;
                else
                {
                    if (tmpTime < 1.0f)
                        progress = timer * tmpTime;
                    else
                        progress = delayTime * tmpTime * tmpTime;
                }
            }
            else
            {
                tmpTime = timer;
                if (tmpTime * delayTime >= 0.99f)
                    progress = 0.99f;
                else
                    progress = tmpTime * delayTime;
            }

            stampValue = progress;
        }
        else
        {
            // With bIsWaitOff false, entering the wait phase parks the bar at 0.99 before the
            // timers restart, as long as timer times 0.35 is still under waitTime (15 times 0.35
            // is 5.25, which is under 15 by default).
            if (timer * delayTime < waitTime && !bIsWaitOff)
            {
                progress = 0.99f;
                stampValue = progress;
            }
            bWaitCheck = true;
        }

        if (standbyProgress.progressBar != null)
        {
            // The label shows the truncated percent: 0.99 becomes "99%" and 0.504 becomes "50%".
            int intProgress = (int)(progress * 100);
            standbyProgress.numberText.Text = intProgress.ToString() + "%";
        }
    }

    /// <summary>
    /// Each overload invokes its callback only if one was stored, then always calls DestroyMe.
    /// </summary>
    public void ReceiveEvent()
    {
        if (receiveEvent != null)
            receiveEvent();
        DestroyMe();
    }
    public void ReceiveEvent(long param1)
    {
        if (receiveDoubleEvent != null)
            receiveDoubleEvent(param1);
        DestroyMe();
    }
    public void ReceiveEvent(long param1, int param2)
    {
        if (receiveDoubleIntEvent != null)
            receiveDoubleIntEvent(param1, param2);
        DestroyMe();
    }
    public void ReceiveEvent(int param1, int param2)
    {
        if (recLvEvent != null)
            recLvEvent(param1, param2);
        DestroyMe();
    }

    public void ReceiveEvent(int param1, int param2, int param3, int param4)
    {
        if (recEvent != null)
            recEvent(param1, param2, param3, param4);
        DestroyMe();
    }

    public void ReceiveEvent(int param1)
    {
        if (receiveIntEvent != null)
            receiveIntEvent(param1);
        DestroyMe();
    }

    /// <summary>
    /// Invokes failEvent, then shakes the bar for 0.7 s and hands DestroyMe to
    /// TempUtil.StartCoroutine with the same 0.7, so the shake can play first. Without a bar, it
    /// tears down at once.
    /// </summary>
    public void FailEvent()
    {
        if (wasFail)
            return;
        
        wasFail = true;

        if (failEvent != null)
            failEvent();
        if (standbyProgress != null)
        {
            Vector3 punchScale = new Vector3(0.05f, 0.1f, 0.05f);
            iTween.PunchScale(standbyProgress.gameObject, punchScale, 0.7f);
            TempUtil.StartCoroutine(() =>
            {
                DestroyMe();
            }, 0.7f);
        }
        else
        {
            DestroyMe();
        }
    }

    /// <summary>
    /// Removes the standby from StandByMgr and destroys its bar and any stamp bar; the stamp bar is
    /// destroyed only when the main bar exists.
    /// </summary>
    public void DestroyMe()
    {
        progress = 1f;
        waitTime = 4.0f;
        
        ManagerBase<StandByMgr>.instance.Remove(this);

        if (standbyProgress != null)
        {
            standbyProgress.gameObject.SetActiveRecursively(false);

            if (standbyProgress != null) Object.Destroy(standbyProgress.gameObject);
            if (stampbyProgress != null) Object.Destroy(stampbyProgress.gameObject);
            Object.Destroy(standbyProgress.gameObject);
        }
    }

    /// <summary>
    /// A set ActionCall takes over completely, and nothing is torn down here; only when there is no
    /// ActionCall does the standby count as failed.
    /// </summary>
    public void CheckAction()
    {
        if (ActionCall != null)
        {
            ActionCall();
        }
        else
        {
            FailEvent();
        }
    }
}
