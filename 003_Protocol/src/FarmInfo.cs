/*
 * Runs a farm plot through its growth states (plant selection, sprout, intermediate, complete and
 * dead) by swapping the per-frame handler held in UpdateMode, which LateUpdate calls each frame.
 * SetState stores the new state, restarts the timer for growth or decay, then calls
 * StateChangeEvent for animations and SetStateUI for the exclamation and harvest markers. Clicks
 * pass through ClickEvent to BaseClickEvent, which opens plant selection or the progress popup, or
 * sends collect or revival requests, depending on scene and state. The progress popup lets the
 * player pay, counted by TempUtil.GetPerlCount from the remaining time, to finish this plot or
 * every growing plot of the same plant. completePageObj is shared by the update loop, the popup
 * callbacks and the click handlers. Each popup close path clears it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
public class FarmInfo : FarmBase
{
	/// <summary>
	/// Per-frame handler picked by SetState. It stays null until the first SetState, and LateUpdate
	/// skips it while null.
	/// </summary>
	protected Action UpdateMode;
	/// <summary>
	/// Created in _Start. It holds the remaining growth time, then the remaining decay time after
	/// completion.
	/// </summary>
	public CustomTimer timer;
	public TableInfo.PlantInfo plantInfo;
	/// <summary>
	/// While null, Start runs _Start, and the dead and default update modes ignore clicks.
	/// </summary>
	protected GameObject plantObj;
	public int day;
	public int hour;
	public int minute;
	public double second;
	/// <summary>
	/// Set by _Start so that its setup runs once per instance.
	/// </summary>
	protected bool isStart;
	/// <summary>
	/// Growth time advances in GrowUpPlantUpdateMode only while isWorker or isAnimal is true.
	/// SetState(SPROUT) clears isWorker.
	/// </summary>
	public bool isWorker;
	public bool isAnimal;
	public bool isClick;
	/// <summary>
	/// Combined cost of every matching growing plot. OpenCompletePage sets it and
	/// AllImmediatelyClickDelegate charges it, so it reflects the state at the time the popup
	/// opened.
	/// </summary>
	public int AllPearlCount;
	public HarvestUIPage harvest;
	public ExclamationUIPage exclamation;
	public StructureController strCon;
	/// <summary>
	/// The one open progress popup. While it is non-null, OpenCompletePage does nothing.
	/// </summary>
	protected PopupTypeProgress_Renew completePageObj;
	private void Awake()
	{
		this._Awake();
	}
	public TableInfo.StructureInfo GetStructureInfo()
	{
		return this.strCon.structureInfo;
	}
	public StructureController GetStructureController()
	{
		return this.strCon;
	}
	protected override void _Awake()
	{
		base._Awake();
		this.InitUI();
	}
	/// <summary>
	/// Skips _Start when a plant object already exists.
	/// </summary>
	public virtual void Start()
	{
		if (this.plantObj == null)
		{
			this._Start();
		}
	}
	protected virtual void InitUI()
	{
	}
	/// <summary>
	/// Outside the main scene, adds or removes SpotMgr markers for this plot. An Alba spot is used
	/// for a growing plot with no tooltip. A Frost spot is used for a completed AutoFarmInfo with
	/// no tooltip. A Revival spot is used for a dead plot with no tooltip. In the main scene, it
	/// instead switches the tooltip image from this building's Alba_SlaveList value.
	/// </summary>
	protected void SetPlayerTooltipAlbaImageState()
	{
		if (!ManagerBase<LandMgr>.instance.IsMainScene())
		{
			if (this.plantsState == FarmBase.EPlantsState.SPROUT || this.plantsState == FarmBase.EPlantsState.INTERMEDIATE)
			{
				if (this.strCon.playerTooltip == null)
				{
					// flag becomes true when the visited friend's fIdx fails IsAlba. That blocks
					// the Alba spot and removes it instead.
					bool flag = false;
					if (!Singleton<UserInfo>.instance.IsAlba(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx))
					{
						flag = true;
					}
					int todayAlbaCount = Singleton<UserInfo>.instance.GetTodayAlbaCount();
					// The Alba spot also needs more than 3600 units of remaining timer time and a
					// positive count from GetTodayAlbaCount.
					if (!flag && this.strCon.playerTooltip == null && this.timer.totalTime > 3600.0 && todayAlbaCount > 0)
					{
						ManagerBase<SpotMgr>.instance.Add(ESpotType.Alba, base.gameObject);
					}
					else
					{
						ManagerBase<SpotMgr>.instance.Remove(ESpotType.Alba, base.gameObject);
					}
				}
				else
				{
					ManagerBase<SpotMgr>.instance.Remove(ESpotType.Alba, base.gameObject);
				}
			}
			else
			{
				ManagerBase<SpotMgr>.instance.Remove(ESpotType.Alba, base.gameObject);
			}
			// Frost spots apply only to the AutoFarmInfo subclass. All other plots have theirs
			// removed.
			if (this.plantsState == FarmBase.EPlantsState.COMPLETE && this is AutoFarmInfo)
			{
				if (this.strCon.playerTooltip == null)
				{
					ManagerBase<SpotMgr>.instance.Add(ESpotType.Frost, base.gameObject);
				}
				else
				{
					PlayerTooltipPage playerTooltip = this.strCon.playerTooltip;
					if (playerTooltip != null)
					{
						playerTooltip.StatsImageChange(PlayerTooltipPage.AlbaState.Complete);
					}
					ManagerBase<SpotMgr>.instance.Remove(ESpotType.Frost, base.gameObject);
				}
			}
			else
			{
				ManagerBase<SpotMgr>.instance.Remove(ESpotType.Frost, base.gameObject);
			}
			if (this.plantsState == FarmBase.EPlantsState.DEAD)
			{
				if (this.strCon.playerTooltip == null)
				{
					// A dead plot swaps its Immediately spot for a Revival spot.
					ManagerBase<SpotMgr>.instance.Remove(ESpotType.Immediately, base.gameObject);
					ManagerBase<SpotMgr>.instance.Add(ESpotType.Revival, base.gameObject);
				}
				else
				{
					ManagerBase<SpotMgr>.instance.Remove(ESpotType.Revival, base.gameObject);
				}
			}
		}
		else if (Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(this.strCon.mBldgIdx) && this.strCon.playerTooltip != null)
		{
			// A completed state takes priority over the list value. The value 2 maps to AlbaIng
			// and 0 maps to Ready. Any other value leaves the image unchanged.
			if (this.plantsState == FarmBase.EPlantsState.COMPLETE)
			{
				PlayerTooltipPage completeTooltip = this.strCon.playerTooltip;
				completeTooltip.StatsImageChange(PlayerTooltipPage.AlbaState.Complete);
			}
			else if (Singleton<UserInfo>.instance.Alba_SlaveList[this.strCon.mBldgIdx] == 2L)
			{
				PlayerTooltipPage workingTooltip = this.strCon.playerTooltip;
				workingTooltip.StatsImageChange(PlayerTooltipPage.AlbaState.AlbaIng);
			}
			else if (Singleton<UserInfo>.instance.Alba_SlaveList[this.strCon.mBldgIdx] == 0L)
			{
				PlayerTooltipPage readyTooltip = this.strCon.playerTooltip;
				readyTooltip.StatsImageChange(PlayerTooltipPage.AlbaState.Ready);
			}
		}
	}
	/// <summary>
	/// Returns early outside the main scene, when a popup is already open, or before _Start has
	/// created the timer.
	/// </summary>
	public virtual void OpenCompletePage()
	{
		if (!ManagerBase<LandMgr>.instance.IsMainScene())
		{
			return;
		}
		if (this.completePageObj != null)
		{
			return;
		}
		if (this.timer == null)
		{
			return;
		}
		this.completePageObj = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress2D);
		this.completePageObj.SetTimeText(this.timer.GetStringTime());
		this.completePageObj.SetTitle(Singleton<LanguageMgr>.instance.GetItem(this.plantInfo.keyString).name);
		this.completePageObj.SetImageLowleftSize(Singleton<TableInfo>.instance.GetItemImageSize(this.completePageObj.image64.transform, this.mProductIndex));
		this.completePageObj.SetImagePixelSize(new Vector2(64f, 64f));
		this.completePageObj.SetExplanation(Singleton<LanguageMgr>.instance.GetKeyStringLocale(this.plantInfo.keyString).completion);
		// The bar shows the elapsed fraction. For example, totalTime 1800 of maxTime 3600 gives 1
		// - 0.5 = 0.5.
		this.completePageObj.progressBar.Value = 1f - (float)(this.timer.totalTime / (double)this.timer.maxTime);
		// In the Main scene the popup offers paid finishing for one or all plots. Elsewhere it
		// hides that option and shows only an okay button.
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			this.completePageObj.SetPearlNumber(TempUtil.GetPerlCount(this.timer.totalTime));
			int num = 0;
			// Sums the cost of every FarmMgr entry that has a StructureController, is growing, and
			// has the same plantInfo.keyString as this plot. Entries with no plantInfo are
			// skipped.
			for (int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++)
			{
				StructureController component = ManagerBase<FarmMgr, FarmBase>.instance.list[i].GetComponent<StructureController>();
				FarmInfo farmInfo = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as FarmInfo;
				if (!(component == null) && !(farmInfo == null))
				{
					if (farmInfo.plantsState == FarmBase.EPlantsState.SPROUT || farmInfo.plantsState == FarmBase.EPlantsState.INTERMEDIATE)
					{
						if (farmInfo.plantInfo == null)
						{
							continue;
						}
						if (farmInfo.plantInfo.keyString == this.plantInfo.keyString)
						{
							num += TempUtil.GetPerlCount(farmInfo.timer.totalTime);
						}
					}
				}
			}
			this.AllPearlCount = num;
			this.completePageObj.SetAllPearlNumber(num);
			this.completePageObj.SetButtonType(ButtonType.immediately);
			this.completePageObj.SetImmediateClick(delegate
			{
				this.immediatelyClickDelegate();
			});
			this.completePageObj.SetAllImmediateClick(delegate
			{
				this.AllImmediatelyClickDelegate();
			});
			// Every close callback nulls completePageObj so that the popup can be opened again.
			this.completePageObj.SetButtonClick(delegate
			{
				this.completePageObj = null;
			});
		}
		else
		{
			this.completePageObj.HideImmediate(true);
			this.completePageObj.SetButtonType(ButtonType.okay);
			this.completePageObj.SetButtonClick(delegate
			{
				this.completePageObj = null;
			});
		}
		this.completePageObj.SetExitClick(delegate
		{
			this.completePageObj = null;
		});
	}
	/// <summary>
	/// Checks whether cash covers this plot's cost. If it falls short, it shows an error and closes
	/// the popup. Otherwise it closes the popup and asks for confirmation, and a yes runs
	/// FastProduct.
	/// </summary>
	protected virtual void immediatelyClickDelegate()
	{
		int perlCount = TempUtil.GetPerlCount(this.timer.totalTime);
		if (!Singleton<UserInfo>.instance.canBuyItemByCash(perlCount))
		{
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notenoughcash).explanation, Singleton<LanguageMgr>.instance.GetEtc(50002).explanation, null, null, null);
			if (this.completePageObj != null)
			{
				UnityEngine.Object.Destroy(this.completePageObj.gameObject);
			}
			return;
		}
		if (this.completePageObj != null)
		{
			UnityEngine.Object.Destroy(this.completePageObj.gameObject);
		}
		this.AllImmediatePopup(TempUtil.GetPerlCount(this.timer.totalTime), false, delegate
		{
			this.FastProduct();
			if (this.completePageObj != null)
			{
				UnityEngine.Object.Destroy(this.completePageObj.gameObject);
			}
		});
	}
	/// <summary>
	/// Uses the AllPearlCount total that was cached when the popup opened. A confirmed request is
	/// sent to collectProtocol only in the Main scene.
	/// </summary>
	public virtual void AllImmediatelyClickDelegate()
	{
		if (!Singleton<UserInfo>.instance.canBuyItemByCash(this.AllPearlCount))
		{
			GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
			if (this.completePageObj != null)
			{
				UnityEngine.Object.Destroy(this.completePageObj.gameObject);
			}
			return;
		}
		if (this.completePageObj != null)
		{
			UnityEngine.Object.Destroy(this.completePageObj.gameObject);
		}
		this.AllImmediatePopup(this.AllPearlCount, true, delegate
		{
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				ProtocolMgr.instance.collectProtocol.ReqAllimmediate(this);
			}
		});
	}
	/// <summary>
	/// Gathers growing plots that have both components and whose mProductIndex equals this plot's
	/// mProductIndex. OpenCompletePage matches on plantInfo.keyString instead.
	/// </summary>
	protected virtual AllImmediately CheckAllImmediatelyPear()
	{
		List<FarmBase> list = ManagerBase<FarmMgr, FarmBase>.instance.list;
		AllImmediately allImmediately = new AllImmediately();
		for (int i = 0; i < list.Count; i++)
		{
			StructureController component = list[i].GetComponent<StructureController>();
			FarmInfo component2 = list[i].GetComponent<FarmInfo>();
			if (!(component == null) && !(component2 == null))
			{
				if (component2.plantsState == FarmBase.EPlantsState.SPROUT || component2.plantsState == FarmBase.EPlantsState.INTERMEDIATE)
				{
					if (component2.mProductIndex == this.mProductIndex)
					{
						allImmediately.farmInfos.Add(list[i]);
					}
				}
			}
		}
		return allImmediately;
	}
	/// <summary>
	/// Converts a duration into 480-minute units and truncates the result. For example, 1 day, 2
	/// hours and 30 minutes is 1590 minutes, and 1590 / 480 = 3.31, which gives 3.
	/// </summary>
	protected int PearCount(int day, int houre, int minute)
	{
		int totalMinutes = day * 24 * 60 + houre * 60 + minute;
		float pearlCount = (float)totalMinutes / 480f;
		return (int)pearlCount;
	}
	/// <summary>
	/// Does nothing for the object LandMgr is currently placing (makingObj), or on a second call.
	/// Otherwise it creates the timer and, in the main scene, attaches the exclamation popup. It
	/// then enters SELECTPLANT. Because the timer now exists, that state is stored.
	/// </summary>
	public override void _Start()
	{
		base._Start();
		if (ManagerBase<LandMgr>.instance.makingObj != base.gameObject)
		{
			if (this.isStart)
			{
				return;
			}
			this.isStart = true;
			this.timer = new CustomTimer(0);
			if (ManagerBase<LandMgr>.instance.IsMainScene())
			{
				GUIControllerBase gUIControllerBase = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/ExclamationPopup", this, ATTACHTYPE.Exclamation);
				this.exclamation = (gUIControllerBase as ExclamationUIPage);
				this.strCon.exclamation = this.exclamation;
				gUIControllerBase.gameObject.name = base.gameObject.name + "_Exclamation";
				// A mark click plays the structure's sound and selects this plot. In the Main
				// scene it also opens plant selection.
				this.exclamation.markClick = delegate
				{
					SoundMgr.instance.PlayClip(this.strCon.structureInfo.soundPath);
					this.SelectThisObj();
					if (GlobalSceneController.instance.currentScene == SceneType.Main)
					{
						this.OpenPlantSelectUI();
					}
				};
			}
			this.SetState(FarmBase.EPlantsState.SELECTPLANT);
		}
	}
	/// <summary>
	/// In the Main scene with LandMgr in its none state, it sends the cash-collect for this plot.
	/// Otherwise it sends the friend variant.
	/// </summary>
	protected void FastProduct()
	{
		if (GlobalSceneController.instance.currentScene == SceneType.Main && ManagerBase<LandMgr>.instance.IsNoneState())
		{
			ManagerBase<LandMgr>.instance.SendCollectUseCash(base.gameObject);
		}
		else
		{
			ManagerBase<LandMgr>.instance.SendFriendCollectUseCash(this);
		}
	}
	private void LateUpdate()
	{
		// Sound runs before the mode handler, so it sees the same click state in the same frame.
		this.TempPlaySound();
		if (this.UpdateMode != null)
		{
			this.UpdateMode();
		}
	}
	protected void TempPlaySound()
	{
		// Picks a clip by prefix match on the plant object's name when this plot is clicked.
		if (ManagerBase<PickController>.instance.isClick(base.gameObject) && this.plantObj != null)
		{
			if (this.plantObj.name.StartsWith("vc_npc_animal_cow_0"))
			{
				SoundMgr.instance.PlayClip("Sound/sound_effect_myland_cow");
			}
			else if (this.plantObj.name.StartsWith("vc_npc_animal_pig_0"))
			{
				SoundMgr.instance.PlayClip("Sound/sound_effect_myland_pig");
			}
			else if (this.plantObj.name.StartsWith("vc_npc_animal_sheep_0"))
			{
				SoundMgr.instance.PlayClip("Sound/sound_effect_myland_sheep");
			}
		}
	}
	protected virtual void DefaultUpdateMode()
	{
		if (ManagerBase<LandMgr>.instance.IsNoneState() && ManagerBase<PickController>.instance.isClick(base.gameObject) && this.plantObj != null)
		{
			GameObject clickObj = ManagerBase<PickController>.instance.GetClickObj();
			ManagerBase<LandMgr>.instance.selectedFarmObj = clickObj.GetComponent<StructureBase>();
			this.ClickEvent();
		}
	}
	/// <summary>
	/// plantsState changes only when a timer exists. Before _Start, the switch runs on the old
	/// state, while StateChangeEvent and SetStateUI still get the requested one.
	/// </summary>
	public virtual void SetState(FarmBase.EPlantsState _plantsState)
	{
		if (this.timer != null)
		{
			this.plantsState = _plantsState;
		}
		switch (this.plantsState)
		{
		case FarmBase.EPlantsState.NONE:
			this.UpdateMode = new Action(this.DefaultUpdateMode);
			break;
		case FarmBase.EPlantsState.SELECTPLANT:
			this.UpdateMode = new Action(this.SelectPlantUpdateMode);
			break;
		case FarmBase.EPlantsState.SPROUT:
			if (this.timer != null)
			{
				// Restarts the growth countdown from mProductTime.
				this.timer.SetTimer(this.mProductTime);
			}
			this.UpdateMode = new Action(this.GrowUpPlantUpdateMode);
			this.isWorker = false;
			break;
		case FarmBase.EPlantsState.INTERMEDIATE:
			// INTERMEDIATE keeps the grow-up handler and its running timer.
			break;
		case FarmBase.EPlantsState.COMPLETE:
			if (this.timer != null)
			{
				// Restarts the timer from decayTime, which GrowDownPlantUpdateMode counts down
				// toward DEAD.
				this.timer.SetTimer(this.decayTime);
			}
			this.UpdateMode = new Action(this.GrowDownPlantUpdateMode);
			break;
		case FarmBase.EPlantsState.DEAD:
			this.UpdateMode = new Action(this.DeadPlantUpdateMode);
			break;
		default:
			this.UpdateMode = new Action(this.DefaultUpdateMode);
			break;
		}
		this.StateChangeEvent(_plantsState);
		this.SetStateUI(_plantsState);
	}
	/// <summary>
	/// Hides the exclamation first, then shows the marker for the new state. Markers stay hidden
	/// when a player tooltip is present or LandMgr is in BuildState_Redesign.
	/// </summary>
	protected virtual void SetStateUI(FarmBase.EPlantsState nextState)
	{
		if (this.exclamation != null)
		{
			this.exclamation.Hide();
		}
		switch (nextState)
		{
		case FarmBase.EPlantsState.NONE:
			if (this.strCon.playerTooltip != null)
			{
				if (this.exclamation != null)
				{
					this.exclamation.Hide();
				}
				if (this.harvest != null)
				{
					this.harvest.Hide();
				}
			}
			break;
		case FarmBase.EPlantsState.SELECTPLANT:
			if (this.exclamation != null && this.strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
			{
				// The exclamation appears only while no plant object exists.
				if (this.plantObj == null)
				{
					this.exclamation.Show();
				}
			}
			else
			{
				if (this.exclamation != null)
				{
					this.exclamation.Hide();
				}
				if (this.harvest != null)
				{
					this.harvest.Hide();
				}
			}
			if (this.harvest != null)
			{
				this.harvest.Hide();
			}
			break;
		case FarmBase.EPlantsState.SPROUT:
			if (this.harvest != null)
			{
				this.harvest.Hide();
			}
			if (this.strCon.playerTooltip != null && this.exclamation != null)
			{
				this.exclamation.Hide();
			}
			break;
		case FarmBase.EPlantsState.INTERMEDIATE:
			break;
		case FarmBase.EPlantsState.COMPLETE:
			// The harvest marker shows only in the main scene.
			if (this.harvest != null && ManagerBase<LandMgr>.instance.IsMainScene())
			{
				if (this.strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
				{
					this.harvest.ShowHarvest();
				}
				else
				{
					if (this.exclamation != null)
					{
						this.exclamation.Hide();
					}
					if (this.harvest != null)
					{
						this.harvest.Hide();
					}
				}
			}
			break;
		case FarmBase.EPlantsState.DEAD:
			if (this.harvest != null)
			{
				if (this.strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
				{
					this.harvest.ShowClear();
					this.harvest.SetHarvestImage(new Vector2(448f, 64f), 3);
				}
				else
				{
					if (this.exclamation != null)
					{
						this.exclamation.Hide();
					}
					if (this.harvest != null)
					{
						this.harvest.Hide();
					}
				}
			}
			break;
		default:
			if (this.strCon.playerTooltip != null)
			{
				if (this.exclamation != null)
				{
					this.exclamation.Hide();
				}
				if (this.harvest != null)
				{
					this.harvest.Hide();
				}
			}
			break;
		}
	}
	/// <summary>
	/// Override point. The default maps each state to its animation through BaseStateChangeEvent.
	/// </summary>
	protected virtual void StateChangeEvent(FarmBase.EPlantsState nextState)
	{
		this.BaseStateChangeEvent(nextState);
	}
	/// <summary>
	/// Growing states loop their animations. COMPLETE stops them and then plays them once. NONE and
	/// DEAD stop them.
	/// </summary>
	protected void BaseStateChangeEvent(FarmBase.EPlantsState nextState)
	{
		switch (nextState)
		{
		case FarmBase.EPlantsState.NONE:
			this.StopAnimation();
			return;
		case FarmBase.EPlantsState.SPROUT:
			this.PlayAnimation(false);
			return;
		case FarmBase.EPlantsState.INTERMEDIATE:
			this.PlayAnimation(false);
			return;
		case FarmBase.EPlantsState.COMPLETE:
			this.StopAnimation();
			this.PlayAnimation(true);
			return;
		case FarmBase.EPlantsState.DEAD:
			this.StopAnimation();
			return;
		default:
			return;
		}
	}
	protected virtual void SelectPlantUpdateMode()
	{
		if (ManagerBase<LandMgr>.instance.IsNoneState() && ManagerBase<PickController>.instance.isClick(base.gameObject))
		{
			GameObject clickObj = ManagerBase<PickController>.instance.GetClickObj();
			ManagerBase<LandMgr>.instance.selectedFarmObj = clickObj.GetComponent<StructureBase>();
			this.ClickEvent();
		}
	}
	/// <summary>
	/// A click opens the popup through ClickEvent. While a worker or animal is present, the timer
	/// advances each frame and refreshes an open popup. A false return from CalcTime is treated as
	/// finished and moves the plot to COMPLETE.
	/// </summary>
	protected virtual void GrowUpPlantUpdateMode()
	{
		if (ManagerBase<LandMgr>.instance.IsNoneState() && ManagerBase<PickController>.instance.isClick(base.gameObject))
		{
			ManagerBase<PickController>.instance.GetClickObj();
			this.ClickEvent();
		}
		if (this.isWorker || this.isAnimal)
		{
			if (this.timer != null && this.timer.CalcTime(Time.deltaTime))
			{
				if (this.completePageObj != null)
				{
					if (GlobalSceneController.instance.currentScene != SceneType.AnotherLand)
					{
						this.completePageObj.SetPearlNumber(TempUtil.GetPerlCount(this.timer.totalTime));
					}
					this.completePageObj.SetTimeText(this.timer.GetStringTime());
					this.completePageObj.progressBar.Value = 1f - (float)(this.timer.totalTime / (double)this.timer.maxTime);
				}
				// Switches to INTERMEDIATE once the remaining time drops to 60% of maxTime. For
				// example, with maxTime 1000 this happens at 600.
				if (this.timer.totalTime <= (double)this.timer.maxTime * 0.6000000238418579 && this.plantsState == FarmBase.EPlantsState.SPROUT)
				{
					this.SetState(FarmBase.EPlantsState.INTERMEDIATE);
				}
			}
			else
			{
				// On finishing, it zeroes and hides an open popup and unfreezes the camera before
				// moving to COMPLETE.
				if (this.completePageObj != null)
				{
					this.completePageObj.SetPearlNumber(0);
					this.completePageObj.SetTimeText("0s");
					this.completePageObj.progressBar.Value = 1f;
					Camera.main.GetComponent<CameraController>().isFreezed = false;
					this.completePageObj.Hide();
					this.completePageObj = null;
				}
				this.SetState(FarmBase.EPlantsState.COMPLETE);
			}
			// A popup whose bar reads full is destroyed. If the EZGUI controller is visible,
			// picking is re-enabled and the main camera is unfrozen first.
			if (this.completePageObj != null && this.completePageObj.progressBar.Value == 1f)
			{
				if (EZGUIController.instance.isVisible)
				{
					ManagerBase<PickController>.instance.enabled = true;
					GameObject gameObject = GameObject.Find("Main Camera");
					MainCameraController component = gameObject.GetComponent<MainCameraController>();
					component.isFreezed = false;
				}
				UnityEngine.Object.Destroy(this.completePageObj.gameObject);
			}
			return;
		}
		// With no worker or animal, the timer does not run, and any pending worker for this plot
		// is popped from LandWorkerMgr.
		if (ManagerBase<LandWorkerMgr>.instance.IsPopWorker(base.gameObject))
		{
			ManagerBase<LandWorkerMgr>.instance.PopWork(base.gameObject);
		}
	}
	protected virtual void GrowDownPlantUpdateMode()
	{
		if (this.timer != null)
		{
			// Passes a negative delta to count the decay. When the remaining time reaches zero or
			// below, the plot dies.
			this.timer.CalcTime(-Time.deltaTime);
			if (0.0 >= this.timer.totalTime)
			{
				this.SetState(FarmBase.EPlantsState.DEAD);
			}
		}
		if (ManagerBase<LandMgr>.instance.IsNoneState() && ManagerBase<PickController>.instance.isClick(base.gameObject))
		{
			PlantFarmInfo component = base.GetComponent<PlantFarmInfo>();
			// A PlantFarmInfo plot refuses the click when the inventory has no slot for its
			// product and no empty slot.
			if (component != null && !Singleton<InventoryMgr>.instance.GetSlotItemCheck(component.mProductIndex) && !Singleton<InventoryMgr>.instance.GetEmptySlotCheck())
			{
				GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, null, null, null);
				return;
			}
			ManagerBase<PickController>.instance.GetClickObj();
			this.ClickEvent();
		}
	}
	protected virtual void DeadPlantUpdateMode()
	{
		// Clicks count only while a plant object exists.
		if (ManagerBase<LandMgr>.instance.IsNoneState() && ManagerBase<PickController>.instance.isClick(base.gameObject) && this.plantObj != null)
		{
			ManagerBase<PickController>.instance.GetClickObj();
			this.ClickEvent();
		}
	}
	public virtual void OpenPlantSelectUI()
	{
	}
	/// <summary>
	/// Returns the plot to waiting for a plant choice.
	/// </summary>
	public void ClosePlantSelectUI()
	{
		this.SetState(FarmBase.EPlantsState.SELECTPLANT);
	}
	/// <summary>
	/// Starts growth and clears LandMgr's selection.
	/// </summary>
	public void SelectedPlant()
	{
		this.SetState(FarmBase.EPlantsState.SPROUT);
		ManagerBase<LandMgr>.instance.selectedFarmObj = null;
	}
	/// <summary>
	/// Plays the decay sound for a dead plot, otherwise the harvest sound.
	/// </summary>
	public virtual void ClearFarm()
	{
		if (this.plantsState == FarmBase.EPlantsState.DEAD)
		{
			SoundMgr.instance.PlayClip("Sound/Build/Main/se_ui_harvest_decay_001");
		}
		else
		{
			SoundMgr.instance.PlayClip("Sound/sound_effect_myland_harvest");
		}
	}
	public virtual void PlantFarm(int index)
	{
	}
	/// <summary>
	/// Enables or disables every Renderer under the child that hideName names. It logs an error
	/// when obj is null, hideName is empty, or the child is not found.
	/// </summary>
	protected void SetPlantVisible(GameObject obj, string hideName, bool visible)
	{
		if (obj != null && hideName != string.Empty)
		{
			Transform hideTransform = obj.transform.FindChild(hideName);
			GameObject gameObject = (hideTransform != null) ? hideTransform.gameObject : null;
			if (gameObject != null)
			{
				Renderer[] componentsInChildren = gameObject.GetComponentsInChildren<Renderer>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					Renderer renderer = componentsInChildren[i];
					renderer.enabled = visible;
				}
			}
			else
			{
				UnityEngine.Debug.LogError("hideObj is null");
			}
		}
		else
		{
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"Obj is : ",
				obj,
				" / hideName: ",
				hideName
			}));
		}
	}
	private void SelectThisObj()
	{
		ManagerBase<LandMgr>.instance.selectedFarmObj = base.gameObject.GetComponent<StructureBase>();
	}
	/// <summary>
	/// Acts only for buildings with a positive mBldgIdx.
	/// </summary>
	public virtual void ClickEvent()
	{
		if (this.strCon.mBldgIdx > 0L)
		{
			this.BaseClickEvent();
		}
	}
	/// <summary>
	/// In the Main scene, it opens selection or the popup, or sends a collect. A dead plot collects
	/// with product -1. Elsewhere, growing and dead plots act only when CheckLimitAction for the
	/// matching spot type returns false.
	/// </summary>
	protected void BaseClickEvent()
	{
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			switch (this.plantsState)
			{
			case FarmBase.EPlantsState.SELECTPLANT:
				this.OpenPlantSelectUI();
				break;
			case FarmBase.EPlantsState.SPROUT:
			case FarmBase.EPlantsState.INTERMEDIATE:
				this.OpenCompletePage();
				break;
			case FarmBase.EPlantsState.COMPLETE:
				ManagerBase<LandMgr>.instance.SendCollect(this.strCon, this.mProductIndex);
				break;
			case FarmBase.EPlantsState.DEAD:
				ManagerBase<LandMgr>.instance.SendCollect(this.strCon, -1, FarmBase.EPlantsState.DEAD);
				break;
			}
		}
		else
		{
			switch (this.plantsState)
			{
			case FarmBase.EPlantsState.SPROUT:
			case FarmBase.EPlantsState.INTERMEDIATE:
				if (!ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Immediately))
				{
					this.OpenCompletePage();
				}
				break;
			case FarmBase.EPlantsState.DEAD:
				if (!ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Revival))
				{
					ManagerBase<LandMgr>.instance.SendRevival(this.strCon);
				}
				break;
			}
		}
	}
	/// <summary>
	/// After the base teardown, it hides and destroys both attached UI pages and clears the
	/// references.
	/// </summary>
	public override void Destroy()
	{
		base.Destroy();
		if (this.harvest != null)
		{
			this.harvest.Hide();
			UnityEngine.Object.Destroy(this.harvest.gameObject);
			this.harvest = null;
		}
		if (this.exclamation != null)
		{
			this.exclamation.Hide();
			UnityEngine.Object.Destroy(this.exclamation.gameObject);
			this.exclamation = null;
		}
	}
	protected void StopAnimation()
	{
		Animation[] componentsInChildren = base.GetComponentsInChildren<Animation>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Animation animation = componentsInChildren[i];
			animation.Stop();
		}
	}
	/// <summary>
	/// Sets the wrap mode on every child Animation, Once when isOnce is true and Loop otherwise,
	/// then plays it.
	/// </summary>
	protected void PlayAnimation(bool isOnce)
	{
		Animation[] componentsInChildren = base.GetComponentsInChildren<Animation>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Animation animation = componentsInChildren[i];
			if (isOnce)
			{
				animation.wrapMode = WrapMode.Once;
			}
			else
			{
				animation.wrapMode = WrapMode.Loop;
			}
			animation.Play();
		}
	}
	/// <summary>
	/// Re-applies the harvest marker for COMPLETE and DEAD plots. Without a tooltip, a completed
	/// plot shows harvest in the main scene. Elsewhere it hides the marker unless a Frost spot
	/// exists. With a tooltip, completed plots are hidden while dead plots still show clear.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
		if (this.strCon.playerTooltip == null)
		{
			switch (this.plantsState)
			{
			case FarmBase.EPlantsState.COMPLETE:
				if (this.harvest != null && ManagerBase<LandMgr>.instance.IsMainScene())
				{
					if (this.strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
					{
						this.harvest.ShowHarvest();
					}
				}
				else if (!ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Frost, base.gameObject) && this.harvest != null)
				{
					this.harvest.Hide();
				}
				break;
			case FarmBase.EPlantsState.DEAD:
				if (this.harvest != null)
				{
					this.harvest.ShowClear();
				}
				break;
			}
		}
		else
		{
			switch (this.plantsState)
			{
			case FarmBase.EPlantsState.COMPLETE:
				if (this.harvest != null)
				{
					this.harvest.Hide();
				}
				break;
			case FarmBase.EPlantsState.DEAD:
				if (this.harvest != null)
				{
					this.harvest.ShowClear();
				}
				break;
			}
		}
	}
	public virtual void Refresh(int index, double completeTime, double decayTime)
	{
	}
	/// <summary>
	/// Picks the item name from the subclass. RanchFarmInfo uses productInfo.gainItemIndex,
	/// WorkFarmInfo uses plantInfo.productIndex, and all others use plantInfo.keyString. The
	/// confirmation popup's yes action is set to YesEvent.
	/// </summary>
	private void AllImmediatePopup(int price, bool isAll, Action YesEvent = null)
	{
		ItemLocale item;
		if (this is RanchFarmInfo)
		{
			RanchFarmInfo ranchFarmInfo = this as RanchFarmInfo;
			item = Singleton<LanguageMgr>.instance.GetItem(ranchFarmInfo.productInfo.gainItemIndex);
		}
		else if (this is WorkFarmInfo)
		{
			WorkFarmInfo workFarmInfo = this as WorkFarmInfo;
			item = Singleton<LanguageMgr>.instance.GetItem(workFarmInfo.plantInfo.productIndex);
		}
		else
		{
			item = Singleton<LanguageMgr>.instance.GetItem(this.plantInfo.keyString);
		}
		Popup_Allimmediate popup_Allimmediate = null;
		if (isAll)
		{
			popup_Allimmediate = GUIPopupController.instance.CreatePopup_Allimmediate(item.name, price, item.index, isAll);
		}
		else
		{
			popup_Allimmediate = GUIPopupController.instance.CreatePopup_Allimmediate(item.name, price, item.index, false);
		}
		popup_Allimmediate.OneImediatelyAction = YesEvent;
	}
}
