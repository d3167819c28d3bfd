/*
 * Lists worker types from TableInfo.WorkerInfo records. Awake runs base Awake and then _Start,
 * which fills per-slot lookup tables. ResetObjects rescans each item and calls SetItem. SetItem
 * spawns and animates the worker model, sets the title and a cash or gold cost, and chooses a lock
 * state from the worker count, account level and worker capacity. Lock widgets are removed through
 * DestroyObj, which drops them from the item's uiObjs/textObjs lists before destroying them.
 */
using UnityEngine;

public class WorkerListItem : UIScrollList
{
	public enum MOVEDIRECTION
	{
		left,
		right,
		noneMove,
	}	

	public float contentExtents
	{
		get { return base.contentExtents; }
	}
	
	public Vector2 viewableAreaActual
	{
		get { return base.viewableAreaActual; }
	}
	
	public GameObject Mover
	{
		get { return mover; }
	}
		
		
	protected override void Awake()
	{
		// The m_awake guard keeps repeated Awake calls from redoing setup.
		if(m_awake)
			return;
		
		base.Awake();
		
		// Runs the start logic during Awake, so the tables are filled once the component wakes.
		_Start();
	}
	
	void _Start()
	{
		// The m_started guard keeps base.Start to a single run.
		if(m_started)
			return;
		
		base.Start();
		
		vc_Worker_num[0] = 0; vc_Worker_num[1] = 3; vc_Worker_num[2] = 1;
		vc_Worker_num[3] = 5; vc_Worker_num[4] = 4; vc_Worker_num[5] = 2;
		
		// SetItem reads model_ani by item index, so the list can hold at most six items.
		model_ani[0].model	= 0;	model_ani[1].model	= 3;
		model_ani[2].model	= 1;	model_ani[3].model	= 5;
		model_ani[4].model	= 4;	model_ani[5].model	= 2;
		model_ani[0].ani = "Ani_workman_0_idle0";		model_ani[1].ani = "Ani_workman_3_idle";
		model_ani[2].ani = "Ani_workman_1_idle0";		model_ani[3].ani = "Ani_workman_3_idle";
		model_ani[4].ani = "Ani_workman_3_idle";		model_ani[5].ani = "Ani_workman_2_idle0";
		
		leftCount = rightCount = 0;
		dirMove = MOVEDIRECTION.noneMove;
		prevIndex = 0;
		
		itemPos[0] = new Vector3(-48, 16, -5);
		itemPos[1] = new Vector3(0, -71.6f, -1);
		itemPos[2] = new Vector3(0, 62.56229f, -6);
		itemPos[3] = new Vector3(54, -68, -2);
		itemPos[4] = new Vector3(0, 120.0f, -1);
		itemPos[5] = new Vector3(-45, -68, -2);
		
		// Sprite-sheet corners for the money icon: index 0 is used for cash prices and index 1 for
		// gold.
		cashPos[0] = new Vector2(597, 27);	cashPos[1] = new Vector2(568, 27);
	}
	int[] vc_Worker_num = new int[6];
	struct MODEL_ANI
	{
		public	int 	model;		//모델 
		public	string	ani;		//앵메이션
	};
	
	MODEL_ANI[] model_ani = new MODEL_ANI[6];
	
	private struct IMGCOUNT
	{
		public int start;
		public int end;
	}
	
	IMGCOUNT imgCount = new IMGCOUNT();
	
