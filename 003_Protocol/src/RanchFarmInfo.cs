/*
 * Drives a ranch structure that makes a product instead of growing a separate model: the structure
 * itself serves as the plant object, and its product row comes from the factory product table
 * under the structure's key string. _Start loads that row, the animation row and the harvest
 * widget, then PlantFarm arms the timer and leaves the ranch in NONE. Plant pays for ingredients
 * through LandMgr and moves to SPROUT, Refresh maps server times onto SPROUT, COMPLETE or DEAD,
 * and ClearFarm drops the product and returns to NONE. Each SetState also calls the parameterless
 * Refresh, and StateChangeEvent switches between idle and make animations and the working effect.
 */
using UnityEngine;
using System.Collections.Generic;


public class RanchFarmInfo : FarmInfo
{
    /// <summary>
    /// Row describing what this ranch makes (gain item and count, times, ingredients); set in
    /// _Start and read by most methods below, so it has to be loaded before clicks, refreshes or
    /// Plant.
    /// </summary>
    public TableInfo.FactoryProductInfo productInfo = null;
    /// <summary>
    /// Idle and make clip names for this product; when null, StateChangeEvent skips all animation
    /// and effect handling.
    /// </summary>
    protected TableInfo.StructureAnimInfo animInfo = null;

    /// <summary>
    /// Instance of the working effect, created by SpawnEffect and destroyed by RemoveEffect.
    /// </summary>
    GameObject prefabObj;

    public RanchFarmInfo() : base()
    {
    }

