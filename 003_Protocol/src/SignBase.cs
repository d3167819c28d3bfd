/*
 * Keeps up to eight sign entries for a structure in a fixed array, where a negative fIdx marks a
 * free slot, and reacts to clicks. Unity's Update forwards to _Update, which calls ClickEvent when
 * PickController reports a click on this object while LandMgr is in its none state.
 */
using UnityEngine;
/// <summary>
/// 기본적인 SignBase.
///
/// </summary>
public class SignBase : MonoBehaviour
{
	public struct SignInfo
	{
		public long fIdx;
		public Texture pic;
		public string name;
		public long status;

		public SignInfo(long _fIdx, Texture _pic, string _name, long _status)
		{
			fIdx=_fIdx;
			pic=_pic;
			name=_name;
			status=_status;	
		}
	};
	public TableInfo.StructureInfo mStructureInfo;
	public long mBldgIdx;

	public Vector2 mSize;
	public TableInfo.StructureInfo structureInfo
	{
		get { return mStructureInfo; }
		// Assigning through this property keeps mSize equal to the info's size; writing
		// mStructureInfo directly does not.
		set { mStructureInfo = value; mSize = mStructureInfo.size; }
	}

	/// <summary>
	/// 부수적 ui
	/// 예들들어 공장에 사람 3/5 마릿수나,
	/// 광고 crate 상황 기타등등 (유동적)
	/// </summary>
	protected GameObject uiPage;
	protected GUIControllerBase uiController;

	/// <summary>
	/// 주시설 오브젝트
	/// 예들들어 공장외형(별개)
	/// </summary>	
	public GameObject factoryObj;

	public double reuseTime;
	protected SignInfo[] signInfoList = new SignInfo[8];
	
	#region =========Unity Event=======
	void Start()
	{
		_Start();
	}
	
	void Update()
	{
		_Update();
	}
	
	void Awake()
	{		
		InitUI();
	}
	#endregion

	/// <summary>
	/// Sign UI 초기화
	/// </summary>
	protected virtual void InitUI(){}	
	/// <summary>
	/// Marks every slot free with fIdx -1. AddSign only fills slots whose fIdx is negative, so this
	/// or ClearSign must run before any sign can be stored.
	/// </summary>
	protected virtual void _Awake() 
	{
		for (int i = 0; i < signInfoList.Length; ++i)
		{
			signInfoList[i]=new SignInfo(-1, null, string.Empty, -1);
		}
	}	
	protected virtual void _Start(){}	
	protected virtual void _Update() 
	{
		if (	(ManagerBase<PickController>.instance.isClick(gameObject)) 
			&& 	(ManagerBase<LandMgr>.instance.IsNoneState()) 
			){
			ManagerBase<PickController>.instance.GetClickObj();
			ClickEvent();
		}
	}

	/// <summary>
	/// 클릭
	/// </summary>
	protected virtual void ClickEvent(){}

	/// <summary>
	/// 영수증  오픈(구조물별 별개)
	/// </summary>
	protected virtual void OpenEvent(){}

	public virtual bool AddSign(long fIdx, Texture pic, string name, long status)
	{
		return AddSign(new SignInfo(fIdx, pic, name, status));
	}

	public virtual bool AddSign(SignInfo signInfo)
	{
		// Duplicates are refused by fIdx. Because free slots hold -1, a sign with fIdx -1 is also
		// refused once the slots are cleared.
		if (HasSign(signInfo.fIdx))
		{
			return false;
		}

		for (int i = 0; i < signInfoList.Length; ++i)
		{
			if (signInfoList[i].fIdx < 0)
			{
				signInfoList[i]=signInfo;
				return true;
			}
		}

		// Reached only when all eight slots are taken: the sign is dropped and the call still
		// returns true.
		Debug.Log("Already complete sign");

		return true;
	}

	public bool HasSign(long _fIdx)
	{
		for (int i = 0; i < signInfoList.Length; ++i)
		{
			if (signInfoList[i].fIdx == _fIdx)
			{
				return true;
			}
		}

		return false;
	}
	
	public int GetSignCount()
	{
		int nCnt =0;
		for (int i = 0; i < signInfoList.Length; ++i)
		{
			// Counts only positive fIdx values, so neither free slots (-1) nor an entry with fIdx
			// 0 is counted.
			if (signInfoList[i].fIdx > 0)
			{
				++nCnt;
			}
		}

		return nCnt;
	}

	public virtual void ClearSign()
	{
		for (int i = 0; i < signInfoList.Length; ++i)
		{
			signInfoList[i].fIdx = -1;
			signInfoList[i].name=string.Empty;
			signInfoList[i].pic = null;
		}
	}

	/// <summary>
	///  공용 Function
	/// </summary>	
	public virtual void AddSelfSign(){}
	public virtual void RefreshSign(){}
}
