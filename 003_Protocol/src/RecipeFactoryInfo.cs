/*
 * Drives a crafting building that opens a full-screen page instead of growing crops. _Start sets
 * the idle state and a fresh timer. Each frame DefaultUpdateMode watches for a click in normal
 * build mode, records the selected structure and calls ClickEvent. In the main scene that opens
 * the smithy or lumbermill page when idle, or passes the click to the base handling while work is
 * in progress.
 */
using UnityEngine;

public class RecipeFactoryInfo : FarmInfo
{
	/// <summary>
	/// Starts at -1 and takes the first hero's type on the first idle click made while a hero
	/// exists.
	/// </summary>
	protected int currentRecipeType = -1;

	public RecipeFactoryInfo()
	{
	}

	public override void _Start()
	{
		if (ManagerBase<LandMgr>.instance.makingObj != base.gameObject)
		{
			// Skipped while this object is the one being placed, so that object keeps the timer it
			// already has.
			this.timer = new CustomTimer(0);
		}
		this.SetState(FarmBase.EPlantsState.NONE);
		this.isAnimal = true;
	}

	protected virtual bool ClickCondition()
	{
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			return true;
		}
		return false;
	}

	public override void ClickEvent()
	{
		if (this.ClickCondition())
		{
			// A click while idle or selecting opens a page; clicks in the complete state do
			// nothing here.
			if (this.plantsState == FarmBase.EPlantsState.NONE || this.plantsState == FarmBase.EPlantsState.SELECTPLANT)
			{
				if (Singleton<UserInfo>.instance.heros.Count > 0 && this.currentRecipeType != Singleton<UserInfo>.instance.heros[0].type && Singleton<UserInfo>.instance.heros.Count > 0)
				{
					this.currentRecipeType = Singleton<UserInfo>.instance.heros[0].type;
				}
				if (base.GetComponent<StructureController>().structureInfo.keyString == "smith01")
				{
					// The smithy needs a hero; without one, a hire popup appears whose button
					// opens the invite page.
					if (Singleton<UserInfo>.instance.heros.Count == 0)
					{
						PopupTypeHero popupTypeHero = GUIPopupController.instance.CreateHeroPopup(PopupTypeHero.PopupHeroState.Hire, null, null, null);
						popupTypeHero.button1Click = new System.Action(ManagerBase<LandMgr>.instance.ShowHeroInvitePage);
					}
					else
					{
						ManagerBase<UIFullController>.instance.CreateSmithyPage();
					}
				}
				else
				{
					ManagerBase<UIFullController>.instance.CreateLumbermillPage();
				}
			}
			else if (this.plantsState != FarmBase.EPlantsState.COMPLETE)
			{
				this.BaseClickEvent();
			}
		}
		// Runs on every click, even outside the main scene where the click otherwise does nothing.
		this.PlayAnimation(true);
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	public override void SetState(FarmBase.EPlantsState _plantsState)
	{
		this.plantsState = _plantsState;
		// Every listed state picks the same update mode; a state not listed keeps whatever mode
		// was set before.
		switch (this.plantsState)
		{
		case FarmBase.EPlantsState.NONE:
			this.UpdateMode = new System.Action(this.DefaultUpdateMode);
			break;
		case FarmBase.EPlantsState.SELECTPLANT:
			this.UpdateMode = new System.Action(this.DefaultUpdateMode);
			break;
		case FarmBase.EPlantsState.SPROUT:
		case FarmBase.EPlantsState.INTERMEDIATE:
			this.UpdateMode = new System.Action(this.DefaultUpdateMode);
			break;
		case FarmBase.EPlantsState.COMPLETE:
			this.UpdateMode = new System.Action(this.DefaultUpdateMode);
			break;
		}
		base.StateChangeEvent(this.plantsState);
	}

	protected override void DefaultUpdateMode()
	{
		if (ManagerBase<LandMgr>.instance.state == LandMgr.EBuildState.BuildState_Normal && ManagerBase<PickController>.instance.isClick(base.gameObject))
		{
			GameObject clickObj = ManagerBase<PickController>.instance.GetClickObj();
			// The clicked object is stored as the selected farm before ClickEvent runs.
			ManagerBase<LandMgr>.instance.selectedFarmObj = clickObj.GetComponent<StructureBase>();
			this.ClickEvent();
		}
	}
}
