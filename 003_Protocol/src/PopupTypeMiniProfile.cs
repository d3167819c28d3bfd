/*
 * Paged picker of mini-profile styles. Each page holds one table entry per item slot, and a
 * section holds one page per radio tab. mPageIndex is the shared state: arrows move between
 * sections, tabs pick a page within one, and each change ends in SetItems, which fills every slot
 * from the table. Each slot previews the user's own profile in that style and shows whether it is
 * in use, owned or for sale.
 */
using UnityEngine;
using System.Collections.Generic;


public class PopupTypeMiniProfile : GUIControllerBase
{
    #region 인스펙터 설정 값
    public SpriteText mTitle;
    private Texture mUserPic;

    /// <summary>
    /// Item slots on one page; their count sets how many table entries a page holds.
    /// </summary>
    public UIButton[] mMiniProfileItem;
    /// <summary>
    /// Page tabs of one section. Each tab's GameObject name must parse to its position 1 to 5,
    /// because SetPageRadio compares against it.
    /// </summary>
    public UIRadioBtn[] mListPageTab;
    public BTButton mPrePageBtn;
    public BTButton mNextPageBtn;
    public BTButton mExitBtn;
	#endregion
    private List<int> mBuyMiniProfileList;
    /// <summary>
    /// 1-based number of the page shown, counted across all sections.
    /// </summary>
    private int mPageIndex = 1;

    public enum BuyType
    {
        gold, heart, pearl,
    }

    private Vector3 mItemPos = new Vector3(269, -272, -4);

