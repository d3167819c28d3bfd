/*
 * Lets the player pick friends from their following list, shown as a grid of check boxes split
 * into pages, and returns the chosen ids as one colon-separated string. ShowPage must run first:
 * it seeds m_userList with ids already chosen and stores the callback that selectClick calls.
 * Start builds the page in a fixed order: copy the friend list, label the buttons, create the box
 * grid, set up the page tabs, then the arrow buttons. Paging state lives in the 1-based
 * mPageCount, and the tabs show it in groups of five. Each redraw fills the boxes from
 * mCurrentList at that page's offset, and a box's check-mark size doubles as its selected state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SelectFriendPage : GUIControllerBase
{

    public SpriteText mTitle;
    public SpriteText mTitleShadow;

    /// <summary>
    /// Page tabs. Each tab's GameObject name must parse as an integer, and the tab named 1 starts
    /// selected; the tab text carries the absolute page number that PageTabClick reads.
    /// </summary>
    public UIRadioBtn[] mListPageTab;

    public BTButton mPrePageBtn;
    public BTButton mNextPageBtn;
    public BTButton mExitBtn;

    public BTButton mBase;

    public BTButton mSelectBtn;
    public BTButton mResetBtn;

    public SpriteText mNowPageNum;
    public SpriteText mTotalPageNum;

    /// <summary>
    /// Tabs per group: pages 1-5 form group 0, pages 6-10 form group 1, and so on.
    /// </summary>
    const int MAX_PAGECOUNT = 5;
    /// <summary>
    /// Most friends ItemClick lets the player check at once.
    /// </summary>
    const int MAX_CHECKCOUNT = 9;

    /// <summary>
    /// Shown size of a check mark. SetSize(0,0) hides the mark, and ItemClick reads a zero size
    /// back as "not selected".
    /// </summary>
    private Vector2 checkImgSize = new Vector2(27, 31);
    /// <summary>
    /// Grid cell size. The width also decides how many columns fit inside mBase.
    /// </summary>
    const int mBoxWithSize = 184;
    const int mBoxHeightSize = 141;
    const int mVerticalCount = 3;

    /// <summary>
    /// Selected friend ids, held as doubles, so long fIdx values are widened to double when passed
    /// to Contains or Remove.
    /// </summary>
    List<double> m_userList = new List<double>();
    private Action<string> m_runAction; 
    
    Vector2[] mClassImagePos = new Vector2[] {   new Vector2(156,156), new Vector2(0,78),   new Vector2(156,78),
                                                        new Vector2(78,156),new Vector2(0,156),new Vector2(78,78)};
    /// <summary>
    /// Columns per row, set by InitCheckBox from mBase's width.
    /// </summary>
    int mHorizonCount;

    /// <summary>
    /// 1-based current page.
    /// </summary>
    int mPageCount = 1;
	
    List<UserInfo.FriendInfo>   mCurrentList = new List<UserInfo.FriendInfo>();

    /// <summary>
    /// Box objects in row-major order, so box i on page p shows friend (p-1)*boxes + i.
    /// </summary>
    List<GameObject>            mItmeBoxList = new List<GameObject>();

    UserInfo.FriendInfo mClickInfo;

    /// <summary>
    /// Example: "12:34:" yields 12 and 34. Empty pieces from leading, trailing or doubled colons
    /// are skipped, and a piece that int.Parse cannot read makes it throw. Any earlier selection is
    /// replaced, and its count is recorded in GameInfo.
    /// </summary>
    public void ShowPage(Action<string> resultAction, string strUserList) {
        var infolist = strUserList.Split(':');
        m_userList.Clear();
        Debug.LogWarning("receive userlist:" + strUserList);
        foreach (string str in infolist) 
        {
            if(str.Length>0){
                m_userList.Add(int.Parse(str));
            }
        }

        Singleton<GameInfo>.instance.selectTotalFriendCount = m_userList.Count;
        m_runAction = resultAction;
    }
        
    /// <summary>
    /// Example: ids 12 and 34 give "12:34". The string goes to the callback stored by ShowPage
    /// before the page closes, and an empty selection sends an empty string.
    /// </summary>
    void selectClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
           // 배열을 문자열로 변경
           string result = string.Empty;
           bool tf = true;
            foreach(var item in m_userList)
            {
                if(tf){
                  result += item.ToString();
                  tf = false;
                }
                else{
                  result += ":" + item.ToString();
                }
            }
            m_runAction(result);
            mExitAction();
        }
    }

    /// <summary>
    /// Unmarks the boxes on the current page whose friend is selected, removing those ids as it
    /// goes, and stops early once the list is empty. The final Clear drops ids on other pages;
    /// their marks come back unchecked because SetBoxData checks m_userList each time a page is
    /// drawn.
    /// </summary>
    void resetClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Singleton<GameInfo>.instance.selectTotalFriendCount = 0;
            for (int i = 0; i < mItmeBoxList.Count; i++)
            {
               if(m_userList.Count==0){
                 break;
               }
               BTButton itemBtn = mItmeBoxList[i].GetComponent<BTButton>();
               long fIdx = (long)itemBtn.data;
               if (m_userList.Contains(fIdx))
               {
                   SimpleSprite check = itemBtn.transform.FindChild("checkImage").GetComponent<SimpleSprite>();
                   check.SetSize(0, 0);  
                   m_userList.Remove(fIdx);
               }
            
            }

            m_userList.Clear();
        }
    }

    /// <summary>
    /// Assigned in CompleteData. It clears the selected-friend fields on GameInfo and closes the
    /// page, and both selectClick and exitClick rely on it having been set.
    /// </summary>
    Action mExitAction;

    void Start()
    {
        CompleteData();
    }

    void CompleteData()
    {
        // SetShowListData and InitCheckBox must come before the tab and arrow setup, which divide
        // the friend count by mItmeBoxList.Count.
        SetShowListData();
        SetTitle();
        InitCheckBox();
        SetCategryRadioBtn();
        SetChangePageBtn();


        mExitAction = delegate()
        {
            Singleton<GameInfo>.instance.selFriendObj = null;
            Singleton<GameInfo>.instance.selkakaoFriendObj = null;
            ClosePage();
        };

        mExitBtn.SetInputDelegate(exitClick);
    }

    void SetTitle()
    {
        mTitle.Text =Singleton<LanguageMgr>.instance.GetEtc(50684).explanation;
        mTitleShadow.Text =Singleton<LanguageMgr>.instance.GetEtc(50684).explanation;
        mSelectBtn.Text =Singleton<LanguageMgr>.instance.GetEtc(50685).explanation;
        mResetBtn.Text =Singleton<LanguageMgr>.instance.GetEtc(50371).explanation;
        mSelectBtn.SetInputDelegate(selectClick);
        mResetBtn.SetInputDelegate(resetClick);
    }

    void SetCategryRadioBtn()
    {
        SetPageRadioBtn();
        SetPageName();

        mNowPageNum.Text = "01";
        // Integer division happens before the +1: 20 friends over 9 boxes gives 20/9 = 2, plus 1 =
        // 3, shown as "03".
        int total = Mathf.FloorToInt(mCurrentList.Count / mItmeBoxList.Count + 1);
        string totalText = total.ToString();
        if(totalText.Length == 1)
        {
            totalText = "0" + totalText;
        }
        mTotalPageNum.Text = totalText;
    }

    void SetPageRadioBtn()
    {
        foreach (UIRadioBtn btn in mListPageTab)
        {
            btn.SetValueChangedDelegate(PageBtnAction);
            btn.SetInputDelegate(PageTabClick);
            // Only the tab named "1" is turned on here, matching mPageCount's starting value of 1.
            if(int.Parse(btn.name) == 1)
            {
                btn.Value = true;
            }
        }
    }

    void SetPageName(bool IsSetPage = true, int BtnNum = 1)
    {
        // Index of the five-page group holding mPageCount: page 7 gives (7-1)/5 = 1.
        int pageIndexNum = Mathf.FloorToInt((mPageCount - 1) / MAX_PAGECOUNT);

        for (int i = 0; i < mListPageTab.Length; ++i)
        {
            // Tab i shows i+1 plus one full set of tabs per earlier group, so with 5 tabs in group
            // 1 the tabs read 6-10.
            int count = i + 1 + mListPageTab.Length * pageIndexNum;
            // Tabs past the last page, ceil(friends / boxes), are hidden. For example, 60 friends
            // over 9 boxes gives 7 pages, so in group 1 only tabs 6 and 7 stay visible.
            if (Mathf.CeilToInt(((float)mCurrentList.Count / (float)mItmeBoxList.Count)) < count)
            {
                mListPageTab[i].gameObject.SetActiveRecursively(false);
            }
            else
            {
                mListPageTab[i].gameObject.SetActiveRecursively(true);
                mListPageTab[i].Text = count.ToString();
            }

            // Lets the tab matching mPageCount become selected and redraw the boxes.
            if (IsSetPage)
                SetPageRadio(mListPageTab[i], BtnNum);
        }
    }

    /// <summary>
    /// Value-changed handler for every tab. The tab turning on gets an active Base and redraws the
    /// boxes for mPageCount; a tab turning off only returns its Base to normal.
    /// </summary>
    void PageBtnAction(IUIObject obj)
    {
        UIRadioBtn radioPageBtn = (UIRadioBtn)obj;
        BTButton pageBase = obj.transform.FindChild("Base").GetComponent<BTButton>();
        if(radioPageBtn.Value)
        {
            pageBase.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
            SetShowListBox(mCurrentList);
        }
        else
        {
            pageBase.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
    }

    void SetPageRadio(UIRadioBtn btn, int BtnNum)
    {
        // Position 1-5 of mPageCount within its group: page 7 gives 6%5+1 = 2, which matches the
        // tab named "2".
        int num = (mPageCount-1)%MAX_PAGECOUNT + 1;
        if (num == int.Parse(btn.name))
        {
            string textNum = mPageCount.ToString();
            if (textNum.Length == 1)
            {
                textNum = "0" + textNum;
            }
            mNowPageNum.Text = textNum;

            // A tab that is already on would not change value, so it is redrawn here. Otherwise,
            // turning it on leaves the redraw to PageBtnAction, its value-changed delegate.
            if(btn.Value)
            {
                BTButton pageBase = btn.transform.FindChild("Base").GetComponent<BTButton>();
                pageBase.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                SetShowListBox(mCurrentList);
            }
            else
            {
                btn.Value = true;
            }
        }
    }

    void SetShowListData()
    {
        // This is a copy of the shared following list, so removing the npc below leaves the
        // user's list as it is.
        mCurrentList = new List<UserInfo.FriendInfo>(Singleton<UserInfo>.instance.followingList);

        if(mCurrentList.Contains(Singleton<UserInfo>.instance.npc))
            mCurrentList.Remove(Singleton<UserInfo>.instance.npc);
    }

    void SetShowListBox(List<UserInfo.FriendInfo> data)
    {
        int maxNum = mItmeBoxList.Count;
        // Offset of the page's first friend. For example, with 9 boxes on page 3, startNum is 18,
        // so 20 friends fill boxes 0-1 and boxes 2-8 are hidden.
        int startNum = maxNum * ( mPageCount - 1);

        for (int i = 0; i < mItmeBoxList.Count; i++)
        {
            if (data.Count <= startNum + i)
            {
                mItmeBoxList[i].SetActiveRecursively(false);
            }
            else
            {
                mItmeBoxList[i].SetActiveRecursively(true);
                SetBoxData(mItmeBoxList[i], data[startNum + i]);
            }
        }
    }

    /// <summary>
    /// Takes the page from the tapped tab's text and updates the page label. It does not redraw the
    /// boxes itself.
    /// </summary>
    void PageTabClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            UIRadioBtn btn = ptr.targetObj.transform.GetComponent<UIRadioBtn>();
            mPageCount = int.Parse(btn.Text);
            string textNum = mPageCount.ToString();
            if (textNum.Length == 1)
            {
                textNum = "0" + textNum;
            }
            mNowPageNum.Text = textNum;
        }
    }
    
	void SetChangePageBtn()
	{
        mPrePageBtn.SetInputDelegate(PrePageClick);
        mNextPageBtn.SetInputDelegate(NextPageClick);

        ChangeBtnCheck();
	}

    void ChangeBtnCheck()
    {
        int curNum = Mathf.FloorToInt((mPageCount - 1) / MAX_PAGECOUNT);
        // Last group index, using integer division throughout: 60 friends over 9 boxes gives 60/9
        // = 6 and 6/5 = 1. Next is then enabled in group 0 and disabled in group 1.
        int MaxPage = Mathf.FloorToInt((mCurrentList.Count / mItmeBoxList.Count / MAX_PAGECOUNT));

        SimpleSprite pic = mPrePageBtn.transform.FindChild("Pic").GetComponent<SimpleSprite>();
        // Previous is only available beyond the first group.
        if (curNum == 0)
        {
            mPrePageBtn.controlIsEnabled = false;
        }
        else
        {
             mPrePageBtn.controlIsEnabled = true;
        }

        ChangeArrow(pic, true, mPrePageBtn.controlIsEnabled);

        pic = mNextPageBtn.transform.FindChild("Pic").GetComponent<SimpleSprite>();
        if (curNum == MaxPage)
        {
            mNextPageBtn.controlIsEnabled = false;
        }
        else
        {
            mNextPageBtn.controlIsEnabled = true;
        }

        ChangeArrow(pic, false, mNextPageBtn.controlIsEnabled);
    }

    /// <summary>
    /// lf picks the left or right arrow and tf picks the enabled or disabled look. Each of the four
    /// cases points the sprite at its own texture region.
    /// </summary>
    void ChangeArrow(SimpleSprite pic, bool lf, bool tf)
    {
        

        if(lf)
        {
            if (tf)
            {
                pic.SetLowerLeftPixel(new Vector2(662f, 22f));
            }
            else
            {
                pic.SetLowerLeftPixel(new Vector2(588f, 308f));
            }
        }
        else
        {
            if (tf)
            {
                pic.SetLowerLeftPixel(new Vector2(690f, 22f));
            }
            else
            {
                pic.SetLowerLeftPixel(new Vector2(616f, 308f));
            }
        }
    }

    void PrePageClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            // Moves to the last page of the previous group: from page 7 (group 1) to 5*0+5 = 5.
            ChangePageStae(-1, MAX_PAGECOUNT);
        }
    }

    void NextPageClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            // Moves to the first page of the next group: from page 3 (group 0) to 5*1+1 = 6.
            ChangePageStae(1, 1);
        }
    }

    void ChangePageStae(int stateNum, int PageIndex)
    {
        int curPageNum = Mathf.FloorToInt((mPageCount - 1) / MAX_PAGECOUNT);

        // mPageCount is rebuilt from the group index instead of stepped by one, so it always lands
        // on a group edge.
        mPageCount = MAX_PAGECOUNT * (curPageNum + stateNum) + PageIndex;
        ChangeBtnCheck();
        SetPageName(true, PageIndex);
    }

    void InitCheckBox()
    {
        // Number of whole boxes that fit across mBase: a width of 600 gives 600/184 ≈ 3.26, so 3
        // columns and 9 boxes over the 3 rows.
        mHorizonCount = Mathf.FloorToInt(mBase.width / mBoxWithSize);

        for (int line = 0; line < mVerticalCount; line++)
        {
            for (int i = 0; i < mHorizonCount; ++i)
            {
                GameObject item = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/SelectFriendBox")) as GameObject;
                CreateCheckWithePos(item, mHorizonCount, i, line);
            }
        }
    }

    void CreateCheckWithePos(GameObject obj,int count, int index, int line)
    {
        // Columns are centred on the prefab's spawn point, and each row drops by mBoxHeightSize.
        // With 3 columns, centerNum is 1, so indexes 0, 1 and 2 sit at -184, 0 and +184.
        int centerNum = count / 2;
        if (count % 2 == 0)
        {
            // With an even count the centre falls between two boxes, hence the half-width shift.
            // With 4 columns, indexes 0-3 sit at -276, -92, +92 and +276; index 2 takes the left
            // branch with a negative multiplier, which gives +92.
            if (centerNum < index)
            {
                obj.transform.position += (Vector3.right * mBoxWithSize * 0.5f) + (Vector3.right * mBoxWithSize * (index - centerNum))
                                                        + (Vector3.down * mBoxHeightSize * line);
            }
            else
            {
                obj.transform.position += (Vector3.left * mBoxWithSize * 0.5f) + (Vector3.left * mBoxWithSize * (centerNum - (index + 1)))
                                                        + (Vector3.down * mBoxHeightSize * line);
            }
        }else{

            if (centerNum < index)
            {
                obj.transform.position += (Vector3.right * mBoxWithSize * (index - centerNum))
                                                        + (Vector3.down * mBoxHeightSize * line);
            }
            else
            {
                obj.transform.position += (Vector3.left * mBoxWithSize * (centerNum - index))
                                                        + (Vector3.down * mBoxHeightSize * line);
            }
        }
        
        // Boxes are added in creation order, row by row, which gives the row-major order
        // SetShowListBox depends on.
        mItmeBoxList.Add(obj);
        SetParent(obj);
        // Names run 0 to boxes-1 in the same row-major order.
        obj.transform.name = (index + line*count).ToString();
    }

    void SetParent(GameObject obj)
    {
        // Parents the box under the page and then sets local z to -3.0, so all boxes share one
        // depth relative to the page.
        obj.transform.parent = this.transform;
        Vector3 trans = obj.transform.localPosition;
        trans.z = -3.0f;
        obj.transform.localPosition = trans;
    }

    void BoxBaseCheck(GameObject obj, int frinedStatus)
    {
        Transform friend = obj.transform.FindChild("FriendMark");
 
        // FriendMark is shown only when the status is exactly 2.
        switch(frinedStatus)
        {
            case 2:friend.gameObject.SetActiveRecursively(true); break;
            default: friend.gameObject.SetActiveRecursively(false); break;
        }
    }

    void SetBoxData(GameObject obj, UserInfo.FriendInfo info)
    {
        BTButton btn = obj.GetComponent<BTButton>();
        // ItemClick and resetClick read this value back as a long id.
        btn.Data = info.fIdx;

        btn.SetInputDelegate(ItemClick);
		
        SimpleSprite  check = btn.transform.FindChild("checkImage").GetComponent<SimpleSprite>();
        // Restores the mark from m_userList, so picks survive paging away and back.
        if (m_userList.Contains((long)btn.data))
        {
            check.SetSize(checkImgSize.x, checkImgSize.y);
        }
        else
        {
            check.SetSize(0, 0);  
        }

        Transform pic = obj.transform.FindChild("Picture");
        NetworkBase.getInstance().LoadImage(info.fIdx, pic, true);
        
        BoxBaseCheck(obj, info.both);
        SetText<SpriteText>(obj, "Name", info.name);

        SetText<SpriteText>(obj, "LevelLabel", Singleton<LanguageMgr>.instance.GetEtc(50434).explanation);
        SetText<SpriteText>(obj, "LevelText", info.level.ToString());
    }

    void ItemClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();
            long fIdx = (long)btn.data;
            SimpleSprite  check = btn.transform.FindChild("checkImage").GetComponent<SimpleSprite>();
            // The mark's size, not m_userList, decides whether this tap selects or deselects.
            if (check.width == 0 && check.height == 0)
            {
                // At nine picks an error box is shown and nothing changes.
                if (m_userList.Count >= MAX_CHECKCOUNT)
                {
                    GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation,
                                                                      Singleton<LanguageMgr>.instance.GetEtc(50373).explanation);
                }
                else if (!m_userList.Contains(fIdx)  && m_userList.Count < MAX_CHECKCOUNT)
                {
                    m_userList.Add(fIdx);
                    check.SetSize(checkImgSize.x, checkImgSize.y);     
                }
            }
            else
            {
                // Deselecting always hides the mark, even if the id was not in the list.
                check.SetSize(0, 0);  
                if (m_userList.Contains(fIdx))
                {
                    m_userList.Remove(fIdx);
                }
            
            }
        }
    }

	/// <summary>
	/// When text wraps to more than two display lines, it cuts at the second newline: "a\nb\nc"
	/// becomes "a\nb".
	/// </summary>
	void CheckString(SpriteText text)
	{
		string result;
		int count = 0;
		if(text.GetDisplayLineCount() > 2)
		{
			for(int i = 0; i < text.DisplayString.Length; ++ i)
			{
				if(text.DisplayString[i] == '\n')
				{
					count++;
					if(count > 1)
					{
						result = new string(text.DisplayString.ToCharArray(), 0, i);
						text.Text = result;
						return;
					}
				}
			}
		}
	}

    /// <summary>
    /// Returns the Status of the first master entry whose id is not -1, or -1 if every entry is -1
    /// or the array is empty.
    /// </summary>
    int AlbaCheck(long fidx)
    {
        int[] albaUserIDs = Singleton<UserInfo>.instance.FindMasterIDs(fidx);
        int result = -1;
        for(int i = 0; i < albaUserIDs.Length; i++)
        {
            if(albaUserIDs[i] != -1)
            {
                return Singleton<UserInfo>.instance.Alba_MasterList[albaUserIDs[i]].Status;
            }
        }
        return result;
    }

    /// <summary>
    /// Statuses 0 and 2 show the icon, each with its own texture region; any other status hides it.
    /// </summary>
    void SetAlbaIcon(SimpleSprite pic, int albaStatus)
    {
        switch (albaStatus)
        {
            case 0:
                pic.transform.gameObject.SetActiveRecursively(true);
                pic.SetLowerLeftPixel(new Vector2(417, 375));
                break;
            case 2:
                pic.transform.gameObject.SetActiveRecursively(true);
                pic.SetLowerLeftPixel(new Vector2(464, 418));
                break;
            default:
                pic.transform.gameObject.SetActiveRecursively(false);
                break;
        }
    }

    /// <summary>
    /// Stores the tapped friend's id for the friend protocol, then destroys this page.
    /// </summary>
    void VisitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();
            long fIdx = (long)btn.data;
            ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(fIdx);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Reads the button's Data as a FriendInfo. CheckAddList runs only from the add request's
    /// callback.
    /// </summary>
    void AddClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();
            UserInfo.FriendInfo info = ((UserInfo.FriendInfo)btn.Data);

            ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd(info.fIdx, delegate()
            {
                CheckAddList(info, btn);
            });
        }
    }

    void CheckAddList(UserInfo.FriendInfo info, BTButton btn)
    {
        // For a friend with both at 0, an existing entry in the following list is replaced in
        // place, and the fof list gets a replacement or a new entry.
        if (info.both == 0)
        {
            ListAdd(Singleton<UserInfo>.instance.followingList, info, true);
            ListAdd(Singleton<UserInfo>.instance.fofList, info);
        }
        // Adding 2 turns a both of 0 into 2, which BoxBaseCheck shows as FriendMark.
        info.both += 2;
        Singleton<UserInfo>.instance.followingList.Add(info);

        FriendAddPopup(info.name);
        Refresh();
    }

    void FriendAddPopup(string name)
    {
        GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50239).explanation, string.Format(Singleton<LanguageMgr>.instance.GetEtc(50732).explanation, name));
    }

    /// <summary>
    /// Rebuilds the friend copy and redraws the current page. Tabs, page labels and arrows are left
    /// as they are.
    /// </summary>
    public void Refresh()
    {
        SetShowListData();
        SetShowListBox(mCurrentList);
    }

    //목록에 같은 인포가 있으면 교체, 없으면 follow가 아닐 때만 추가
    void ListAdd(List<UserInfo.FriendInfo> list, UserInfo.FriendInfo info, bool follow=false)
    {
        for (int i = 0; list.Count > i; i++)
        {
            if (list[i].fIdx == info.fIdx)
            {
                // The entry is swapped at the same index, so list order is kept; only the first
                // entry matching fIdx is touched.
                list.Remove(list[i]);
                list.Insert(i, info);
                return;
            }
        }

        if(!follow)
            list.Add(info);
    }

    void ListRemove(List<UserInfo.FriendInfo> list, UserInfo.FriendInfo info)
    {
        for (int i = 0; list.Count > i; i++)
        {
            if (list[i].fIdx == info.fIdx)
            {
                // Removes only the first entry with a matching fIdx; no match leaves the list
                // unchanged.
                list.Remove(list[i]);
                return;
            }
        }
    }

    void SearchBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            // Opens the search page in its SearchFriend state.
            ManagerBase<UIFullController>.instance.CreateSearchFriend(FriendSearchPage.FriendState.SearchFriend);
        }
    }


    void ClosePage(Action DestoryEvent=null)
    {
        // Passes this page and the optional callback to ResourceMgr.UnloadUnusedAssets.
        Singleton<ResourceMgr>.instance.UnloadUnusedAssets(this.gameObject, DestoryEvent);
    }

    void exitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            
            // Runs the same close path as selectClick, but without calling the result callback.
            mExitAction();
        }
    }

}
