/*
 * Builds and drives the crop selection list for a farm plot. Start reads the plant table, sorts
 * the entries by level and then by table key, renumbers them 0..n-1 in a Hashtable and starts a
 * coroutine that creates one list row per plant, fills it through SetItem and then scrolls to the
 * remembered row. The fields plantInfo, itemInfo and plantStruct are scratch state shared by the
 * row builder and by SelectedItem. SelectedItem reads the tapped row's PLANTINFO and then either
 * starts planting on the selected plot, applies the crop to every plant farm, or shows a shortage
 * popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class CropsUIPage : GUIControllerBase
{
    public UIScrollList scrollList;
    public GameObject cropsContents;
    public UIButton exitButton;
    public SpriteText NPCText1;
    public SpriteText NPCText2;
    public SpriteText TitleText;
    /// <summary>
    /// Refilled for every row and stored as that row's Data; SelectedItem later overwrites it with
    /// the tapped row's Data.
    /// </summary>
    private PLANTINFO plantStruct;
    private TableInfo.ItemInfo itemInfo;
    private TableInfo.PlantInfo plantInfo;
    public bool isShowpage;
    private GameObject backSkin;
    private string resSec;
    private string resMin;
    private string resHour;
    private PLANTINFO dataInfo = default(PLANTINFO);

    protected void Start()
    {
        // With no land workers, a popup is raised and the page is queued for destruction. Unity's
        // Destroy is deferred to the end of the frame, so the rest of Start still runs.
        if (ManagerBase<LandWorkerMgr>.instance.workerCount < 1)
        {
            GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.Worker);
            UnityEngine.Object.Destroy(base.gameObject);
        }
        this.exitButton.AddInputDelegate(new EZInputDelegate(this.ExitButtonClick));
        this.isShowpage = true;
        this.TitleText.Text = Singleton<LanguageMgr>.instance.GetEtc(50203).explanation;
        this.plantStruct = default(PLANTINFO);
        List<CropsInfo> list = new List<CropsInfo>();
        CropsInfo cropsInfo = new CropsInfo();
        Hashtable hashtable = new Hashtable();
        // Probes keys 0 through Count inclusive, so a table keyed 1..Count is fully covered; with
        // 3 plants keyed 1 to 3, i runs 0 to 3 and key 0 fails Contains.
        for (int i = 0; i < Singleton<TableInfo>.instance.plantTable.Count + 1; i++)
        {
            if (Singleton<TableInfo>.instance.plantTable.Contains(i))
            {
                this.plantInfo = (TableInfo.PlantInfo)Singleton<TableInfo>.instance.plantTable[i];
                cropsInfo.info = this.plantInfo;
                cropsInfo.index = i;
                list.Add(cropsInfo);
            }
        }
        CropsComparer textureComparer = new CropsComparer();
        list.Sort(textureComparer);
        // After sorting, the entries are re-keyed densely as 0..n-1 so CreateScrollList can walk
        // them by position.
        for (int j = 0; j < list.Count; j++)
        {
            hashtable.Add(j, list[j].info);
        }
        base.StartCoroutine(this.CreateScrollList(hashtable));
        // Copies the UI camera's x and y onto the page while keeping the page's own z.
        Camera component = GameObject.Find("EZ_GUI_Group").transform.FindChild("UICamera").gameObject.camera;
        Vector3 position = component.transform.position;
        position.z = base.transform.position.z;
        base.transform.position = position;
    }

    private IEnumerator CreateScrollList(Hashtable tempHash)
    {
        // Rows are inserted at position i in sorted order. Once more than 10 rows have been
        // inserted the coroutine yields a frame and resets the count; with 25 plants it yields
        // after rows 11 and 22.
        int iCnt = 0;
        for (int i = 0; i < tempHash.Count; i++)
        {
            if (tempHash.Contains(i) && this.cropsContents != null)
            {
                UIListItemContainer con = (UnityEngine.Object.Instantiate(this.cropsContents) as GameObject).GetComponent<UIListItemContainer>();
                this.plantInfo = (TableInfo.PlantInfo)tempHash[i];
                // The sell price comes from the item table entry for the plant's product; every
                // other field comes from the plant table.
                this.itemInfo = Singleton<TableInfo>.instance.GetItemInfo(this.plantInfo.productIndex);
                this.plantStruct.index = this.plantInfo.productIndex;
                this.plantStruct.typeIndex = this.plantInfo.typeIndex;
                this.plantStruct.level = this.plantInfo.level;
                this.plantStruct.productTime = this.plantInfo.productTime;
                this.plantStruct.name = Singleton<LanguageMgr>.instance.GetItem(this.plantInfo.keyString).name;
                this.plantStruct.price = this.plantInfo.price.ToString();
                this.plantStruct.sellprice = this.itemInfo.sellPrice.ToString();
                this.plantStruct.exp = this.plantInfo.exp.ToString();
                this.plantStruct.imageIndex = this.plantInfo.productIndex;
                con.Data = this.plantStruct;
                this.SetItem(con);
                this.scrollList.InsertItem(con, i);
                iCnt++;
                if (iCnt > 10)
                {
                    yield return 0;
                    iCnt = 0;
                }
            }
        }
        // Restores the row saved by SelectedItem; ExitButtonClick resets the value to -1, which
        // skips this step.
        if (Singleton<GameInfo>.instance.selPlantIndex > -1)
        {
            this.scrollList.ScrollToItem(Singleton<GameInfo>.instance.selPlantIndex, 1f);
        }
    }

    private void SelectedItem()
    {
        // The tapped control is a child of the row, so its parent holds the container whose Data
        // carries the row's PLANTINFO.
        UIListItemContainer component = this.scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
        this.plantStruct = (PLANTINFO)component.Data;
        // Rows above the player's level are ignored without feedback; SetItem has already disabled
        // their background button.
        if (Singleton<UserInfo>.instance.account.level < this.plantStruct.level)
        {
            return;
        }
        // The price is kept as text, so it is parsed again here to compare with gold.
        if (Singleton<UserInfo>.instance.account.gold < int.Parse(this.plantStruct.price))
        {
            GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.gold);
            return;
        }
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
        StructureController selEntityFarm = ManagerBase<LandMgr>.instance.selectedFarmObj as StructureController;
        // In collect-all mode the crop goes to every PlantFarmInfo in FarmMgr. States below 2
        // start collecting with this crop, states 2 and 3 go through SendCollectUseCash, and 4 and
        // above are skipped. The flag is then cleared.
        if (Singleton<GameInfo>.instance.useAllCollect)
        {
            for (int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++)
            {
                if (ManagerBase<FarmMgr, FarmBase>.instance.list[i] is PlantFarmInfo)
                {
                    PlantFarmInfo plantFarmInfo = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as PlantFarmInfo;
                    if ((int)plantFarmInfo.plantsState < 2)
                    {
                        ManagerBase<LandMgr>.instance.SendCollectStart(plantFarmInfo.gameObject.GetComponent<StructureController>(), this.plantStruct.typeIndex);
                    }
                    else if ((int)plantFarmInfo.plantsState < 4)
                    {
                        ManagerBase<LandMgr>.instance.SendCollectUseCash(plantFarmInfo.gameObject);
                    }
                }
            }
            Singleton<GameInfo>.instance.useAllCollect = false;
            UnityEngine.Object.Destroy(base.gameObject);
        }
        else if (ManagerBase<LandWorkerMgr>.instance.workerCount > 0)
        {
            Singleton<GameInfo>.instance.selPlantItem = this.plantStruct.typeIndex;
            // Only rows past the first five are remembered for scrolling back: tapping row 7
            // stores 7, while tapping row 3 leaves the earlier value in place.
            if (component.Index > 4)
            {
                Singleton<GameInfo>.instance.selPlantIndex = component.Index;
            }
            selEntityFarm.farmInfo.exclamation.Hide();
            ManagerBase<LandMgr>.instance.SendCollectStart(selEntityFarm, this.plantStruct.typeIndex);
            this.ClosePage();
        }
        else
        {
            // With no worker free, 30 or more workers produces an okay-only message box and fewer
            // produces the worker shortage popup; in both cases the page closes.
            if (Singleton<UserInfo>.instance.WorkerCount >= 30)
            {
                PopupTypeWarning popupTypeWarning = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50057).explanation, Singleton<LanguageMgr>.instance.GetEtc(50003).explanation);
                popupTypeWarning.SetButtonType(new ButtonType[]
                {
                    ButtonType.okay
                });
            }
            else
            {
                GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.Worker);
            }
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void SetItem(UIListItemContainer item)
    {
        // Fills one row from its PLANTINFO Data: the icon region from the image index, exp, sell
        // price, price (shown in red when gold is short), production time and name.
        item.gameObject.name = "Item_" + item.Index.ToString();
        this.dataInfo = (PLANTINFO)item.Data;
        SimpleSprite component = item.transform.Find("Icon").GetComponent<SimpleSprite>();
        component.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(component.transform, this.dataInfo.imageIndex));
        component.UpdateUVs();
        component.Unclip();
        Transform transform = item.transform.Find("Title");
        GameObject gameObject = item.transform.FindChild("LevelTxt").gameObject;
        GameObject gameObject2 = item.transform.FindChild("LevelNumber").gameObject;
        BTButton component2 = item.transform.FindChild("Background").GetComponent<BTButton>();
        this.SetText<SpriteText>(item.gameObject, "expNumber", this.dataInfo.exp);
        this.SetText<SpriteText>(item.gameObject, "addCoinNumber", this.dataInfo.sellprice);
        if (Singleton<UserInfo>.instance.account.gold < int.Parse(this.dataInfo.price))
        {
            base.SetText(this.dataInfo.price, item.transform.Find("moneyNum"), Color.red);
        }
        else
        {
            base.SetText(this.dataInfo.price, item.transform.Find("moneyNum"));
        }
        base.SetText(CustomTimer.GetStringTime(this.dataInfo.productTime, CustomTimer.ResultStringType.Shop), item.transform.Find("timeNum"));
        base.SetText(this.dataInfo.name, transform);
        SpriteText component3 = transform.GetComponent<SpriteText>();
        // Locked rows get a disabled background, the level requirement, a half-alpha icon and a
        // grey title without its shadow. Unlocked rows show the owned count and drop the level and
        // lock objects.
        if (Singleton<UserInfo>.instance.account.level < this.dataInfo.level)
        {
            component2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            string text = this.dataInfo.level.ToString();
            base.SetText(Singleton<LanguageMgr>.instance.GetEtc(50434).explanation, gameObject.transform);
            base.SetText(text, gameObject2.transform);
            this.SetText<SpriteText>(item.gameObject, "HasCount", string.Empty);
            Color color = component.Color;
            color.a = 0.5f;
            component.SetColor(color);
            component3.SetColor(base.GetColor(123f, 123f, 123f));
            Transform transform2 = transform.transform.FindChild("shadow");
            if (transform2 != null)
            {
                UnityEngine.Object.DestroyImmediate(transform2.gameObject);
            }
        }
        else
        {
            component3.SetColor(base.GetColor(234f, 116f, 0f));
            this.SetText<SpriteText>(item.gameObject, "HasCount", string.Format(Singleton<LanguageMgr>.instance.GetEtc(50907).explanation, Singleton<InventoryMgr>.instance.GetItemCount(this.dataInfo.index)));
            // DestroyImmediate removes these children at once, so the ScanChildren call below no
            // longer finds them.
            UnityEngine.Object.DestroyImmediate(gameObject);
            UnityEngine.Object.DestroyImmediate(gameObject2);
            UnityEngine.Object.DestroyImmediate(item.transform.Find("LockObject").gameObject);
        }
        item.ScanChildren();
    }

    private void ExitButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            this.ClosePage();
            // Clears the remembered row so the next CreateScrollList does not scroll.
            Singleton<GameInfo>.instance.selPlantIndex = -1;
        }
    }

    public void ClosePage()
    {
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Splits a second count for the localized time format. For 3725: seconds = 3725 % 60 = 5,
    /// minutes = 3725 / 60 = 62, hours = 62 / 60 = 1, and minutes become 62 % 60 = 2.
    /// </summary>
    private string GetTimeInfo(int time)
    {
        StringBuilder stringBuilder = new StringBuilder();
        int seconds = time % 60;
        int minutes = time / 60;
        int hours = minutes / 60;
        minutes %= 60;
        stringBuilder.AppendFormat(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.timeSetting_00).explanation, hours, minutes, seconds);
        return stringBuilder.ToString();
    }
}
