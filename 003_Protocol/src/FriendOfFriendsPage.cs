/*
 * Shows the shared friend-of-friend list as a paged grid of boxes, each with add-friend and visit
 * buttons. Start runs a fixed order: it takes the list, sets the title, builds the grid, then
 * wires the numbered page tabs and the prev/next arrows. mCurrentPage (1-based) is the shared
 * state: tab taps and arrow taps write it, and SetShowListBox fills the boxes for the page it
 * names. Boxes per page is mItmeBoxList.Count, so the grid must exist before any page math divides
 * by it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class FriendOfFriendsPage : GUIControllerBase
{
	/// <summary>
	/// Grid spacing in world units; mBase.width divided by this width gives the column count.
	/// </summary>
	int mBoxWithSize = 312;
	int mBoxHeightSize = 155;

	/// <summary>
	/// Rows are fixed at three; columns are computed in InitCheckBox.
	/// </summary>
	int mVerticalCount = 3;
	int mHorizonCount = 0;
	
	public SpriteText 	mTitle;
	public SpriteText 	mTitleShadow;
	
	public UIRadioBtn[] 	mFriendCategryTab;
	public UIRadioBtn[] 	mListPageTab;
	
	public BTButton 	mPrePageBtn;
	public BTButton 	mNextPageBtn;
	
	public BTButton 	mExitBtn;
	
	public BTButton 	mBase;
	
	/// <summary>
	/// Lower-left sprite pixels for the job icon, indexed by FriendInfo.type; a type outside 0..5
	/// throws in SetBoxData.
	/// </summary>
	Vector2[] mClassImagePos = new Vector2[] { new Vector2(156, 156), new Vector2( 0, 78), new Vector2(156,  78),
											   new Vector2( 78,156), new Vector2( 0,156), new Vector2( 78, 78)};
	
	/// <summary>
	/// Page p shows entries (p-1)*boxCount through p*boxCount-1 of mCurrentList.
	/// </summary>
	int mCurrentPage = 1;
	
	/// <summary>
	/// Holds the same List object as UserInfo.fofList, not a copy.
	/// </summary>
	List<UserInfo.FriendInfo> mCurrentList = new List<UserInfo.FriendInfo>();
	/// <summary>
	/// Boxes in creation order, row by row, so box i shows the i-th entry of the page.
	/// </summary>
	List<GameObject> mItmeBoxList = new List<GameObject>();
	
	UserInfo.FriendInfo mClickInfo;
	
	void Start()
	{
		GetData();
	}
	
	void GetData()
	{
		CompleteData();
	}
	
	void CompleteData()
	{	
		SetShowListData();
		
		SetTitle();
		
		// Must come before the tab and arrow setup below, whose page counts divide by the box
		// count.
		InitCheckBox();
		
		SetCategryRadioBtn();
		SetChangePageBtn();
		
		mExitBtn.SetInputDelegate( ExitClick );
	}

	void SetTitle()
	{
		mTitle.Text =  Singleton<LanguageMgr>.instance.GetEtc( 50043 ).explanation;//친구만들기
		mTitleShadow.Text =  Singleton<LanguageMgr>.instance.GetEtc( 50043 ).explanation;//친구만들기
	}
	
	void SetCategryRadioBtn()
	{
		SetPageRadioBtn();
		
		// SetPageName(true) relabels the page tabs and selects the current slot; it runs once per
		// category tab.
		foreach( UIRadioBtn tab in  mFriendCategryTab )
		{
			tab.Text = Singleton<LanguageMgr>.instance.GetEtc( 50043 ).explanation;//친구만들기
			SetPageName( true );
		}
	}
	
	void SetPageRadioBtn()
	{
		foreach( UIRadioBtn tab in mListPageTab )
		{
			tab.SetInputDelegate( PageTabClick );
			tab.SetValueChangedDelegate( PageBtnAction );
			// Tab object names are their 1-based slot numbers; the tab named 1 starts selected.
			if( int.Parse(tab.name) == 1 )
				tab.Value = true;
		}
	}
	
	void SetPageName( bool IsSetPage, int BtnNum = 1)
	{
		// Tab group index, using integer division: with 5 tabs, pages 1–5 are group 0 and pages
		// 6–10 are group 1.
		int Page = Mathf.FloorToInt( ( (mCurrentPage-1) / mListPageTab.Length ) );
		
		for(int i = 0; i < mListPageTab.Length; ++i)
		{
			// Example: 5 tabs and mCurrentPage 7 give group 1, so the slots read 6 to 10.
			int PageBtnNum = (i+1) + ( mListPageTab.Length * Page ) ;
			
			// Hides tabs past the last page: 20 entries and 6 boxes give ceil(3.33) = 4 pages, so
			// tab 5 is hidden.
			if( Mathf.CeilToInt( (float)mCurrentList.Count / (float)(mItmeBoxList.Count) ) < PageBtnNum )
			{
				mListPageTab[i].gameObject.SetActiveRecursively( false );
			}
			else
			{
				mListPageTab[i].gameObject.SetActiveRecursively( true );
				mListPageTab[i].Text = PageBtnNum.ToString();
			}
			
			if( IsSetPage )
				SetPageRadio(mListPageTab[i], BtnNum);
		}
	}
	
	/// <summary>
	/// A selected tab highlights its Base button and draws the boxes for mCurrentPage; a deselected
	/// one returns to normal.
	/// </summary>
	void PageBtnAction(IUIObject obj)
	{
		UIRadioBtn clickObj = obj as UIRadioBtn;
		BTButton target = obj.transform.FindChild("Base").GetComponent<BTButton>();
		
		if( clickObj.Value )
		{	 			
			target.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
			SetShowListBox( mCurrentList );
		}
		else
		{	
			target.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		}			
	}
	
	void SetPageRadio(UIRadioBtn btn, int BtnNum)
	{
		// Uses a fixed 5 where the other page math uses mListPageTab.Length, so the two agree only
		// with five tabs; page 7 gives slot 2.
		int pageNum = ( (mCurrentPage-1) % 5) + 1;
		
		// An already-selected tab is redrawn here directly; an unselected one is switched on by
		// setting Value.
		if( pageNum == int.Parse(btn.name) )
		{
			if( btn.Value )
			{	 			
				BTButton target;
				target = btn.transform.FindChild("Base").GetComponent<BTButton>();	
				
				target.SetControlState( UIButton.CONTROL_STATE.ACTIVE );				
				SetShowListBox( mCurrentList );
			}
			else
			{
				btn.Value = true;	
			}			
		}	
	}
	
	void SetShowListData()
	{
		mCurrentList = Singleton<UserInfo>.instance.fofList;
	}
	
	void SetShowListBox( List<UserInfo.FriendInfo> data )
	{
		int count = mItmeBoxList.Count;
		// First entry index of the page: 6 boxes on page 3 start at entry 12.
		int index = count * (mCurrentPage-1);
		
		for(int i = 0; i < mItmeBoxList.Count; ++i)
		{
			// Boxes past the end of the data are hidden, so the last page may be partly empty.
			if( data.Count <= index + i )
			{
				mItmeBoxList[i].SetActiveRecursively(false);
			}
			else
			{
				mItmeBoxList[i].SetActiveRecursively(true);
				SetBoxData( mItmeBoxList[i], data[index + i] );
			}
		}
	}
	
	void PageTabClick(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
					
			UIRadioBtn clickObj = ptr.targetObj.transform.GetComponent<UIRadioBtn>();
			
			// Keeps the current group and swaps in the tapped slot: page 8, 5 tabs, tab "4" gives
			// 5*1+4 = 9.
			int page = Mathf.FloorToInt( ( (mCurrentPage-1) / mListPageTab.Length ) );
			mCurrentPage = (mListPageTab.Length * page) + int.Parse( clickObj.name );
			
		}
	}
	
	void SetChangePageBtn()
	{
		mPrePageBtn.SetInputDelegate( PrePageClick );
		mNextPageBtn.SetInputDelegate( NextPageClick );
		
		ChangeBtnCheck();
	}
	
	void ChangeBtnCheck()
	{
		int Page = Mathf.FloorToInt( ( (mCurrentPage-1) / mListPageTab.Length ) );
		// All integer divisions: 40 entries, 6 boxes, 5 tabs give 40/6 = 6, then 6/5 = 1, so next
		// is disabled on group 1.
		int TotalPageCount = Mathf.FloorToInt( mCurrentList.Count / mItmeBoxList.Count / mListPageTab.Length );
		
		SimpleSprite pic;	
		pic = mPrePageBtn.transform.FindChild("Pic").GetComponent<SimpleSprite>();
		
		if( Page == 0 )
		{
			mPrePageBtn.controlIsEnabled = false;
		}
		else
		{									
			mPrePageBtn.controlIsEnabled = true;
		}
		
		ChangeArrow( pic, true, mPrePageBtn.controlIsEnabled );
		
		pic = mNextPageBtn.transform.FindChild("Pic").GetComponent<SimpleSprite>();
		if( Page == TotalPageCount )
		{
			mNextPageBtn.controlIsEnabled = false;
		}
		else
		{							
			mNextPageBtn.controlIsEnabled = true;
		}
		
		ChangeArrow( pic, false, mNextPageBtn.controlIsEnabled );
	}
	
	/// <summary>
	/// lf picks the left (prev) arrow, tf picks the enabled look; the vectors are sprite-sheet
	/// positions.
	/// </summary>
	void ChangeArrow(SimpleSprite pic, bool lf, bool tf)
	{	
		if( lf )
		{										
			if( tf )
				pic.SetLowerLeftPixel( new Vector2(955, 22) );
			else
				pic.SetLowerLeftPixel( new Vector2(588, 308) );	
		}
		else
		{
			if( tf )
				pic.SetLowerLeftPixel( new Vector2(987, 22) );
			else
				pic.SetLowerLeftPixel( new Vector2(616, 308) );	
		}
	}
	
	void PrePageClick(ref POINTER_INFO ptr)
	{	
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
				
			// Prev lands on the last slot (5) of the previous group; next lands on the first slot
			// of the next group.
			ChangePageStae(-1, 5);
		}
	}
	
	void NextPageClick(ref POINTER_INFO ptr)
	{	
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
				
			ChangePageStae(1, 1);
		}
	}
	
	void ChangePageStae(int stateNum, int PageIndex)
	{
		int Page = Mathf.FloorToInt( ( (mCurrentPage-1) / mListPageTab.Length ) );
		// Example with page 7 and 5 tabs: prev gives 0*5+5 = 5, next gives 2*5+1 = 11.
		mCurrentPage = (mListPageTab.Length * (Page + stateNum)) + PageIndex;
		ChangeBtnCheck();
		// Relabels the tabs for the new group, then selects slot PageIndex, which draws its boxes.
		SetPageName( true, PageIndex );
	}

		
	void InitCheckBox()
	{
		// Example: a base width of 1000 gives floor(1000/312) = 3 columns.
		mHorizonCount = Mathf.FloorToInt(mBase.width / mBoxWithSize );
		
		for(int j = 0; j < mVerticalCount; ++j)
		{
			for(int i = 0; i < mHorizonCount; ++i)
			{
				GameObject obj = Instantiate( Singleton<ResourceMgr>.instance.Load("UI_Prefab/FriendSearchBox") ) as GameObject;
				CreateCheckWithePos( obj, mHorizonCount, i, j);
			}
		}
	}
	
	void CreateCheckWithePos(GameObject obj, int count, int index, int line)
	{
		// Centres each row. Count 3 (odd): index 0 goes 312 left, 1 stays centred, 2 goes 312
		// right. Count 4 (even): offsets are 468 left, 156 left, 156 right, 468 right.
		int checkCount = count / 2;
		
		if( count % 2 == 0 )
		{			
			if( checkCount < index )
			{
				// Offsets add to the prefab's own position; each row moves down a further 155.
				obj.transform.position += (Vector3.right*(mBoxWithSize*0.5f))+(Vector3.right*(mBoxWithSize*(index - checkCount))) +
				 			(Vector3.down*(mBoxHeightSize * line));
				
			}
			else
			{	
				obj.transform.position += (Vector3.left*(mBoxWithSize*0.5f))+(Vector3.left*(mBoxWithSize*(checkCount - (index+1)))) +
				 			(Vector3.down*(mBoxHeightSize * line));
			}
			
		}
		else
		{		
			if( checkCount < index )
			{
				obj.transform.position += (Vector3.right*(mBoxWithSize*(index - checkCount))) +
				 			(Vector3.down*(mBoxHeightSize * line));
			}
			else
			{	
				obj.transform.position += (Vector3.left*(mBoxWithSize*(checkCount-index))) +
				 			(Vector3.down*(mBoxHeightSize * line));
			}
		}
		
		mItmeBoxList.Add( obj );
		SetParent( obj );
		// The box is named by its flat index, row*columns+column.
		obj.transform.name = (index + (line*count)).ToString();
	}
	
	/// <summary>
	/// After parenting, local z is set to -3 while x and y are kept.
	/// </summary>
	void SetParent(GameObject obj)
	{
		obj.transform.parent = transform;
		Vector3 temp = obj.transform.localPosition;
		temp.z = -3;
		obj.transform.localPosition = temp;
	}
	
	void SetBoxData(GameObject obj, UserInfo.FriendInfo info )
	{
		SetText<SpriteText>( obj, "Name", info.name );
		//레벨 텍스트
		SetText<SpriteText>( obj, "LVText", Singleton<LanguageMgr>.instance.GetEtc( 50434 ).explanation );
		SetText<SpriteText>( obj, "UserLevelText", info.level.ToString() );
		// A negative loginTime blanks both login texts; otherwise the label and
		// CustomTimer.CompareTime's text are shown.
		if( info.loginTime < 0 )
		{
			SetText<SpriteText>( obj, "Text", string.Empty );
			SetText<SpriteText>( obj, "JoinDayText", string.Empty );
		}
		else if( info.loginTime >= 0 )
		{
			//접속
			SetText<SpriteText>( obj, "Text", Singleton<LanguageMgr>.instance.GetEtc( 50678 ).explanation ); 
			SetText<SpriteText>( obj, "JoinDayText", CustomTimer.CompareTime(info.loginTime) );
		}
		
		// CheckString keeps at most two lines of the memo.
		SpriteText text = obj.transform.FindChild("Memo").GetComponent<SpriteText>();
		text.Text = info.memo;
		
		CheckString( text );
								
		SimpleSprite pic = obj.transform.FindChild("JobIcon").GetComponent<SimpleSprite>();
		pic.SetLowerLeftPixel( mClassImagePos[info.type] );
		
		BTButton btnBT = obj.transform.FindChild("Base").GetComponent<BTButton>();		
		BTButton btn = obj.transform.FindChild("FriendAdd").GetComponent<BTButton>();
		btn.SetInputDelegate( AddClick );
		// The add button carries the whole FriendInfo, the visit button only fIdx; AddClick and
		// VisitClick cast data back to these types.
		btn.data = info;
		btn.Text = Singleton<LanguageMgr>.instance.GetEtc( 50239 ).explanation;
		
		BTButton btnVisit = obj.transform.FindChild("Visit").GetComponent<BTButton>();
		btnVisit.SetInputDelegate( VisitClick );
		btnVisit.data = info.fIdx;
		btnVisit.Text = Singleton<LanguageMgr>.instance.GetEtc( 50038 ).explanation;
		
		Transform pic2 = obj.transform.FindChild("Photo");
		NetworkBase.getInstance().LoadImage(info.fIdx, pic2, false, 0);

		// info.both sets the box highlight and whether the add button is enabled.
		BoxBaseCheck( btnBT, info.both, btn );
		
		// At 251 or more followings the add button is disabled, overriding BoxBaseCheck.
		if( Singleton<UserInfo>.instance.followingList.Count >= 251 )
			btn.controlIsEnabled = false;
	}
	
	/// <summary>
	/// Cuts the displayed text at its second newline: "a\nb\nc" becomes "a\nb". Runs only when more
	/// than two lines are displayed.
	/// </summary>
	void CheckString(SpriteText text)
	{
		if( text.GetDisplayLineCount() > 2 )
		{
			int lineNum = 0;
			for( int i = 0; i < text.DisplayString.Length; ++i )
			{	
				if( text.DisplayString[i] == '\n' )
				{
					++lineNum;
					if( lineNum > 1 )
					{
						string temp = new string( text.DisplayString.ToCharArray(), 0, i );
						text.Text = temp;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the status of the first master index that is not -1, or -1 when there is none.
	/// </summary>
	int AlbaCheck(long fidx)
	{		
		int[] albaMasterList = Singleton<UserInfo>.instance.FindMasterIDs( fidx );
		int albaStatus = -1;
				
		for(int i = 0; i < albaMasterList.Length; ++i)
		{
			if( albaMasterList[i] != -1 ) 
			{
				return Singleton<UserInfo>.instance.Alba_MasterList[ albaMasterList[i] ].Status;
			}
		}
		
		return albaStatus;
	}	
	
	/// <summary>
	/// The icon is shown only for Req and AcceptMaster; every other status hides it.
	/// </summary>
	void SetAlbaIcon( SimpleSprite pic, int albaStatus )
	{				
		switch( albaStatus )
		{
			case (int)UserInfo.AlbaStatus.Req:
				pic.transform.gameObject.SetActiveRecursively( true );
				pic.SetLowerLeftPixel( new Vector2(417, 375) );
			break;
			case (int)UserInfo.AlbaStatus.AcceptMaster:
				pic.transform.gameObject.SetActiveRecursively( true );					
				pic.SetLowerLeftPixel( new Vector2(464, 418) );
			break;
			default:
				pic.transform.gameObject.SetActiveRecursively( false );
			break;
		}
	}
	
	/// <summary>
	/// Status 2 highlights the base and disables add; 1 disables add with a normal base; any other
	/// value enables add.
	/// </summary>
	void BoxBaseCheck(BTButton btnBT, int frinedStatus, BTButton btn)
	{	
		switch( frinedStatus )
		{
			case 2:
				btnBT.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
				btn.controlIsEnabled = false;
			break;
			case 1:
				btn.controlIsEnabled = false;
				btnBT.SetControlState( UIButton.CONTROL_STATE.NORMAL );
			break;			
			default:
				btn.controlIsEnabled = true;
				btnBT.SetControlState( UIButton.CONTROL_STATE.NORMAL );
			break;
		}
	}
	
	void VisitClick(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
					
			BTButton target = ptr.targetObj.transform.GetComponent<BTButton>();
			// SetBoxData stored info.fIdx here, so it unboxes as long.
			long fIdx = (long)target.data;
			// The visit target is stored on the friend protocol before the page destroys itself.
			ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx( fIdx );
			Destroy( this.gameObject );
		}
	}
	
	void AddClick(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
				
			BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();
			UserInfo.FriendInfo info = ( UserInfo.FriendInfo ) btn.data;
			// Disabled at once so another tap cannot send a second request while this one is
			// pending.
			btn.controlIsEnabled = false;
			// CheckAddList runs as the completion callback of the add request.
			ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd( info.fIdx, ()=>	CheckAddList( info, btn ) );	
		}
	}
	
	/// <summary>
	/// Shows the confirmation popup, then Refresh redraws the current page, which reapplies
	/// BoxBaseCheck to each box.
	/// </summary>
	void CheckAddList( UserInfo.FriendInfo info, BTButton btn)
	{
		FriendAddPopup( info.name );	
		
		Refresh();
	}

	void FriendAddPopup(string name)
	{
		PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(
			Singleton<LanguageMgr>.instance.GetEtc( 50239 ).explanation,
			string.Format( Singleton<LanguageMgr>.instance.GetEtc( 50732 ).explanation, name )
			);		
		popup.SetButtonType( new ButtonType[] { ButtonType.okay});
	}
	
	/// <summary>
	/// Re-reads fofList and redraws the boxes for mCurrentPage; tab labels and arrow states are
	/// left unchanged.
	/// </summary>
	public void Refresh()
	{
		SetShowListData();
		SetShowListBox( mCurrentList );
	}

	/// <summary>
	/// Replaces an entry with the same fIdx in place, keeping its position; appends only when none
	/// matches and follow is false.
	/// </summary>
	void ListAdd(List<UserInfo.FriendInfo> list, UserInfo.FriendInfo info, bool follow = false)
	{
		for(int i = 0; list.Count > i; ++i)
		{			
			if( list[i].fIdx == info.fIdx)
			{
				list.Remove(list[i]);
				list.Insert(i, info);
				return;
			}
		}
		
		if( !follow )
			list.Add( info );
	}
	
	/// <summary>
	/// Removes only the first entry with a matching fIdx.
	/// </summary>
	void ListRemove(List<UserInfo.FriendInfo> list, UserInfo.FriendInfo info)
	{
		for(int i = 0; list.Count > i; ++i)
		{			
			if( list[i].fIdx == info.fIdx)
			{
				list.Remove(list[i]);
				break;
			}
		}
	}
	
	void SearchBtnClick(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			
			ManagerBase<UIFullController>.instance.CreateSearchFriend( FriendSearchPage.FriendState.SearchFriend );
		}
	}
	
	void ExitClick(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
					
        	ClosePage();
		}
	}
	
	/// <summary>
	/// Hands this page's gameObject and the optional callback to ResourceMgr.UnloadUnusedAssets.
	/// </summary>
	void ClosePage(Action DestoryEvent = null )
	{
		Singleton<ResourceMgr>.instance.UnloadUnusedAssets(gameObject, DestoryEvent);
	}
}
