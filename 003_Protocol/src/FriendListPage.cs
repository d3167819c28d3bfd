/*
 * Shows a paged grid of friend boxes for one of several friend lists and keeps the selected
 * category and page in the GameInfo singleton, so the screen reopens where it was left. Tap
 * handlers only write the chosen category or page number into GameInfo. The radio buttons'
 * value-changed handlers then pick mCurrentList, fill the boxes for that page and update the
 * arrows. Follower data arrives from the server in chunks: CheckFollowerList decides when another
 * chunk is needed, AddFriendListByFollower requests it, and FollowerList resumes the display.
 * Favorite lists are rebuilt from followingList, and Refresh redoes favorites, current list, boxes
 * and paging controls in that order. SNS invite buttons are pruned by country and store, and an
 * invite goes through a session check and a profile lookup before the invite page opens.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class FriendListPage : GUIControllerBase
{
	/// <summary>
	/// Values 1 to 6 are what GameInfo.mFriendListCategry holds and what the category tab objects
	/// are named, and mFriendListPage is indexed by value minus one, so each category remembers its
	/// own page.
	/// </summary>
	public enum FriendListCategry
	{
		Following		= 1,
		Follower		= 2,
		Favorite1		= 3,
		Favorite2		= 4,
		AlbaList		= 5,
		block			= 6
	}
	
	public enum snsType
	{
		kakao			= 1,
		facebook		= 2,
		Tstore			= 3
	}
	
	/// <summary>
	/// Horizontal pitch of one box; it decides both how many columns fit in mBase.width and how far
	/// apart boxes are placed. For example a width of 700 gives 700 / 215 = 3.25, so 3 columns and
	/// 9 boxes with the 3 rows below.
	/// </summary>
	private const int mBoxWithSize = 215;
	private const int mBoxHeightSize = 155;
	private const int mVerticalCount = 3;
	
	/// <summary>
	/// Column count, computed once in InitCheckBox and used as the row length when boxes are named.
	/// </summary>
	private int mHorizonCount;
	/// <summary>
	/// Friend whose box was tapped last; the add, delete and CheckList paths and their server
	/// callbacks all act on it.
	/// </summary>
	private UserInfo.FriendInfo mClickInfo;
	/// <summary>
	/// Chosen by the invite button handlers before SNSButtonClick and read again later in
	/// asynchronous callbacks, so it must be set first.
	/// </summary>
	private SNSInvitePage.SNSInviteType mSNSType;
	
	public SpriteText mTitle;
	public SpriteText mTitleShadow;
	
	public UIRadioBtn[] mFriendCategryTab;
	public UIRadioBtn[] mListPageTab;
	
	public BTButton mPrePageBtn;
	public BTButton mNextPageBtn;
	public BTButton mExitBtn;
	public BTButton mKaKaoBtn;
	public BTButton mTStoreBtn;
	public BTButton mFacebookBtn;
	public BTButton mBase;
	public BTButton mSearchBtn;
	public BTButton mRangeBtn;
	public BTButton mTwitterBtn;
	/// <summary>
	/// Derived from followingList by SetFavoriteList; a friend with favorite value 3 sits in both
	/// lists.
	/// </summary>
	List<UserInfo.FriendInfo> mFavorite1List = new List<UserInfo.FriendInfo>();
	List<UserInfo.FriendInfo> mFavorite2List = new List<UserInfo.FriendInfo>();
	/// <summary>
	/// Points at whichever list the category shows; for following, follower, alba and block it is
	/// the UserInfo list object itself, so changes to those lists show up here.
	/// </summary>
	List<UserInfo.FriendInfo> mCurrentList = new List<UserInfo.FriendInfo>();
	/// <summary>
	/// Boxes in row-major creation order; its Count is the page size used by every paging
	/// calculation.
	/// </summary>
	List<GameObject> mItmeBoxList = new List<GameObject>();
	
	/// <summary>
	/// InitCheckBox runs before SetCategryRadioBtn so the boxes exist when the category and page
	/// handlers use mItmeBoxList for paging, and SetFavoriteList runs before SetSort so the saved
	/// sort also covers the rebuilt favorite lists.
	/// </summary>
	private void Start()
	{
		SetTitle();
		
		SetFavoriteList();
		SetSort(TempUtil.GetInt("SortType", 0));
		InitCheckBox();
		
		SetCategryRadioBtn();
		SetChangePageBtn();
		
		mExitBtn.SetInputDelegate(ExitClick);
	}
	
	/// <summary>
	/// 타이틀설정
	/// </summary>
	private void SetTitle()
	{
		// All labels come from LanguageMgr entries looked up by id.
		mTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50279).explanation;
		mTitleShadow.Text = Singleton<LanguageMgr>.instance.GetEtc(50279).explanation;
		
		mSearchBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50239).explanation;
		mRangeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50522).explanation;
		mSearchBtn.SetInputDelegate(SearchBtnClick);
		mRangeBtn.SetInputDelegate(RangeBtnClick);
		
		// CheckInviteBtn may destroy invite buttons, so anything touching those buttons has to go
		// through it or run before it.
		CheckInviteBtn();
		SetLineInviteBtn();		
	}
	
	/// <summary>
	/// 초대 버튼을 체크하는 함수;
	/// </summary>
	private void CheckInviteBtn()
	{
		// In Korea only the button matching the auth platform and store pair keeps a handler and
		// the others are destroyed. Everywhere else the Kakao and TStore buttons go and Facebook
		// and Twitter keep handlers with empty labels.
		if(Startup.msCountryType == CountryType.KOREA)
		{
			if((GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao) && 
				(GlobalSceneController.instance.purchaseType == PurchaseType.AppStore))//카카오 페이지이고 앱스토어버젼이라면 카카오만 남음
			{
				mKaKaoBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50471).explanation;
				mKaKaoBtn.SetInputDelegate(KaKaoBtnClick);
				Destroy(mTStoreBtn.gameObject);
				Destroy(mFacebookBtn.gameObject);
			}
			else if((GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial) &&
					(GlobalSceneController.instance.purchaseType == PurchaseType.TStore))//자체 플랫폼 페이지이고 Tstore버젼이면 페이스북만 남음
			{
				mFacebookBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50481).explanation;
				mFacebookBtn.SetInputDelegate(FacebookBtnClick);
				Destroy(mTStoreBtn.gameObject);				
				Destroy(mKaKaoBtn.gameObject);
			}
			else //아니라면 버튼 파괴
			{				
				Destroy(mTStoreBtn.gameObject);				
				Destroy(mKaKaoBtn.gameObject);
				Destroy(mFacebookBtn.gameObject);
				Destroy(mTwitterBtn.gameObject);
			}
		}
		else //그렇지 않다면~
		{
			Destroy(mTStoreBtn.gameObject);				
			Destroy(mKaKaoBtn.gameObject);
			
			mFacebookBtn.Text = "";
			mFacebookBtn.SetInputDelegate(FacebookBtnClick);
			mTwitterBtn.Text = "";
			mTwitterBtn.SetInputDelegate(TwitterBtnClick);
		}			
	}
	
	/// <summary>
	/// 메인 카테고리 3가지를 초기화
	/// </summary>
	private void SetCategryRadioBtn()
	{
		// Page tab delegates are registered first, because turning on a category tab goes on to
		// select a page tab through SetPageName.
		SetPageRadioBtn();
		
		foreach(UIRadioBtn btn in mFriendCategryTab)
		{
			// Tab object names must parse as integers matching FriendListCategry values; int.Parse
			// throws on any other name.
			int index = int.Parse(btn.name);
			SetCategryName(btn, (FriendListCategry)index);
			
			btn.SetValueChangedDelegate(CategryBtnAction);
			btn.SetInputDelegate(CategryTabClick);
			
			// Turns on the tab for the category stored in GameInfo, which restores the last
			// category shown.
			if(Singleton<GameInfo>.instance.mFriendListCategry == index)
				btn.Value = true;
		}
	}
	
	/// <summary>
	/// 친구 리스트 카테고리 명을 바꿔주는 함수
	/// </summary>
	private void SetCategryName(UIRadioBtn btn, FriendListCategry type)
	{
		switch(type)
		{
			case FriendListCategry.Following:
				btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50118).explanation;
				break;
			case FriendListCategry.Follower:
				btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50119).explanation;
				break;
			case FriendListCategry.Favorite1:
				btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50383).explanation;
				break;
			case FriendListCategry.Favorite2:
				btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50384).explanation;
				break;
			case FriendListCategry.AlbaList:
				btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50288).explanation;
				break;
			case FriendListCategry.block:
				btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50794).explanation;
				break;
		}
		
	}
	
	/// <summary>
	/// 친구 리스트 카테고리 탭 인풋이벤트
	/// </summary>
	private void CategryTabClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");	
		// Only records the category; the list and boxes are rebuilt by CategryBtnAction when the
		// radio value changes.
		Singleton<GameInfo>.instance.mFriendListCategry = int.Parse(ptr.targetObj.name);
	}
	
	/// <summary>
	/// 친구 리스트 카테고리의 모습을 바꿔주는 부분
	/// </summary>
	private void CategryBtnAction(IUIObject obj)
	{
		// A selected tab gets its label moved to y 0 in orange, and a deselected one to y -5 in
		// brown.
		UIRadioBtn btn = (UIRadioBtn)obj;
		SpriteText txt = obj.transform.FindChild("control_text").GetComponent<SpriteText>();
		Vector3 pos = txt.transform.localPosition;
			
		if(btn.Value)
		{
			pos.y = 0;			
			txt.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);
			
			// SetShowListData returns false when the follower data for this page still has to be
			// fetched; page selection then waits for the FollowerList callback.
			if(SetShowListData())
			{
				SetPageName(true);
				ChangeBtnCheck();
			}
		}
		else
		{
			pos.y = -5;			
			txt.SetColor(Singleton<UIColorMgr>.instance.mFriendListbrown);
		}
		
		txt.transform.localPosition = pos;
	}
	
	/// <summary>
	/// 리스트 넘기기 버튼창 초기화
	/// </summary>
	private void SetPageName(bool IsSetPage, int BtnNum = 1)
	{
		// Zero-based group of page tabs that holds the current page; the division is on ints
		// before FloorToInt. With 5 tabs and page 7, (7 - 1) / 5 = 1, so the tabs read 6 to 10.
		int PageIndex = (Mathf.FloorToInt((Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1] - 1) / mListPageTab.Length));
		
		for(int i = 0; i < mListPageTab.Length; i++)
		{
			int btnNum = i + 1 + (mListPageTab.Length * PageIndex);
			// Total pages are the list size over the box count, rounded up; tabs past that are
			// hidden. With 60 friends and 9 boxes there are 7 pages, so in group 1 tabs 6 and 7
			// show and 8 to 10 hide.
			if(Mathf.CeilToInt((float)mCurrentList.Count / (float)mItmeBoxList.Count) < btnNum)
			{
				mListPageTab[i].gameObject.SetActiveRecursively(false);
			}
			else
			{
				mListPageTab[i].gameObject.SetActiveRecursively(true);
				mListPageTab[i].Text = btnNum.ToString();
			}
			
			// Refresh passes false so only labels and visibility change and no tab gets
			// reselected.
			if(IsSetPage)				
				SetPageRadio(mListPageTab[i], BtnNum);
		}	
	}
	
	/// <summary>
	/// 페이지 버튼의 값이 변경되면~
	/// </summary>
	private void SetPageRadioBtn()
	{		
		foreach(UIRadioBtn btn in mListPageTab)
		{	
			
			btn.SetValueChangedDelegate(PageBtnAction);
			btn.SetInputDelegate(PageTabClick);
		}		
	}
	
	/// <summary>
	/// 라디오 버튼 값이 바뀔때 해줄 액션
	/// </summary>
	private void PageBtnAction(IUIObject obj)
	{
		// The tab's Base child carries the highlight, and turning a tab on fills the boxes from
		// mCurrentList for the page in GameInfo.
		UIRadioBtn btn = (UIRadioBtn)obj;
		BTButton back = obj.transform.FindChild("Base").GetComponent<BTButton>();
		
		if(btn.Value)
		{
			back.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			SetShowListBox(mCurrentList);
		}
		else
		{
			back.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}
	
	/// <summary>
	/// 페이지 넘어가는 버튼 초기화 해주는 함수
	/// </summary>
	private void SetPageRadio(UIRadioBtn btn, int BtnNum)
	{
		// Position of the current page inside its group, 1 to 5, compared against tab names, so
		// tab objects are named 1 to 5 to match this literal group size. Page 7 gives (6 % 5) + 1
		// = 2.
		int PageIndex = (Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1] - 1) % 5 + 1;
		if(PageIndex == int.Parse(btn.name))
		{
			// A tab that is already on gets its highlight and box fill done here directly; a tab
			// that is off is turned on and PageBtnAction does that work.
			if(btn.Value) //켜저있는경우면 액션을 한다.
			{
				BTButton back = btn.transform.FindChild("Base").GetComponent<BTButton>();
				back.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
				SetShowListBox(mCurrentList);
			}
			else
			{
				btn.Value = true; //꺼져있는거면 켜줌. 이때 액션은 한다.
			}
		}
	}
	
	/// <summary>
	/// mCurretList에 보여줄 값 넣기
	/// </summary>
	bool SetShowListData()
	{
		// Picks mCurrentList for the stored category and returns false only when the follower
		// branch starts a fetch; an unmatched category leaves mCurrentList as it was and returns
		// true.
		switch((FriendListCategry)Singleton<GameInfo>.instance.mFriendListCategry)
		{
			case FriendListCategry.Following:				
				// Above level 4 the npc entry is placed at index 0 of the shared followingList,
				// and moved there if already present, so it appears once and first.
				if(Singleton<UserInfo>.instance.account.level > 4)
				{
					if(!Singleton<UserInfo>.instance.followingList.Contains(Singleton<UserInfo>.instance.npc)) //리스트에 없다면 추가
					{
						Singleton<UserInfo>.instance.followingList.Insert(0, Singleton<UserInfo>.instance.npc);
					}
					else //리스트에 있는데 또 보이게 하지말고 맨앞으로 돌려줌
					{
						Singleton<UserInfo>.instance.followingList.Remove(Singleton<UserInfo>.instance.npc);
						Singleton<UserInfo>.instance.followingList.Insert(0, Singleton<UserInfo>.instance.npc);
					}
				}
				
				mCurrentList = Singleton<UserInfo>.instance.followingList;
				break;
				
			case FriendListCategry.Follower:				
				// Follower data is shown only once CheckFollowerList confirms the page group is
				// loaded; otherwise a request goes out and false holds back the paging update.
				if(CheckFollowerList())				
					mCurrentList = Singleton<UserInfo>.instance.followerList;			
					
				else{
					AddFriendListByFollower(); 
					return false;
				}
				break;
				
			case FriendListCategry.Favorite1:				
				mCurrentList = mFavorite1List;
				break;
				
			case FriendListCategry.Favorite2:				
				mCurrentList = mFavorite2List;
				break;
				
			case FriendListCategry.AlbaList:
				mCurrentList = Singleton<UserInfo>.instance.bestFriendList;
				break;
				
			case FriendListCategry.block:
				mCurrentList = Singleton<UserInfo>.instance.blockList;
				break;
				
		}
		return true;
	}
	private void AddFriendListByFollower()
	{	
		// The indicator stays on until FollowerList turns it off when the reply arrives.
		EZGUIController.instance.IsIndiCator(true);
		 
		// Group number from a floored float division: page 6 with 5 tabs gives 1.
		int vCurPage = Mathf.FloorToInt((Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1]) / (float)mListPageTab.Length);
		
		// Requests one full group of pages plus one entry, for example 5 tabs times 9 boxes plus 1
		// is 46.
		int vCount =  (mListPageTab.Length * mItmeBoxList.Count) + 1;
		
		long vLastIdx = 0;
		// Once more entries are loaded than the earlier groups cover, the last loaded fIdx is sent
		// as the position to continue from; otherwise 0 is sent.
		if(Singleton<UserInfo>.instance.followerList.Count > mListPageTab.Length * mItmeBoxList.Count  * vCurPage)
		{
			vLastIdx = Singleton<UserInfo>.instance.followerList[Singleton<UserInfo>.instance.followerList.Count-1].fIdx;
		}
		
		ProtocolMgr.instance.friendProtocol.ReqFriendListByFollower(vLastIdx, vCount, FollowerList);
		// Boxes and page tabs are hidden while the request is pending, so stale entries are not
		// left on screen.
		for(int  i = 0; i < mItmeBoxList.Count; i++)
		{
			mItmeBoxList[i].SetActiveRecursively(false);
		}
		for(int  i = 0; i < mListPageTab.Length; i++)
		{
			mListPageTab[i].gameObject.SetActiveRecursively(false);
		}
	}
	
	bool CheckFollowerList()
	{
		// Number of page groups needed to reach the current page, rounded up: page 6 with 5 tabs
		// needs 2. mFollowerPageCount keeps the highest group requested; a higher need is stored
		// right away and false is returned so the caller fetches.
		int vPageCounter = Mathf.CeilToInt((Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1]) / (float)mListPageTab.Length);
		if(Singleton<GameInfo>.instance.mFollowerPageCount < vPageCounter)
		{
			Singleton<GameInfo>.instance.mFollowerPageCount = vPageCounter;
			return false;
		}
		return true;
	}
	
	private void FollowerList()
	{
		// Server callback; it points mCurrentList at the updated follower list and then selects
		// the stored page's tab and updates the arrows.
		mCurrentList = Singleton<UserInfo>.instance.followerList;
		SetPageName(true, 1);
		ChangeBtnCheck();
		
		EZGUIController.instance.IsIndiCator(false);
	}
	
	/// <summary>
	/// 리스트 박스에 보여줄 함수
	/// </summary>
	private void SetShowListBox(List<UserInfo.FriendInfo> data)
	{
		int BoxItemCount = mItmeBoxList.Count;
		// Index of the first entry on the current page: page 3 with 9 boxes starts at 18. Boxes
		// past the end of data are hidden, so an empty list hides them all.
		int IncreaseOrDecrease = BoxItemCount * (Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1] - 1);
		
		for(int i = 0; i < mItmeBoxList.Count; i++)
		{
			if(data.Count <= IncreaseOrDecrease + i)
			{
				mItmeBoxList[i].SetActiveRecursively(false);
			}
			else
			{
				mItmeBoxList[i].SetActiveRecursively(true);
				SetBoxData(mItmeBoxList[i], data[IncreaseOrDecrease + i]);
			}
		}
		
	}
	
	/// <summary>
	/// 페이지 라디오 버튼 인풋이벤트
	/// </summary>
	private void PageTabClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
		
		UIRadioBtn rBtn = ptr.targetObj.transform.GetComponent<UIRadioBtn>();
		// The page number is read back from the tab label that SetPageName wrote, and the display
		// follows through PageBtnAction.
		Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1] = int.Parse(rBtn.Text);
	}
		
	/// <summary>
	/// 넘기기 버튼 초기화
	/// </summary>
	private void SetChangePageBtn()
	{
		mPrePageBtn.SetInputDelegate(PrePageClick);
		mNextPageBtn.SetInputDelegate(NextPageClick);
		
		// Arrow state at startup uses mCurrentList as set up by the category tabs just before.
		ChangeBtnCheck();
	}
	
	/// <summary>
	/// 넘기기 버튼 체크
	/// </summary>
	private void ChangeBtnCheck()
	{
		// PageIndex is the same group number as in SetPageName. The last group uses int division
		// twice: 60 friends, 9 boxes and 5 tabs give 60 / 9 = 6 and 6 / 5 = 1, so group 1 disables
		// Next. mItmeBoxList must be non-empty here.
		int PageIndex = (Mathf.FloorToInt((Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1] - 1) / mListPageTab.Length));
		int mMaxPageCount = Mathf.FloorToInt((mCurrentList.Count / mItmeBoxList.Count) / mListPageTab.Length);
		
		SimpleSprite tPic =  mPrePageBtn.transform.FindChild("Pic").GetComponent<SimpleSprite>();
		if(PageIndex == 0)
		{		
			mPrePageBtn.controlIsEnabled = false;
		}
		else
		{
			mPrePageBtn.controlIsEnabled = true;
		}
		// The arrow art is chosen after the enabled flag is set, so it matches the button state.
		ChangeArrow(tPic, true, mPrePageBtn.controlIsEnabled);
		
		
		tPic =  mNextPageBtn.transform.FindChild("Pic").GetComponent<SimpleSprite>();
		if(PageIndex == mMaxPageCount)
		{
			mNextPageBtn.controlIsEnabled = false;
		}
		else
		{
			mNextPageBtn.controlIsEnabled = true;
		}
		ChangeArrow(tPic, false, mNextPageBtn.controlIsEnabled);
	}
	
	/// <summary>
	/// 화살표 바꿔주는 함수
	/// lf = 왼쪽 화살인지 아닌지
	/// tf = 콜라이더가 꺼져있는지 아닌지
	/// </summary>
	private void ChangeArrow(SimpleSprite pic, bool lf, bool tf)
	{
		// lf picks the left or right arrow, and tf, passed controlIsEnabled by ChangeBtnCheck,
		// picks between two atlas cells for that arrow.
		if(lf)
		{
			if(tf)
				pic.SetLowerLeftPixel(new Vector2(955, 21));
			else
				pic.SetLowerLeftPixel(new Vector2(588, 308));
		}
		else
		{
			if(tf)
				pic.SetLowerLeftPixel(new Vector2(987, 21));
			else
				pic.SetLowerLeftPixel(new Vector2(616, 308));
		}
	}
	
	/// <summary>
	/// 이전 버튼 인풋 이벤트
	/// </summary>
	private void PrePageClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;		
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
		
		// Moves to the previous group and selects its last tab: page 7 in group 1 becomes 5 * (1 -
		// 1) + 5 = 5.
		ChangePageStae(-1, 5);		
	}
	
	/// <summary>
	/// 다음 버튼 인풋 이벤트
	/// </summary>
	private void NextPageClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
		
		// Moves to the next group and selects its first tab: page 7 becomes 5 * (1 + 1) + 1 = 11.
		ChangePageStae(1, 1);
	}
	
	/// <summary>
	/// 페이지 변경할때의 값
	/// 처음값을 넣을 때도 사용됨
	/// </summary>
	private void ChangePageStae(int stateNum, int PageIndex)
	{
		int PageCurIndex = (Mathf.FloorToInt((Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1] - 1) / mListPageTab.Length));		
		// The new page is written before anything is redrawn, because every helper reads the page
		// from GameInfo.
		Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1] = mListPageTab.Length * (PageCurIndex + stateNum) + PageIndex;
		
		// Category 2 is Follower; if the new group is not loaded yet, the fetch runs and
		// FollowerList completes the page change later.
		if(Singleton<GameInfo>.instance.mFriendListCategry == 2 && !CheckFollowerList())
		{
			AddFriendListByFollower();
		}
		else
		{
			ChangeBtnCheck();
			SetPageName(true, PageIndex);
		}
	}
	
	#region 그림 받기 리스트박스
	/// <summary>
	/// 리스트 박스의 수에 따라 갯수를 만드는 함수
	/// </summary>
	void InitCheckBox()
	{
		// Creates mVerticalCount rows of mHorizonCount boxes from the prefab, each placed by
		// CreateCheckWithePos.
		mHorizonCount = Mathf.FloorToInt(mBase.width / (float)mBoxWithSize);
		for(int i = 0; i < mVerticalCount; i++)
		{
			for(int j = 0; j < mHorizonCount; j++)
			{
				GameObject temp = Instantiate( Singleton<ResourceMgr>.instance.Load("UI_Prefab/FriendListBox") ) as GameObject;
				CreateCheckWithePos(temp, mHorizonCount, j, i);
			}
		}
	}
	
	/// <summary>
	/// 박스 만들고 위치 잡기
	/// </summary>
	void CreateCheckWithePos(GameObject obj, int count, int index, int line)
	{
		// Offsets spread boxes evenly around the centre. With 4 columns the half count is 2 and
		// the indices land at -1.5, -0.5, +0.5 and +1.5 box widths. With 3 columns they land at
		// -1, 0 and +1. Each row moves down by one box height.
		int boxHalfCount = count / 2;
		if(count % 2 == 0)
		{
			if(boxHalfCount < index)
			{
				obj.transform.position += Vector3.right * mBoxWithSize * 0.5f 
						+ Vector3.right * mBoxWithSize * (index - boxHalfCount)
						+ Vector3.down * mBoxHeightSize * line;
			}
			else
			{
				obj.transform.position += Vector3.left * mBoxWithSize * 0.5f 
						+ Vector3.left * mBoxWithSize * (boxHalfCount - (index + 1))
						+ Vector3.down * mBoxHeightSize * line;
			}
			
		}
		else
		{
			if(boxHalfCount < index)
			{
				obj.transform.position += Vector3.right * mBoxWithSize * (index - boxHalfCount)
						+ Vector3.down * mBoxHeightSize * line;
			}
			else
			{
				obj.transform.position += Vector3.left * mBoxWithSize * (boxHalfCount - index)
						+ Vector3.down * mBoxHeightSize * line;
			}
		}
		// Boxes are added in creation order and named by their linear index; with 3 columns, row 1
		// column 2 is named 5.
		mItmeBoxList.Add(obj);
		SetParent(obj);
		obj.transform.name = (index + line * count).ToString();
	}
	
	/// <summary>
	/// 생성한 리스트박스 - 친구정보용을 자식으로 넣기
	/// </summary>
	void SetParent(GameObject obj)
	{
		// Parenting keeps the prefab-derived offset as a local position, and z is then fixed at -3
		// for every box.
		obj.transform.parent = transform;
		Vector3 pos = obj.transform.localPosition;
		pos.z = -3;
		obj.transform.localPosition = pos;
	}
	
	/// <summary>
	/// 리스트박스 안에 들어갈 값 설정
	/// </summary>
	void SetBoxData(GameObject obj, UserInfo.FriendInfo info)
	{
		#region 주인아줌마 리스트 일 경우에 처리
		// The npc entry, matched by fIdx, shows the AlbaLand overlay with its two localized texts;
		// every other entry hides it, because boxes are reused across pages.
		if(info.fIdx == Singleton<UserInfo>.instance.npc.fIdx)
		{
			Transform AlbaLand = obj.transform.Find("AlbaLand");
			AlbaLand.gameObject.SetActiveRecursively(true);
			
			SpriteText data = AlbaLand.transform.Find("Text").GetComponent<SpriteText>();
			data.Text = Singleton<LanguageMgr>.instance.GetEtc(50810).explanation; 
			
			data = AlbaLand.transform.Find("Arrow").GetComponent<SpriteText>();
			data.Text = Singleton<LanguageMgr>.instance.GetEtc(50814).explanation;
			
		}
		else
		{
			obj.transform.Find("AlbaLand").gameObject.SetActiveRecursively(false);
		}
		#endregion
		SpriteText name = obj.transform.FindChild("Name").GetComponent<SpriteText>();
		// A null name is shown as empty text so the box does not keep the previous entry's name.
		if(info.name == null)		
			name.Text = "";		
		else 		
			name.Text = info.name;
					
		// Friends visited today get the yellow tint; others are reset to white for the same reuse
		// reason.
		if(TempUtil.IsTodayVisit(info.fIdx))
			name.SetColor(Singleton<UIColorMgr>.instance.mFriendVisitYellow);
		else
			name.SetColor(Color.white);
		
		
		// A level of 0 or less blanks both level labels.
		if(info.level > 0)
		{
			SetText<SpriteText>(obj, "LVText", Singleton<LanguageMgr>.instance.GetEtc(50434).explanation);
			SetText<SpriteText>(obj, "UserLevelText", info.level.ToString());
		}
		else
		{
			SetText<SpriteText>(obj, "LVText", "");
			SetText<SpriteText>(obj, "UserLevelText", "");
		}
		
		// A negative loginTime blanks the join labels, while zero and positive values are both
		// formatted by CustomTimer.CompareTime.
		if(info.loginTime < 0)
		{
			SetText<SpriteText>(obj, "GameJoinText", "");
			SetText<SpriteText>(obj, "JoinDayText", "");
		}
		else if(info.loginTime == 0)
		{
			SetText<SpriteText>(obj, "GameJoinText", Singleton<LanguageMgr>.instance.GetEtc(50678).explanation);
			SetText<SpriteText>(obj, "JoinDayText", CustomTimer.CompareTime(info.loginTime));
		}
		else
		{
			SetText<SpriteText>(obj, "GameJoinText", Singleton<LanguageMgr>.instance.GetEtc(50678).explanation);
			SetText<SpriteText>(obj, "JoinDayText", CustomTimer.CompareTime(info.loginTime));
		}
			
		SimpleSprite tPic = obj.transform.FindChild("albaIcon").GetComponent<SimpleSprite>();
		
		// 차단된 사용자라면 차단 아이콘으로 표시. ;
		if(Singleton<UserInfo>.instance.IsBlockUser(info.fIdx))
		{
			tPic.SetLowerLeftPixel(462, 77);//462 77
			tPic.SetPixelDimensions(44, 45);
			tPic.SetSize(44, 45);
			tPic.UpdateUVs();		//해상도에 따라 크기 변경하려면 해줘야함
		}
		else
		{
			SetAlbaIcon(tPic, AlbaIngCheck(info.fIdx));	
		}
		
		
		BTButton mNewBtn = obj.transform.FindChild("New").GetComponent<BTButton>();
		mNewBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50731).explanation;
		
		// The New badge shows only in the AnotherLand scene, and only for the friend whose fIdx
		// matches the last visit result.
		if((GlobalSceneController.instance.currentScene == SceneType.AnotherLand) &&
			(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx == info.fIdx))
			mNewBtn.gameObject.SetActiveRecursively(true);
		else
			mNewBtn.gameObject.SetActiveRecursively(false);	
		
		Transform tTex = obj.transform.FindChild("Photo");
		
		// Inactive users get a stock photo material; everyone else has the photo loaded over the
		// network into the Photo child.
		if(Singleton<PictureManager>.instance.IsInactiveUser(info.fIdx))
		{
			// 비활성화 유저는 무조건 친구사진으로 찍어냄;
			SimpleSprite photo = tTex.GetComponent<SimpleSprite>();
			photo.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 4);
			photo.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
		}
		else
		{
			// 사진으로 불러오도록 수정함;
			NetworkBase.getInstance().LoadImage(info.fIdx, tTex, true, 0);
		}
		
		BTButton btnBT = obj.transform.FindChild("Base").GetComponent<BTButton>();
		BoxBaseCheck(btnBT ,info.fIdx);
		
		// The FriendInfo is stored on the box button so BtnItemClick can read it back through
		// IEZDragDrop.Data.
		UIButton btn = obj.GetComponent<UIButton>();
        btn.SetInputDelegate(BtnItemClick);
        btn.data = info;
	}
	
	/// <summary>
	/// 알바 아이콘 체크
	/// </summary>
	int AlbaIngCheck(long fidx)
	{
		// FindMasterIDs returns indices into Alba_MasterList, with -1 as an empty slot. The first
		// status 0 (requested) or 2 (working) found is returned, else -1.
		int[] alba = Singleton<UserInfo>.instance.FindMasterIDs(fidx);
		
		int retVal = -1;
		for(int i = 0; i < alba.Length;  i++)
		{
			if(alba[i] != -1)
			{
				if((Singleton<UserInfo>.instance.Alba_MasterList[alba[i]].Status == 0) || //신청상태
					(Singleton<UserInfo>.instance.Alba_MasterList[alba[i]].Status == 2)) //알바중
				{
					return Singleton<UserInfo>.instance.Alba_MasterList[alba[i]].Status;
				}
			}
		}
		return retVal;
	}
	
	/// <summary>
	/// 알바아이콘 설정
	/// </summary>
	private void SetAlbaIcon(SimpleSprite pic, int albaStatus)
	{
		// Only statuses 0 and 2 show an icon, each in its own atlas cell; -1 and every other value
		// hide it.
		switch( albaStatus )
		{
		case 0:
			pic.transform.gameObject.SetActiveRecursively(true);
			pic.SetLowerLeftPixel(new Vector2(417, 375));
			break;	// 대기중
			
		case 2:
			pic.transform.gameObject.SetActiveRecursively(true);
			pic.SetLowerLeftPixel(new Vector2(464, 418));
			break;	// 출근중
			
		default:
			pic.transform.gameObject.SetActiveRecursively(false);
			break;
		}
	}
	
	/// <summary>
	/// 맞팔이면 하이라이트 
	/// </summary>
	private void BoxBaseCheck(BTButton btnBT, long fidx)
	{
		// The entry is looked up in the following list, and a both value of 2 highlights the box
		// base.
		UserInfo.FriendInfo cInfo = Singleton<UserInfo>.instance.GetFollowingByIdx(fidx);		
		int CheckPara = cInfo.both;
		
		if(CheckPara == 2)
			btnBT.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
		else
			btnBT.SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
	#endregion
	
	#region 즐겨찾기
	/// <summary>
	/// 즐겨찾기 리스트를 만드는 부분
	/// </summary>
	private void SetFavoriteList()
	{
		// Lists are cleared and rebuilt in followingList order, so a sort applied to followingList
		// carries over to favorites on the next rebuild.
		mFavorite1List.Clear();
		mFavorite2List.Clear();
		
		foreach(UserInfo.FriendInfo info in Singleton<UserInfo>.instance.followingList)
		{
			DivideFavorite(info);
		}
	}
	
	/// <summary>
	/// 즐겨찾기를 나눠주는 기능
	/// </summary>
	private void DivideFavorite(UserInfo.FriendInfo info)
	{
		// Favorite 1 and 2 go to one list each, 3 goes to both, and any other value to neither;
		// the Contains checks skip an entry already present.
		switch(info.favorite)
		{
			case 1:
				if(mFavorite1List.Contains(info) == false)
					mFavorite1List.Add(info);
				break;
				
			case 2:
				if(mFavorite2List.Contains(info) == false)
					mFavorite2List.Add(info);
				break;
				
			case 3:
				if(mFavorite1List.Contains(info) == false)
					mFavorite1List.Add(info);
				
				if(mFavorite2List.Contains(info) == false)
					mFavorite2List.Add(info);
				break;
		}
	}
	/// <summary>
	/// Grades 0 to 3 apply one SortMgr method to following, both favorites and block; any other
	/// grade leaves the order alone, and follower and alba lists are not sorted here.
	/// </summary>
	public void SetSort(int grade)
	{
		if(grade == 0)
		{
			Singleton<SortMgr>.instance.FollowingListSortBySP(Singleton<UserInfo>.instance.followingList);
			Singleton<SortMgr>.instance.FollowingListSortBySP(mFavorite1List);
			Singleton<SortMgr>.instance.FollowingListSortBySP(mFavorite2List);
			Singleton<SortMgr>.instance.FollowingListSortBySP(Singleton<UserInfo>.instance.blockList);
		}
		else if(grade == 1)
		{
			Singleton<SortMgr>.instance.FollowingListSortByFriendSP(Singleton<UserInfo>.instance.followingList);
			Singleton<SortMgr>.instance.FollowingListSortByFriendSP(mFavorite1List);
			Singleton<SortMgr>.instance.FollowingListSortByFriendSP(mFavorite2List);
			Singleton<SortMgr>.instance.FollowingListSortByFriendSP(Singleton<UserInfo>.instance.blockList);
		}
		else if(grade == 2)
		{
			Singleton<SortMgr>.instance.FollowingListSortByHighLevel(Singleton<UserInfo>.instance.followingList);
			Singleton<SortMgr>.instance.FollowingListSortByHighLevel(mFavorite1List);
			Singleton<SortMgr>.instance.FollowingListSortByHighLevel(mFavorite2List);
			Singleton<SortMgr>.instance.FollowingListSortByHighLevel(Singleton<UserInfo>.instance.blockList);
		}
		else if(grade == 3)
		{
			Singleton<SortMgr>.instance.FollowingListSortByLowLevel(Singleton<UserInfo>.instance.followingList);
			Singleton<SortMgr>.instance.FollowingListSortByLowLevel(mFavorite1List);
			Singleton<SortMgr>.instance.FollowingListSortByLowLevel(mFavorite2List);
			Singleton<SortMgr>.instance.FollowingListSortByLowLevel(Singleton<UserInfo>.instance.blockList);
		}
	}
	#endregion
	
	/// <summary>
	/// 친구 리스트 박스를 클릭했을 때
	/// </summary>
	private void BtnItemClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		// Reads back the FriendInfo stored by SetBoxData and hands the box's photo material to the
		// profile page.
		mClickInfo = (UserInfo.FriendInfo)((IEZDragDrop)ptr.targetObj).Data;
		Transform tTex = ptr.targetObj.transform.FindChild("Photo");
		ManagerBase<UIFullController>.instance.CreateProfilePage(mClickInfo, tTex.renderer.sharedMaterial);
	}
	
	/// <summary>
	/// 친구 등록하는 버튼 눌렀을때
	/// </summary>
	private void FriendAddAction()
	{
		// The indicator stays on until the add callback finishes.
		EZGUIController.instance.IsIndiCator(true);
		
		ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd(mClickInfo.fIdx, CheckAddList);
	}
	
	/// <summary>
	/// 추가 한 리스트 체크
	/// </summary>
	private void CheckAddList()
	{
		// The box slot is the list index modulo the page size: index 20 with 9 boxes is slot 2.
		int inListIndex = mCurrentList.IndexOf(mClickInfo);
		int page = Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1];
		if(page * mItmeBoxList.Count < inListIndex && (page - 1) * mItmeBoxList.Count >= inListIndex)
		{
			BTButton boxBtn = mItmeBoxList[inListIndex % mItmeBoxList.Count].transform.FindChild("Base").GetComponent<BTButton>();
			boxBtn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
		}
		Refresh();
		
		EZGUIController.instance.IsIndiCator(false);
	}
	/// <summary>
	/// 친구 삭제
	/// </summary>
	private void FriendDeleteAction()
	{
		EZGUIController.instance.IsIndiCator(true);
		
		ProtocolMgr.instance.friendProtocol.ReqSetFriendDel(mClickInfo.fIdx, CheckDeleteList);
	}
	
	/// <summary>
	/// 리스트 지워진거 나오게 하기
	/// </summary>
	private void CheckDeleteList()
	{
		// The same slot arithmetic as the add path, here used to clear the highlight.
		int inListIndex = mCurrentList.IndexOf(mClickInfo);
		int page = Singleton<GameInfo>.instance.mFriendListPage[Singleton<GameInfo>.instance.mFriendListCategry - 1];
		if(page * mItmeBoxList.Count < inListIndex && (page - 1) * mItmeBoxList.Count >= inListIndex)
		{
			BTButton boxBtn = mItmeBoxList[inListIndex % mItmeBoxList.Count].transform.FindChild("Base").GetComponent<BTButton>();
			boxBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		// Removing a follow takes 2 off both; when that leaves 0, the friend's existing entries in
		// the follower and alba lists are replaced in place with this updated object and nothing
		// is appended.
		mClickInfo.both -= 2; //지우면 2를 뺌
		if(mClickInfo.both == 0)
		{
			ListAdd(Singleton<UserInfo>.instance.followerList, mClickInfo, true);
			ListAdd(Singleton<UserInfo>.instance.bestFriendList, mClickInfo, true);
		}
		// The friend is dropped from both favorites and from followingList before Refresh redraws.
		ListRemove(mFavorite1List, mClickInfo);
		ListRemove(mFavorite2List, mClickInfo);
		ListRemove(Singleton<UserInfo>.instance.followingList, mClickInfo);
		
		Refresh();
		
		EZGUIController.instance.IsIndiCator(false);
	}
	
	/// <summary>
	/// 프로필 페이지방금 수정햇던것의 변경사항의 저장
	/// </summary>
	private void ExitAction(UserInfo.FriendInfo info)
	{
		// After the server accepts the favorite value, existing following and follower entries are
		// swapped in place. Favorite membership is then set by value 0 to 3, and Refresh rebuilds
		// favorites from followingList.
		ProtocolMgr.instance.friendProtocol.ReqFriendFavorite(info.fIdx, info.favorite, delegate()
		{
			ListAdd(Singleton<UserInfo>.instance.followingList, info, true);
			ListAdd(Singleton<UserInfo>.instance.followerList, info, true);
			switch(info.favorite)
			{
			case 0:
				ListRemove(mFavorite1List, info);
				ListRemove(mFavorite2List, info);
				break;
			case 1:
				ListAdd(mFavorite1List, info);
				ListRemove(mFavorite2List, info);
				break;
			case 2:
				ListRemove(mFavorite1List, info);
				ListAdd(mFavorite2List, info);
				break;
			case 3:
				ListAdd(mFavorite1List, info);
				ListAdd(mFavorite2List, info);
				break;
			}
			Refresh();
		});
	}
	
	/// <summary>
	/// 리프레쉬
	/// </summary>
	public void Refresh()
	{
		// Order matters: favorites first, then the current list, then boxes, then arrows, then
		// page labels without reselecting a tab.
		SetFavoriteList();
		SetShowListData();
		SetShowListBox(mCurrentList);
		ChangeBtnCheck();
		SetPageName(false);
	}
	
	/// <summary>
	/// An entry is matched by fIdx and replaced at the same index so order is kept. It is appended
	/// only when follow is false, e.g. a new id added to a favorite list goes to the end.
	/// </summary>
	void ListAdd(List<UserInfo.FriendInfo> list, UserInfo.FriendInfo info, bool follow = false)
	{
		
		for(int i = 0; list.Count > i; i++)
		{
				
			if(list[i].fIdx == info.fIdx)
			{
				list.Remove(list[i]);
				list.Insert(i, info);
				return;
			}
		}
		if(follow == false)
			list.Add(info);
	}
	/// <summary>
	/// Removes only the first entry with a matching fIdx.
	/// </summary>
	void ListRemove(List<UserInfo.FriendInfo> list, UserInfo.FriendInfo info)
	{
		for(int i = 0; list.Count > i; i++)
		{
			if(list[i].fIdx == info.fIdx)
			{
				list.Remove(list[i]);
				return;
			}
		}
	}
	
	/// <summary>
	/// Adds count to both for the clicked friend in five lists; only followingList can lose the
	/// entry.
	/// </summary>
	void CheckList(int count)
	{
		CheckListFriendInfo(Singleton<UserInfo>.instance.followingList, mClickInfo, count, true);
		CheckListFriendInfo(mFavorite1List, mClickInfo, count);
		CheckListFriendInfo(mFavorite2List, mClickInfo, count);
		CheckListFriendInfo(Singleton<UserInfo>.instance.followerList, mClickInfo, count);
		CheckListFriendInfo(Singleton<UserInfo>.instance.bestFriendList, mClickInfo, count);
	}
	
	void CheckListFriendInfo(List<UserInfo.FriendInfo> list, UserInfo.FriendInfo finfo, int count, bool following = false)
	{
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i].fIdx == finfo.fIdx)
			{
				// The entry is taken out and put back at the same index with the new both. In
				// followingList it goes back only when both ends at 0 or 2, otherwise it stays
				// removed.
				UserInfo.FriendInfo temp = list[i];
				temp.both += count;
				list.Remove(list[i]);
				if(!following)
					list.Insert(i, temp);
				else
				{
					if(temp.both == 0 || temp.both == 2)
						list.Insert(i, temp);
				}
				return;
			}
		}
	}
	
	#region 좌우 탭버튼의 클릭 이벤트
	/// <summary>
	/// 친구찾기 페이지를 소환
	/// </summary>
	void SearchBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_logoutmenu_select_001");	
		ManagerBase<UIFullController>.instance.CreateSearchFriend(global::FriendSearchPage.FriendState.SearchFriend);
		
	}
	
	/// <summary>
	/// 즐겨찾기 정렬 팝업을 소환
	/// </summary>
	void RangeBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
		
		PopUpTypeRange pop = GUIPopupController.instance.CreatePopup_Range();
		// The sort popup calls SetSortRefresh with the chosen grade.
		pop.mActionEvent = SetSortRefresh;
	}
	
	#region 초대할 수 있는 친구 목록들 콜
	/// <summary>
	/// 카카오 친구 초대 목록 콜
	/// </summary>
	void KaKaoBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");	
		
		// mSNSType is set before the request because the reply handler reads it.
		mSNSType = SNSInvitePage.SNSInviteType.KaKaoList;
		SNSButtonClick();
	}
	
	/// <summary>
	/// 페이스북 친구 목록 콜
	/// </summary>
	void FacebookBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) 
		{
			return;
		}
			
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
		
		mSNSType = SNSInvitePage.SNSInviteType.FaceBook;
		
		SNSButtonClick();
	}
	
	/// <summary>
	/// 트위터 친구 목록 콜
	/// </summary>
	void TwitterBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");	
		
		mSNSType = SNSInvitePage.SNSInviteType.Twitter;
		SNSButtonClick();
	}
	
	/// <summary>
	/// sns 클릭시 처리
	/// </summary>
	private void SNSButtonClick()
	{
		EZGUIController.instance.IsIndiCator(true);
		
		// The invite type goes to the server as an int, and CreateSNSInvitePage runs on reply.
		ProtocolMgr.instance.friendProtocol.ReqSnsInfo((int)mSNSType, CreateSNSInvitePage);
	}
	
	private void CreateInvitePage()
	{
		ManagerBase<UIFullController>.instance.CreateSNSInviteFriend(mSNSType);
	}
	
	private void CreateSNSInvitePage()
	{
		// Korean TStore builds use the Android Facebook plugin, calling FBSessionOpenedEvent at
		// once when the session is valid, or logging in and waiting for sessionOpenedEvent. Korean
		// AppStore builds open the invite page directly.
		if(Startup.msCountryType == CountryType.KOREA)
		{
			if(GlobalSceneController.instance.purchaseType == PurchaseType.TStore)
			{
				FacebookAndroid.init(true);
				Facebook.instance.accessToken = FacebookAndroid.getAccessToken();
				
				FacebookManager.sessionOpenedEvent += FBSessionOpenedEvent;				
				
				if(FacebookAndroid.isSessionValid())
				{
					FBSessionOpenedEvent();
				}
				else 
				{
					FacebookAndroid.login();
				}				
			}
			else if(GlobalSceneController.instance.purchaseType == PurchaseType.AppStore)
			{
				CreateInvitePage();
			}
		}
		else
		{
			// Outside Korea an existing session continues immediately; otherwise the continuation
			// is stored in mSNSAuthAction and a login starts. A Kakao type takes neither branch.
			if(mSNSType == SNSInvitePage.SNSInviteType.FaceBook)
			{
				if(PlatformMgr.instance.FacebookAuth.bSession)
				{
					Debug.Log("FBSessionOpenedEvent");
					FBSessionOpenedEvent();
				}
				else
				{
					PlatformMgr.instance.mSNSAuthAction = FBSessionOpenedEvent;
					PlatformMgr.instance.FacebookLogin(false);
				}
			}
			else if(mSNSType == SNSInvitePage.SNSInviteType.Twitter)
			{
				if(PlatformMgr.instance.TwitterAuth.bSession)
				{
					Debug.Log("TWSessionOpenedEvent");
					TWSessionOpenedEvent();
				}
				else
				{
					PlatformMgr.instance.mSNSAuthAction = TWSessionOpenedEvent;
					PlatformMgr.instance.TwitterLogin(false);
				}
			}
		}
		// The indicator is hidden as soon as this branch returns, not when a login finishes.
		EZGUIController.instance.IsIndiCator(false);
	}
	
	private void FBSessionOpenedEvent()
	{
		print("facebook session opened");
		StartCoroutine(FBGraphReqeust());
	}
	
		
	IEnumerator FBGraphReqeust()
	{
		string FBUserID = null;
		// Asks the Graph API for the user's id, name and email using the access token kept by
		// PlatformMgr.
		WWW www = new WWW("https://graph.facebook.com/me?fields=id,name,email&access_token=" + PlatformMgr.instance.FacebookAuth.accessToken);
	
		yield return www;
		if(www.error != null)		
		{
			Debug.Log("get facebook me request fail !!");
		}
		else if(www.isDone)		
		{
			VK.JSONObject json = new VK.JSONObject(www.text);
			// The id must parse as a long; it is registered as SNS type 2 and the invite page
			// opens from that callback.
			FBUserID = json["id"].str;
				
			if(!string.IsNullOrEmpty(FBUserID))
			{
				ProtocolMgr.instance.userProtocol.AcutalReqSetSns
				(
					long.Parse(FBUserID),
					2,
					delegate()
					{
						ManagerBase<UIFullController>.instance.CreateSNSInviteFriend(mSNSType);
					}
				);
			}
			
			print("facebook me request success");
		}
		
		// Waits for the end of the frame before disposing the request.
		yield return new WaitForEndOfFrame();
		www.Dispose();
		www = null;		
	}
	
	private void TWSessionOpenedEvent()
	{
		print("twitter session opened");
		
		TwitterAuthParam p = PlatformMgr.instance.TwitterAuth;
		// TwitterHelper is initialised with the stored credentials first, because TWUserRequest
		// reads its OAuth fields.
		TwitterHelper.Init(p.accessToken, p.accessTokenSecret, p.consumerKey, p.consumerSecret);
		
		StartCoroutine(TWUserRequest());
	}
	
	IEnumerator TWUserRequest()
	{
		string url = "https://api.twitter.com/1.1/account/verify_credentials.json";
		
		// Signs a GET to the credentials endpoint, and the OAuth fields are then appended as an
		// escaped query string in alphabetical order.
		string signatureString = TwitterHelper.CreateOAuthSignature(url, "GET", null);
		
		string authHeader = url + "?";
		authHeader += "&oauth_consumer_key=" 	+ System.Uri.EscapeDataString(TwitterHelper.oauth_consumer_key);
		authHeader += "&oauth_nonce=" 			+ System.Uri.EscapeDataString(TwitterHelper.oauth_nonce);
		authHeader += "&oauth_signature=" 		+ System.Uri.EscapeDataString(signatureString);
		authHeader += "&oauth_signature_method="+ System.Uri.EscapeDataString(TwitterHelper.oauth_signature_method);
		authHeader += "&oauth_timestamp=" 		+ System.Uri.EscapeDataString(TwitterHelper.oauth_timestamp);
		authHeader += "&oauth_token=" 			+ System.Uri.EscapeDataString(TwitterHelper.oauth_token);
		authHeader += "&oauth_version=" 		+ System.Uri.EscapeDataString(TwitterHelper.oauth_version);
		
		WWW www = new WWW(authHeader);
		yield return www;
		// A failed request does nothing, so no invite page opens.
		if(!string.IsNullOrEmpty(www.error))
		{
			
		}
		else if(www.isDone)
		{
			// id_str is parsed as a long and registered as SNS type 4 before the Twitter invite
			// page opens.
			JSONObject jsonObj = JSONObject.Parse(www.text);
			string TWUserID = jsonObj.GetString("id_str");
			string TWUserName = jsonObj.GetString("name");
			
			TWUserName = LanguageMgr.DecodeEncodeNonAsciiChars(TWUserName);
			byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(TWUserName);
			TWUserName = System.Text.Encoding.UTF8.GetString(byteArray);
						
			ProtocolMgr.instance.userProtocol.AcutalReqSetSns
			(
				long.Parse(TWUserID),
				4,
				delegate()
				{
					ManagerBase<UIFullController>.instance.CreateSNSInviteFriend(SNSInvitePage.SNSInviteType.Twitter);
				}
			);
			
			Debug.Log("twitter me request success");
		}
		
		yield return new WaitForEndOfFrame();
		www.Dispose();
		www = null;
	}
	#endregion
	
	/// <summary>
	/// 리스트 정렬
	/// </summary>
	private void SetSortRefresh(int grade)
	{
		// Sorting first means the favorite lists that Refresh rebuilds follow the new
		// followingList order.
		SetSort(grade);
		Refresh();
	}
	#endregion
	
	/// <summary>
	/// 나가기 버튼
	/// </summary>
	void ExitClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
		// Leaving the page hands its game object to ResourceMgr.UnloadUnusedAssets with an
		// optional callback.
		ClosePage();
	}
	
	/// <summary>
	/// Close
	/// </summary>
    void ClosePage(System.Action DestoryEvent = null)
    {
		// 리소스 지우고;
		Singleton<ResourceMgr>.instance.UnloadUnusedAssets(gameObject, DestoryEvent);
    }
	
	
	/// <summary>
	/// 라인 버튼 추가
	/// </summary>
	private void SetLineInviteBtn()
	{
		// Expects a child at RightObj/LineButton; Find returns null without it and the
		// GetComponent call then fails.
		BTButton mLineBtn = transform.Find("RightObj/LineButton").GetComponent<BTButton>();
		mLineBtn.SetInputDelegate(InviteLineFriend);
	}
	
	/// <summary>
	/// 라인 친구 초대 버튼 액션
	/// </summary>
	private void InviteLineFriend(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		// The coroutine is started by name, so it must stay in step with the method name
		// openLineAddress.
		StartCoroutine("openLineAddress");
		
	}
	
	/// <summary>
	/// 화이트실구현 불가능으로 인해 라인 URL 을 실행시킵니다.
	/// URL Scheme 을 이용하여 라인을 활성화 시키고 메시지 창에
	/// 원하는 메세지 액션을 실행합니다.
	/// </summary>
	/// <returns>
	/// The line address.
	/// </returns>
	protected IEnumerator openLineAddress()
	{
		// The indicator is shown for one second before the chat app is opened.
		EZGUIController.instance.IsIndiCator(true);
		yield return new WaitForSeconds(1);
		EZGUIController.instance.IsIndiCator(false);
		
		string comment 		= Singleton<LanguageMgr>.instance.GetEtc(50501).explanation;
		string marketUrl 	= "http://game.example/game/game_info.asp?GmCode=1";
		// The message is localized text, a space and the store link.
		string contextKey 	= comment + " " + marketUrl;
		bool isInviteReqSuccess = false;
		
		if(Application.platform == RuntimePlatform.Android)
		{
			string urlScheme = "line://msg/text/";
			urlScheme += WWW.EscapeURL(contextKey);
			
			isInviteReqSuccess = EtceteraBindingAndroid.OpenLineApp(urlScheme);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{						
			isInviteReqSuccess = EtceteraBinding.callLineApp(contextKey);
		}
		else
		{
			string urlScheme = "http://line.naver.jp/R/msg/text/?";
			urlScheme += WWW.EscapeURL(contextKey);
			Application.OpenURL(urlScheme);
			isInviteReqSuccess = true;
		}
		
		if(true == isInviteReqSuccess)
		{
			// On success, SNS type 5 is reported with id 0 and no callback.
			ProtocolMgr.instance.userProtocol.AcutalReqSetSns( 0, 5, null);
		}
		
	}
	
	
}
