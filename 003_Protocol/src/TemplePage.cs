/*
 * Runs a temple screen for the first hero in UserInfo.instance.heros. The screen has two tabs,
 * chosen by radio buttons named 1000 (hero upgrades) and 1001 (equipment). Start builds two rows
 * of equipment boxes sized to mCenterBase, plus numbered page buttons that together cover up to 30
 * inventory slots, and then opens the hero tab. In the hero tab, picking the attack or defence
 * entry shows the next level's price, and a popup confirms the upgrade through LandMgr. In the
 * equipment tab, picking a filled box previews its stat change, and the equip button sends a
 * request whose completion swaps parts, inventory and the stored hero record. Tab, page and box
 * selection live in integer fields that the handlers read and update, and the hero camera is
 * hidden while popups, the shop or closing take over.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TemplePage : GUIControllerBase
{
    /// <summary>
    /// Vertical offset of the box rows' centre line below the parent origin. The rows sit 77 above
    /// and 77 below it.
    /// </summary>
    private const int mSpaceHeight = 20;
    private const int mSpaceWidth = 27;

    /// <summary>
    /// Horizontal step between equipment boxes. Also the divisor that turns the usable table width
    /// into boxes per row.
    /// </summary>
    private const int mEquipBoxWidth = 144;
    private const int mEquipBoxHeight = 77;
    /// <summary>
    /// Cap on inventory slots reachable across all pages. Boxes whose slot index reaches 30 are
    /// hidden.
    /// </summary>
    private const int mItemTotalCount = 30;

    /// <summary>
    /// Page buttons are placed 230 units below the parent origin and stepped 90 units apart.
    /// </summary>
    private const int mCountBoxHeight = 230;
    private const int mCountBoxWidth = 90;

    /// <summary>
    /// Holds the BtnState value (1000 or 1001) of the open tab. SetExplain switches on it, and
    /// StateBtnClick compares it with a tapped tab's name.
    /// </summary>
    private int mState;
    private int mUpgrade;
    /// <summary>
    /// Equipment boxes per row, so one page shows mBoxCount * 2 inventory slots.
    /// </summary>
    private int mBoxCount;
    /// <summary>
    /// One-based page number. It matches the page buttons' names.
    /// </summary>
    private int mEquipPageState;
    /// <summary>
    /// Index into mStateBtnList of the selected equipment box, or -1 when none is selected. It is
    /// not offset by page; the inventory index is formed by adding (page - 1) * mBoxCount * 2.
    /// </summary>
    private int mEquipBoxState;

    /// <summary>
    /// Tab button last handled by BtnClickEvent.
    /// </summary>
    private IUIObject mStateBtnObj;
    /// <summary>
    /// Attack or defence entry last picked in the hero tab. UpgradeClick does nothing while it is
    /// null.
    /// </summary>
    private IUIObject mUpgradeBtnObj;
    private UserInfo.HeroInfo mHeroInfo;

    private List<UIRadioBtn> mRadioBtnList;
    private List<UIStateToggleBtn> mStateBtnList;
    /// <summary>
    /// Equipment of the hero's type, as returned by InventoryMgr. A slot index into this list
    /// selects the item shown in a box.
    /// </summary>
    private List<KeyValuePair<int, EquipItemBase>> equipList;
    /// <summary>
    /// Page button currently drawn as ACTIVE. PageBtnActive resets it to NORMAL before another page
    /// takes its place.
    /// </summary>
    private BTButton mPagebtn;

    /// <summary>
    /// Result of the last price check in ExplainUpgradeBtn. UpgradeBtnClick reads it to decide
    /// whether tapping an entry re-enables the upgrade button.
    /// </summary>
    private bool isUpgradable;

    /// <summary>
    /// Hero and Equip equal 1000 and 1001, which are the names given to the tab radio buttons, so
    /// int.Parse(name) casts straight to a state.
    /// </summary>
    private enum BtnState { Hero = 1000, Equip, None }
    public enum UpgradeType { HP, ATK, DEF }

    public UIButton mStoreBtn;
    public BTButton mExitBtn, mCenterBase;

    public GameObject mCoinInfoObj, mHeroExplainObj, mAttackObj, mDefandObj, mEquipBtn,
    mUpgradeBtn, mExplain, mUpgradeObj, mEquipObj;

    public SpriteText mHPRecisionText, mATKRecisionText, mDEFRecisionText, mTitle;
    public SimpleSprite mHelmetImg, mArmorImg, mWeaponImg;

    public UIRadioBtn[] mStateBtns;
    public UIRadioBtn[] mUpgradeBtns;

    /// <summary>
    /// The order matters. MemberInit creates the lists that EquipInit fills. StateNumInit sets
    /// mState before the tabs are wired. EquipInit must run before SetStateRadioBtn, because
    /// opening the hero tab deactivates mEquipObj together with the boxes already parented to it.
    /// </summary>
    void Start()
    {
        SetExplainBtn();
        ShowHero();
        MemberInit();
        StateNumInit();
        EquipInit();
        SetStateRadioBtn();
        SetCoinInfo();
        SetHeroInfo();
        mExitBtn.SetInputDelegate(ExitClick);
        mStoreBtn.SetInputDelegate(StoreClick);
        isUpgradable = true;
        // The shared upgrade button starts disabled; it is enabled only after an upgrade entry is
        // picked and its price checks out.
        mUpgradeBtn.transform.FindChild("Btn").GetComponent<BTButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
    }

    #region Hero Camera

    /// <summary>
    /// Shows or hides the land's first render camera, if one exists. ShowHero turns it on and
    /// DestoryAction turns it off.
    /// </summary>
    private void SetHeroCamer(bool IsShow)
    {
        if (LandMgr.instance.firstRenderCamera != null)
            LandMgr.instance.firstRenderCamera.gameObject.SetActiveRecursively(IsShow);
    }

    #endregion

    #region State Btn Event

    /// <summary>
    /// Every tab button gets the same delegate. The one named 1000 is marked selected and handled
    /// directly, so the hero tab opens without a tap.
    /// </summary>
    private void SetStateRadioBtn()
    {
        foreach (UIRadioBtn button in mStateBtns)
        {
            button.SetInputDelegate(StateBtnClick);
            if (int.Parse(button.name) == (int)BtnState.Hero)
            {
                button.Value = true;
                BtnClickEvent(button);
            }
        }
    }

    /// <summary>
    /// Taps on the tab that is already open are ignored, because its name equals mState.
    /// </summary>
    private void StateBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && mState != int.Parse(ptr.targetObj.name))
        {
            BtnClickEvent(ptr.targetObj);
        }
    }

    #endregion

    #region Upgrade Btn Event

    /// <summary>
    /// Runs each time the hero tab opens. It wires both entries and refreshes their next-level
    /// data, which also sets the Data that prices are later read from.
    /// </summary>
    private void UpgradeDataIn()
    {
        foreach (UIRadioBtn button in mUpgradeBtns)
        {
            button.SetInputDelegate(UpgradeBtnClick);
        }
        SetAttackUpgrageDataIn();
        SetDefandUpgrageDataIn();
    }

    /// <summary>
    /// A repeated tap on the entry already picked skips the sound and the re-selection. Even so,
    /// the upgrade button is re-enabled whenever the last price check passed.
    /// </summary>
    private void UpgradeBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if(mUpgradeBtnObj != ptr.targetObj)
            {
                SoundMgr.instance.StopClip();
                SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
                BtnUpgradeClickEvent(ptr.targetObj);
            }
            if(isUpgradable)
                mUpgradeBtn.transform.FindChild("Btn").GetComponent<BTButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
    }

    #endregion

    #region Box And Equip Init

    /// <summary>
    /// Lays out mBoxCount boxes per row in two rows, centred on the parent. Example: a width of 630
    /// gives (630 - 54) / 144 = 4 boxes per row and 8 per page. The layout needs a width of at
    /// least 198 for one box per row.
    /// </summary>
    private void EquipInit()
    {
        int eqipTableWidth = (int)mCenterBase.width - 54;
        mBoxCount = eqipTableWidth / mEquipBoxWidth;

        // Row j = 0 sits 77 above the centre line and row j = 1 sits 77 below it. Both rows are
        // pushed one unit back on z.
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < mBoxCount; i++)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(ResourceMgr.instance.Load("UI_Prefab/TemplePageEquipBox"));
                obj.transform.parent = mEquipObj.transform;
                obj.transform.localPosition = Vector3.down * mSpaceHeight + Vector3.back;

                if (j % 2 == 0)
                    obj.transform.localPosition += Vector3.up * mEquipBoxHeight;
                else
                    obj.transform.localPosition += Vector3.down * mEquipBoxHeight;

                // Centring for an even count, traced with 4 boxes: boxes 0 and 1 go left by 216
                // and 72, and boxes 2 and 3 go right by 72 and 216. This leaves a half-box gap on
                // each side of the centre.
                if (mBoxCount % 2 == 0)
                {
                    if (mBoxCount / 2 > i)
                        obj.transform.localPosition += Vector3.left * ((mBoxCount / 2 - i) * mEquipBoxWidth - mEquipBoxWidth / 2);
                    else
                        obj.transform.localPosition += Vector3.right * (((i + 1) - mBoxCount / 2) * mEquipBoxWidth - mEquipBoxWidth / 2);
                }
                else
                {
                    // Centring for an odd count, traced with 3 boxes: box 0 goes left by 144, box
                    // 1 stays at the centre, and box 2 goes right by 144.
                    if (mBoxCount / 2 > i)
                        obj.transform.localPosition += Vector3.left * (mBoxCount / 2 - i) * mEquipBoxWidth;
                    else if (mBoxCount / 2 < i)
                        obj.transform.localPosition += Vector3.right * (i - mBoxCount / 2) * mEquipBoxWidth;
                }
                // Boxes are named 0 to 2 * mBoxCount - 1 in the same order they are added to
                // mStateBtnList. Handlers therefore use int.Parse(name) as the list index.
                obj.name = (i + mBoxCount * j).ToString();
                UIStateToggleBtn btn = obj.GetComponent<UIStateToggleBtn>();
                btn.SetInputDelegate(EquipBoxClick);
                mStateBtnList.Add(btn);
            }
        }
        InitBoxCount(mEquipObj.transform);
    }

    /// <summary>
    /// Creates enough numbered page buttons to reach every one of the 30 slots. Example: 8 slots
    /// per page gives ceil(30 / 8) = 4 buttons, named and labelled 1 to 4, and centred with the
    /// same even/odd rule as the boxes.
    /// </summary>
    private void InitBoxCount(Transform parent)
    {
        int boxCount = Mathf.CeilToInt((float)mItemTotalCount / (mBoxCount * 2));

        for (int i = 0; i < boxCount; i++)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(ResourceMgr.instance.Load("UI_Prefab/TemplePageBox"));
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.down * mCountBoxHeight + Vector3.back;

            if (boxCount % 2 == 0)
            {
                if (boxCount / 2 > i)
                    obj.transform.localPosition += Vector3.left * ((boxCount / 2 - i) * mCountBoxWidth - mCountBoxWidth / 2);
                else
                    obj.transform.localPosition += Vector3.right * (((i + 1) - boxCount / 2) * mCountBoxWidth - mCountBoxWidth / 2);
            }
            else
            {
                if (boxCount / 2 > i)
                    obj.transform.localPosition += Vector3.left * (boxCount / 2 - i) * mCountBoxWidth;
                else if (boxCount / 2 < i)
                    obj.transform.localPosition += Vector3.right * (i - boxCount / 2) * mCountBoxWidth;
            }
            obj.name = (i + 1).ToString();
            obj.transform.FindChild("Base").GetComponent<BTButton>().Text = (i + 1).ToString();
            UIRadioBtn btn = obj.GetComponent<UIRadioBtn>();
            btn.SetInputDelegate(StateBoxPageBtnClick);
            mRadioBtnList.Add(btn);
        }
    }

    /// <summary>
    /// Re-selects the page button matching mEquipPageState and redraws that page. This keeps the
    /// last viewed page when the equipment tab is reopened.
    /// </summary>
    private void SetBoxPage()
    {
        foreach (UIRadioBtn btn in mRadioBtnList)
        {
            if (int.Parse(btn.name) == mEquipPageState)
            {
                btn.Value = true;
                PageBtnActive(btn.transform.FindChild("Base").GetComponent<BTButton>());
                PageBtnClickEvent(mEquipPageState);
            }
        }
    }

    /// <summary>
    /// Only a tap on a different page changes anything. The equip button and the explanation are
    /// cleared before the new page is drawn.
    /// </summary>
    private void StateBoxPageBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && mEquipPageState != int.Parse(ptr.targetObj.name))
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            EquipBtnEnable(false);
            ExplainClear();
            mEquipPageState = int.Parse(ptr.targetObj.name);
            PageBtnActive(ptr.targetObj.transform.FindChild("Base").GetComponent<BTButton>());
            PageBtnClickEvent(mEquipPageState);
        }
    }

    #endregion

    #region Equip Event
    /// <summary>
    /// Only one page button stays ACTIVE: the new one is set ACTIVE and the previous one is
    /// returned to NORMAL.
    /// </summary>
    private void PageBtnActive(BTButton btn)
    {
        btn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
        if (mPagebtn != null)
            mPagebtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        mPagebtn = btn;
    }

    /// <summary>
    /// Fills every box for the given page. num starts at the page's first slot and goes up by one
    /// per box in list order. Example with 8 slots per page: page 4 starts at 24, boxes 0 to 5 show
    /// slots 24 to 29, and boxes 6 and 7 reach 30 and 31, so they are hidden.
    /// </summary>
    private void PageBtnClickEvent(int page)
    {
        int num = (page - 1) * mBoxCount * 2;

        foreach(UIStateToggleBtn box in mStateBtnList)
        {
            BTButton baseObj = box.transform.FindChild("Base").GetComponent<BTButton>();
            SpriteText itemName = box.transform.FindChild("name").GetComponent<SpriteText>();
            SimpleSprite image = box.transform.FindChild("Image").GetComponent<SimpleSprite>();

            // Clears any toggled box first, so a new page starts with no box shown as selected.
            if (box.StateNum == 1)
            {
                box.ToggleState();
                itemName.SetColor(UIColorMgr.instance.mShopOrange);
                baseObj.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }

            if (num < mItemTotalCount)
                box.gameObject.SetActiveRecursively(true);
            else
            {
                // num must still go up for a hidden box, so the slot numbering stays aligned with
                // list order.
                box.gameObject.SetActiveRecursively(false);
                ++num;
                continue;
            }

            // Slots past the end of equipList become empty boxes with the image for type -1, no
            // name and null Data. EquipBoxClickEvent checks that null Data.
            if (equipList.Count > num)
            {
                TableInfo.EquipItemInfo item = (TableInfo.EquipItemInfo)Singleton<TableInfo>.instance.itemDataTable[0][equipList[num].Value.type];
                image.SetLowerLeftPixel(TableInfo.instance.GetEquipmentImageSize(image.transform, item.type));
                itemName.Text = LanguageMgr.instance.GetItem(item.type).name;
                box.Data = item;
            }
            else
            {
                image.SetLowerLeftPixel(TableInfo.instance.GetEquipmentImageSize(image.transform, -1));
                itemName.Text = string.Empty;
                box.Data = null;
            }

            // Restores the selected look, the explanation and the equip button when mEquipBoxState
            // equals this box's name plus the page offset.
            if (mEquipBoxState == int.Parse(box.name) + ((mEquipPageState - 1) * mBoxCount * 2))
            {
                box.SetToggleState(1);
                baseObj.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                ExplainEquipBtnDisable(true);
                TableInfo.EquipItemInfo item = (TableInfo.EquipItemInfo)box.Data;
                SetExplain(GameInfo.instance.ChangeJobName(mHeroInfo.type), ItemExplain(item));
                EquipBtnEnable(true);
            }
            ++num;
        }
    }

    private void EquipBoxClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            EquipBoxClickEvent(int.Parse(ptr.targetObj.name));
        }
    }

    /// <summary>
    /// When the box is not toggled, a box with Data is highlighted and previewed, and the equip
    /// button is enabled. An empty box is only toggled, and the method returns before
    /// mEquipBoxState changes. When the box is toggled, it is reset and the preview and equip
    /// button are cleared.
    /// </summary>
    private void EquipBoxClickEvent(int num)
    {
        BTButton baseObj = mStateBtnList[num].transform.FindChild("Base").GetComponent<BTButton>();
        SpriteText itemName = mStateBtnList[num].transform.FindChild("name").GetComponent<SpriteText>();

        if (mStateBtnList[num].StateNum == 0)
        {
            if (mStateBtnList[num].Data == null)
            {
                mStateBtnList[num].ToggleState();
                return;
            }
            TableInfo.EquipItemInfo item = (TableInfo.EquipItemInfo)mStateBtnList[num].Data;
            baseObj.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
            itemName.SetColor(UIColorMgr.instance.mShopBlue);
            SetExplain(LanguageMgr.instance.GetItem(item.type).name, ItemExplain(item));
            ExplainEquipBtnDisable(true);
        }
        else
        {
            baseObj.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            itemName.SetColor(UIColorMgr.instance.mShopOrange);
            ExplainClear();
            ClearRecision();
            ExplainEquipBtnDisable(false);
        }

        // Resets the previously recorded box when it differs from this one and is still toggled,
        // so at most one box stays selected.
        if (num != mEquipBoxState && mEquipBoxState > -1 && mStateBtnList[mEquipBoxState].StateNum == 1)
        {
            mStateBtnList[mEquipBoxState].ToggleState();
            baseObj = mStateBtnList[mEquipBoxState].transform.FindChild("Base").GetComponent<BTButton>();
            itemName = mStateBtnList[mEquipBoxState].transform.FindChild("name").GetComponent<SpriteText>();
            baseObj.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            itemName.SetColor(UIColorMgr.instance.mShopOrange);
        }
        mEquipBoxState = num;
    }

    /// <summary>
    /// equipPart is one-based, so 1 is subtracted to map it onto PartsType. Besides returning the
    /// formatted effect text, this also writes the stat difference through SetRecision. Any other
    /// part returns null and writes no difference.
    /// </summary>
    private string ItemExplain(TableInfo.EquipItemInfo itemInfo)
    {
        switch ((PartsType)(itemInfo.equipPart - 1))
        {
            case PartsType.Head:
                SetRecision(UpgradeType.HP, itemInfo.effectHp);
                return string.Format(LanguageMgr.instance.GetEtc(50440).explanation, itemInfo.effectHp);
            case PartsType.Chest:
                SetRecision(UpgradeType.DEF, itemInfo.effectDef);
                return string.Format(LanguageMgr.instance.GetEtc(50439).explanation, itemInfo.effectDef);
            case PartsType.Weapon:
                SetRecision(UpgradeType.ATK, itemInfo.effectAtk);
                return string.Format(LanguageMgr.instance.GetEtc(50438).explanation, itemInfo.effectAtk);
            default:
                return null;
        }
    }
    #endregion

    #region State btn Event

    /// <summary>
    /// Shared by the initial open and by tab taps. It resets the preview and the explanation, shows
    /// the tab's widgets, and then loads that tab's data.
    /// </summary>
    private void BtnClickEvent(IUIObject obj)
    {
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
        BtnState type = (BtnState)int.Parse(obj.name);
        ClearRecision();
        ExplainClear();
        ExplainBtns(type);

        switch (type)
        {
            case BtnState.Hero:
                mStateBtnObj = obj;
                mState = (int)type;
                // Forgets the page button, so the next PageBtnActive has no old button to reset.
                mPagebtn = null;
                UpgradeDataIn();
                break;
            case BtnState.Equip:
                mStateBtnObj = obj;
                mState = (int)type;
                // Clears the picked upgrade entry, so UpgradeClick ignores taps and the next entry
                // tap counts as a new pick.
                mUpgradeBtnObj = null;
                SetBoxPage();
                break;
        }
    }

    /// <summary>
    /// Shows one tab's widgets and hides the other's. The tab's action button starts disabled until
    /// a valid selection enables it.
    /// </summary>
    private void ExplainBtns(BtnState state)
    {
        switch (state)
        {
            case BtnState.None:
                mEquipBtn.SetActiveRecursively(false);
                mUpgradeBtn.SetActiveRecursively(false);
                mUpgradeObj.SetActiveRecursively(false);
                mEquipObj.SetActiveRecursively(false);
                break;
            case BtnState.Hero:
                mEquipBtn.SetActiveRecursively(false);
                mEquipObj.SetActiveRecursively(false);
                mUpgradeBtn.SetActiveRecursively(true);
                mUpgradeObj.SetActiveRecursively(true);
                ExplainUpgradeBtnDisable();
                break;
            case BtnState.Equip:
                mEquipBtn.SetActiveRecursively(true);
                mEquipObj.SetActiveRecursively(true);
                mUpgradeBtn.SetActiveRecursively(false);
                mUpgradeObj.SetActiveRecursively(false);
                ExplainEquipBtnDisable();
                break;
        }
    }
    #endregion

    #region Member Init

    private void MemberInit()
    {
        // Only the first hero is used, and equipment is filtered by that hero's type.
        mHeroInfo = UserInfo.instance.heros[0];
        mRadioBtnList = new List<UIRadioBtn>();
        mStateBtnList = new List<UIStateToggleBtn>();
        equipList = InventoryMgr.instance.GetEquipmentList(mHeroInfo.type);
    }

    private void StateNumInit()
    {
        // Page numbering starts at 1 to match the page button names. A box state of -1 means no
        // box is selected.
        mEquipPageState = 1;
        mState = (int)BtnState.Hero;
        mEquipBoxState = -1;
    }
    #endregion

    #region Data In

    /// <summary>
    /// Public, and also run by ShowHero and after upgrades, so balances and worker counts are
    /// refreshed whenever the screen regains focus. WorkText formats the current and total worker
    /// counts into a localized template.
    /// </summary>
    public void SetCoinInfo()
    {
        mTitle.Text = LanguageMgr.instance.GetEtc(50263).explanation;
        this.SetText<SpriteText>(mCoinInfoObj, "moneyText", UserInfo.instance.account.gold.ToString());
        this.SetText<SpriteText>(mCoinInfoObj, "pearlText", UserInfo.instance.account.cash.ToString());
        this.SetText<SpriteText>(mCoinInfoObj, "blackPearlText", UserInfo.instance.account.blackcash.ToString());
        this.SetText<SpriteText>(mCoinInfoObj, "HeartText", UserInfo.instance.account.heart.ToString());
        this.SetText<SpriteText>(mCoinInfoObj, "WorkText", string.Format(LanguageMgr.instance.GetEtc(50436).explanation, LandWorkerMgr.instance.workerCount, LandWorkerMgr.instance.totalWorkerCount));
        this.SetText<SpriteText>(mCoinInfoObj, "blackPearlText", UserInfo.instance.account.blackcash.ToString());
    }

    /// <summary>
    /// Refreshes stat labels, stat values and the three equipped-part images. CompleteChangeItem
    /// calls it again after a swap so the new gear shows.
    /// </summary>
    private void SetHeroInfo()
    {
        this.SetText<BTButton>(mHeroExplainObj, "HPExplain", LanguageMgr.instance.GetEtc(50351).explanation);
        this.SetText<BTButton>(mHeroExplainObj, "ATKExplain", LanguageMgr.instance.GetEtc(50349).explanation);
        this.SetText<BTButton>(mHeroExplainObj, "DEFExplain", LanguageMgr.instance.GetEtc(50350).explanation);
        SetHeroText();
        SetChangeItemImage(PartsType.Head, mHeroInfo.helmetType);
        SetChangeItemImage(PartsType.Chest, mHeroInfo.armorType);
        SetChangeItemImage(PartsType.Weapon, mHeroInfo.weaponType);
    }

    #endregion

    #region Get Hp,Atk,Def Recision
    /// <summary>
    /// The shown difference is the candidate's bonus minus the bonus of the item now worn in that
    /// part. Example: a candidate effectDef of 12 against worn armour of 8 shows +4.
    /// </summary>
    private void SetRecision(UpgradeType type, int equipBonus)
    {
        switch (type)
        {
            case UpgradeType.HP:
                SetRecisionText(mHPRecisionText, equipBonus - TableInfo.instance.GetEquipmentItemInfo(mHeroInfo.helmetType).effectHp);
                break;
            case UpgradeType.DEF:
                SetRecisionText(mDEFRecisionText, equipBonus - TableInfo.instance.GetEquipmentItemInfo(mHeroInfo.armorType).effectDef);
                break;
            case UpgradeType.ATK:
                SetRecisionText(mATKRecisionText, equipBonus - TableInfo.instance.GetEquipmentItemInfo(mHeroInfo.weaponType).effectAtk);
                break;
        }
    }

    private void ClearRecision()
    {
        mHPRecisionText.Text = string.Empty;
        mDEFRecisionText.Text = string.Empty;
        mATKRecisionText.Text = string.Empty;
    }

    /// <summary>
    /// Clears all three difference labels first, so only one stat shows a change. A negative value
    /// is shown as its absolute value in red, for example -3 as 3. A positive value is shown in
    /// blue, and zero leaves all three labels empty.
    /// </summary>
    private void SetRecisionText(SpriteText text, int compare)
    {
        ClearRecision();
        if (compare < 0)
        {
            text.Color = UIColorMgr.instance.mRed;
            text.Text = string.Format(LanguageMgr.instance.GetEtc(50353).explanation, compare * -1);
        }
        else if (compare > 0)
        {
            text.Color = UIColorMgr.instance.mBlue;
            text.Text = string.Format(LanguageMgr.instance.GetEtc(50352).explanation, compare);
        }
    }

    private void SetHeroText()
    {
        // Each stat comes from GameInfo using the hero type, its level where one applies, and the
        // equipped item in that slot.
        int hp = GameInfo.instance.GetHeroHp(mHeroInfo.type, mHeroInfo.helmetType);
        int atk = GameInfo.instance.GetHeroAtk(mHeroInfo.type, UserInfo.instance.heros[0].atk, mHeroInfo.weaponType);
        int def = GameInfo.instance.GetHeroDef(mHeroInfo.type, UserInfo.instance.heros[0].def, mHeroInfo.armorType);
        this.SetText<SpriteText>(mHeroExplainObj, "HPText", hp.ToString());
        this.SetText<SpriteText>(mHeroExplainObj, "ATKText", atk.ToString());
        this.SetText<SpriteText>(mHeroExplainObj, "DEFText", def.ToString());
    }

    /// <summary>
    /// Looks the item up in the first item table and picks the image cell for its type on the
    /// sprite for the given part.
    /// </summary>
    private void SetChangeItemImage(PartsType type, int itemType)
    {
        TableInfo.EquipItemInfo item = (TableInfo.EquipItemInfo)TableInfo.instance.itemDataTable[0][itemType];
        switch (type)
        {
            case PartsType.Head:
                mHelmetImg.SetLowerLeftPixel(TableInfo.instance.GetEquipmentImageSize(mHelmetImg.transform, item.type));
                break;
            case PartsType.Chest:
                mArmorImg.SetLowerLeftPixel(TableInfo.instance.GetEquipmentImageSize(mArmorImg.transform, item.type));
                break;
            case PartsType.Weapon:
                mWeaponImg.SetLowerLeftPixel(TableInfo.instance.GetEquipmentImageSize(mWeaponImg.transform, item.type));
                break;
        }
    }
    #endregion

    #region Explain Area

    /// <summary>
    /// Sets captions on the two shared action buttons, each a child named Btn, and wires their
    /// taps. Many methods later toggle these same Btn children through controlIsEnabled.
    /// </summary>
    private void SetExplainBtn()
    {
        this.SetText<BTButton>(mEquipBtn, "Btn", LanguageMgr.instance.GetEtc(50264).explanation);
        this.SetText<BTButton>(mUpgradeBtn, "Btn", LanguageMgr.instance.GetEtc(50164).explanation);

        BTButton btn = mUpgradeBtn.transform.FindChild("Btn").GetComponent<BTButton>();
        btn.SetInputDelegate(UpgradeClick);

        btn = mEquipBtn.transform.FindChild("Btn").GetComponent<BTButton>();
        btn.SetInputDelegate(EquipBtnClick);
    }

    /// <summary>
    /// Sets the equip Btn's enabled flag straight from the argument.
    /// </summary>
    private void EquipBtnEnable(bool IsEnable)
    {
        BTButton btn = mEquipBtn.transform.FindChild("Btn").GetComponent<BTButton>();
        btn.controlIsEnabled = IsEnable;
    }

    #region Upgrade Btn Click

    /// <summary>
    /// Needs a picked entry. The hero camera is hidden while the popup is open. An entry named
    /// ATKUpgrade opens the attack popup, and any other name opens the defence popup. Both popups
    /// preview a gain of 1, and their last two callbacks both restore the view through ShowHero.
    /// </summary>
    private void UpgradeClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && mUpgradeBtnObj != null)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            DestoryAction();
            if (mUpgradeBtnObj.name == "ATKUpgrade")
            {
                GUIPopupController.instance.CreateUpgradeMessageBox(LanguageMgr.instance.GetEtc(50164).explanation, string.Format(LanguageMgr.instance.GetEtc(50438).explanation, 1), UpgradeType.ATK, ATKUpgradeEventAction, ShowHero, ShowHero);
            }
            else
            {
                GUIPopupController.instance.CreateUpgradeMessageBox(LanguageMgr.instance.GetEtc(50164).explanation, string.Format(LanguageMgr.instance.GetEtc(50439).explanation, 1), UpgradeType.DEF, DEFUpgradeEventAction, ShowHero, ShowHero);
            }
        }
    }

    /// <summary>
    /// ReSetingHero must run before SetAttackUpgrageDataIn, so the next level is computed from the
    /// refreshed attack level, not the one held before the upgrade.
    /// </summary>
    private void ATKUpgradeEventAction()
    {
        LandMgr.instance.HeroUpgrade(true);
        ReSetingHero();
        ShowHero();
        SetAttackUpgrageDataIn();
        RefreshBtn(mAttackObj.transform.parent.GetComponent<UIRadioBtn>());
        SetHeroText();
        SoundMgr.instance.PlayClip(SoundMgr.HeroUpSound);
    }

    /// <summary>
    /// Defence counterpart of the attack action: false selects defence in HeroUpgrade, and the same
    /// order applies.
    /// </summary>
    private void DEFUpgradeEventAction()
    {
        LandMgr.instance.HeroUpgrade(false);
        ReSetingHero();
        ShowHero();
        SetDefandUpgrageDataIn();
        RefreshBtn(mDefandObj.transform.parent.GetComponent<UIRadioBtn>());
        SetHeroText();
        SoundMgr.instance.PlayClip(SoundMgr.HeroUpSound);
    }

    /// <summary>
    /// Reloads the hero record after the upgrade changes it, and refreshes the balances that the
    /// upgrade cost.
    /// </summary>
    private void ReSetingHero()
    {
        mHeroInfo = UserInfo.instance.heros[0];
        SetCoinInfo();
    }
    #endregion
    #region Equip Btn Event

    /// <summary>
    /// The equip button is enabled only after a box with Data is selected, so mEquipBoxState
    /// indexes a filled box here. A busy indicator stays up until CompleteChangeItem clears it.
    /// </summary>
    private void EquipBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            EZGUIController.instance.IsIndiCator(true);

            TableInfo.EquipItemInfo item = (TableInfo.EquipItemInfo)mStateBtnList[mEquipBoxState].Data;
            ProtocolMgr.instance.heroProtocol.ReqSetItem(mHeroInfo.hIdx, item.type, CompleteChangeItem);
        }
    }

    /// <summary>
    /// Runs when the server request succeeds. It changes the hero model's part, removes the new
    /// item from inventory at its page-adjusted slot, and returns the old item of the same part.
    /// Example: box 2 on page 2 with 8 per page removes equipList[10].
    /// </summary>
    private void CompleteChangeItem()
    {
        SoundMgr.instance.PlayClip("Sound/Main/se_ui_exchange_001");
        
        TableInfo.EquipItemInfo item = (TableInfo.EquipItemInfo)mStateBtnList[mEquipBoxState].Data;
        BattleActor actor = mHeroInfo.obj.GetComponent<BattleActor>();
        actor.ChangeParts(item.type);
        InventoryMgr.instance.RemoveItem(equipList[mEquipBoxState + (mBoxCount * 2) * (mEquipPageState - 1)].Value);
        // Stays 0 when equipPart matches none of the three parts, and AddItem then receives type
        // 0.
        int oldItemType = 0;
        if (item.equipPart - 1 == (int)PartsType.Head) oldItemType = mHeroInfo.helmetType;
        else if (item.equipPart - 1 == (int)PartsType.Chest) oldItemType = mHeroInfo.armorType;
        else if (item.equipPart - 1 == (int)PartsType.Weapon) oldItemType = mHeroInfo.weaponType;
        InventoryMgr.instance.AddItem(oldItemType, 1);
        TableInfo.EquipItemInfo oldItem = (TableInfo.EquipItemInfo)TableInfo.instance.itemDataTable[0][oldItemType];

        if (item.equipPart - 1 == (int)PartsType.Head)
            mHeroInfo.helmetType = item.type;
        else if (item.equipPart - 1 == (int)PartsType.Chest)
            mHeroInfo.armorType = item.type;
        else if (item.equipPart - 1 == (int)PartsType.Weapon)
            mHeroInfo.weaponType = item.type;

        // Insert at 0 followed by RemoveAt(1) replaces the first hero with mHeroInfo and keeps the
        // list the same length.
        UserInfo.instance.heros.Insert(0, mHeroInfo);
        UserInfo.instance.heros.RemoveAt(1);

        // Listeners are told the part and type of the item taken off.
        EventSystem.instance.Notify(GameEventID.EquipChange, oldItem.equipPart, oldItem.type, 0);
        ResetEquipBox();
        ExplainClear();
        ClearRecision();
        ExplainEquipBtnDisable();
        SetHeroInfo();
        EZGUIController.instance.IsIndiCator(false);
    }

    /// <summary>
    /// Reloads the equipment list, since it changed. It clears the selection and redraws the
    /// current page, so boxes show the updated inventory.
    /// </summary>
    private void ResetEquipBox()
    {
        equipList = InventoryMgr.instance.GetEquipmentList(mHeroInfo.type);
        mEquipBoxState = -1;
        PageBtnClickEvent(mEquipPageState);
    }
    #endregion

    #region Refresh Btn

    /// <summary>
    /// Used after an upgrade to refresh the entry's price for its next level, read from the Data
    /// that HideLack set. A price of 0 (no Data, as at max level or when locked) disables the
    /// upgrade button, and a price above gold also disables it and marks the price with the lack
    /// colour. In the remaining case the button's state is left unchanged.
    /// </summary>
    private void RefreshBtn(IUIObject obj)
    {
        BTButton btn = obj.transform.FindChild("Base").GetComponent<BTButton>();
        SpriteText name = btn.transform.FindChild("name").GetComponent<SpriteText>();
        BTButton upgradeBtn = mUpgradeBtn.transform.FindChild("Upgrade").GetComponent<BTButton>();
        BTButton Btn = mUpgradeBtn.transform.FindChild("Btn").GetComponent<BTButton>();
        int price = 0;
        
        if (obj.name == "ATKUpgrade" && obj.Data != null)
        {
            price = ((TableInfo.HeroUpgradeDataInfo)obj.Data).atk;
            SetExplain(name.Text, string.Format(LanguageMgr.instance.GetEtc(50438).explanation, "1"));
            SetRecisionText(mATKRecisionText, 1);
        }
        else if (obj.Data != null)
        {
            price = ((TableInfo.HeroUpgradeDataInfo)obj.Data).def;
            SetExplain(name.Text, string.Format(LanguageMgr.instance.GetEtc(50439).explanation, "1"));
            SetRecisionText(mDEFRecisionText, 1);
        }

        if (price == 0)
        {
            upgradeBtn.Color = Color.white;
            Btn.controlIsEnabled = false;
        }
        else if (price > UserInfo.instance.account.gold)
        {
            upgradeBtn.Color = UIColorMgr.instance.mlackColor;
            Btn.controlIsEnabled = false;
        }

        upgradeBtn.Text = price.ToString();
    }

    /// <summary>
    /// Highlights the tapped entry and previews a +1 gain on the matching stat. It sets the upgrade
    /// button from the price, and returns the previously picked entry to NORMAL when that entry is
    /// still enabled.
    /// </summary>
    private void BtnUpgradeClickEvent(IUIObject obj)
    {
        BTButton btn = obj.transform.FindChild("Base").GetComponent<BTButton>();
        btn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
        SpriteText name = btn.transform.FindChild("name").GetComponent<SpriteText>();
        int price = 0;

        if (obj.name == "ATKUpgrade" && obj.Data != null)
        {
            price = ((TableInfo.HeroUpgradeDataInfo)obj.Data).atk;
            SetExplain(name.Text, string.Format(LanguageMgr.instance.GetEtc(50438).explanation, "1"));
            SetRecisionText(mATKRecisionText, 1);
        }
        else if(obj.Data != null)
        {
            price = ((TableInfo.HeroUpgradeDataInfo)obj.Data).def;
            SetExplain(name.Text, string.Format(LanguageMgr.instance.GetEtc(50439).explanation, "1"));
            SetRecisionText(mDEFRecisionText, 1);
        }

        ExplainUpgradeBtn(price);

        if (mUpgradeBtnObj != null)
        {
            btn = mUpgradeBtnObj.transform.FindChild("Base").GetComponent<BTButton>();
            if (btn.controlIsEnabled)
                btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            else
                btn.transitions[(int)UIButton.CONTROL_STATE.DISABLED].list[0].IsRunning();
        }
        mUpgradeBtnObj = obj;
    }
    #endregion

    #region Explain

    /// <summary>
    /// In the equipment tab the title is shown as given. In the hero tab it goes into a localized
    /// template. For any other mState nothing is written.
    /// </summary>
    private void SetExplain(string tilte, string explain)
    {
        switch ((BtnState)mState)
        {
            case BtnState.Equip:
                this.SetText<SpriteText>(mExplain, "UpgradeText", string.Format(tilte));
                this.SetText<SpriteText>(mExplain, "UpgradeEffectText", string.Format(LanguageMgr.instance.GetEtc(50359).explanation, explain));
                this.SetText<SpriteText>(mExplain, "EffectText", explain);
                break;
            case BtnState.Hero:
                this.SetText<SpriteText>(mExplain, "UpgradeText", string.Format(LanguageMgr.instance.GetEtc(50360).explanation, tilte));
                this.SetText<SpriteText>(mExplain, "UpgradeEffectText", string.Format(LanguageMgr.instance.GetEtc(50359).explanation, explain));
                this.SetText<SpriteText>(mExplain, "EffectText", explain);
                break;
        }
    }

    /// <summary>
    /// Decides whether an upgrade can be bought. Example: a price of 300 with 250 gold gives the
    /// lack colour, a disabled button and isUpgradable false. A price of 0 means no upgrade is
    /// available.
    /// </summary>
    private void ExplainUpgradeBtn(int price)
    {
        BTButton upgradeBtn = mUpgradeBtn.transform.FindChild("Upgrade").GetComponent<BTButton>();
        BTButton Btn = mUpgradeBtn.transform.FindChild("Btn").GetComponent<BTButton>();
        upgradeBtn.Text = price.ToString();

        if (price == 0)
        {
            upgradeBtn.Color = Color.white;
            Btn.controlIsEnabled = false;
            isUpgradable = false;
        }
        else if (price > UserInfo.instance.account.gold)
        {
            upgradeBtn.Color = UIColorMgr.instance.mlackColor;
            Btn.controlIsEnabled = false;
            isUpgradable = false;
        }
        else
        {
            upgradeBtn.Color = Color.white;
            Btn.controlIsEnabled = true;
            isUpgradable = true;
        }
    }

    private void ExplainUpgradeBtnDisable()
    {
        BTButton btn = mUpgradeBtn.transform.FindChild("Btn").GetComponent<BTButton>();
        btn.controlIsEnabled = false;
    }

    /// <summary>
    /// Sets the equip Btn's enabled flag to the argument. The default false disables it, and true
    /// enables it.
    /// </summary>
    private void ExplainEquipBtnDisable(bool IsEnable = false)
    {
        BTButton btn = mEquipBtn.transform.FindChild("Btn").GetComponent<BTButton>();
        btn.controlIsEnabled = IsEnable;
    }

    private void ExplainClear()
    {
        this.SetText<SpriteText>(mExplain, "UpgradeText", string.Empty);
        this.SetText<SpriteText>(mExplain, "UpgradeEffectText", string.Empty);
        this.SetText<SpriteText>(mExplain, "EffectText", string.Empty);
    }

    #endregion

    #region Data In
    /// <summary>
    /// Next attack level is atk + 1. When atk is at least the table's Count, the entry is treated
    /// as maxed: it is disabled, its Data is cleared so later price reads give 0, and its
    /// explanation is replaced. Otherwise the entry is locked if the level's limetedLv exceeds the
    /// account level. Example: atk 3 gives level 4, and a limetedLv of 15 against account level 12
    /// shows the lock with 15.
    /// </summary>
    private void SetAttackUpgrageDataIn()
    {
        UIRadioBtn parentBtn = mAttackObj.transform.parent.GetComponent<UIRadioBtn>();
        int nextLv;

        BTButton btn = mAttackObj.GetComponent<BTButton>();
        SpriteText name = mAttackObj.transform.FindChild("name").GetComponent<SpriteText>();
        name.Text = LanguageMgr.instance.GetEtc(50265).explanation;
        BTButton el = mAttackObj.transform.FindChild("Explain").GetComponent<BTButton>();
        Transform lack = mAttackObj.transform.FindChild("Lack");

        if (TableInfo.instance.heroUpgradeDataTable.Count < mHeroInfo.atk + 1)
        {
            nextLv = TableInfo.instance.heroUpgradeDataTable.Count;
            TableInfo.HeroUpgradeDataInfo info = (TableInfo.HeroUpgradeDataInfo)TableInfo.instance.heroUpgradeDataTable[nextLv];

            el.Text = string.Format(LanguageMgr.instance.GetEtc(50447).explanation, info.level);
            parentBtn.controlIsEnabled = false;
            el.Text = LanguageMgr.instance.GetEtc(50441).explanation;
            ClearRecision();
            parentBtn.Data = null;
        }
        else
        {
            nextLv = mHeroInfo.atk + 1;
            TableInfo.HeroUpgradeDataInfo info = (TableInfo.HeroUpgradeDataInfo)TableInfo.instance.heroUpgradeDataTable[nextLv];
            el.Text = string.Format(LanguageMgr.instance.GetEtc(50447).explanation, info.level);

            if (info.limetedLv > UserInfo.instance.account.level)
                HideLack(true, btn, parentBtn, lack.gameObject, info);
            else
                HideLack(false, btn, parentBtn, lack.gameObject, info);
        }
    }

    /// <summary>
    /// Defence counterpart of SetAttackUpgrageDataIn, with the same maxed and locked rules applied
    /// to def.
    /// </summary>
    private void SetDefandUpgrageDataIn()
    {
        UIRadioBtn parentBtn = mDefandObj.transform.parent.GetComponent<UIRadioBtn>();
        int nextLv;

        BTButton btn = mDefandObj.GetComponent<BTButton>();
        SpriteText name = mDefandObj.transform.FindChild("name").GetComponent<SpriteText>();
        BTButton explain = mDefandObj.transform.FindChild("Explain").GetComponent<BTButton>();
        name.Text = LanguageMgr.instance.GetEtc(50266).explanation;

        Transform lack = mDefandObj.transform.FindChild("Lack");
        
        if (TableInfo.instance.heroUpgradeDataTable.Count < mHeroInfo.def + 1)
        {
            nextLv = TableInfo.instance.heroUpgradeDataTable.Count;
            TableInfo.HeroUpgradeDataInfo info = (TableInfo.HeroUpgradeDataInfo)TableInfo.instance.heroUpgradeDataTable[nextLv];
            explain.Text = string.Format(LanguageMgr.instance.GetEtc(50448).explanation, info.level);
            parentBtn.controlIsEnabled = false;
            explain.Text = LanguageMgr.instance.GetEtc(50441).explanation;
            parentBtn.Data = null;
        }
        else
        {
            nextLv = mHeroInfo.def + 1;
            TableInfo.HeroUpgradeDataInfo info = (TableInfo.HeroUpgradeDataInfo)TableInfo.instance.heroUpgradeDataTable[nextLv];
            explain.Text = string.Format(LanguageMgr.instance.GetEtc(50448).explanation, info.level);

            if (info.limetedLv > UserInfo.instance.account.level)
                HideLack(true, btn, parentBtn, lack.gameObject, info);
            else
                HideLack(false, btn, parentBtn, lack.gameObject, info);
        }
    }

    /// <summary>
    /// A locked entry shows its lack overlay by scale rather than by activation. It disables the
    /// entry, its parent and the shared upgrade button, and shows the required level. An unlocked
    /// entry hides the overlay, enables all three and stores info as the parent's Data, which is
    /// where prices are read from.
    /// </summary>
    private void HideLack(bool IsHide, BTButton btn, UIRadioBtn parent, GameObject lackobj, TableInfo.HeroUpgradeDataInfo info)
    {
        BTButton Btn = mUpgradeBtn.transform.FindChild("Btn").GetComponent<BTButton>();
        if (IsHide)
        {
            lackobj.transform.localScale = Vector3.one;
            btn.controlIsEnabled = !IsHide;
            parent.controlIsEnabled = !IsHide;
            Btn.controlIsEnabled = !IsHide;
            SpriteText label = lackobj.transform.FindChild("LvLabel").GetComponent<SpriteText>();
            SpriteText text = lackobj.transform.FindChild("LvText").GetComponent<SpriteText>();
            Transform sprite = lackobj.transform.FindChild("Pic");
            sprite.gameObject.SetActiveRecursively(true);
            text.Text = info.limetedLv.ToString();
            label.Text = LanguageMgr.instance.GetEtc(50434).explanation;
            MoveSpriteText(label.transform, text);
        }
        else
        {
            lackobj.transform.localScale = Vector3.zero;
            btn.controlIsEnabled = !IsHide;
            parent.controlIsEnabled = !IsHide;
            Btn.controlIsEnabled = !IsHide;
            parent.Data = info;
        }
    }

    /// <summary>
    /// Places the label just left of the text by the text's total width. Example: text at x 50 with
    /// width 30 puts the label at x 20.
    /// </summary>
    private void MoveSpriteText(Transform tr, SpriteText text)
    {
        tr.localPosition = text.TotalWidth * Vector3.left + text.transform.localPosition;
    }
    #endregion

    #endregion

    #region Button Event

    /// <summary>
    /// Hides the hero camera and opens the coin shop tab of the shop page. ShowHero is the return
    /// callback, so balances and the camera come back afterwards.
    /// </summary>
    private void StoreClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            DestoryAction();
            ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.coinshop, ShowHero);
        }
    }

    private void ExitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            ClosePage();
        }
    }
    
    /// <summary>
    /// Asset unloading receives DestoryAction as its callback, so the hero camera is hidden as part
    /// of closing.
    /// </summary>
    private void ClosePage()
    {
        ResourceMgr.instance.UnloadUnusedAssets(gameObject, DestoryAction);
    }
    
    private void ShowHero()
    {
        SetCoinInfo();
        SetHeroCamer(true);
    }

    private void DestoryAction()
    {
        SetHeroCamer(false);
    }

    #endregion
}