	void SetItem(int i)
	{
		TableInfo.WorkerInfo dataInfo = (TableInfo.WorkerInfo)items[i].Data;
		
		// The model spawns at tempPosition, 1000 units below, and is then parented and placed in
		// local space.
		GameObject obj = Instantiate(Singleton<ResourceMgr>.instance.Load(dataInfo.path)) as GameObject;
		obj.transform.position = tempPosition;
		items[i].MakeChild(obj);
		obj.transform.localScale = new Vector3(33, 33, 33);
		obj.transform.localPosition = new Vector3(0, -31, -72);
		
		obj.transform.localRotation = Quaternion.Euler(new Vector3(29, 152, 345));
		// The idle clip is chosen by slot index, not from the worker's data.
		obj.GetComponent<Animation>().animation.clip = obj.GetComponent<Animation>().GetClip(model_ani[i].ani);
		obj.GetComponent<Animation>().Play();
		
		foreach(Transform t in obj.GetComponentsInChildren<Transform>()){
			// Every child is moved to the EzGui layer so the model draws with the UI.
			t.gameObject.layer = LayerMask.NameToLayer("EzGui");
		}
		
		GameObject title = items[i].transform.FindChild("Title").gameObject;
		GameObject moneyNumber = items[i].transform.FindChild("MoneyNumber").gameObject;
		GameObject moneyImg = items[i].transform.FindChild("MoneyImg").gameObject;
		
		SetText(Singleton<LanguageMgr>.instance.GetEtc(dataInfo.keyString).explanation, title);

		GameObject levelTxt = items[i].transform.FindChild("LevelTxt").gameObject;
		GameObject levelNum = items[i].transform.FindChild("LevelNumber").gameObject;
		GameObject btnFram	= items[i].transform.FindChild("Background").gameObject;
		GameObject btnLock = items[i].transform.FindChild("Background_lock").gameObject;
		
		items[i].gameObject.name = items[i].Index.ToString() + "Item";
		
		// The farm row is looked up by the current account level.
		TableInfo.FarmsInfo info = (TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[Singleton<UserInfo>.instance.account.level];
		
		// A missing quest 4 comes back as an empty value (watcherState 0).
		UserInfo.QuestInfo quest = Singleton<UserInfo>.instance.questInfoList.Find(q => q.questIndex == 4);
		
		if(dataInfo.cash > 0)
		{
			moneyImg.GetComponent<SimpleSprite>().SetLowerLeftPixel(cashPos[0]);
			if(!Singleton<UserInfo>.instance.canBuyItemByCash(dataInfo.cash))
			{
				SetText(dataInfo.cash.ToString(), moneyNumber);
				moneyNumber.GetComponent<SpriteText>().Color = Singleton<UIColorMgr>.instance.mlackColor;			
			}
			else{
				SetText(dataInfo.cash.ToString(), moneyNumber);
			}
		}
		else
		{
			moneyImg.GetComponent<SimpleSprite>().SetLowerLeftPixel(cashPos[1]);
			if(dataInfo.price > Singleton<UserInfo>.instance.account.gold)
			{
				SetText(dataInfo.price.ToString(), moneyNumber);
				moneyNumber.GetComponent<SpriteText>().Color = Singleton<UIColorMgr>.instance.mlackColor;
			}
			else{
				SetText(dataInfo.price.ToString(), moneyNumber);
			}
		}
		// Only the first item is enabled here, and later branches can still override
		// controlIsEnabled.
		if(Singleton<UserInfo>.instance.WorkerCount < 30 && quest.watcherState == 1 && i == 0 && (ManagerBase<LandWorkerMgr>.instance.GetWorkerCount() == 0))
		{
			items[i].transform.FindChild("Background").GetComponent<UIButton>().controlIsEnabled = true;
		}	
		// At 30 or more workers the row is disabled, and the level shown comes from the farmTable
		// entry keyed by the table's count.
		if(Singleton<UserInfo>.instance.WorkerCount >= 30)
		{
			info = (TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[Singleton<TableInfo>.instance.farmTable.Count];
			items[i].transform.FindChild("Background").GetComponent<UIButton>().controlIsEnabled = false;
			SetText(info.level.ToString(), levelNum);
		}	
		else if(Singleton<UserInfo>.instance.account.level < dataInfo.level)
		{		
			// Locked by level: the button is disabled, the title is greyed with (123,123,123),
			// about 0.482 per channel, and the background and title shadow are destroyed.
			items[i].transform.FindChild("Background").GetComponent<UIButton>().controlIsEnabled = false;
			string level = dataInfo.level.ToString();
			SetText(level, levelNum);
			SetText(Singleton<LanguageMgr>.instance.GetEtc(dataInfo.keyString).explanation, title, GetColor(123, 123, 123));
			items[i].uiObjs.Remove(btnFram.GetComponent<SpriteRoot>());
			DestroyObj(btnFram, i);
			Transform shadow = title.transform.FindChild("shadow");
			if(shadow != null)
			{
				DestroyObj(shadow.gameObject, i);
			}
			
		}
		else if(Singleton<UserInfo>.instance.totalWorkerCount >= Singleton<UserInfo>.instance.config.maxWorkerCount || Singleton<UserInfo>.instance.totalWorkerCount >= info.workerLevel)
		{
			if(dataInfo.cash == 0)
			{
				items[i].transform.FindChild("Background").GetComponent<UIButton>().controlIsEnabled = false;
				// Scans levels from the account level up to 98 and stops at the first key present.
				// It shows that row's idx if it allows more than the current count, otherwise the
				// current level.
				for(int j =Singleton<UserInfo>.instance.account.level; j<99; j++)
				{
					
					if(Singleton<TableInfo>.instance.farmTable.Contains(j))
					{
						if(info.count < ((TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[j]).count)
						{
							SetText(((TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[j]).idx.ToString(), levelNum);
							break;
						}
						
						SetText(info.level.ToString(), levelNum);
						break;
						
					}
				}
			}
			else{
				// Cash-priced workers stay buyable even when capacity is full.
				items[i].transform.FindChild("Background").GetComponent<UIButton>().controlIsEnabled = true;
				DestroyObj(levelTxt, i);
				DestroyObj(levelNum, i);
				DestroyObj(btnLock, i);		
			}
		}
		else{
			// Unlocked rows lose the level label, the level number and the lock overlay.
			items[i].transform.FindChild("Background").GetComponent<UIButton>().controlIsEnabled = true;
			DestroyObj(levelTxt, i);
			DestroyObj(levelNum, i);
			DestroyObj(btnLock, i);	
		}
	}

	void DestroyObjOne(GameObject obj, int i)
	{
		// SpriteRoot is checked first, so an object with both components only loses its uiObjs
		// entry.
		SpriteRoot sp = obj.GetComponent<SpriteRoot>();
		if(sp != null)
			items[i].uiObjs.Remove(sp);
		else
		{
			SpriteText s = obj.GetComponent<SpriteText>();
			if(s != null)
				items[i].textObjs.Remove(s);
		}
	}
	void DestroyObj(GameObject obj, int i)
	{
		DestroyObjOne(obj, i);
		// The children array includes obj itself, so obj is processed twice.
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			DestroyObjOne(child.gameObject, i);
		}
		Destroy(obj);
	}
	
	Color GetColor(float _r, float _g, float _b)
	{
		float r = _r / 255.0f;
		float g = _g / 255.0f;
		float b = _b / 255.0f;
		return new Color(r, g, b, 1.0f);
	}
	
	
	private void CreateText(int item, Vector3 pos, float fontSize, SpriteText.Anchor_Pos anchor, bool visible, string text, Color textColor, GameObject obj)
	{
		// Activates or deactivates the object tree, parents it to the item, then applies position,
		// color, size, anchor, text and scale.
		obj.SetActiveRecursively(visible);
		simple			=	obj.GetComponent<SpriteText>();
		items[item].MakeChild(obj);
		simple.gameObject.transform.localPosition	=	pos;
		simple.SetColor(textColor);
		simple.SetCharacterSize(fontSize);
		simple.Anchor	=	anchor;
		simple.Text	=	text;
		simple.gameObject.transform.localScale = defaultScale;
        simple.Unclip();
		Transform shadow = simple.transform.FindChild("shadow");
		if(shadow != null)
		{
			SpriteText auto = shadow.GetComponent<SpriteText>();
			auto.Text = text;
			// The shadow's text is registered in textObjs so the item tracks it.
			items[item].textObjs.Add(auto);
		}
	}
	
	void SetText(string text, GameObject obj)
	{
		// Copies the text into a child named "shadow" when there is one, so the drop shadow
		// matches the main text.
		simple = obj.GetComponent<SpriteText>();
		simple.Text = text;
		Transform shadow = simple.transform.FindChild("shadow");
		if(shadow != null)
		{
			SpriteText auto = shadow.GetComponent<SpriteText>();
			auto.Text = text;
		}
	}
	
	void SetText(string text, GameObject obj, Color newColor)
	{
		simple = obj.GetComponent<SpriteText>();
		// Colors only the main text before delegating, so the shadow keeps its color.
		simple.Color = newColor;
		SetText(text, obj);
	}
	
	public void ResetObjects()
	{
		for(int i=0;i<items.Count;i++)
			items[i].ScanChildren();
		
		// Fills every item, so the count must stay within model_ani's six slots.
		for(int i=0;i<items.Count;i++)
			SetItem(i);
		UpdateCamera();
	}
	
	Color GetColor(float _r, float _g, float _b, float _a)
	{
		float r = _r / 255.0f;
		float g = _g / 255.0f;
		float b = _b / 255.0f;
		return new Color(r, g, b, _a);
	}
	
	private int leftCount, rightCount;
	private Vector2 itemPosition = Vector2.one;
	private Vector3 defaultScale = Vector3.one;
	private Vector3 iconPosition = new Vector3(0,0, -1);
	/// <summary>
	/// Off-screen spawn point used by SetItem before a model is parented.
	/// </summary>
	private Vector3 tempPosition = new Vector3(0,-1000, -1);
	Vector3[] itemPos = new Vector3[6];
	Vector2[] cashPos = new Vector2[2];
	/// <summary>
	/// Scratch reference overwritten by every SetText and CreateText call.
	/// </summary>
	private SpriteText 		simple;
		
	private SimpleSprite		simpleSprite;
	private string 	resSec;
	private string 	resMin;
	private string 	resHour;
	
	private MOVEDIRECTION dirMove;
	private int prevIndex;
		
    private struct CONTENTSOBJECT
    {
        public GameObject iconObj;
        public GameObject moneyObj;
        public GameObject titleObj;
        public GameObject title2Obj;
        public GameObject lockObj;
        public GameObject moneyIconObj;
    }
	
    CONTENTSOBJECT[] leftObjs = new CONTENTSOBJECT[15];
	CONTENTSOBJECT[] rightObjs = new CONTENTSOBJECT[15];
}