    /// <summary>
    /// Builds the progress popup for a running production only when LandMgr reports the main scene,
    /// no popup is open and a timer exists. Both the button and the exit callbacks clear
    /// completePageObj so the popup can be opened again.
    /// </summary>
    public override void OpenCompletePage()
    {
        // mProductIndex is set to the gain item even when no popup ends up being built.
        mProductIndex = productInfo.gainItemIndex;

        if (LandMgr.instance.IsMainScene() && completePageObj == null && timer != null)
        {
            completePageObj = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress2D);
            completePageObj.SetTitle(LanguageMgr.instance.GetItem(productInfo.gainItemIndex).name);
            completePageObj.SetProductType(ProductType.etc);
            completePageObj.SetTimeText(timer.GetStringTime());
            completePageObj.SetImagePixelSize(new Vector2(64, 64));
            completePageObj.SetImageLowleftSize(TableInfo.instance.GetItemImageSize(completePageObj.image64.transform, productInfo.gainItemIndex));
 
            completePageObj.SetExplanation(LanguageMgr.instance.GetKeyStringLocale(productInfo.keyString).completion);
            completePageObj.SetButtonClick(() =>
            {
                this.completePageObj = null;
            });
            completePageObj.SetExitClick(() =>
            {
                this.completePageObj = null;
            });

            // In the Main scene the popup offers paid instant completion for this ranch and for
            // every ranch making the same product.
            if (GlobalSceneController.instance.currentScene == SceneType.Main)
            {
                completePageObj.SetPearlNumber(TempUtil.GetPerlCount(timer.totalTime));

                completePageObj.SetButtonType(ButtonType.immediately);

                completePageObj.SetImmediateClick(immediatelyClickDelegate);

                // Sums the pearl cost of every ranch in FarmMgr's list that is still producing
                // (SPROUT or INTERMEDIATE) the same key string, which includes this ranch when it
                // is registered and producing. Example: two such ranches costing 3 and 5 pearls
                // give 8.
                int numUseReset = 0;

                for (int i = 0; i < FarmMgr.instance.list.Count; i++)
                {
                    if (FarmMgr.instance.list[i] is RanchFarmInfo)
                    {
                        StructureController sc = FarmMgr.instance.list[i].GetComponent<StructureController>();
                        RanchFarmInfo factoryFarm = FarmMgr.instance.list[i] as RanchFarmInfo;

                        if (sc != null && factoryFarm != null)
                        {
                            if (factoryFarm.plantsState == EPlantsState.SPROUT || factoryFarm.plantsState == EPlantsState.INTERMEDIATE)
                            {
                                if (factoryFarm.productInfo.keyString == productInfo.keyString)
                                {
                                    numUseReset += TempUtil.GetPerlCount(factoryFarm.timer.totalTime);
                                }

                            }

                        }

                    }

                }
                AllPearlCount = numUseReset;
                completePageObj.SetAllPearlNumber(numUseReset);
                 completePageObj.SetAllImmediateClick(() =>
                 {
                     AllImmediatelyClickDelegate();
                 });
            }
            else
            {
                completePageObj.SetButtonType(ButtonType.okay);
            }

            // Progress is totalTime over maxTime, e.g. 30 of 120 gives 0.25.
            completePageObj.progressBar.Value = (float)(timer.totalTime / timer.maxTime);

        }
    }

    /// <summary>
    /// Same widget setup as the crop plot, except that the icon uses the product row's gain item
    /// and is skipped when no row is loaded; the widget is named after the structure with
    /// HarvestPopup appended.
    /// </summary>
    private void InitHarvestUI()
    {
        if (GlobalSceneController.instance.currentScene != SceneType.Main)
            return;

        GUIControllerBase guiBase = GUIControlMgr.instance.CreateHaverst(strCon, ATTACHTYPE.Harvest);
        harvest = guiBase as HarvestUIPage;
        harvest.Init();

        if (productInfo != null)
        {
            var itemInfo = TableInfo.instance.GetItemInfo(productInfo.gainItemIndex);
            harvest.SetHarvestImage(itemInfo.pos * 64, itemInfo.imageIndex);
        }

        harvest.gameObject.name = base.gameObject.name + "HarvestPopup";

        System.Action harvestClick = (System.Action)(() =>
        {
            // The click is refused with an error only when the product has no stack, the ranch is
            // not dead and no slot is free for it.
            if (!InventoryMgr.instance.GetSlotItemCheck(productInfo.gainItemIndex) && plantsState != EPlantsState.DEAD && !InventoryMgr.instance.GetEmptySlotCheck(productInfo.gainItemIndex))
            {
                GUIPopupController.instance.CreateErrorMessageBox(
                    LanguageMgr.instance.GetEtc(50074).explanation, LanguageMgr.instance.GetEtc(50509).explanation, null, null, null);

                return;
            }

            // In the Main scene COMPLETE or DEAD sends a collect request; otherwise a dead ranch
            // asks for revival.
            if (GlobalSceneController.instance.currentScene == SceneType.Main)
            {
                if (plantsState == EPlantsState.COMPLETE || plantsState == EPlantsState.DEAD)
                {
                    LandMgr.instance.SendCollect(strCon, productInfo.gainItemIndex, plantsState);
                    return;
                }
            }
            if (plantsState == EPlantsState.DEAD)
            {
                LandMgr.instance.SendRevival(strCon);
            }
        }
        );

        harvest.harvestClick = harvestClick;
    }

    /// <summary>
    /// Registers with FarmMgr on every call, but the setup below runs once per instance (guarded by
    /// isStart) and never for the object held in LandMgr.makingObj; isAnimal is set in all cases.
    /// </summary>
    public override void _Start()
    {
        if (!FarmMgr.instance.list.Contains(this))
        {
            FarmMgr.instance.Add(this);
        }

        if (LandMgr.instance.makingObj != gameObject)
        {
            if (isStart == true)
            {
                return;
            }
            isStart = true;

            // A zero-length timer is created first because PlantFarm sets the production time on
            // it without a null check.
            timer = new CustomTimer(0);

            StructureController structCon = GetComponent<StructureController>();
            productInfo = TableInfo.instance.GetFactoryProductInfo(structCon.structureInfo.keyString);

            // Any existing widget is destroyed before a new one is built, so repeated setup does
            // not leave two widgets.
            if (harvest != null)
            {
                UnityEngine.MonoBehaviour.Destroy(harvest.gameObject);
            }

            InitHarvestUI();

            // Without a product row the ranch keeps its default times and is never planted.
            if (productInfo != null)
            {
                decayTime = productInfo.decayTime;
                mProductTime = productInfo.productTime;
                animInfo = TableInfo.instance.GetStructureAnimInfo(productInfo.keyString);

                PlantFarm(productInfo.index);
            }
        }

        isAnimal = true;
    }

    /// <summary>
    /// In the friends_scene level only the base clear runs. Otherwise a COMPLETE ranch pays out,
    /// and a ranch in any state with plantObj set has its widget hidden, its timer rearmed and goes
    /// to NONE.
    /// </summary>
    public override void ClearFarm()
    {
        base.ClearFarm();
        if(Application.loadedLevelName != "friends_scene")
        {
            if (plantObj != null)
            {
                if(plantsState == EPlantsState.COMPLETE)
                {
                    // Needs room for the full gain count; without it a message box is shown and
                    // the state is left unchanged.
                    if(!InventoryMgr.instance.GetEmptySlotCheck(productInfo.gainItemIndex, productInfo.gainItemCount))
                    {
                        var messageBox = GUIPopupController.instance.
                            CreateMessageBox(string.Empty, LanguageMgr.instance.GetEtc(50004).explanation);
                        messageBox.SetButtonType(new ButtonType[]{ButtonType.okay});

                        return;
                    }

                    // With a player tooltip present the tooltip is destroyed and the drop also
                    // carries a heart count of 1; otherwise only the item and exp drop.
                    if(strCon != null && strCon.playerTooltip != null)
                    {
                        MonoBehaviour.Destroy(strCon.playerTooltip);
                        DropItemControllPage.DropItemAndExpAndHeart(this, productInfo.gainItemIndex, productInfo.gainItemCount, productInfo.exp, 1);
                    }
                    else
                    {
                        DropItemControllPage.DropItemAndExp(this, productInfo.gainItemIndex, productInfo.gainItemCount, productInfo.exp);
                    }
                }

                if (harvest != null)
                    harvest.Hide();

                // The timer is rearmed to a full production cycle before returning to NONE.
                if (timer != null)
                    timer.SetTimer(mProductTime);

                SetState(EPlantsState.NONE);
            }
            else
            {
                Debug.LogError("plantObj is null");
            }
        }
    }

    /// <summary>
    /// Empty override, so a ranch never opens the plant picker.
    /// </summary>
    public override void OpenPlantSelectUI()
    {
    }

    /// <summary>
    /// The structure itself becomes plantObj, so later plantObj checks pass without a separate
    /// model, and the ranch waits in NONE until Plant is called. Index 0 or below only logs an
    /// error.
    /// </summary>
    public override void PlantFarm(int index)
    {
        base.PlantFarm(index);
        if(index > 0)
        {
            // timer must already exist; _Start creates it before calling this.
            timer.SetTimer(productInfo.productTime);

            plantObj = gameObject;

            SetState(EPlantsState.NONE);

        }
        else
        {
            Debug.LogError(index + " is don't contain");
        }
    }

    public virtual void Plant()
    {
        Plant(false);

    }

    /// <summary>
    /// Production starts only for a product index of 0 or more that LandMgr reports as payable; the
    /// payment is made with isPlus passed through and the ranch enters SPROUT. Otherwise nothing
    /// happens.
    /// </summary>
    public virtual void Plant(bool isPlus)
    {
        if (productInfo.index > -1 && LandMgr.instance.isPaymentProduct(productInfo.index))
        {
            LandMgr.instance.PaymentProduct(productInfo.index, isPlus);
            SetState(EPlantsState.SPROUT);
        }
    }

    /// <summary>
    /// Clicks are ignored until the structure's mBldgIdx is above 0.
    /// </summary>
    public override void ClickEvent()
    {
        if (strCon.mBldgIdx > 0)
        {
            if (GlobalSceneController.instance.currentScene == SceneType.Main)
            {
                // In Main a finished product with no existing stack and no free slot is refused
                // with an error before the base click runs.
                if (plantsState == EPlantsState.COMPLETE && !InventoryMgr.instance.GetSlotItemCheck(productInfo.gainItemIndex) && !InventoryMgr.instance.GetEmptySlotCheck())
                {
                    GUIPopupController.instance.CreateErrorMessageBox(LanguageMgr.instance.GetEtc(50074).explanation, LanguageMgr.instance.GetEtc(50509).explanation, null, null, null);
                    return;
                }
                base.ClickEvent();
                // Plays the make clip once unless production is already running (SPROUT or
                // INTERMEDIATE).
                if (plantsState != EPlantsState.INTERMEDIATE && plantsState != EPlantsState.SPROUT)
                    PlayAnimation(animInfo.make, true);
                if (plantsState == EPlantsState.COMPLETE || plantsState == EPlantsState.DEAD)
                {
                    return;
                }
                // An idle ranch opens the feeding flow.
                if (plantsState == EPlantsState.NONE)
                {
                    ShowFeedingPopup();
                }
            }
            else
            {
                base.ClickEvent();
                if (plantsState != EPlantsState.INTERMEDIATE && plantsState != EPlantsState.SPROUT)
                    PlayAnimation(animInfo.make, true);
            }
        }
    }

    /// <summary>
    /// Counts the held amount of each ingredient the product row uses (index 0 or more). If LandMgr
    /// reports the product payable, a collect-union request is sent in the Main scene; otherwise an
    /// ingredient popup shows what is short. The popup's icon slots are ingredient 1 in slot 0, the
    /// product in slot 1 and ingredient 2 in slot 2.
    /// </summary>
    protected virtual void ShowFeedingPopup()
    {
        #region [기본 즉 공장들]

        List<REQUIRE_COUNTINFO> listImg = new List<REQUIRE_COUNTINFO>();
        string itemName = LanguageMgr.instance.GetItem(productInfo.keyString).name;
        string descStr;
        TableInfo.FactoryProductInfo factoryProductInfo = TableInfo.instance.GetFactoryProductInfo(productInfo.keyString);

        // An unused ingredient (negative index) yields -1 and adds no row to the list.
        int item1Count = factoryProductInfo.item1Index >= 0 ? InventoryMgr.instance.GetItemCount(factoryProductInfo.item1Index) : -1;
        if (item1Count > -1)
        {
            listImg.Add(GetImageInfo(item1Count, factoryProductInfo.item1Count));
        }

        int item2Count = factoryProductInfo.item2Index >= 0 ? InventoryMgr.instance.GetItemCount(factoryProductInfo.item2Index) : -1;
        if (item2Count > -1)
        {
            listImg.Add(GetImageInfo(item2Count, factoryProductInfo.item2Count));
        }

        if (LandMgr.instance.isPaymentProduct(productInfo.index))
        {
            if (GlobalSceneController.instance.currentScene == SceneType.Main)
            {
                LandMgr.instance.SendCollectUnion(gameObject);
            }
        }
        else
        {
            descStr = LanguageMgr.instance.GetKeyStringLocale(productInfo.keyString).notEnough;
            Popup_FactoryIngredient ingrPopup = GUIPopupController.instance.CreatePopup_FactoryIngredient(itemName, descStr, listImg, factoryProductInfo.gainItemIndex);
            // itemTotalCount plus one also counts the product: one ingredient gives 2 icons, two
            // give 3; other counts keep the popup's default icon sizes.
            if (factoryProductInfo.itemTotalCount + 1 == 2)
            {
                ingrPopup.SetIconImageSize(TableInfo.instance.GetItemImageSize(ingrPopup.mImages[0].transform, factoryProductInfo.item1Index), 0);
                ingrPopup.SetIconImageSize(TableInfo.instance.GetItemImageSize(ingrPopup.mImages[1].transform, factoryProductInfo.gainItemIndex), 1);
            }
            else if (factoryProductInfo.itemTotalCount + 1 == 3)
            {
                ingrPopup.SetIconImageSize(TableInfo.instance.GetItemImageSize(ingrPopup.mImages[0].transform, factoryProductInfo.item1Index), 0);
                ingrPopup.SetIconImageSize(TableInfo.instance.GetItemImageSize(ingrPopup.mImages[1].transform, factoryProductInfo.gainItemIndex), 1);
                ingrPopup.SetIconImageSize(TableInfo.instance.GetItemImageSize(ingrPopup.mImages[2].transform, factoryProductInfo.item2Index), 2);
            }
            ingrPopup.SetStructTime(TableInfo.instance.GetFactoryProductInfo(factoryProductInfo.keyString).productTime);
        }

        #endregion
    }

    /// <summary>
    /// Pairs the held and required counts and flags a shortage when held is below required, e.g. 2
    /// of 3 is short, 3 of 3 is not.
    /// </summary>
    REQUIRE_COUNTINFO GetImageInfo(int count, int make)
    {
        REQUIRE_COUNTINFO info;
        info = new REQUIRE_COUNTINFO();

        info.mHaveCount = count;
        info.mRequireCount = make;

        if (count >= make)
        {
            info.isShortage = false;
        }
        else
        {
            info.isShortage = true;
        }

        return info;
    }

    /// <summary>
    /// Plays the named clip first and queues the other after it: idle then make, or make then idle
    /// for any other name. Requires the animation option on and a non-empty key string; the wrap
    /// mode is set on the named clip only.
    /// </summary>
    protected void PlayAnimation(string animName, bool isOnce)
    {
        if (Singleton<OptionMgr>.instance.GetAnimation() && animInfo.keyString != null && animInfo.keyString != string.Empty)
        {
            WrapMode wrapMode = (isOnce) ? WrapMode.Once : WrapMode.Loop;

            Animation anim = GetComponentInChildren<Animation>();

            anim[animName].wrapMode = wrapMode;

            if (animName == animInfo.idle)
            {
                anim.Play(animInfo.idle);
                anim.PlayQueued(animInfo.make);
            }
            else
            {
                anim.Play(animInfo.make);
                anim.PlayQueued(animInfo.idle);
            }
        }
    }

    /// <summary>
    /// Uses the passed row, not the field: crossfades to make at once and queues idle after the
    /// others finish, each fade lasting 1 second; nothing happens when no Animation is found in the
    /// children.
    /// </summary>
    protected void PlayAnimation(TableInfo.StructureAnimInfo animInfo)
    {
        if (Singleton<OptionMgr>.instance.GetAnimation() && animInfo.keyString != string.Empty)
        {
            Animation anim = GetComponentInChildren<Animation>();

            if (anim != null)
            {
                anim.CrossFadeQueued(animInfo.make, 1, QueueMode.PlayNow);
                anim.CrossFadeQueued(animInfo.idle, 1, QueueMode.CompleteOthers);
            }
        }
    }

    /// <summary>
    /// Does not call the base event. Idle states (NONE, COMPLETE, DEAD) play idle on loop and the
    /// last two remove the effect; running states play make on loop and spawn the effect. The
    /// worker count is refreshed on every call, even without animInfo.
    /// </summary>
    protected override void StateChangeEvent(EPlantsState nextState)
    {
        if (animInfo != null)
        {
            switch (nextState)
            {
                case EPlantsState.NONE:
                    PlayAnimation(animInfo.idle, false);
                    break;
                case EPlantsState.COMPLETE:
                    PlayAnimation(animInfo.idle, false);
                    RemoveEffect();
                    break;
                case EPlantsState.DEAD:
                    PlayAnimation(animInfo.idle, false);
                    RemoveEffect();
                    break;
                case EPlantsState.SPROUT:
                case EPlantsState.INTERMEDIATE:
                    PlayAnimation(animInfo.make, false);
                    SpawnEffect();
                    break;
            }
        }

        LandWorkerMgr.instance.RefreshWorkerCount();
    }

    /// <summary>
    /// COMPLETE shows the harvest icon and DEAD shows the clear button, but only when the structure
    /// has no player tooltip; otherwise the widget is hidden.
    /// </summary>
    protected override void SetStateUI(EPlantsState nextState)
    {
        base.SetStateUI(nextState);

        switch (nextState)
        {
            case EPlantsState.COMPLETE:
                if (harvest != null)
                {
                    if (strCon != null && strCon.playerTooltip == null)
                    {
                        var itemInfo = TableInfo.instance.GetItemInfo(productInfo.gainItemIndex);
                        harvest.SetHarvestImage(itemInfo.pos * 64, itemInfo.imageIndex);
                        harvest.ShowHarvest();
                    }
                    else
                    {
                        harvest.Hide();
                    }
                }
                break;
            case EPlantsState.DEAD:
                if (harvest != null)
                {
                    if (strCon != null && strCon.playerTooltip == null)
                    {
                        harvest.ShowClear();
                    }
                    else
                    {
                        harvest.Hide();
                    }
                }
                break;
        }
    }

	/// <summary>
	/// Runs TempPlaySound every frame.
	/// </summary>
	void Update()
    {
        TempPlaySound();
    }

    /// <summary>
    /// Same SpotMgr list updates as the crop plot in AnotherLand, then the base state change, then
    /// a parameterless Refresh.
    /// </summary>
    public override void SetState(EPlantsState _plantsState)
    {
        if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
        {
            switch (_plantsState)
            {
                case EPlantsState.SPROUT:
                case EPlantsState.INTERMEDIATE:
                    SpotMgr.instance.Add(ESpotType.Immediately, gameObject);
                    break;
                case EPlantsState.COMPLETE:
                    SpotMgr.instance.Remove(ESpotType.Immediately, gameObject);
                    if (strCon != null && strCon.playerTooltip != null)
                    {
                        SpotMgr.instance.Remove(ESpotType.Revival, gameObject);
                    }
                    break;
                case EPlantsState.DEAD:
                    if (strCon != null && strCon.playerTooltip == null)
                    {
                        SpotMgr.instance.Remove(ESpotType.Immediately, gameObject);
                        SpotMgr.instance.Add(ESpotType.Revival, gameObject);
                    }
                    else
                    {
                        SpotMgr.instance.Remove(ESpotType.Revival, gameObject);
                    }
                    break;
            }
        }
        base.SetState(_plantsState);

        Refresh();
    }

    /// <summary>
    /// Loads the effect prefab once and places it 3 units above the structure (Translate works in
    /// local space), parented so it moves with the structure.
    /// </summary>
    private void SpawnEffect()
    {
        if (prefabObj == null)
        {
            GameObject obj = ResourceMgr.instance.Load("Prefab/fx_ranch_make_002") as GameObject;
            prefabObj = GameObject.Instantiate(obj) as GameObject;
            prefabObj.transform.position = transform.position;
            prefabObj.transform.Translate(new Vector3(0, 3, 0));
            prefabObj.transform.parent = transform;
        }
    }

    private void RemoveEffect()
    {
        if (prefabObj != null)
        {
            GameObject.Destroy(prefabObj);
        }
    } 

    /// <summary>
    /// Maps server times to a state: index 0 goes to NONE, a ranch in a state before SPROUT is
    /// moved to SPROUT, and then the times decide. The product row's decayTime is overwritten with
    /// the gap between the two times, e.g. 1000 and 1600 give 600.
    /// </summary>
    public override void Refresh(int index, double completeTime, double decayTime)
    {
        if (index == 0)
        {
            SetState(EPlantsState.NONE);
            return;
        }

        if (plantsState < EPlantsState.SPROUT)
        {
            SetState(EPlantsState.SPROUT);
        }

        double currentTime = LandMgr.instance.dMainTime / 1;

        if (timer != null)
        {
            productInfo.decayTime = (int)(decayTime - completeTime);

            // Still producing: the timer is reset to a full cycle and advanced by the time already
            // elapsed, e.g. productTime 300, completeTime 1000 and current time 900 give
            // CalcTime(200).
            if (currentTime < completeTime)
            {
                timer.SetTimer(productInfo.productTime);
                timer.Reset();
                SetState(EPlantsState.SPROUT);

                timer.CalcTime((float)(productInfo.productTime - (completeTime - currentTime)));
            }
            else if (currentTime < decayTime)
            {
                // Between completion and decay the ranch is COMPLETE.
                SetState(EPlantsState.COMPLETE);
                timer.CalcTime((float)(completeTime - (currentTime)));
            }
            else
            {
                // Past decayTime the ranch is DEAD.
                SetState(EPlantsState.DEAD); 
            }
        }
    }
}
