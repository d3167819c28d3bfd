/*
 * Handles the random-output auto farm's finish-now flow and trims its state changes outside the
 * main land. OpenCompletePage builds one progress popup for the item being made, showing its name,
 * time and pearl cost, and its immediate button routes to immediatelyClickDelegate. That method
 * checks cash against the same pearl count, then opens a confirm popup whose action calls
 * FastProduct and destroys the page. SetState and SetStateUI filter growth states and the harvest
 * icon by scene before deferring to the base class.
 */
using UnityEngine;

public class RandAutoFarmInfo : AutoFarmInfo
{
	public RandAutoFarmInfo()
	{
	}

	public override void OpenCompletePage()
	{
		// Only one page exists at a time; the button and exit callbacks clear this field so a
		// later call can build a new one.
		if (this.completePageObj != null)
		{
			return;
		}
		TableInfo.StructureInfo structureInfo = base.GetComponent<StructureController>().structureInfo;
		this.completePageObj = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress2D);
		this.completePageObj.SetProductType(ProductType.etc);
		this.completePageObj.SetTimeText(this.timer.GetStringTime());
		string keyString = Singleton<TableInfo>.instance.GetItemInfo(this.currentItemIndex).keyString;
		this.completePageObj.SetExplanation(string.Format(Singleton<LanguageMgr>.instance.GetEtc(50354).explanation, Singleton<LanguageMgr>.instance.GetItem(keyString).name));
		this.completePageObj.SetPearlNumber(TempUtil.GetPerlCount((double)this.timer.totalTime));
		this.completePageObj.SetOnlyImmediate(true);
		this.completePageObj.SetTitle(Singleton<LanguageMgr>.instance.GetItem(structureInfo.keyString).name);
		this.completePageObj.SetImmediateClick(delegate
		{
			this.immediatelyClickDelegate();
		});
		SimpleSprite component = this.completePageObj.transform.Find("CropBase/Image").GetComponent<SimpleSprite>();
		component.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(component.transform, this.currentItemIndex));
		this.completePageObj.SetButtonClick(delegate
		{
			this.completePageObj = null;
		});
		this.completePageObj.SetExitClick(delegate
		{
			this.completePageObj = null;
		});
		// The bar fills as totalTime falls against maxTime, for example totalTime 30 and maxTime
		// 120 give 1 - 0.25 = 0.75.
		this.completePageObj.progressBar.Value = 1f - (float)(this.timer.totalTime / (double)this.timer.maxTime);
		this.completePageObj.SetButtonType(ButtonType.immediately);
	}

	protected override void immediatelyClickDelegate()
	{
		// Uses the same pearl count shown on the page, so the cost checked matches the cost
		// displayed.
		if (!Singleton<UserInfo>.instance.canBuyItemByCash(TempUtil.GetPerlCount((double)this.timer.totalTime)))
		{
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notenoughcash).explanation, Singleton<LanguageMgr>.instance.GetEtc(50002).explanation, null, null, null);
			if (this.completePageObj != null)
			{
				UnityEngine.Object.Destroy(this.completePageObj.gameObject);
			}
			return;
		}
		string keyString = Singleton<TableInfo>.instance.GetItemInfo(this.currentItemIndex).keyString;
		Popup_Allimmediate popup_Allimmediate = GUIPopupController.instance.CreatePopup_Allimmediate(Singleton<LanguageMgr>.instance.GetItem(keyString).name, TempUtil.GetPerlCount((double)this.timer.totalTime), this.currentItemIndex, false);
		// Production is finished only when the player confirms in the second popup, not on the
		// first immediate click.
		popup_Allimmediate.OneImediatelyAction = delegate
		{
			this.FastProduct();
			if (this.completePageObj != null)
			{
				UnityEngine.Object.Destroy(this.completePageObj.gameObject);
			}
		};
	}

	public override void SetState(FarmBase.EPlantsState _plantsState)
	{
		if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			// In the AnotherLand scene, requests for these two states are dropped and the farm
			// keeps its current state.
			if (_plantsState == FarmBase.EPlantsState.SPROUT || _plantsState == FarmBase.EPlantsState.INTERMEDIATE)
			{
				return;
			}
		}
		base.SetState(_plantsState);
	}

	protected override void SetStateUI(FarmBase.EPlantsState nextState)
	{
		// Outside the main land a finished farm hides its harvest icon and skips the base UI
		// update entirely.
		if (!ManagerBase<LandMgr>.instance.IsMainScene() && nextState == FarmBase.EPlantsState.COMPLETE)
		{
			if (this.harvest != null)
			{
				this.harvest.Hide();
			}
		}
		else
		{
			if (this.harvest != null)
			{
				// Points the harvest icon at the sprite of the current item before the base class
				// shows it.
				this.harvest.harvestImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(((Component)this.harvest.harvestImage).transform, this.currentItemIndex));
			}
			base.SetStateUI(nextState);
		}
	}
}