    #region UnityFunction
    void Start()
    {
        SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50918).explanation);
        // The delegates are registered before SetPageName selects a tab, so the PageBtnAction that
        // selection fires loads the first page's items.
        SetPageRadioBtn();
        SetPageName();
        SetChangePageBtn();
        mExitBtn.SetInputDelegate( ExitClick );
    }
    #endregion

    /// <summary>
    /// Must be called before Start, because the first page load checks the owned list and puts
    /// texture into every preview. The list is kept by reference and grows when a purchase
    /// completes.
    /// </summary>
    public void SetData(List<int> buyMiniProfileList, Texture texture)
    {
        mUserPic = texture;
        mBuyMiniProfileList = buyMiniProfileList;
    }
    #region 페이지 넘기기 버튼
    private void SetChangePageBtn()
    {
        mPrePageBtn.SetInputDelegate(PrePageClick);
        mNextPageBtn.SetInputDelegate(NextPageClick);
        ChangeBtnCheck();
    }

    private void ChangeBtnCheck()
    {
        // With 5 tabs, pages 1–5 are section 0, pages 6–10 are section 1, and so on.
        int currentSectionNum = (mPageIndex - 1) / mListPageTab.Length;                                                   //현재 섹션
        // Both divisions are integer divisions. With 5 tabs, 4 slots and 45 profiles, 45/5/4 = 2,
        // so section 2 (pages 11–15) is the last one and disables the next arrow.
        int maxSectionNum = Singleton<TableInfo>.instance.GetMiniProfileInfoCount() / mListPageTab.Length / mMiniProfileItem.Length;   //현재 리스트의 최대 섹션

        SimpleSprite pic = mPrePageBtn.transform.FindChild("Pic").GetComponent<SimpleSprite>();
        if (currentSectionNum == 0)
        {
            mPrePageBtn.controlIsEnabled = false;
        }
        else
        {
            mPrePageBtn.controlIsEnabled = true;
        }
        ChangeArrow(pic, true, mPrePageBtn.controlIsEnabled);

        pic = mNextPageBtn.transform.FindChild("Pic").GetComponent<SimpleSprite>();
        if (currentSectionNum == maxSectionNum)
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
    /// Picks one of four sprite-sheet positions. Callers pass lf true for the previous-page arrow
    /// and false for the next one, and tf is the arrow's enabled state.
    /// </summary>
    private void ChangeArrow(SimpleSprite pic, bool lf, bool tf)
    {
        if (lf)
        {
            if (tf)
            {
                pic.SetLowerLeftPixel(new Vector2(955, 22));
            }
            else
            {
                pic.SetLowerLeftPixel(new Vector2(588, 308));
            }
        }
        else
        {
            if (tf)
            {
                pic.SetLowerLeftPixel(new Vector2(987, 22));
            }
            else
            {
                pic.SetLowerLeftPixel(new Vector2(616, 308));
            }
        }
    }

    /// <summary>
    /// Computes the new index as tabs × (section + stateNum) + PageIndex. With 5 tabs on page 8
    /// (section 1), next (1, 1) gives 5×2+1 = 11, and previous (-1, 5) gives 5×0+5 = 5, the last
    /// page of section 0.
    /// </summary>
    private void ChangePageStae(int stateNum, int PageIndex)
    {
        int currentSectionNum = (mPageIndex - 1)  / mListPageTab.Length;                                                   //현재 섹션
        mPageIndex = (mListPageTab.Length * (currentSectionNum) + PageIndex) + (mListPageTab.Length * stateNum);
        ChangeBtnCheck();
        // SetPageName relabels the tabs and selects the new page's tab, which loads that page's
        // items.
        SetPageName();
    }
    #endregion
    #region 페이지 라디오버튼
    private void SetPageName()
    {
        int currentSectionNum = (mPageIndex - 1) / mListPageTab.Length;
        for (int i = 0; i < mListPageTab.Length; i++)
        {
            int PageIndex = i + 1 + mListPageTab.Length * (currentSectionNum);   //i는 페이지 라디오버튼을 순서에 맞게 나타냄, 현재 섹션에 따라 더해준다.
            // A tab is hidden once its page's first item index is past the profile count. With 4
            // slots and 45 profiles, page 12 starts at 44 and stays, while page 13 starts at 48
            // and is hidden.
            if (((PageIndex - 1) * mMiniProfileItem.Length) > Singleton<TableInfo>.instance.GetMiniProfileInfoCount())
            {
                mListPageTab[i].gameObject.SetActiveRecursively(false);
            }
            else
            {
                mListPageTab[i].gameObject.SetActiveRecursively(true);
                mListPageTab[i].Text = PageIndex.ToString();
            }
            SetPageRadio(mListPageTab[i], mPageIndex);
        }
    }

    private void SetPageRadio(UIRadioBtn btn, int BtnNum)
    {
        // Gives the tab position 1 to 5 within the section; for example, page 8 gives (7 % 5) + 1
        // = 3. The literal 5 ties this to a five-tab layout.
        int state = (mPageIndex - 1) % 5 + 1;
        if (state == int.Parse(btn.name))
        {
            if (btn.Value)
            {
                // Already selected: no event fires, so the look is refreshed and the items of the
                // new page are loaded here.
                BTButton base_btn = btn.transform.FindChild("Base").GetComponent<BTButton>();
				base_btn.SetControlState( UIButton.CONTROL_STATE.CLICKED );
                SetItems();
            }
            else
            {
                // Setting Value fires PageBtnAction, which loads the items.
                btn.Value = true;
            }
        }
    }

    private void SetPageRadioBtn()
    {
        foreach (UIRadioBtn item in mListPageTab)
        {
            item.SetValueChangedDelegate(PageBtnAction);
            item.SetInputDelegate(PageTabClick);
        }
    }

    private void PageBtnAction(IUIObject obj)
    {
        UIRadioBtn rdButton = (UIRadioBtn) obj;
        BTButton base_btn = obj.transform.FindChild("Base").GetComponent<BTButton>();
        if (rdButton.Value)
        {
			base_btn.SetControlState( UIButton.CONTROL_STATE.CLICKED );
            SetItems();
        }
        else
        {
            base_btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
    }
    #endregion

    #region 아이템 설정
    private void SetItems()
    {
        for (int i = 0; i < mMiniProfileItem.Length; i++)
        {
            // Zero-based table position; for example, page 3 with 4 slots covers entries 8 to 11.
            int itemindex = (mPageIndex - 1) * mMiniProfileItem.Length + i;
            ItemDataIn(mMiniProfileItem[i], itemindex);
        }
    }

    private void ItemDataIn(UIButton btn, int index)
    {
        if (index >= Singleton<TableInfo>.instance.GetMiniProfileInfoCount())
        {
            ShowItem(btn, index, false);
        }
        else
        {
            ShowItem(btn, index, true);
        }
    }

    private void ShowItem(UIButton btn, int index, bool tf)
    {
        Transform markTr = btn.transform.FindChild("Mark");
        Transform statusTr = btn.transform.FindChild("StatusInfo");
        Transform priceTr = btn.transform.FindChild("Price");

        SpriteText nameText = btn.transform.FindChild("name").GetComponent<SpriteText>();

        // Slots are reused across pages, so enabling, child visibility, box look and name are
        // reset before the new content is filled in.
        btn.controlIsEnabled = tf;

        markTr.gameObject.SetActiveRecursively(tf);
        statusTr.gameObject.SetActiveRecursively(tf);
        priceTr.gameObject.SetActiveRecursively(tf);
        SetBoxImage(btn, false);

        nameText.Text = string.Empty;
        if (tf)
        {
            btn.SetInputDelegate(ItemBtnClick);
            // The table lookup is 1-based, hence index + 1.
            TableInfo.MiniProfileInfo info = Singleton<TableInfo>.instance.GetMiniProfileInfo(index + 1);
            nameText.Text = Singleton<LanguageMgr>.instance.GetMiniProfileName(info.keyString);
            SetItem(statusTr.gameObject, info);
            SetMark(btn, markTr, priceTr, nameText, info);
        }
    }

    private void SetMark(UIButton btn, Transform markTr, Transform priceTr, SpriteText nameText, TableInfo.MiniProfileInfo miniprofile)
    {
        // Stored so that ItemBtnClick can read the profile back from the tapped control.
        btn.data = miniprofile;
        // The in-use check comes first, so the current profile shows as used whether or not it is
        // in the owned list. Only this profile gets the blue name and the CLICKED box.
        if (miniprofile.index == Singleton<UserInfo>.instance.account.miniProfilePicIndex)
        {            
            nameText.SetColor(Singleton<UIColorMgr>.instance.mBlue);
            markTr.gameObject.SetActiveRecursively(true);
            priceTr.gameObject.SetActiveRecursively(false);
            SetMarkImage(markTr, true);
            SetBoxImage(btn, true);
        }
        else
        {
            nameText.SetColor(Singleton<UIColorMgr>.instance.mBrown);
            if (mBuyMiniProfileList.Contains(miniprofile.index))
            {
                markTr.gameObject.SetActiveRecursively(true);
                priceTr.gameObject.SetActiveRecursively(false);
                SetMarkImage(markTr, false);
            }
            else
            {
                markTr.gameObject.SetActiveRecursively(false);
                priceTr.gameObject.SetActiveRecursively(true);
                SetPriceImage(priceTr, miniprofile);
            }
        }
    }

    private void SetBoxImage(UIButton btn, bool IsUse)
    {
        BTButton box = btn.transform.FindChild("BackGround").GetComponent<BTButton>();
        if (IsUse)
        {
            box.SetControlState(UIButton.CONTROL_STATE.CLICKED);
        }
        else
        {
            box.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }

    }

    private void SetMarkImage(Transform markTr, bool IsUse)
    {
        SimpleSprite sprite = markTr.GetComponent<SimpleSprite>();
        SpriteText text = markTr.GetComponentInChildren<SpriteText>();

        if (IsUse)
        {
            sprite.SetLowerLeftPixel(87, 838);
            text.Text = Singleton<LanguageMgr>.instance.GetEtc(50121).explanation;
        }
        else
        {
            sprite.SetLowerLeftPixel(170, 838);
            text.Text = Singleton<LanguageMgr>.instance.GetEtc(50905).explanation;
        }
    }

    private void SetPriceImage(Transform priceTr, TableInfo.MiniProfileInfo miniprofile)
    {
        SpriteText text = priceTr.GetComponentInChildren<SpriteText>();
        text.Text = miniprofile.price.ToString();
        IsBuy(miniprofile, priceTr.GetComponentInChildren<SimpleSprite>());

    }

    private void IsBuy(TableInfo.MiniProfileInfo info, SimpleSprite pic)
    {
        // buyType values outside 0 to 2 match no case, so the icon keeps whatever the slot showed
        // before.
        switch ((BuyType)info.buyType)
        {
            case BuyType.gold:
                pic.SetLowerLeftPixel(568, 26);
                break;
            case BuyType.heart:
                pic.SetLowerLeftPixel(895, 26);
                break;
            case BuyType.pearl:
                pic.SetLowerLeftPixel(597, 26);
                break;
        }
    }

    private void SetItem(GameObject itemObj, TableInfo.MiniProfileInfo miniprofile)
    {
        // The position is rebuilt from mItemPos each time, so repeated refreshes don't accumulate
        // the offset.
        itemObj.transform.localPosition = mItemPos + (Vector3.right * miniprofile.positionX);
        Transform BackGround = itemObj.transform.FindChild("BackGround");
        // Name and experience texts use the profile's own font colour, while level and visit texts
        // keep their existing colour.
        Color itemTextColor = SetColor(miniprofile.fontR, miniprofile.fontG, miniprofile.fontB);
        SetTextAndColor(itemObj, "NameText", Singleton<UserInfo>.instance.account.nickname, itemTextColor);
        SetTextAndColor(itemObj, "ExpLabel", Singleton<LanguageMgr>.instance.GetEtc(50435).explanation, itemTextColor);
        SetTextAndColor(itemObj, "ExpText", string.Format(Singleton<LanguageMgr>.instance.GetEtc(50436).explanation, Singleton<UserInfo>.instance.account.exp.ToString(), Singleton<UserInfo>.instance.config.nextExp.ToString()), itemTextColor);
        this.SetText<SpriteText>(itemObj, "LevelLabel", Singleton<LanguageMgr>.instance.GetEtc(50434).explanation);
        this.SetText<SpriteText>(itemObj, "LevelText", Singleton<UserInfo>.instance.account.level.ToString());
        this.SetText<SpriteText>(itemObj, "todayText", Singleton<LanguageMgr>.instance.GetEtc(50246).explanation);
        this.SetText<SpriteText>(itemObj, "TodayCount", Singleton<GameInfo>.instance.visitToday.ToString());
        this.SetText<SpriteText>(itemObj, "accumulateText", Singleton<LanguageMgr>.instance.GetEtc(50247).explanation);
        this.SetText<SpriteText>(itemObj, "TotalCount", Singleton<GameInfo>.instance.visitTotal.ToString());
        SimpleSprite pic = itemObj.transform.FindChild("Picture").GetComponent<SimpleSprite>();

		pic.renderer.material.mainTexture = mUserPic;
        
        UIProgressBar progressbar = itemObj.transform.FindChild("Progressbar").GetComponent<UIProgressBar>();
        // The bar is drawn full on every call, whatever the experience values are.
        progressbar.Value = 1.0f;

        Singleton<GameInfo>.instance.SetMiniProfile(miniprofile.index, miniprofile.keyString, BackGround);

    }
    #endregion
    #region 칼러 설정
    /// <summary>
    /// Maps 0–255 channels to 0–1; for example, (255, 128, 0) gives (1, about 0.502, 0). Alpha
    /// stays 1 from Color.white.
    /// </summary>
    private Color SetColor(int red, int green, int blue)
    {
        Color color = Color.white;
        color.r = (float)red / 255;
        color.g = (float)green / 255;
        color.b = (float)blue / 255;
        return color;
    }

    private void SetTextAndColor(GameObject obj,string objName, string str, Color color)
    {
        SpriteText text = obj.transform.FindChild(objName).GetComponent<SpriteText>();
        SetTextAndColor(text, str, color);
    }

    private void SetTextAndColor(SpriteText text, string str,Color color)
    {
        text.Text = str;
        text.SetColor(color);
    }
    #endregion
    #region 버튼 액션
    private void PrePageClick(ref POINTER_INFO ptr)
    {
        //이전 섹션으로
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            ChangePageStae(-1, 5);
        }
    }

    private void NextPageClick(ref POINTER_INFO ptr)
    {
        //다음 섹션으로
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            ChangePageStae( 1, 1);
        }
    }
    private void PageTabClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            UIRadioBtn btn = ptr.targetObj.transform.GetComponent<UIRadioBtn>();
            // The tapped tab's label is its page number, and SetItems, reached through
            // PageBtnAction, reads mPageIndex. The section doesn't change, so the arrows are not
            // re-checked.
            mPageIndex = int.Parse(btn.Text);
        }
    }

    private void ItemBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            TableInfo.MiniProfileInfo info = (TableInfo.MiniProfileInfo)ptr.targetObj.Data;
            // For an owned profile, the server is asked to switch, and on reply the change is
            // mirrored locally, the status HUD restarts and the slots are redrawn. Otherwise the
            // buy popup opens and reports the bought index to BuyEventAction.
            if (mBuyMiniProfileList.Contains(info.index))
            {
                ProtocolMgr.instance.userProtocol.ReqChangeMiniProfile(info.index, () =>
                {
                    Singleton<UserInfo>.instance.account.miniProfilePicIndex = info.index;
                    MainHud.instance.statusInfo.Start();
                    Refresh();
                });
            }
            else
            {
                GUIPopupController.instance.CreateBuyMiniProfilePopup(info, mUserPic, BuyEventAction);
            }
        }
    }

    private void BuyEventAction(int index)
    {
        // Adds to the list passed to SetData, so its caller sees the purchase too.
        mBuyMiniProfileList.Add(index);
        Refresh();
    }

    public void Refresh()
    {
        // Redraws the current page's slots only; tabs and arrows are left untouched.
        SetItems();
    }

    private void ExitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            Destroy(gameObject);
        }
    }
    #endregion
}
