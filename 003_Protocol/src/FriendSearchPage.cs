/*
 * Runs a friend-finding page whose tabs switch between a name search and friend recommendations.
 * Start sets the localized texts, builds a fixed grid of hidden result boxes sized to the base
 * width, and wires the tabs. A tab that becomes checked calls SetShowListData, which either shows
 * the search widgets or asks the friend protocol for a list. When a request finishes, its callback
 * reads the protocol's last received list, and SetShowListBox fills the boxes in order and turns
 * the loading indicator off. mSearchInfo and mSearchInfoPage hold the condition filter and its
 * page from one recommendation request to the next.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendSearchPage : GUIControllerBase {
	/// <summary>
	/// Box size in pixels, used to space the grid. The width also divides mBase.width to get the
	/// column count.
	/// </summary>
	const int mBoxWithSize = 312;
	const int mBoxHeightSize = 155;
	/// <summary>
	/// Number of grid rows, so the total box count is mVerticalCount * mHorizonCount. That total is
	/// sent as the list size on every request.
	/// </summary>
	const int mVerticalCount = 3;

	/// <summary>
	/// SetFieldText rejects any edit longer than this by returning the field's previous text.
	/// </summary>
	const int MaxLength = 10;

	/// <summary>
	/// SetShowListData reads this when a tab becomes checked, so it relies on CategryTabClick
	/// having stored the number of the tapped tab.
	/// </summary>
	public FriendState mCurrentState = FriendState.SearchFriend;

	/// <summary>
	/// The values must match the radio buttons' GameObject names, which are parsed with int.Parse
	/// and cast to this enum.
	/// </summary>
	public enum FriendState : int
	{
		SearchFriend = 1,
		RecommendFriend,
		RecommendLowLevelFriend,
		InviteCodeFriend,

	}

	public SpriteText mTitle;
	public SpriteText mTitleShadow;
	public SpriteText mBaseText;
	public SpriteText mSearchFieldText;
	public SpriteText mCodeFieldText;
	public SpriteText mSubText;

	public UIRadioBtn[] mFriendCategryTab;
	public BTButton mExitBtn;
	public BTButton mChangeBtn;
	public BTButton mSearchBtn;
	public BTButton mConditionSearchBtn;
	public BTButton mInviteBtn;
	public BTButton mBase;

	/// <summary>
	/// Lower-left sprite-sheet pixels for the job icon, indexed directly by FriendInfo.type. Any
	/// type outside 0 to 5 throws in SetBoxData.
	/// </summary>
	UnityEngine.Vector2[] mClassImagePos = new UnityEngine.Vector2[]{
		new UnityEngine.Vector2(156f, 156f),
		new UnityEngine.Vector2(0f, 78f),
		new UnityEngine.Vector2(156f, 78f),
		new UnityEngine.Vector2(78f, 156f),
		new UnityEngine.Vector2(0f, 156f),
		new UnityEngine.Vector2(78f, 78f)
	};

	List<UserInfo.FriendInfo> mCurrentList = new List<UserInfo.FriendInfo>();

	/// <summary>
	/// Filled once by InitCheckBox in row-major order and reused for every list. Its Count is the
	/// size requested from the server.
	/// </summary>
	List<GameObject> mItmeBoxList = new List<GameObject>();

	public UITextField mSearchField;
	public UITextField mCodeField;

	int mHorizonCount;
	/// <summary>
	/// Set once a name search has returned. ShowSearchFriend(true) then shows the last results
	/// again instead of the placeholder text.
	/// </summary>
	bool mSearchFriend;

	/// <summary>
	/// If any of its age, gender, hobby or location fields is positive, recommendations become a
	/// paged condition search. The change button moves forward one page at a time.
	/// </summary>
	ProfilePage.ProfileModifyInfo mSearchInfo;
	int mSearchInfoPage;

	/// <summary>
	/// The boxes are created before the tabs are wired, so any list request started by checking the
	/// first tab sends the full box count.
	/// </summary>
	void Start()
	{
		SetTitle();
		InitSearchInfo();
		InitCheckBox();
		SetCategryRadioBtn();

		mExitBtn.SetInputDelegate(ExitClick);
		mConditionSearchBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50841).explanation;
	}

	void InitSearchInfo()
	{
		mSearchInfo = new ProfilePage.ProfileModifyInfo();
		mSearchInfoPage = 0;
	}

	void SetTitle() {
		mTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50300).explanation;
		mTitleShadow.Text = Singleton<LanguageMgr>.instance.GetEtc(50300).explanation;
		mBaseText.Text = Singleton<LanguageMgr>.instance.GetEtc(50725).explanation;
		mSearchBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50183).explanation;
		mSearchFieldText.Text = Singleton<LanguageMgr>.instance.GetEtc(50182).explanation;
		mChangeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50590).explanation;
		mCodeFieldText.Text = Singleton<LanguageMgr>.instance.GetEtc(50941).explanation;
		mSubText.Text = Singleton<LanguageMgr>.instance.GetEtc(50938).explanation;

		// The search button stays off until SetFieldText sees at least three characters.
		mSearchFriend = false;

		mSearchBtn.controlIsEnabled = false;

		mSearchBtn.SetInputDelegate(SearchButtonClick);
		mSearchField.SetCommitDelegate(SearchCommit);
		mSearchField.SetValidationDelegate(SetFieldText);

		mChangeBtn.SetInputDelegate(ChangeButtonClick);

		SimpleSprite temp = mBaseText.transform.FindChild("ExitPic").GetComponent<SimpleSprite>();
		// Puts ExitPic to the left of the centered text at x = -(textWidth / 2) - (iconWidth / 2)
		// - 10. For example, text 200 wide and icon 40 wide gives -100 - 20 - 10 = -130.
		temp.transform.localPosition = new UnityEngine.Vector3(-mBaseText.GetWidth(mBaseText.Text) / 2f - temp.width / 2f - 10f, temp.transform.localPosition.y, temp.transform.localPosition.z);
	}

	void SetCategryRadioBtn()
	{
		foreach(UIRadioBtn node in mFriendCategryTab)
		{
			// A tab whose name is not an integer throws a FormatException here.
			int tab = int.Parse(node.name);

			SetCategryName(node, (FriendState)tab);
			node.SetValueChangedDelegate(CategryBtnAction);
			node.SetInputDelegate(CategryTabClick);

			// Only the tab that matches the starting state is checked, and that triggers its first
			// load through CategryBtnAction.
			if((int)mCurrentState == tab)
			{
				node.Value = true;
			}
		}
	}

	void SetCategryName(UIRadioBtn btn, FriendState type)
	{
		switch(type)
		{
		case FriendState.RecommendLowLevelFriend:
			btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50472).explanation;
			break;
		case FriendState.RecommendFriend:
			btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50724).explanation;
			break;
		case FriendState.SearchFriend:
			btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50183).explanation;
			break;

		}
	}

	/// <summary>
	/// Records the category only. The load happens in CategryBtnAction when the radio value
	/// changes.
	/// </summary>
	void CategryTabClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

			int Tab = int.Parse(ptr.targetObj.name);

			mCurrentState = (FriendState)Tab;
		}
	}

	/// <summary>
	/// A checked tab's label is raised to y 0, turned orange, and loads its data. An unchecked
	/// label drops to y -5 and turns brown.
	/// </summary>
	void CategryBtnAction(IUIObject obj)
	{
		UIRadioBtn btn = (UIRadioBtn)obj;
		SpriteText Crd = obj.transform.FindChild("control_text").GetComponent<SpriteText>();

		UnityEngine.Vector3 vTemp = Crd.transform.localPosition;

		if (btn.Value){
			vTemp.y = 0;
			Crd.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);
			SetShowListData();
		}
		else{
			vTemp.y = -5;
			Crd.SetColor(Singleton<UIColorMgr>.instance.mFriendListbrown);
		}

		Crd.transform.localPosition = vTemp;
	}

	/// <summary>
	/// Recommendation tabs hide the input widgets and send a request whose callback is
	/// SetRandomData. The search tab sends nothing; it restores the base text and shows the field.
	/// </summary>
	void SetShowListData()
	{
		switch(mCurrentState)
		{
		case FriendState.RecommendLowLevelFriend:
			ShowSearchFriend(false);
			mConditionSearchBtn.gameObject.SetActiveRecursively(false);
			EZGUIController.instance.IsIndiCator(true);
			ProtocolMgr.instance.friendProtocol.ReqFriendListByLowRandom(mItmeBoxList.Count, SetRandomData);
			break;

		case FriendState.RecommendFriend:
			ShowSearchFriend(false);
			mConditionSearchBtn.gameObject.SetActiveRecursively(true);
			mConditionSearchBtn.SetInputDelegate(ConditionSearchClick);
			EZGUIController.instance.IsIndiCator(true);
			if(IsConditionSearch())
			{
				ProtocolMgr.instance.friendProtocol.ReqProfileRandomList(mItmeBoxList.Count, mSearchInfoPage, mSearchInfo, SetRandomData);
			}
			else
			{
				ProtocolMgr.instance.friendProtocol.ReqFriendListByRandom(mItmeBoxList.Count, SetRandomData);
			}
			break;

		case FriendState.SearchFriend:
			mBaseText.Text = Singleton<LanguageMgr>.instance.GetEtc(50725).explanation;
			mConditionSearchBtn.gameObject.SetActiveRecursively(false);
			ShowSearchFriend(true);

			break;
		}


	}

	/// <summary>
	/// Returns true when any filter field is positive. If all four are zero or negative, the plain
	/// random list is used instead.
	/// </summary>
	bool IsConditionSearch()
	{
		if(mSearchInfo.age > 0 || mSearchInfo.gender > 0 || mSearchInfo.hobby > 0 || mSearchInfo.location > 0 )
		{
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// With true on the search tab, this shows the placeholder and empty boxes before any search,
	/// or the stored search results after one. With false, all input widgets are hidden and only
	/// the change button shows, for paging recommendations.
	/// </summary>
	void ShowSearchFriend(bool tf)
	{
		if(tf){
			SimpleSprite mExit = mBaseText.transform.FindChild("ExitPic").GetComponent<SimpleSprite>();

			if(mCurrentState == FriendState.SearchFriend)
			{
				if(!mSearchFriend)
				{
					mBaseText.gameObject.SetActiveRecursively(tf);
					ItemBoxHide();
				}else{
					mBaseText.gameObject.SetActiveRecursively(!tf);
					SetShowListBox(ProtocolMgr.instance.friendProtocol.recievedFriendSearchResult);
				}

				mCodeField.gameObject.SetActiveRecursively(!tf);
				mSubText.gameObject.SetActiveRecursively(!tf);
				mSearchField.gameObject.SetActiveRecursively(tf);

				mExit.Hide(!tf);
			}else{
				mBaseText.gameObject.SetActiveRecursively(tf);
				ItemBoxHide();
				mCodeField.gameObject.SetActiveRecursively(tf);
				mSubText.gameObject.SetActiveRecursively(tf);
				mSearchField.gameObject.SetActiveRecursively(!tf);
				mExit.Hide(tf);
			}

			mChangeBtn.gameObject.SetActiveRecursively(!tf);
		}else{
			mCodeField.gameObject.SetActiveRecursively(tf);
			mSearchField.gameObject.SetActiveRecursively(tf);
			mBaseText.gameObject.SetActiveRecursively(tf);
			mSubText.gameObject.SetActiveRecursively(tf);
			mChangeBtn.gameObject.SetActiveRecursively(!tf);
		}
	}

	/// <summary>
	/// The check is by reference: getting the same instance back returns early with no request,
	/// even if its fields were changed. A new object resets paging to page 0.
	/// </summary>
	public void ConditionSearch(ProfilePage.ProfileModifyInfo info)
	{
		if((object)mSearchInfo == (object)info)
		{
			return;
		}
		mSearchInfo = info;
		mSearchInfoPage = 0;
		ProtocolMgr.instance.friendProtocol.ReqProfileRandomList(mItmeBoxList.Count, mSearchInfoPage, mSearchInfo, SetRandomData);
	}

	void SetRandomData()
	{
		SetShowListBox(ProtocolMgr.instance.friendProtocol.recievedFriendListResult);
	}

	/// <summary>
	/// Fills boxes by index. Entries beyond the box count are ignored and unused boxes are hidden;
	/// for example, 9 boxes and 4 entries fill boxes 0 to 3 and hide 4 to 8. This is where every
	/// request's indicator is switched off.
	/// </summary>
	void SetShowListBox(List<UserInfo.FriendInfo> data)
	{
		for(int i = 0; i < mItmeBoxList.Count; i++)
		{
			if(data.Count <= i)
			{
				mItmeBoxList[i].SetActiveRecursively(false);
			}else{
				mItmeBoxList[i].SetActiveRecursively(true);
				SetBoxData(mItmeBoxList[i], data[i]);
			}
		}

		EZGUIController.instance.IsIndiCator(false);
	}

	void InitCheckBox()
	{
		// The fraction is dropped: a width of 1000 gives 3.2, so 3 columns. A base narrower than
		// 312 gives 0 columns and no boxes.
		mHorizonCount = Mathf.FloorToInt(mBase.width / mBoxWithSize);

		for(int i = 0; i < mVerticalCount; i++)
		{
			for(int j = 0; j < mHorizonCount; j ++)
			{
				GameObject FriendsBox = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/FriendSearchBox")) as GameObject;
				CreateCheckWithePos(FriendsBox, mHorizonCount, j, i);
			}
		}
	}

	/// <summary>
	/// Centers a row around the parent. With count 4, mid is 2 and indexes 0 to 3 land at -1.5,
	/// -0.5, +0.5 and +1.5 box widths. With count 3, mid is 1 and the offsets are -1, 0 and +1.
	/// Each row moves down 155 times its line number.
	/// </summary>
	void CreateCheckWithePos(GameObject obj, int count, int index, int line)
	{
		int mid = count / 2;

		if(count % 2 == 0)
		{
			if(mid < index)
			{
				obj.transform.position += (Vector3.right * mBoxWithSize * 0.5f) + (Vector3.right * mBoxWithSize * (index - mid)) + (Vector3.down * mBoxHeightSize * line);
			}else{
				obj.transform.position += (Vector3.left * mBoxWithSize * 0.5f) + (Vector3.left * mBoxWithSize * (mid -(index + 1))) + (Vector3.down * mBoxHeightSize * line);
			}
		}else{
			if(mid < index)
			{
				obj.transform.position += (Vector3.right * mBoxWithSize * (index - mid)) + (Vector3.down * mBoxHeightSize * line);
			}else{
				obj.transform.position += (Vector3.left * mBoxWithSize * (mid - index)) + (Vector3.down * mBoxHeightSize * line);
			}
		}

		// Boxes start hidden until SetShowListBox has data for them.
		obj.gameObject.SetActiveRecursively(false);
		mItmeBoxList.Add(obj);
		SetParent(obj);
		obj.transform.name = index +  (line * count) + "";
	}

	void ItemBoxHide()
	{
		foreach(GameObject node in mItmeBoxList)
		{
			node.SetActiveRecursively(false);
		}
	}

	void SetParent(GameObject obj)
	{
		obj.transform.parent = transform;

		Vector3 temp = obj.transform.localPosition;
		// Fixes local depth at -3 after parenting, whatever z the prefab had.
		temp.z = -3;
		obj.transform.localPosition = temp;
	}

	/// <summary>
	/// Fills one box from a FriendInfo. Buttons, colours and states are all reset here because
	/// boxes are reused across lists.
	/// </summary>
	void SetBoxData(GameObject obj, UserInfo.FriendInfo info)
	{
		SpriteText mName = obj.transform.FindChild("Name").GetComponent<SpriteText>();

		mName.Text = info.name;

		// The name turns yellow if TempUtil.IsTodayVisit returns true for this friend, and white
		// otherwise.
		if(TempUtil.IsTodayVisit(info.fIdx))
		{
			mName.SetColor(Singleton<UIColorMgr>.instance.mFriendVisitYellow);
		}else{
			mName.SetColor(Color.white);
		}
			
		SetText<SpriteText>(obj, "LVText", Singleton<LanguageMgr>.instance.GetEtc(50434).explanation);
		SetText<SpriteText>(obj, "UserLevelText", info.level.ToString());

		// A negative loginTime blanks both the join label and the elapsed-time text.
		if(info.loginTime < 0)
		{
			SetText<SpriteText>(obj, "GameJoinText", string.Empty);
			SetText<SpriteText>(obj, "JoinDayText", string.Empty);
		}else if (info.loginTime >= 0){
			SetText<SpriteText>(obj, "GameJoinText", Singleton<LanguageMgr>.instance.GetEtc(50678).explanation);
			SetText<SpriteText>(obj, "JoinDayText", CustomTimer.CompareTime(info.loginTime));
		}

		SpriteText mText = obj.transform.FindChild("Memo").GetComponent<SpriteText>();
		mText.Text = info.memo;
		
		Singleton<GameInfo>.instance.CheckString(StringStatus.FriendsMemo, mText);

		SimpleSprite mJob = obj.transform.FindChild("JobIcon").GetComponent<SimpleSprite>();
		mJob.SetLowerLeftPixel(mClassImagePos[info.type]);

		BTButton mBase = obj.transform.FindChild("Base").GetComponent<BTButton>();
		BTButton mAddBtn = obj.transform.FindChild("FriendAdd").GetComponent<BTButton>();
		BTButton mVisitBtn = obj.transform.FindChild("Visit").GetComponent<BTButton>();
		SpriteText mNoneFriendshipText = obj.transform.FindChild("Text").GetComponent<SpriteText>();
		mNoneFriendshipText.Text =  Singleton<LanguageMgr>.instance.GetEtc(50678).explanation;

		Transform mPhoto = obj.transform.FindChild("Photo");
		// An inactive user gets a fixed photo texture with the shared UV rect. Every other user's
		// photo is loaded over the network.
		if(Singleton<PictureManager>.instance.IsInactiveUser(info.fIdx))
		{
			SimpleSprite mInactivePhoto = mPhoto.GetComponent<SimpleSprite>();
			mInactivePhoto.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0L, 4);
			mInactivePhoto.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
		}else{
			NetworkBase.getInstance().LoadImage(info.fIdx, mPhoto, true, 0);
		}
		

		mAddBtn.SetInputDelegate(AddClick);
		// The add button carries the whole FriendInfo and the visit button only fIdx. AddClick and
		// VisitClick cast the data back to these types.
		mAddBtn.data = info;
		mAddBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50239).explanation;


		mVisitBtn.SetInputDelegate(VisitClick);
		mVisitBtn.data = info.fIdx;
		mVisitBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50038).explanation;

		if(info.name == "sampleuser01")
		{
			Singleton<GameInfo>.instance.DebugLog(info.name);
		}

		// Done after the add button is enabled or disabled by friend status, so the following-list
		// limit check below can still override it.
		BoxBaseCheck(mBase, info.both, mAddBtn);

		// Once followingList has 251 or more entries, adding is disabled no matter what the friend
		// status is.
		if(Singleton<UserInfo>.instance.followingList.Count >= 251)
		{
			mAddBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);	
		}
			
	}


	/// <summary>
	/// Hands the friend index to the protocol, then destroys this page at once rather than going
	/// through ClosePage.
	/// </summary>
	void VisitClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

			BTButton mBtn = ptr.targetObj.transform.GetComponent<BTButton>();

			long mVisitID = (long)mBtn.data;

			//콜백 아이디
			ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(mVisitID);

			Destroy(gameObject);
		}
	}

	void AddClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

			BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();

			UserInfo.FriendInfo info = (UserInfo.FriendInfo)btn.data;

			// The callback captures this box's info and button. On completion it shows the
			// confirmation popup and disables the button, so the same box cannot send the request
			// again.
			ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd(info.fIdx, delegate {
				CheckAddList(info, btn);
			});
		}
	}

	void CheckAddList(UserInfo.FriendInfo info, BTButton btn)
	{
		FriendAddPopup(info.name);
		btn.controlIsEnabled = false;
	}

	void FriendAddPopup(string name)
	{
		PopupTypeWarning p = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50239).explanation,
			string.Format(Singleton<LanguageMgr>.instance.GetEtc(50732).explanation, name));
		p.SetButtonType(new ButtonType[] { ButtonType.okay });
	}

	/// <summary>
	/// Status 2 puts the base in ACTIVE_ON and disables adding. Status 1 disables adding with a
	/// normal base. Any other value re-enables adding, which undoes the state left by an earlier
	/// list.
	/// </summary>
	void BoxBaseCheck(BTButton btnBT, int frinedStatus, BTButton btn)
	{
		switch(frinedStatus)
		{
		case 2:
			btnBT.SetControlState(UIButton.CONTROL_STATE.ACTIVE_ON);
			btn.controlIsEnabled = false;
			break;
		case 1:
			btn.controlIsEnabled = false;
			btnBT.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			break;
		default:
			btn.controlIsEnabled = true;
			btnBT.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			break;
		}
	}

	/// <summary>
	/// Same rule as SearchButtonClick: the trimmed text needs at least three characters. The result
	/// goes to the parameterless ShowSearchFriend.
	/// </summary>
	public void SearchCommit(IKeyFocusable field) {
		if(mSearchField.Text.Trim().Length < 3)
		{
			return;
		}
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
		EZGUIController.instance.IsIndiCator(true);
		ProtocolMgr.instance.friendProtocol.ReqFriendFind(mSearchField.Text.Trim(), 0L, mItmeBoxList.Count, ShowSearchFriend);
	}

	public void SearchButtonClick(ref POINTER_INFO ptr)
	{
	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {

			if(mSearchField.Text.Trim().Length < 3)
			{
				return;
			}

			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			EZGUIController.instance.IsIndiCator(true);

			ProtocolMgr.instance.friendProtocol.ReqFriendFind(mSearchField.Text.Trim(), 0L, mItmeBoxList.Count, ShowSearchFriend);

		}
	}

	/// <summary>
	/// In low-level mode, sends a new random request. In recommend mode with a filter, moves to the
	/// next page first; without a filter, fetches another random list.
	/// </summary>
	public void ChangeButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			EZGUIController.instance.IsIndiCator(true);

			switch(mCurrentState)
			{
			case FriendState.RecommendLowLevelFriend:
				ProtocolMgr.instance.friendProtocol.ReqFriendListByLowRandom(mItmeBoxList.Count, SetRandomData);
				break;
			case FriendState.RecommendFriend:
				if(IsConditionSearch())
				{
					mSearchInfoPage ++;
					ProtocolMgr.instance.friendProtocol.ReqProfileRandomList(mItmeBoxList.Count, mSearchInfoPage, mSearchInfo, SetRandomData);
				}else{
					ProtocolMgr.instance.friendProtocol.ReqFriendListByRandom(mItmeBoxList.Count, SetRandomData);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Callback for ReqFriendFind. Setting mSearchFriend makes later returns to the search tab show
	/// these results.
	/// </summary>
	void ShowSearchFriend() {
		mSearchFriend = true;

		mBaseText.gameObject.SetActiveRecursively(false);
	
		SetShowListBox(ProtocolMgr.instance.friendProtocol.recievedFriendSearchResult);
	}

	/// <summary>
	/// The length check runs on the raw edit, before trimming. "Ab  " is 4 long, so it enables the
	/// button and is stored as "ab". A string of 11 characters keeps the old text and disables the
	/// button.
	/// </summary>
	private string SetFieldText(UITextField field, string text, ref int insertionPoint)
	{
		if(text.Length > MaxLength)
		{
			if(mSearchBtn.controlIsEnabled)
				mSearchBtn.controlIsEnabled = false;
			return field.Text;
		}
		if (text.Length < 3) {
			if(mSearchBtn.controlIsEnabled)
				mSearchBtn.controlIsEnabled = false;
		} else {
			if(!mSearchBtn.controlIsEnabled)
				mSearchBtn.controlIsEnabled = true;
		}
		text = text.ToLower();
		return text.Trim();
	}

	/// <summary>
	/// Opens the profile editor in Find mode with the current filter object.
	/// </summary>
	void ConditionSearchClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			ManagerBase<UIFullController>.instance.CreateModifyProfile(PopupTypeModify.ModifyState.ProfileInfo, mSearchInfo, PopupTypeModify.CompleteActionState.Find, null);
		}
	}

	/// <summary>
	/// Closes through ClosePage with FriendListPageEvent as the callback. That callback refreshes
	/// FriendListPage only if one is found.
	/// </summary>
	void ExitClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

			ClosePage(FriendListPageEvent);
		}
	}

	void FriendListPageEvent()
	{
		FriendListPage friendListPage = ManagerBase<GUIControlMgr>.instance.GetFullComponent<FriendListPage>("UI_Prefab/FriendListPage");
		if(friendListPage != null)
		{
			friendListPage.Refresh();
		}
	}

	/// <summary>
	/// Passes this page's GameObject and the optional callback to ResourceMgr.UnloadUnusedAssets.
	/// </summary>
	void ClosePage(System.Action DestoryEvent = null)
	{
		Singleton<ResourceMgr>.instance.UnloadUnusedAssets(gameObject, DestoryEvent);
	}
}
