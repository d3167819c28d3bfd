/*
 * Runs the inventory screen. It lays out a grid of slot buttons in two rows, a row of numbered
 * page buttons and the category tabs. It then fills the visible page from the current category's
 * items, locked slots and empty slots. The chosen category and each category's one-based page live
 * in GameInfo, and the selected slot index lives in InventoryMgr.iCurSlotIdx, where -1 means
 * nothing is selected. Tapping a slot selects it, shows its explanation and enables Use or Sell.
 * Tapping a locked slot offers to expand the inventory. Sell and Use send protocol requests whose
 * callbacks update the inventory, the currency bar and the grid.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class InventoryPage : GUIControllerBase
{
    /// <summary>
    /// Horizontal margin taken off each side of mCenterBase before working out how many slots fit
    /// in a row.
    /// </summary>
    const int mSpaceWidth = 27;
    /// <summary>
    /// Horizontal step between slot centres, 180 units, which is also the divisor for the number of
    /// slots per row.
    /// </summary>
    const int mEquipBoxWidth = 170 + 10;
    /// <summary>
    /// Vertical offset of each slot row from the grid centre: the first row sits 87 above it and
    /// the second 87 below.
    /// </summary>
    const int mEquipBoxHeight = 67 + 20;
    /// <summary>
    /// Distance below the grid centre at which the page buttons are placed.
    /// </summary>
    const int mCountBoxHeight = 220;
    /// <summary>
    /// Horizontal step between page buttons. It is also the half-step shift used to centre an even
    /// number of slots in a row.
    /// </summary>
    const int mCountBoxWidth = 90;
    /// <summary>
    /// Slots per row, set in InventoryBoxInit; one page shows mBoxCount * 2 slots.
    /// </summary>
    int mBoxCount = 0;

    public BTButton mCenterBase;
    /// <summary>
    /// Base button of the page currently highlighted, kept so the previous one can be set back to
    /// normal.
    /// </summary>
    BTButton mPagebtn = null;
    public BTButton mExitBtn;
    public BTButton mUseBtn, mSellBtn, mPrice;
    public UIRadioBtn[] mStateBtn;
    /// <summary>
    /// Page radio buttons in page order, so entry k belongs to one-based page k + 1.
    /// </summary>
    List<UIRadioBtn> mRadioPageList = null;
    /// <summary>
    /// Slot buttons for one page, first row then second row; a slot's list index equals its
    /// GameObject name and its position on the page.
    /// </summary>
    List<UIStateToggleBtn> mStateBoxList = null;
    /// <summary>
    /// Building previews created for slots of building items; they are destroyed whenever the grid
    /// is rebuilt or the page closes.
    /// </summary>
    List<GameObject> mBuildingObjList = null;
    
    public GameObject mBoxParent, mExplain, mCoinInfoObj;
    public SpriteText mTitle;

    /// <summary>
    /// The order matters: MemBerInit creates the lists that InventoryBoxInit fills, and
    /// InitRadioBtn ends in SetBtns, which indexes both the slot list and the page list.
    /// </summary>
    void Start()
    {
        SetCoinInfo();
        MemBerInit();
        InventoryBoxInit();        
        InitRadioBtn(); 
    }
    
    /// <summary>
    /// Writes the account balances and the worker count into the currency bar; it runs again after
    /// buying, selling and using a hero coupon.
    /// </summary>
    public void SetCoinInfo()
    {
        SetText<SpriteText>(mCoinInfoObj, "moneyText", Singleton<UserInfo>.instance.account.gold.ToString());
        SetText<SpriteText>(mCoinInfoObj, "pearlText", Singleton<UserInfo>.instance.account.cash.ToString());
        SetText<SpriteText>(mCoinInfoObj, "blackPearlText", Singleton<UserInfo>.instance.account.blackcash.ToString());
        SetText<SpriteText>(mCoinInfoObj, "HeartText", Singleton<UserInfo>.instance.account.heart.ToString());
        // The localized text is a format string that receives the current worker count and the
        // total worker count.
        SetText<SpriteText>(mCoinInfoObj, "WorkText", string.Format(Singleton<LanguageMgr>.instance.GetEtc(50436).explanation, ManagerBase<LandWorkerMgr>.instance.workerCount, ManagerBase<LandWorkerMgr>.instance.totalWorkerCount));
    }

    /// <summary>
    /// Resets per-page state and wires the buttons; it must run before any list is used.
    /// </summary>
    void MemBerInit()
    {      
        mBoxCount = 0;                
        SetExplainMAXWithe();

        // Starts with no slot selected, so the checks that compare against -1 in
        // EquipBoxClickEvent skip deselecting a previous slot.
        Singleton<InventoryMgr>.instance.iCurSlotIdx = -1;

        mTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50208).explanation;

        mUseBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50215).explanation;
        mSellBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50214).explanation;

        mUseBtn.SetInputDelegate(UseButtonClick);
        mSellBtn.SetInputDelegate(SellButtonClick);

        // Use and Sell stay disabled until BtnActive runs for a filled slot.
        mUseBtn.controlIsEnabled = false;
        mSellBtn.controlIsEnabled = false;

        mRadioPageList = new List<UIRadioBtn>();
        mStateBoxList = new List<UIStateToggleBtn>();
        mBuildingObjList = new List<GameObject>();

        mExitBtn.SetInputDelegate(ExitClick);
    }

    /// <summary>
    /// Creates up to two rows of mBoxCount slots, centred on mBoxParent. For example, a base 600
    /// wide gives 600 - 54 = 546, and 546 / 180 = 3 slots per row, so 6 per page.
    /// </summary>
    void InventoryBoxInit()
    {
        int baseWidth = (int)(mCenterBase.width - mSpaceWidth*2);
        // Integer division drops any leftover width, so only whole slots are placed.
        mBoxCount = baseWidth / mEquipBoxWidth;

        for (int j = 0; j < 2; ++j)
        {
            for (int i = 0; i < mBoxCount; ++i)
            {
                // A slot whose page index would reach the maximum capacity is not created; skipped
                // indices are always at the end, so list indices still match names.
                if (i + (mBoxCount * j) >= Singleton<InventoryMgr>.instance.mMaxInven) continue;

                GameObject box = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/InventoryBox")) as GameObject;
                box.transform.parent = mBoxParent.transform;
                // The back offset places each slot one unit in front of its parent; row offsets
                // and column offsets are added to it afterwards.
                box.transform.localPosition = Vector3.back;

                /// init equip box position
                if (j % 2 == 0) box.transform.localPosition +=  Vector3.up * mEquipBoxHeight;
                else box.transform.localPosition +=  Vector3.down * mEquipBoxHeight;

                // With an even count the slots sit at odd multiples of 90 from the centre. With 4
                // slots, i=0..3 move left 270, left 90, right 90 and right 270.
                if (mBoxCount % 2 == 0)
                {
                    if ((mBoxCount / 2) > i)
                        box.transform.localPosition += Vector3.left * ((((mBoxCount / 2) - i) * mEquipBoxWidth) - mCountBoxWidth);
                    else
                        box.transform.localPosition += Vector3.right * (((i + 1 - (mBoxCount / 2)) * mEquipBoxWidth) - mCountBoxWidth);
                }
                else
                {
                    // With an odd count the middle slot stays at the centre. With 3 slots, i=0
                    // moves left 180, i=1 stays and i=2 moves right 180.
                    if ((mBoxCount / 2) > i)
                        box.transform.localPosition += Vector3.left * (((mBoxCount / 2) - i) * mEquipBoxWidth);
                    else if ((mBoxCount / 2) < i)
                        box.transform.localPosition += Vector3.right * ((i - (mBoxCount / 2)) * mEquipBoxWidth);
                }

                // The name is the slot's position on the page, and InventoryBoxClick parses it
                // back to index mStateBoxList.
                box.name = (i + (mBoxCount * j)).ToString();

                UIStateToggleBtn button = box.GetComponent<UIStateToggleBtn>();
                button.SetInputDelegate(InventoryBoxClick);

                mStateBoxList.Add(button);
            }
        }

        // Page buttons are built after the slots because their count depends on mBoxCount.
        InitPageCount(mBoxParent.transform);
    }
    
    /// <summary>
    /// Handles only TAP events on a slot; every other pointer event is ignored.
    /// </summary>
    void InventoryBoxClick(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    SoundMgr.instance.StopClip();
                    SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
                    EquipBoxClickEvent(int.Parse(ptr.targetObj.name));
                }
                break;
        }
    }

    /// <summary>
    /// Acts on the slot's current toggle state: disable means unselected, OnTap means selected, and
    /// add means locked. It then deselects any other selected slot and records num as the current
    /// slot.
    /// </summary>
    void EquipBoxClickEvent(int num)
    {
        BTButton baseSprite = mStateBoxList[num].transform.FindChild("Base").GetComponent<BTButton>();
        SpriteText nameText = mStateBoxList[num].transform.FindChild("name").GetComponent<SpriteText>();
        if (mStateBoxList[num].StateNum == (int)UIStateToggleBtn.State.disable)
        {
            // An unselected slot with no item is switched to the add state, and the method returns
            // before the current slot index is updated.
            if (mStateBoxList[num].data == null)
            {
                mStateBoxList[num].SetToggleState((int)UIStateToggleBtn.State.add);
                return;
            }

            // Highlights a filled slot and shows its item details, price and usable buttons.
            baseSprite.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
            nameText.SetColor(Singleton<UIColorMgr>.instance.mShopBlue);

            SetExplain((ItemBase)mStateBoxList[num].data);

            BtnActive((ItemBase)mStateBoxList[num].data);
        }

        else if (mStateBoxList[num].StateNum == (int)UIStateToggleBtn.State.OnTap)
        {
            // Tapping the selected slot again deselects it and clears the current index and the
            // details panel.
            mStateBoxList[num].ToggleState();
            Singleton<InventoryMgr>.instance.iCurSlotIdx = -1;

            baseSprite.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            nameText.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);

            ExplainClear();
        }

        else if (mStateBoxList[num].StateNum == (int)UIStateToggleBtn.State.add) /// Popup Visible
        {
            // A locked slot goes to OnTap and either shows the not-enough-cash popup or opens the
            // expand popup, which calls BuyClickAction on confirm.
            mStateBoxList[num].SetToggleState((int)(UIStateToggleBtn.State.OnTap));
            ExplainClear();
            if (!Singleton<UserInfo>.instance.canBuyItemByCash((int)CashType.rubby)) GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
            else GUIPopupController.instance.CreateInvenExpand(BuyClickAction);
        }

        // When a different slot was selected and is still OnTap, it is put back to disable with
        // normal colours, so at most one slot stays highlighted.
        if (num != Singleton<InventoryMgr>.instance.iCurSlotIdx && Singleton<InventoryMgr>.instance.iCurSlotIdx > -1 && mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].StateNum == (int)UIStateToggleBtn.State.OnTap)
        {
            mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].SetToggleState((int)UIStateToggleBtn.State.disable);

            baseSprite = mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].transform.FindChild("Base").GetComponent<BTButton>();
            nameText = mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].transform.FindChild("name").GetComponent<SpriteText>();

            baseSprite.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            nameText.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);
        }

        // Reached on every path except the early return for an empty unselected slot.
        Singleton<InventoryMgr>.instance.iCurSlotIdx = num;
    }

    /// <summary>
    /// Enables the action buttons for the tapped item.
    /// </summary>
    void BtnActive(ItemBase data)
    {
        mSellBtn.controlIsEnabled = (data.price > 0) ? true : false;

        // Whether Sell is enabled is decided by isSell alone.
        if (data.isSell == true) mSellBtn.controlIsEnabled = true;
        else mSellBtn.controlIsEnabled = false;

        // Use is enabled only for the five use types that UseButtonClick has a case for.
        if (data.useType == (int)UseType.Soul || data.useType == (int)UseType.HeroCharge || data.useType == (int)UseType.Banis || data.useType == (int)UseType.HeroCoupon || data.useType == (int)UseType.BoxOpen) mUseBtn.controlIsEnabled = true;
        else mUseBtn.controlIsEnabled = false;
    }

    /// <summary>
    /// Shows the busy indicator and asks the server to add a slot, passing the current category
    /// index plus one; BuyCompleteAction hides the indicator again.
    /// </summary>
    void BuyClickAction()
    {
        EZGUIController.instance.IsIndiCator(true);

        ProtocolMgr.instance.userProtocol.ReqAddInven(Singleton<GameInfo>.instance.mCategoryState + 1, BuyCompleteAction);
    }

    /// <summary>
    /// Applies a successful slot purchase locally: it adds one unlocked slot to the current
    /// category and passes -2 for the cash type chosen for inventory use.
    /// </summary>
    void BuyCompleteAction()
    {
        Singleton<InventoryMgr>.instance.inventoryCount[Singleton<GameInfo>.instance.mCategoryState]++;
        int boxCount = Singleton<InventoryMgr>.instance.inventoryCount[Singleton<GameInfo>.instance.mCategoryState];

        Singleton<UserInfo>.instance.setCashMoneyByType(Singleton<UserInfo>.instance.selectCashType((int)UseCashType.INVEN), -2);        

        // Unlocks the new slot on screen only when it falls on the page being shown. With 6 slots
        // per page and a new count of 7, the page is ceil(7 / 6) = 2, and if page 2 is shown, slot
        // (7 - 1) % 6 = 0 becomes an empty active slot.
        if (Singleton<GameInfo>.instance.mCategoryPage[Singleton<GameInfo>.instance.mCategoryState] == Mathf.Ceil(boxCount / (float)(mBoxCount * 2)))
        {
            boxCount = (boxCount - 1) % (mBoxCount * 2);

            SlotActive(mStateBoxList[boxCount]);
        }
        
        SetCoinInfo();

        EZGUIController.instance.IsIndiCator(false);
    }   

    /// <summary>
    /// Widens the explanation text by differWidth; it is called once from MemBerInit, and each
    /// further call would add the width again.
    /// </summary>
    void SetExplainMAXWithe()
    {
        SpriteText explainText = mExplain.transform.FindChild("Explain").GetComponent<SpriteText>();
        explainText.maxWidth += GUIControlMgr.instance.differWidth;        
    }

    /// <summary>
    /// Fills the details panel: the price appears only for sellable items, the explanation comes
    /// from the language table, and the currency icon follows sellType.
    /// </summary>
    void SetExplain(ItemBase data)
    {
        SpriteText explain = mExplain.transform.FindChild("Explain").GetComponent<SpriteText>();

        if (data.isSell == true)
        {
            mPrice.Text = data.price.ToString();
        }
        else mPrice.Text = string.Empty;

        explain.Text = Singleton<LanguageMgr>.instance.GetItem(data.keyString).explanatoin;

        SellTypeIconChange(mPrice.transform.FindChild("Pic").GetComponent<SimpleSprite>(), data.sellType);
    }

    /// <summary>
    /// Points the price icon at one of two atlas positions: one for RUBY and one for any other sell
    /// type.
    /// </summary>
    void SellTypeIconChange(SimpleSprite pic, int type)
    {
        if (type == (int)Define.SellType.RUBY)
        {
            pic.SetLowerLeftPixel(570, 25);
        }
        else
        {
            pic.SetLowerLeftPixel(895, 26);
        }
    }

    /// <summary>
    /// Empties the details panel and disables both action buttons; called on deselect, on a
    /// locked-slot tap and whenever the grid is rebuilt.
    /// </summary>
    void ExplainClear()
    {
        SpriteText explain = mExplain.transform.FindChild("Explain").GetComponent<SpriteText>();
        mPrice.Text = string.Empty;        
        explain.Text = string.Empty;

        mUseBtn.controlIsEnabled = false;
        mSellBtn.controlIsEnabled = false;
    }

    /// <summary>
    /// Creates one button per page, where the page count is ceil(mMaxInven / (2 * mBoxCount)). With
    /// a capacity of 40 and 3 slots per row, 40 / 6 = 6.67 gives 7 pages.
    /// </summary>
    void InitPageCount(Transform parent)
    {
        int maxPageCount = Mathf.CeilToInt(Singleton<InventoryMgr>.instance.mMaxInven / (float)(mBoxCount * 2));

        for (int i = 0; i < maxPageCount; ++i)
        {
            GameObject pageCount = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/TemplePageBox")) as GameObject;
            pageCount.transform.parent = parent;
            pageCount.transform.localPosition = Vector3.down * mCountBoxHeight + Vector3.back;

            // Centres the row as the slots do, but with a 45 half-step. With 4 pages, i=0..3 move
            // left 135, left 45, right 45 and right 135.
            if (maxPageCount % 2 == 0)
            {
                if ((maxPageCount / 2) > i)
                    pageCount.transform.localPosition += Vector3.left * (((maxPageCount / 2) - i) * mCountBoxWidth - 45);
                else
                    pageCount.transform.localPosition += Vector3.right * (((i + 1 - (maxPageCount / 2)) * mCountBoxWidth) - 45);
            }
            else
            {
                if ((maxPageCount / 2) > i)
                    pageCount.transform.localPosition += Vector3.left * (((maxPageCount / 2) - i) * mCountBoxWidth);
                else if ((maxPageCount / 2) < i)
                    pageCount.transform.localPosition += Vector3.right * ((i - (maxPageCount / 2)) * mCountBoxWidth);
            }

            // The name and label are the one-based page number, which PageClick parses and stores
            // in mCategoryPage.
            pageCount.name = (i + 1).ToString();
            pageCount.transform.FindChild("Base").GetComponent<BTButton>().Text = (i + 1).ToString();

            UIRadioBtn radioBtn = pageCount.GetComponent<UIRadioBtn>();
            radioBtn.SetInputDelegate(PageClick);

            mRadioPageList.Add(radioBtn);
        }
    }

    /// <summary>
    /// On a tap on a page other than the current one, it stores that page for the current category,
    /// highlights its button and rebuilds the grid.
    /// </summary>
    void PageClick(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    if (Singleton<GameInfo>.instance.mCategoryPage[Singleton<GameInfo>.instance.mCategoryState] == int.Parse(ptr.targetObj.name)) return;

                    SoundMgr.instance.StopClip();
                    SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
                    ExplainClear();

                    Singleton<GameInfo>.instance.mCategoryPage[Singleton<GameInfo>.instance.mCategoryState] = int.Parse(ptr.targetObj.name);
                    PageBtnActive(ptr.targetObj.transform.FindChild("Base").GetComponent<BTButton>());
                    PageBtnClickEvent();
                }
                break;
        }
    }

    /// <summary>
    /// Highlights btn and returns the previously highlighted page button to normal, so exactly one
    /// page looks active.
    /// </summary>
    void PageBtnActive(BTButton btn)
    {
        btn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);

        if (mPagebtn != null && mPagebtn != btn)
        {
            mPagebtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }

        mPagebtn = btn;
    }

    /// <summary>
    /// Rebuilds the grid for the newly chosen page.
    /// </summary>
    void PageBtnClickEvent()
    {
        if (Singleton<GameInfo>.instance.mCategoryState == (int)InventoryMgr.ItemGroup.Deco)
        {
            AllBuildingHide();
        }
        
        RefreshItem();
    }

    /// <summary>
    /// Each tab's name is a category index. The tab matching the category stored in GameInfo is
    /// switched on and shown, so the screen reopens on the last category and its stored page.
    /// </summary>
    void InitRadioBtn()
    {
        foreach (UIRadioBtn tab in mStateBtn)
        {
            tab.SetInputDelegate(CategoryClick);
            if (int.Parse(tab.name) == Singleton<GameInfo>.instance.mCategoryState)
            {
                tab.Value = true;
                SetBtns();
            }
        }
    }

    /// <summary>
    /// On a tap on a different tab, it removes building previews when leaving Deco, stores the new
    /// category and redraws with that category's stored page.
    /// </summary>
    void CategoryClick(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    if (Singleton<GameInfo>.instance.mCategoryState == int.Parse(ptr.targetObj.name)) return;

                    SoundMgr.instance.StopClip();
                    SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

                    if (Singleton<GameInfo>.instance.mCategoryState == (int)InventoryMgr.ItemGroup.Deco)
                    {
                        AllBuildingHide();
                    }
            
                    Singleton<GameInfo>.instance.mCategoryState = int.Parse(ptr.targetObj.name);
                    SetBtns();
                }
                break;
        }        
    }

    /// <summary>
    /// Clears the details panel, rebuilds the grid and highlights the page button for the current
    /// category.
    /// </summary>
    void SetBtns()
    {
        ExplainClear();
        RefreshItem();

        // mCategoryPage is one-based, so it is lowered by one to index mRadioPageList; it must be
        // between 1 and the number of pages.
        int page = Singleton<GameInfo>.instance.mCategoryPage[Singleton<GameInfo>.instance.mCategoryState] - 1;        
        PageBtnActive((mRadioPageList[page].transform.FindChild("Base").GetComponent<BTButton>()));
    }
    
    /// <summary>
    /// Rebuilds every slot on the current page of the given category. Each slot's overall index is
    /// i + page * 2 * mBoxCount; with 3 slots per row on page index 1, slot 0 has index 6.
    /// </summary>
    void SetInvenDate(int category)
    {
        int currentSlotCount = Singleton<InventoryMgr>.instance.inventoryCount[category];
        int page = Singleton<GameInfo>.instance.mCategoryPage[Singleton<GameInfo>.instance.mCategoryState] - 1;
        List<ItemBase> items = GetItemList(category, currentSlotCount);

        // Previews from the last rebuild are destroyed first, because SetSlot creates new ones for
        // building items.
        AllBuildingHide();

        for (int i = 0; i < mBoxCount * 2; ++i)
        {
            int index = i + (mBoxCount * page * 2);

            // Each slot is re-shown before its case is chosen, since a previous page may have
            // hidden it.
            mStateBoxList[i].gameObject.SetActiveRecursively(true);

            // The cases are checked in order: past the maximum capacity the slot is hidden, past
            // the unlocked count it is locked, inside the packed item list it is filled, and
            // otherwise it is an empty unlocked slot.
            if (index >= Singleton<InventoryMgr>.instance.mMaxInven) mStateBoxList[i].gameObject.SetActiveRecursively(false);
            else if (currentSlotCount <= index)
            {
                SetLockSlot(mStateBoxList[i]);
            }
            else if (items.Count > index)
            {
                SetSlot(mStateBoxList[i], items[index], category);
            }
            else
            {
                SlotActive(mStateBoxList[i]);
            }
        }
    }

    /// <summary>
    /// Reads slots 0 to currentSlotCount - 1 and drops empty ones. The list is packed, so display
    /// index n shows the nth stored item rather than the item in slot n.
    /// </summary>
    List<ItemBase> GetItemList(int category, int currentSlotCount)
    {
        List<ItemBase> items = new List<ItemBase>();
        for (int i = 0; i < currentSlotCount; ++i)
        {
            ItemBase item = Singleton<InventoryMgr>.instance.GetSlotItem(category, i);
            if (item != null) items.Add(item);
        }

        return items;
    }
    
    /// <summary>
    /// Shows a slot as locked: add state, so a tap opens the expand flow; base disabled; lock image
    /// shown; no name, count, picture or data.
    /// </summary>
    void SetLockSlot(UIStateToggleBtn btn)
    {
        btn.SetToggleState((int)UIStateToggleBtn.State.add);
        btn.Text = string.Empty;
        btn.transform.FindChild("Base").GetComponent<BTButton>().controlIsEnabled = false;        
        btn.transform.FindChild("CountPic").GetComponent<SimpleSprite>().Hide(true);
        btn.transform.FindChild("LockImage").GetComponent<SimpleSprite>().Hide(false);
        btn.transform.FindChild("count").GetComponent<SpriteText>().Text = string.Empty;

        SimpleSprite pic = btn.transform.FindChild("Image").GetComponent<SimpleSprite>();        
        SpriteText spriteText = pic.GetComponentInChildren<SpriteText>();

        pic.Hide(true);
        spriteText.Text = string.Empty;

        btn.data = null;
    }

    /// <summary>
    /// Shows an item in a slot: it resets any selection, sets the localized name and count, and
    /// shows the picture. It stores data on the button for the click, Use and Sell handlers.
    /// </summary>
    void SetSlot(UIStateToggleBtn btn, ItemBase data, int state)
    {
        // Clears any selected look left on this button from the previous page or category.
        ResetBtn(btn);

        Debug.Log(data.keyString);
        Debug.Log(Singleton<LanguageMgr>.instance.GetItem(data.keyString).name);
        btn.Text = Singleton<LanguageMgr>.instance.GetItem(data.keyString).name;
        btn.transform.FindChild("Base").GetComponent<BTButton>().controlIsEnabled = true;
        btn.transform.FindChild("CountPic").GetComponent<SimpleSprite>().Hide(false);
        btn.transform.FindChild("LockImage").GetComponent<SimpleSprite>().Hide(true);

        btn.transform.FindChild("count").GetComponent<SpriteText>().Text = data.count.ToString();

        SimpleSprite pic = btn.transform.FindChild("Image").GetComponent<SimpleSprite>();
        SpriteText spriteText = pic.GetComponentInChildren<SpriteText>();
        spriteText.Text = string.Empty;
        pic.Hide(false);

        // The Equip category uses the equipment image lookup. Other categories show building items
        // as a created preview and all other items as an item sprite.
        if (state == (int)InventoryMgr.ItemGroup.Equip)
        {
            SetImage(pic, data, false);
        }
        else
        {
            
            if (data.page == (int)Define.LandItemSortType.Building)
            {
                SetBuildData(data, pic);
            }
            else
            {
                SetImage(pic, data, true);
            }
        }

        btn.data = data;
    }
	
    /// <summary>
    /// Hides the slot's sprite and creates the building under the image's transform, passing 0.8f,
    /// keeping the result so it can be destroyed later.
    /// </summary>
    void SetBuildData(ItemBase data, SimpleSprite image)
    {
        image.Hide(true);
		mBuildingObjList.Add(Singleton<GameInfo>.instance.CreateBuild(image.transform, data.keyString, 0.8f));
    }

    /// <summary>
    /// Destroys every tracked preview and empties the list, ready for the next rebuild.
    /// </summary>
    void AllBuildingHide()
    {
        foreach(GameObject building in mBuildingObjList)
        {
            Destroy(building);
        }

        mBuildingObjList.Clear();
    }

    /// <summary>
    /// Shows an unlocked empty slot: it resets any selection, enables the base, hides the lock,
    /// blanks name, count and picture, and clears data, so a tap takes the empty-slot branch of
    /// EquipBoxClickEvent.
    /// </summary>
    void SlotActive(UIStateToggleBtn btn)
    {
        ResetBtn(btn);
        btn.Text = string.Empty;
        btn.transform.FindChild("Base").GetComponent<BTButton>().controlIsEnabled = true;
        btn.transform.FindChild("LockImage").GetComponent<SimpleSprite>().Hide(true);

        SimpleSprite pic = btn.transform.FindChild("Image").GetComponent<SimpleSprite>();
        SpriteText spriteText = pic.GetComponentInChildren<SpriteText>();

        btn.transform.FindChild("CountPic").GetComponent<SimpleSprite>().Hide(false);
        btn.transform.FindChild("count").GetComponent<SpriteText>().Text = string.Empty;
        btn.data = null;

        pic.Hide(true);
        spriteText.Text = string.Empty;
    }

    /// <summary>
    /// Returns a slot to the disable state with a normal base and the orange name colour; a slot
    /// already in disable is left as it is.
    /// </summary>
    void ResetBtn(UIStateToggleBtn btn)
    {
        if (btn.StateNum != (int)UIStateToggleBtn.State.disable)
        {
            btn.SetToggleState((int)UIStateToggleBtn.State.disable);

            BTButton baseSprite = btn.transform.FindChild("Base").GetComponent<BTButton>();
            SpriteText nameText = btn.transform.FindChild("name").GetComponent<SpriteText>();

            baseSprite.SetControlState(UIButton.CONTROL_STATE.NORMAL);

            nameText.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);
        }
    }
    
    /// <summary>
    /// Sets the slot picture from the tables by item type. Items may also get alternate UVs and a
    /// count label; equipment gets only its image position.
    /// </summary>
    void SetImage(SimpleSprite pic, ItemBase data, bool IsItem)
    {
        if (IsItem)
        {
            TableInfo.ItemInfo equipment = Singleton<TableInfo>.instance.GetItemInfo(data.type);
            pic.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(pic.transform, data.type));
            // Image indices above the ITEM tile position use the UV rect from GUIControlMgr.
            if(equipment.imageIndex > (int)TilePixelPosType.ITEM)
            {
                pic.SetUVs(GUIControlMgr.instance.mUVRect);
            }

            SpriteText spriteText = pic.GetComponentInChildren<SpriteText>();

            // The string NULL in InvenText means the item has no count label.
            if(equipment.InvenText != "NULL")
            {
                Singleton<GameInfo>.instance.SetItemCount(spriteText, equipment, 1);
            }
        }
        else
        {
            pic.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetEquipmentImageSize(pic.transform, data.type));
        }
    }

    /// <summary>
    /// Sells the selected item; it relies on iCurSlotIdx pointing to a filled slot, which holds
    /// because Sell is enabled only by BtnActive.
    /// </summary>
    void SellButtonClick(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    SoundMgr.instance.StopClip();
                    SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
                    
                    ItemBase item = (ItemBase)mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].data;

                        EventSystem.instance.Notify(GameEventID.UI_Clk_Inventory_Sell, item.type, 0, 0);

                        SimpleSprite pic = mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].transform.FindChild("Image").GetComponent<SimpleSprite>();

                        // Opens the sell slider with true only for the Deco category; the popup
                        // returns the item and the chosen count to SellItem.
                        if (Singleton<GameInfo>.instance.mCategoryState != (int)InventoryMgr.ItemGroup.Deco)
                            GUIPopupController.instance.CreateSellSliderPopup(item, false, (i, j) => { SellItem(i, j); });
                        else GUIPopupController.instance.CreateSellSliderPopup(item, true, (i, j) => { SellItem(i, j); });
                }
                break;
        }
    }

    /// <summary>
    /// Sells count of item. It shows the indicator and registers a StandByBase that calls SellFail
    /// on failure. It sends the sale request only if StandByMgr accepts the registration.
    /// </summary>
    void SellItem(ItemBase item, int count)
    {
        EZGUIController.instance.IsIndiCator(true);

        StandByBase standby = new StandByBase(StandByType.None, 5003, item.type, (i => { }), SellFail, 1.5f);

        // On success it removes count from the inventory and drops coins (RUBY) or hearts worth
        // count * price from the slot position; 3 items at 50 drop 150. It then rebuilds, removes
        // the standby, refreshes the balances and hides the indicator.
        System.Action SellSuccess = () =>
        {
            Singleton<InventoryMgr>.instance.AddItem(item.type, -count);
            Vector3 position = mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].transform.position;
            if (item.sellType == (int)Define.SellType.RUBY) DropItemControllPage.DropCoin(position, count * item.price, 0);
            else DropItemControllPage.DropHeart(position, count * item.price, 0);            
            SetBtns();
            standby.DestroyMe();
            SetCoinInfo();
            EZGUIController.instance.IsIndiCator(false);
        };


        if (ManagerBase<StandByMgr>.instance.Add(standby))
        {
            ProtocolMgr.instance.itemProtocol.ReqSaleItem((int)item.type, count, SellSuccess);
            // The AddItem event with a negative count is sent as soon as the request goes out,
            // before the server replies.
            EventSystem.instance.Notify(GameEventID.AddItem, item.type, -(count), 0);
        }
    }

    /// <summary>
    /// After a failed sale it asks the server for the inventory again and hides the indicator.
    /// </summary>
    void SellFail()
    {
        ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Inventory);
        EZGUIController.instance.IsIndiCator(false);
    }

    /// <summary>
    /// Rebuilds the grid for the current category and its stored page.
    /// </summary>
    public void RefreshItem()
    {
        SetInvenDate(Singleton<GameInfo>.instance.mCategoryState);
    }

    /// <summary>
    /// Uses the selected item according to its use type; the item is read from the selected slot's
    /// data, so a filled slot must be selected.
    /// </summary>
    public void UseButtonClick(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    Vector3 tempPos;

                    SoundMgr.instance.StopClip();
                    SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

                    ItemBase item = (ItemBase)mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].data;

                    // The page is closed first for every use type except BoxOpen and HeroCoupon,
                    // whose callbacks still read or update this page.
                    if (item.useType != (int)UseType.BoxOpen && item.useType != (int)UseType.HeroCoupon) Exit();

                    switch (item.useType)
                    {
                        // After the gacha status reply it backs up the inventory and records a
                        // position 4 back and 30 up from the slot. It then sends the use request
                        // with SetCoinInfo as the completion callback.
                        case (int)UseType.HeroCoupon: /// Gacha
                            {
                                ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.GachaStatus,
                                    () =>
                                    {
                                        Singleton<InventoryMgr>.instance.Backup();

                                        tempPos = mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].transform.position;
                                        Singleton<GameInfo>.instance.boxItemPos = tempPos + Vector3.back * 4f + Vector3.up * 30f;

                                        ManagerBase<LandMgr>.instance.SendUseLandItem(item, tempPos, SetCoinInfo);
                                    });
                            }
                            break;

                        // A structure whose required level is above the account level shows a
                        // warning and stops; otherwise building starts, flagged as deco when the
                        // item's group is Deco.
                        case (int)UseType.Soul: /// Use Building
                            {
                                if (Singleton<TableInfo>.instance.GetStructureInfo(item.keyString).level > Singleton<UserInfo>.instance.account.level)
                                {
                                    PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50051).explanation);
                                    popup.SetButtonType(new ButtonType[] { ButtonType.okay });
                                    return;
                                }

                                ManagerBase<LandMgr>.instance.StartBuild(item.keyString, item.useType, item.itemGroup == InventoryMgr.ItemGroup.Deco);
                            }
                            break;

                        // With no heroes a plain hero popup is shown; otherwise the Fire popup's
                        // first button runs FireHeroAction.
                        case (int)UseType.HeroCharge: /// Use Hero
                            {
                                if (Singleton<UserInfo>.instance.heros.Count == 0) GUIPopupController.instance.CreateHeroPopup(PopupTypeHero.PopupHeroState.None);
                                else
                                {
                                    PopupTypeHero popup = GUIPopupController.instance.CreateHeroPopup(PopupTypeHero.PopupHeroState.Fire);
                                    popup.button1Click = FireHeroAction;
                                }
                            }
                            break;

                        case (int)UseType.Banis: /// Use Banis
                            {
                                // Item types 403 and 404 are refused while coinMultiple is above
                                // 1, and 401 and 402 while expMultiple is above 1.
                                if(item.type == 403 || item.type == 404)
                                {                                    
                                    if (Singleton<UserInfo>.instance.account.coinMultiple > 1)
                                    {
                                        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetItem(Singleton<TableInfo>.instance.GetItemInfo(item.type).keyString).name, Singleton<LanguageMgr>.instance.GetEtc((int)EtcKey.Item_Duplicate_Fail).explanation);
                                        popup.SetButtonType(new ButtonType[] { ButtonType.okay });
                                        return;
                                    }
                                }
                                else if(item.type == 401 || item.type == 402)
                                {
                                    if (Singleton<UserInfo>.instance.account.expMultiple > 1)
                                    {
                                        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetItem(Singleton<TableInfo>.instance.GetItemInfo(item.type).keyString).name, Singleton<LanguageMgr>.instance.GetEtc((int)EtcKey.Item_Duplicate_Fail).explanation);
                                        popup.SetButtonType(new ButtonType[] { ButtonType.okay });
                                        return;
                                    }
                                }
                                
                                // Runs after the server accepts the use: it picks a message by
                                // item type, shows it, and calls RemoveItem with -1 when OK is
                                // pressed.
                                System.Action useFunc =
                                () =>
                                {
                                    string message;

                                    switch (item.type)
                                    {
                                        case 170:
                                            {
                                                message = Singleton<LanguageMgr>.instance.GetEtc((int)EtcKey.Item_Coin_Duplicate).explanation;
                                            }
                                            break;

                                        case 401:
                                        case 402:
                                            {
                                                message = Singleton<LanguageMgr>.instance.GetEtc(50764).explanation;
                                            }
                                            break;

                                        case 403:
                                        case 404:
                                            {
                                                message = Singleton<LanguageMgr>.instance.GetEtc(50765).explanation;
                                            }
                                            break;

                                        default:
                                            {
                                                message = Singleton<LanguageMgr>.instance.GetEtc((int)EtcKey.Item_Coin_Duplicate).explanation;
                                            }
                                            break;                                        
                                    }

                                    PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetItem(Singleton<TableInfo>.instance.GetItemInfo(item.type).keyString).name, message);
                                    popup.SetButtonType(new ButtonType[] { ButtonType.okay });
                                    popup.button1Click = 
                                    () =>
                                    {
                                        SoundMgr.instance.StopClip();
                                        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
                                        Singleton<InventoryMgr>.instance.RemoveItem((int)item.type, -1);
                                    };
                                };

                                ProtocolMgr.instance.itemProtocol.ReqUseLandItem(item.type, useFunc);
                            }
                            break;
                        // Opens a box: the reply gives the index of the item obtained; one of it
                        // is added, the box is removed and the indicator is hidden.
                        case (int)UseType.BoxOpen:
                            {
                                EZGUIController.instance.IsIndiCator(true);

                                ProtocolMgr.instance.itemProtocol.ReqItemOpentBox(item.type, (index, count) =>
                                {
                                    Singleton<InventoryMgr>.instance.AddItem(index, 1);
                                    Singleton<InventoryMgr>.instance.RemoveItem(item.type, -1);
                                    EZGUIController.instance.IsIndiCator(false);
                                });
                            }
                            break;
                        default:
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Runs from the hero Fire popup: it plays the delete sound, calls BanisHero, sends the use
    /// request for the selected item and calls RemoveItem with 1.
    /// </summary>
    void FireHeroAction()
    {
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip("Sound/Main/se_hero_delete_001");

        ItemBase item = (ItemBase)mStateBoxList[Singleton<InventoryMgr>.instance.iCurSlotIdx].data;

        ManagerBase<LandMgr>.instance.BanisHero();

        ProtocolMgr.instance.itemProtocol.ReqUseLandItem(item.type);
        Singleton<InventoryMgr>.instance.RemoveItem(item.type, 1);
    }

    /// <summary>
    /// Closes through the Exit button: it destroys building previews, then calls UnloadUnusedAssets
    /// with this page's object.
    /// </summary>
    void ExitClick(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    SoundMgr.instance.StopClip();
                    SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

                    AllDestoryObj();
                    ClosePage();
                }
                break;
        }
    }

    /// <summary>
    /// Closes from a use action: it turns the main camera back on, destroys previews and then the
    /// page object.
    /// </summary>
    void Exit()
    {
        CamerOn();

        AllDestoryObj();
        Destroy(gameObject);
    }

    /// <summary>
    /// Does nothing when EZGUIController has no main camera assigned.
    /// </summary>
    void CamerOn()
    {
        if (EZGUIController.instance.mainCam != null)
        {
            EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = true;
        }
    }

    /// <summary>
    /// Destroys every tracked building preview when the page closes; the list itself is left as it
    /// is.
    /// </summary>
    void AllDestoryObj()
    {        
        foreach (GameObject buildObj in mBuildingObjList)
        {
            Destroy(buildObj);
        }
    }

    /// <summary>
    /// Hands this page's object to ResourceMgr.UnloadUnusedAssets.
    /// </summary>
    void ClosePage()
    {
        Singleton<ResourceMgr>.instance.UnloadUnusedAssets(gameObject);
    }
}
