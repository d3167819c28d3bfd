/*
 * Drives a crop plot. PlantFarm loads a row from the plant table, spawns that plant's model under
 * this object and starts the growth timer. Refresh resynchronises the plot from server data (type
 * index, complete time and decay time) and picks SPROUT, COMPLETE or DEAD. State changes go
 * through SetState, which in the AnotherLand scene also updates SpotMgr lists, and
 * StateChangeEvent, which toggles the model's growth-stage children. A harvest widget built by
 * InitHarvestUI turns clicks into LandMgr collect or revival requests, and ClearFarm removes a
 * crop, drops the product of a finished one and returns the plot to SELECTPLANT.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PlantFarmInfo : FarmInfo 
{
	public PlantFarmInfo() : base()
    {
	}

    /// <summary>
    /// The base start runs only when no plant model exists yet, so a plot that already holds a
    /// model keeps it; the harvest widget is built on every call.
    /// </summary>
    public override void _Start()
    {
        if (plantObj == null)
            base._Start();

        InitHarvestUI();
    }
	
	public override void ClearFarm()
	{
        // Clearing happens only in the Main scene; in any other scene the call does nothing, not
        // even the base clear.
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            base.ClearFarm();
            if (plantObj != null)
            {
                // Needs room for one unit of the product before the model is touched; with a full
                // inventory a message box is shown and this class leaves the model and state as
                // they are.
                if (!InventoryMgr.instance.GetEmptySlotCheck(plantInfo.productIndex, 1))
                {
                    var messageBox = GUIPopupController.instance.
                        CreateMessageBox(string.Empty, LanguageMgr.instance.GetEtc(50004).explanation);
                    messageBox.SetButtonType(new ButtonType[] { ButtonType.okay });

                    return;
                }

                MonoBehaviour.Destroy(plantObj);
                plantObj = null;

                // Only a COMPLETE crop yields its product and exp, and any player tooltip on the
                // structure is removed first; an immature or dead crop is just removed.
                if (plantsState == EPlantsState.COMPLETE)
                {
                    if (strCon != null)
                    {
                        strCon.IsSelectPlant = false;
                        if (strCon.playerTooltip != null)
                        {
                            MonoBehaviour.Destroy(strCon.playerTooltip);
                            strCon.playerTooltip = null;
                        }
                    }

                    DropItemControllPage.DropItemAndExp(this, plantInfo.productIndex, 1, plantInfo.exp);
                }

                // Returns the plot to the empty, choose-a-plant state.
                SetState(EPlantsState.SELECTPLANT);
            }
            else
            {
                Debug.LogError("plantObj is null");
            }
        }
	}
	public override void OpenPlantSelectUI()
	{
        base.OpenPlantSelectUI();
        // The plant picker opens only when LandMgr is in its none state and the plot is empty
        // (SELECTPLANT or NONE).
        if (LandMgr.instance.IsNoneState())
        {
            if (plantsState == EPlantsState.SELECTPLANT || plantsState == EPlantsState.NONE)
            {
                LandMgr.instance.OpenPlantSelectUI();
            }
        }
	}

    /// <summary>
    /// Builds the harvest widget for this structure and wires its click handler; outside the Main
    /// scene it returns at once and harvest stays as it was. The icon comes from mProductIndex, so
    /// it shows whatever product was set before this call; its offset is the item's pos times 64,
    /// e.g. pos 3 gives 192.
    /// </summary>
    private void InitHarvestUI()
    {
        if (GlobalSceneController.instance.currentScene != SceneType.Main)
            return;

        GUIControllerBase guiBase = GUIControlMgr.instance.CreateHaverst(strCon, ATTACHTYPE.Harvest);
        harvest = guiBase as HarvestUIPage;
        harvest.Init();

        var itemInfo = TableInfo.instance.GetItemInfo(mProductIndex);
        harvest.SetHarvestImage(itemInfo.pos * 64, itemInfo.imageIndex);

        System.Action harvestClick = (System.Action)(() =>
        {
            if (LandMgr.instance.IsNoneState())
            {
                // When the product has no stack in the inventory and the plant is alive, the only
                // possible outcome is the no-room warning; the collect and revival paths below run
                // only when a stack exists or the plant is dead.
                if (!InventoryMgr.instance.GetSlotItemCheck(plantInfo.productIndex) && plantsState != EPlantsState.DEAD)
                {
                    if (!InventoryMgr.instance.GetEmptySlotCheck(plantInfo.productIndex))
                    {
                        var messageBox = GUIPopupController.instance.CreateMessageBox(LanguageMgr.instance.GetEtc(50074).explanation, LanguageMgr.instance.GetEtc(50509).explanation);
                        messageBox.SetButtonType(new ButtonType[] { ButtonType.okay });

                        return;
                    }
                }
                else
                {
                    if (GlobalSceneController.instance.currentScene == SceneType.Main)
                    {
                        // Mature and dead plots both go through SendCollect with the current
                        // state, then the widget is hidden.
                        if (plantsState == EPlantsState.COMPLETE || plantsState == EPlantsState.DEAD)
                        {
                            if (InventoryMgr.instance.GetEmptySlotCheck(plantInfo.productIndex) && plantsState == EPlantsState.COMPLETE)
                            {
                                LandMgr.instance.SendCollect(strCon, plantInfo.productIndex, plantsState);
                            }
                            else
                            {
                                LandMgr.instance.SendCollect(strCon, plantInfo.productIndex, plantsState);
                            }

                            if (harvest != null)
                                harvest.Hide();

                            return;
                        }
                    }
                    // In the Main scene a dead plot has already returned above, so this revival
                    // request runs only when the scene at click time is not Main.
                    if (plantsState == EPlantsState.DEAD)
                    {
                        LandMgr.instance.SendRevival(strCon);

                        if (harvest != null)
                            harvest.Hide();
                    }
                }
            }
        }
        );

        harvest.harvestClick = harvestClick;
    }

	/// <summary>
	/// DestroyImmediate removes the old model at once rather than at the end of the frame, so it
	/// never sits beside the new model under this transform.
	/// </summary>
	public override void PlantFarm(int index)
	{
        if (plantObj != null)
        {
            MonoBehaviour.DestroyImmediate(plantObj);
        }

        base.PlantFarm(index);

		// For an index missing from the plant table only an error is logged; the base call has
		// already run, but no model, timer or state change happens here.
		if(TableInfo.instance.plantTable.Contains(index))
        {
            plantInfo = (TableInfo.PlantInfo)TableInfo.instance.plantTable[index];

            // Caches the table values that Refresh and the harvest icon read later; an existing
            // timer is reused and set to the new product time.
            decayTime = plantInfo.decayTime;
            mProductTime = plantInfo.productTime;
            mProductIndex = plantInfo.productIndex;

            if (harvest != null)
            {
                var itemInfo = TableInfo.instance.GetItemInfo(plantInfo.productIndex);
                harvest.SetHarvestImage(itemInfo.pos * 64, itemInfo.imageIndex);
            }

            if (timer == null)
                timer = new CustomTimer(mProductTime);
            else
                timer.SetTimer(mProductTime);

            // The model is placed at the plot's position and parented to it; StateChangeEvent
            // later toggles its children named farm_sprout, farm_intermediate, farm_complete and
            // farm_dead.
            plantObj = GameObject.Instantiate(ResourceMgr.instance.LoadFromTable(plantInfo.keyString)) as GameObject;
            plantObj.transform.position = transform.position;
            plantObj.transform.parent = transform;

            SetState(EPlantsState.SPROUT);

            // If LandWorkerMgr reports a pop worker for this object, PopWork is called for it once
            // the plant is placed.
            if (LandWorkerMgr.instance.IsPopWorker(gameObject))
            {
                LandWorkerMgr.instance.PopWork(gameObject);
            }
		}
		else
		{
            Debug.LogError(index + " is don't contain");
		}
	}

    /// <summary>
    /// Each growth state shows one stage child of the model and hides the others; NONE and
    /// SELECTPLANT leave the model untouched. INTERMEDIATE does not touch farm_complete, which is
    /// still hidden when the plant has come through SPROUT.
    /// </summary>
    protected override void StateChangeEvent(EPlantsState nextState)
    {
        base.StateChangeEvent(nextState);
        switch (nextState)
        {
            case EPlantsState.NONE:
                break;
            case EPlantsState.SELECTPLANT:
                break;
            case EPlantsState.SPROUT:
                SetPlantVisible(plantObj, "farm_sprout", true);
                SetPlantVisible(plantObj, "farm_intermediate", false);
                SetPlantVisible(plantObj, "farm_complete", false);
                SetPlantVisible(plantObj, "farm_dead", false);
                break;
            case EPlantsState.INTERMEDIATE:
                SetPlantVisible(plantObj, "farm_intermediate", true);
                SetPlantVisible(plantObj, "farm_sprout", false);
                SetPlantVisible(plantObj, "farm_dead", false);
                break;
            case EPlantsState.COMPLETE:
                SetPlantVisible(plantObj, "farm_sprout", false);
                SetPlantVisible(plantObj, "farm_intermediate", false);
                SetPlantVisible(plantObj, "farm_complete", true);
                SetPlantVisible(plantObj, "farm_dead", false);
                break;
            case EPlantsState.DEAD:
                SetPlantVisible(plantObj, "farm_sprout", false);
                SetPlantVisible(plantObj, "farm_intermediate", false);
                SetPlantVisible(plantObj, "farm_complete", false);
                SetPlantVisible(plantObj, "farm_dead", true);
                break;
        }
    }

    /// <summary>
    /// In the AnotherLand scene SpotMgr lists are updated before the base state change: growing
    /// plots join Immediately, complete plots leave Immediately (and leave Revival when a tooltip
    /// exists), and dead plots without a tooltip move from Immediately to Revival, otherwise they
    /// leave Revival.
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
    }

	/// <summary>
	/// Resynchronises from server data: index 0 means an empty plot, a changed index swaps the
	/// plant, and then the times decide the state. Both times are compared against
	/// LandMgr.dMainTime.
	/// </summary>
	public override void Refresh(int index, double completeTime, double decayTime)
	{
        base.Refresh(index, completeTime, decayTime);

        // Empty plot: the model is dropped, and outside the main scene a plot that was still
        // growing is taken off the Immediately spot list before returning to SELECTPLANT.
        if (index == 0)
        {
            if (plantObj != null)
            {
                MonoBehaviour.Destroy(plantObj);
                plantObj = null;
            }

            if (!LandMgr.instance.IsMainScene())
            {
                if (plantsState == EPlantsState.SPROUT || plantsState == EPlantsState.INTERMEDIATE)
                {
                    SpotMgr.instance.Remove(ESpotType.Immediately, gameObject);
                }
            }

            SetState(EPlantsState.SELECTPLANT);
            return;
        }

        // A different plant type replaces the cached table values and destroys the harvest widget
        // so the block below rebuilds it with the new icon, then spawns the new model in SPROUT.
        if (index != plantInfo.typeIndex)
        {
            plantInfo = (TableInfo.PlantInfo)TableInfo.instance.plantTable[index];

            this.decayTime = plantInfo.decayTime;
            mProductTime = plantInfo.productTime;
            mProductIndex = plantInfo.productIndex;

            if (harvest != null)
            {
                MonoBehaviour.Destroy(harvest.gameObject);
                harvest = null;
            }

            if (plantObj != null)
            {
                MonoBehaviour.DestroyImmediate(plantObj);
            }

            plantObj = GameObject.Instantiate(ResourceMgr.instance.LoadFromTable(plantInfo.keyString)) as GameObject;
            plantObj.transform.position = transform.position;
            plantObj.transform.parent = transform;

            SetState(EPlantsState.SPROUT);

            if (LandWorkerMgr.instance.IsPopWorker(gameObject))
            {
                LandWorkerMgr.instance.PopWork(gameObject);
            }
        }

        // A freshly built widget is hidden straight away.
        if (harvest == null)
        {
            InitHarvestUI();
            if (harvest != null)
                harvest.Hide();
        }

        double currentTime = LandMgr.instance.dMainTime;

        if (timer != null)
        {
            timer.Reset();
            // A plot whose model is gone but whose index is above 0 is replanted, which rebuilds
            // the model, the timer length and the SPROUT state.
            if (plantObj == null && index > 0)
            {
                PlantFarm(index);
            }

            // Still growing: a plot in a state after INTERMEDIATE (COMPLETE or DEAD) is reset to
            // SPROUT, then the timer is advanced by the time already elapsed. Example: productTime
            // 600, completeTime 1000 and current time 800 give CalcTime(400), i.e. 400 of the 600
            // have passed.
            if (currentTime < completeTime)
            {
                if(plantsState > EPlantsState.INTERMEDIATE)
                {
                    isWorker = true;
                    if (LandWorkerMgr.instance.IsPopWorker(gameObject))
                    {
                        LandWorkerMgr.instance.PopWork(gameObject);
                    }

                    SetState(EPlantsState.SPROUT);
                }

                timer.SetTimer(mProductTime);
                timer.CalcTime((float)(mProductTime - (completeTime - currentTime)));
            }
            else if (currentTime < decayTime)
            {
                // Between completeTime and decayTime the crop is ripe, and the timer gets the time
                // left before decay, e.g. decayTime 1500 at current time 1200 gives 300.
                SetState(EPlantsState.COMPLETE);
                Debug.Log(currentTime - completeTime);
                timer.CalcTime((float)(decayTime - (currentTime)));
            }
            else
            {
                // Past decayTime the crop is dead.
                SetState(EPlantsState.DEAD);
            }
        }
	}
}
