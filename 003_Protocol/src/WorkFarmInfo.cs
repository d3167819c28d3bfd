/*
 * A work farm version of FarmInfo that takes timing and product data from workFarmTable. It builds
 * a harvest UI whose click handler checks inventory space and then sends a collect or revival
 * request, and it drives production with a CustomTimer. Refresh resyncs from server times: a new
 * type index reloads the table entry and spawns a new plant object, then the current main time
 * selects growing, COMPLETE or DEAD. In AnotherLand, SetState adds growing farms to SpotMgr's
 * Immediately list and removes them at COMPLETE.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorkFarmInfo : FarmInfo {

	public override void _Start() {
		base._Start();
		if(exclamation != null) exclamation.Hide();
		
		if(gameObject.name.StartsWith("building_fishinghole_001"))
		{
			if(renderer != null){
				renderer.enabled = false;
			}
		}
	}
	
	protected override void InitUI()
	{
		base.InitUI();
	}
	
	public override void PlantFarm(int index)
	{
		base.PlantFarm(index);
		
		// An unknown index only logs. State, timer and UI stay as base.PlantFarm left them.
		if(Singleton<TableInfo>.instance.workFarmTable.Contains(index))
		{
			plantInfo = (TableInfo.PlantInfo)(Singleton<TableInfo>.instance.workFarmTable[index]);
			decayTime = plantInfo.decayTime;
			mProductTime = plantInfo.productTime;
			mProductIndex = plantInfo.productIndex;
			
			
			// harvest가 있는체크
			if(harvest != null){
				Destroy(harvest.gameObject);
				harvest = null;
			}
			
			// The previous harvest UI is destroyed first, so a replanted farm has only one. The
			// new one shows the product icon at offset pos * 64.
			GUIControllerBase gc = ManagerBase<GUIControlMgr>.instance.CreateHaverst(strCon, ATTACHTYPE.Harvest);
			harvest = (gc as HarvestUIPage);
			harvest.Init();
			
			TableInfo.ItemInfo iinfo = Singleton<TableInfo>.instance.GetItemInfo(mProductIndex);
			harvest.SetHarvestImage(iinfo.pos * 64, iinfo.imageIndex);
			// If the product has no slot yet and the plant is alive, the handler only checks for
			// an empty slot and shows an error when there is none. Otherwise, in the main scene a
			// COMPLETE or DEAD plant sends a collect. Outside it, a DEAD plant sends a revival.
			System.Action harvestEvt = delegate() {
				
				
				// 아이템 체킹
				if((Singleton<InventoryMgr>.instance.GetSlotItemCheck(mProductIndex) == false && plantsState != EPlantsState.DEAD )) {
					
					if(Singleton<InventoryMgr>.instance.GetEmptySlotCheck(mProductIndex) == false) {
						// 꽉찬 상태
						GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, null, null);
						return ;
					}
				}else{
				
					if(GlobalSceneController.instance.currentScene == SceneType.Main)
					{
						if(plantsState == EPlantsState.COMPLETE || plantsState == EPlantsState.DEAD)
						{					
							//  FarmBase.ClickEvent를 타고 들어가서 실행됌
							//   강제다시적용
							ManagerBase<LandMgr>.instance.SendCollect((StructureBase)strCon, mProductIndex);
							return ;
						}
					}
					
					if(plantsState == EPlantsState.DEAD)
					{
						ManagerBase<LandMgr>.instance.SendRevival(strCon);
					}
				}
				
			};
			
			harvest.harvestClick = harvestEvt;
			
			// The timer is created once and then reused, each time restarting a full mProductTime
			// period.
			if(timer == null){
				timer = new CustomTimer(mProductTime);
			}else{
				timer.SetTimer(mProductTime);
			}
			// This goes through this class's SetState override, so in AnotherLand the farm joins
			// the Immediately spot list.
			SetState(EPlantsState.SPROUT);
		}else
		{
			Debug.Log(index + " is don't contain");
		}
	}
	
	public override void ClearFarm()
	{
		
		// Only the main scene clears the farm. In other scenes the call does nothing.
		if(GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			base.ClearFarm();
			
			// plantsState is read after base.ClearFarm. A COMPLETE harvest drops the product and
			// exp, plus a heart when strCon has a player tooltip, which is destroyed here.
			if(plantsState == EPlantsState.COMPLETE )
			{
				if(strCon != null && strCon.playerTooltip != null)
				{
					Destroy(strCon.playerTooltip);
					strCon.playerTooltip = null;
					DropItemControllPage.DropItemAndExpAndHeart(this, mProductIndex, 1, plantInfo.exp, 1);
				}else{
					DropItemControllPage.DropItemAndExp(this, mProductIndex, 1, plantInfo.exp);
				}
			}
			
			if(harvest != null)
				harvest.Hide();
			exclamation = null;
			
			SetState(EPlantsState.SELECTPLANT);
		}
	}
	
	protected override void GrowDownPlantUpdateMode()
	{
		// Clicks are taken only in the normal build state.
		if( ManagerBase<LandMgr>.instance.state == LandMgr.EBuildState.BuildState_Normal 
		   && ManagerBase<PickController>.instance.isClick (this.gameObject))
		{
			ManagerBase<PickController>.instance.GetClickObj();
			ClickEvent();
		}
	}
	
	public override void OpenCompletePage()
	{
		// At most one progress popup is open at a time, and only in the main scene. The cancel and
		// exit callbacks clear completePageObj so the popup can be opened again.
		if( completePageObj == null && ManagerBase<LandMgr>.instance.IsMainScene() )
		{
			completePageObj = GUIPopupController.instance.CreateProgressPopup_Renew (ProgressType_R.progress2D);
			
			completePageObj.SetTimeText(timer.GetStringTime());
			completePageObj.SetPearlNumber(TempUtil.GetPerlCount(timer.totalTime));
			completePageObj.SetOnlyImmediate(true);
			
			completePageObj.SetImmediateClick(() => {
				immediatelyClickDelegate();
			});
			
			completePageObj.SetButtonClick(() => {
				// 취소
				completePageObj = null;
			});
			
			completePageObj.SetExitClick( () => {
				completePageObj = null;
			});
			
			TableInfo.ItemInfo plantItemInfo = Singleton<TableInfo>.instance.GetItemInfo(mProductIndex);
			
			completePageObj.SetExplanation( string.Format(Singleton<LanguageMgr>.instance.GetEtc(50354).explanation, Singleton<LanguageMgr>.instance.GetItem(plantItemInfo.type).name));
			completePageObj.SetTitle( Singleton<LanguageMgr>.instance.GetItem(plantItemInfo.type).name );
						
			Singleton<MtrlMgr>.instance.ItemSetTexture(completePageObj.image64.transform, plantItemInfo.imageIndex);
			completePageObj.SetImageLowleftSize(plantItemInfo.pos * 64);
			completePageObj.SetImagePixelSize(new Vector2(64, 64));
			
			// Example: totalTime 30 with maxTime 120 gives a fill of 0.75.
			completePageObj.progressBar.Value = 1.0f - (float)(timer.totalTime/timer.maxTime);
			
			completePageObj.SetButtonType(ButtonType.immediately);
		}
	}
	

	
	protected override void StateChangeEvent(EPlantsState nextState)
	{
		// COMPLETE and DEAD skip the base event. Every other state goes through it.
		switch(nextState)
		{
		case EPlantsState.COMPLETE:
				break;
		case EPlantsState.DEAD:
				break;
		default:
			base.StateChangeEvent(nextState);
			break;
		}
	
	}	
	
	public override void SetState(EPlantsState _plantsState)
	{
		if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			switch(_plantsState)
			{
				case EPlantsState.SPROUT:
				case EPlantsState.INTERMEDIATE:
				{
					ManagerBase<SpotMgr>.instance.Add(ESpotType.Immediately, this.gameObject);
				}
				break;
				case EPlantsState.COMPLETE:
				{
					ManagerBase<SpotMgr>.instance.Remove(ESpotType.Immediately, this.gameObject);
				}
				break;
				
				default:
				break;
			}
		}else{
			switch(_plantsState)
			{
			case EPlantsState.COMPLETE:
					// In the main scene, reaching COMPLETE asks GameInfo to check the camera view
					// for this structure and its harvest UI.
					Singleton<GameInfo>.instance.CheckMainCamerView(strCon, harvest);
				break;
			}
		}
		
		base.SetState(_plantsState);
	}
	
	public override void Refresh(int index, double completeTime, double decayTime)
	{
		base.Refresh(index, completeTime, decayTime);
		
		// A new type index reloads data from workFarmTable, replaces the harvest UI and spawns a
		// new plant object under this farm.
		if(index != plantInfo.typeIndex)
		{
			plantInfo = (TableInfo.PlantInfo)Singleton<TableInfo>.instance.workFarmTable[index];
			this.decayTime = plantInfo.decayTime;
			mProductTime = plantInfo.productTime;
			mProductIndex = plantInfo.productIndex;
			if(harvest != null)
			{
				Destroy(harvest.gameObject);
				harvest = null;
			}
			
			plantObj = (GameObject)Instantiate(Singleton<ResourceMgr>.instance.LoadFromTable(plantInfo.keyString));
			plantObj.transform.position = transform.position;
			plantObj.transform.parent = transform;
			SetState(EPlantsState.SPROUT);
			
			if(ManagerBase<LandWorkerMgr>.instance.IsPopWorker(this.gameObject))
				ManagerBase<LandWorkerMgr>.instance.PopWork(this.gameObject);
		}
		
		// A missing harvest UI is rebuilt hidden. Unlike the handler in PlantFarm, this one acts
		// only in LandMgr's none state and destroys the UI after sending a collect or revival, so
		// the next Refresh creates it again.
		if(harvest == null)
		{
			GUIControllerBase gc = ManagerBase<GUIControlMgr>.instance.CreateHaverst(strCon, ATTACHTYPE.Harvest);
			harvest = (gc as HarvestUIPage);
			harvest.Init();
			
			TableInfo.ItemInfo iinfo = Singleton<TableInfo>.instance.GetItemInfo(mProductIndex);
			harvest.SetHarvestImage(iinfo.pos * 64, iinfo.imageIndex);
			System.Action harvestEvt = delegate() {
				
				if(ManagerBase<LandMgr>.instance.IsNoneState() )
				{
					
					// 아이템 체킹
					if((Singleton<InventoryMgr>.instance.GetSlotItemCheck(mProductIndex) == false && plantsState != EPlantsState.DEAD)) {
						
						if(Singleton<InventoryMgr>.instance.GetEmptySlotCheck(mProductIndex) == false) {
							// 꽉찬 상태
							GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, null, null);
							return ;
						}
					}else{
					
						if(GlobalSceneController.instance.currentScene == SceneType.Main)
						{
							if(plantsState == EPlantsState.COMPLETE || plantsState == EPlantsState.DEAD)
							{
								
								//  FarmBase.ClickEvent를 타고 들어가서 실행됌
								//   강제다시적용
								ManagerBase<LandMgr>.instance.SendCollect((StructureBase)strCon, mProductIndex);

								if(harvest != null)
								{
									Destroy(harvest.gameObject);
									harvest = null;
								}
								return ;
							}
						}
						
						if(plantsState == EPlantsState.DEAD)
						{
							ManagerBase<LandMgr>.instance.SendRevival(strCon);
							
							if(harvest != null)
							{
								Destroy(harvest.gameObject);
								harvest = null;
							}
						}
					}
					
				}
			}; // harvestEvt
			harvest.harvestClick = harvestEvt;
			harvest.Hide();
		}
		
		// The main time is compared with the server times: before completeTime the farm is
		// growing, before decayTime it is COMPLETE, and after that it is DEAD.
		double curTime = ManagerBase<LandMgr>.instance.dMainTime;
		
		if(timer != null)
		{
			timer.Reset();
			
			if(curTime < completeTime )
			{
				
				// A state numbered after COMPLETE triggers a replant with the worker-farm type
				// index for this structure's key string before the timer is set.
				if((int)plantsState > (int)EPlantsState.COMPLETE)
				{
					int index2 = Singleton<TableInfo>.instance.GetWorkerFarmInfo(strCon.structureInfo.keyString).typeIndex;
					
					PlantFarm(index2);
				}
				
				timer.SetTimer(mProductTime);
				// CalcTime is passed the production time minus the remaining time. Example:
				// productTime 600 with 150 seconds left gives 450.
				timer.CalcTime((float)(mProductTime - (completeTime - curTime)));
			}else if(curTime < decayTime)
			{
				SetState(EPlantsState.COMPLETE);
				// Here curTime has reached completeTime, so the value passed is zero or negative.
				timer.CalcTime((float)(completeTime - curTime));
			}else{
				SetState(EPlantsState.DEAD);
			}
		}
	}
	
	public override void OpenPlantSelectUI()
	{
		// Only when IsUseWorkFarmCon is set. Open controller pages are destroyed first, so
		// LandMgr.wfcPage holds a single page attached to this structure.
		if(Singleton<UserInfo>.instance.IsUseWorkFarmCon)
		{
			if(ManagerBase<LandMgr>.instance.wfcPage != null)
			{
				ManagerBase<LandMgr>.instance.DestroyWorkControllerPages();
			}
			
			GUIControllerBase gc = ManagerBase<GUIControlMgr>.instance.AddAttachObj("NewGUI/PopupNew/WorkFarmControllerPage", strCon, ATTACHTYPE.Harvest);
			
			ManagerBase<LandMgr>.instance.wfcPage = (gc as WorkFarmControllerPage);
			ManagerBase<LandMgr>.instance.wfcPage.Init(strCon);
			
		}
	}
}
