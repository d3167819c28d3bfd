/*
 * Stands in for a structure while it is being built: it registers with DummyMgr on Awake, groups
 * its child renderers into stage models on Start, and on its first Update asks for the StartStep
 * state. Each state change runs in a coroutine one fixed update later and swaps the BuildProgress
 * delegate, which Update calls each frame only while isWorker is set. When the timer runs out,
 * EndStep reports to LandMgr. Complete spawns trueObj in the dummy's place and destroys the dummy.
 * Clicking the dummy opens a progress popup that Update refreshes and that can pay to finish at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;

public class DummyInfo : StructureBase
{
	public enum BuildStepType
	{
		BuildStepType_None = 0,
		BuildStepType_StartStep = 1,
		BuildStepType_EndStep = 2,
		BuildStepType_Complete = 3,
	}
	
	public BuildStepType buildStep { get; protected set; }

	public float fProgress = 0;

    /// <summary>
    /// StartStep installs StartStepBuildProgress only while this count stays within
    /// maxBuildTimeCount, so with the default of 1 only the first StartStep request does so.
    /// </summary>
    int currentBuildTimeCount;
    int maxBuildTimeCount = 1;

	public CustomTimer	timer;
	
	/// <summary>
	/// Per-state frame callback: a no-op by default and StartStepBuildProgress during the timed
	/// phase.
	/// </summary>
	System.Action BuildProgress;
	
	MeshFilter secondObj;
	MeshFilter thirdObj;

	public StructureBase trueObj;
	public System.Action endEvent;

	public bool isWorker = false;

	/// <summary>
	/// Four lists, index 0 to 3, holding the renderers named with suffixes 1 to 4; InitModelObj
	/// fills them.
	/// </summary>
	public List<List<Renderer>> modelRendererList;	// stageModel
	public int buildingPhase;

	public void SetBuildState(BuildStepType type)
	{
		StartCoroutine(_SetBuildState(type));
	}
	
	IEnumerator _SetBuildState(BuildStepType type)
	{
		// The state change waits for the next fixed update, so buildStep keeps its old value until
		// then.
		yield return new WaitForFixedUpdate();
		
		switch (type)
		{
		case BuildStepType.BuildStepType_None:
				
			BuildProgress = DefaultBuildProgeress;
			break;
			
		case BuildStepType.BuildStepType_StartStep:
				
			// In the AnotherLand scene the dummy is registered with SpotMgr here and removed again
			// in Complete.
			if( GlobalSceneController.instance.currentScene == SceneType.AnotherLand )
				ManagerBase<SpotMgr>.instance.Add(ESpotType.Immediately, gameObject);
			
			if(timer == null)
			{
				// The timer is created only once, so a repeated StartStep does not reset elapsed
				// build time.
				timer = new CustomTimer((int)structureInfo.buildTime);			
			}

			if (currentBuildTimeCount + 1 <= maxBuildTimeCount)
			{
                currentBuildTimeCount++;
				BuildProgress = StartStepBuildProgress;
			}
			else
			{
				buildStep = BuildStepType.BuildStepType_Complete;
				yield return 0;
			}
			
			break;
			
		case BuildStepType.BuildStepType_EndStep:
			
			BuildProgress = DefaultBuildProgeress;
			ManagerBase<LandMgr>.instance.SendEndBuildStructure(gameObject);
			
			break;
			
		case BuildStepType.BuildStepType_Complete:
				
			if( GlobalSceneController.instance.currentScene == SceneType.AnotherLand )
			{
				ManagerBase<SpotMgr>.instance.Remove(ESpotType.Immediately, gameObject);
			}
			
			BuildProgress = DefaultBuildProgeress;
			SoundMgr.instance.PlayClip("Sound/sound_effect_myland_build2");
			
			if(trueObj != null)
			{
				// The real building takes the dummy's position but keeps trueObj's own rotation.
				StructureBase newObj = Instantiate(trueObj, transform.position, trueObj.transform.rotation) as StructureBase;
				if(tooltip != null)
					tooltip.SetAttachObj(newObj);
				//!!! 상점에서 생성된 데코 오브젝트에 "build" 태그가 붙어서 펜스를 돌릴시 가로펜스로 변경되는 문제점이 존재함.
				//!!! 상점에서 생성된 오브젝트와 건설중인 더미를 구분하는 코드
				if(structureInfo.type == TableInfo.StructureType.DecoObject)
					newObj.tag = "Decoration";
				else
					newObj.tag = "build";
				// The new object takes over the dummy's building index and structureInfo, so it
				// stands for the same structure.
				newObj.transform.parent = ManagerBase<LoadMgr>.instance.mBuildingObjs.transform;
				newObj.mBldgIdx = mBldgIdx;
				newObj.GetComponent<StructureController>().structureInfo = structureInfo;
                
				ManagerBase<LandMgr>.instance.RefreshCollider();

				FarmInfo farmInfo = newObj.GetComponent<FarmInfo>();
				// Plain farms start in plant selection; AutoFarmInfo, a FarmInfo subclass, is
				// excluded there and gets its deco info reset instead.
				if (farmInfo != null && !(farmInfo is AutoFarmInfo))
				{
					newObj.GetComponent<FarmInfo>().SetState( FarmBase.EPlantsState.SELECTPLANT );
				}
				else if (farmInfo is AutoFarmInfo)
				{
					//NGUI 지렁이 이펙트 때문에 Event보다 앞섬;;;
					AutoFarmInfo autoInfo = farmInfo as AutoFarmInfo;
					autoInfo.ResetDecoInfo();
				}

                EventSystem.instance.Notify(GameEventID.CompletedBuilding, structureInfo.buildingType, mBldgIdx, 0);
				
				iTween.PunchScale(newObj.gameObject, new Vector3(1f, 2f, 1f), 1f);
				
			}else{
				Debug.Log("trueObj  is null");
			}
						
			// Only when LandMgr is still placing this very dummy is the build mode ended, then
			// redesign restarted if that was the active state.
			if(ManagerBase<LandMgr>.instance.makingObj == gameObject && !ManagerBase<LandMgr>.instance.IsNoneState())
			{
				ManagerBase<LandMgr>.instance.EndBuild(false, false);
				
				if(ManagerBase<LandMgr>.instance.state == LandMgr.EBuildState.BuildState_Redesign)
				{
					ManagerBase<LandMgr>.instance.StartRedesign();
				}
        
			}
			
			// DestroyImmediate triggers OnDestroy right away, which closes any open popup and
			// unregisters from DummyMgr.
			DestroyImmediate(gameObject);
                       
			break;
		}
		
		buildStep = type;
		yield return 0;
	}

	void Awake()
	{
		_Awake();
	}
	/// <summary>
	/// Virtual so subclasses can extend registration; InitUI is an empty hook for them.
	/// </summary>
	protected virtual void _Awake()
	{
		ManagerBase<DummyMgr, DummyInfo>.instance.Add(this);
		InitUI();
	}

	protected virtual void InitUI()
	{
	}

	public PopupTypeProgress_Renew completeObj;
	
	public void OpenCompletePage()
	{
		// Only one popup per dummy: completeObj stays set until its button or exit click clears
		// it.
		if(ManagerBase<LandMgr>.instance.IsMainScene() == false)				return;
		//UI 스크린이 열려 있다면 막음
		else if(completeObj != null)				return;
		
		completeObj  = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress3D);
		completeObj.Set3DStructure(structureInfo.keyString);
		
		string name = Singleton<LanguageMgr>.instance.GetItem(structureInfo.keyString).name;
		completeObj.SetTitle(name );
		completeObj.SetExplanation(name + " " + Singleton<LanguageMgr>.instance.GetEtc(50551).explanation);
		completeObj.SetProductType(ProductType.etc);
		completeObj.SetTimeText(timer.GetStringTime());

		// Only the Main scene offers paying to finish, with a pearl cost based on the timer's
		// totalTime; other scenes get a plain okay button.
		if(GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			completeObj.SetOnlyImmediate(true);
			completeObj.SetPearlNumber( TempUtil.GetPerlCount(timer.totalTime));
			completeObj.SetButtonType(ButtonType.immediately);
			completeObj.SetImmediateClick(
				()=> 
				{
					ClickDelegate();
				});
		}else{
			completeObj.HideImmediate(true);
			completeObj.SetButtonType(ButtonType.okay);
		}
		
		completeObj.SetButtonClick(
			()=> 
			{
				completeObj = null;
			});
		
		completeObj.SetExitClick(
			()=>
			{
				completeObj = null;
			});
		
		// The expression reduces to timer.totalTime, e.g. maxTime 100, totalTime 40 gives 100 - 60
		// = 40.
		int passedTimeS = (int)((double)timer.maxTime - ((double)timer.maxTime - (double)timer.totalTime));
		completeObj.progressBar.Value = passedTimeS;
	}
	
	public void ClickDelegate()
	{
		// totalTime is read here as the remaining time that the pearl cost is based on.
		double fRestTime = timer.totalTime;
		
		int perCount = TempUtil.GetPerlCount(fRestTime);
		
		// If the user cannot afford it, an error box is shown and the progress popup is closed;
		// otherwise a confirm popup runs FastBuild.
		if(Singleton<UserInfo>.instance.canBuyItemByCash(perCount) == false)
		{
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notenoughcash).explanation, Singleton<LanguageMgr>.instance.GetEtc(50002).explanation
				,null,null,null);
			if(completeObj != null)
				Destroy(completeObj.gameObject);
		}
		else
		{
			Popup_Allimmediate popAll = GUIPopupController.instance.CreatePopup_Allimmediate(Singleton<LanguageMgr>.instance.GetItem(structureInfo.keyString).name, 
			                                                                                 TempUtil.GetPerlCount(timer.totalTime), 0, false);
			popAll.OneImediatelyAction = () =>
			{
				FastBuild();
				if(completeObj != null)
					Destroy(completeObj.gameObject);
			};
			popAll.Set3DStructure(structureInfo.keyString);
		}
	}

#region Unity Begin

	void Start()
	{
		// An empty keyString marks the dummy as having no build step.
		if(structureInfo.keyString == string.Empty)
		{
			buildStep = BuildStepType.BuildStepType_None;
		}
		
		BuildProgress = DefaultBuildProgeress;
		
		endEvent = DefaultEndEvent;
		
		InitModelObj();

		SoundMgr.instance.PlayClip("Sound/UI/se_ui_building_start");
	}
	
	void FastBuild()
	{
		// Payment is checked through LandMgr first; the request goes out as a fast build in the
		// Main scene and as a friend cash build elsewhere.
		if (ManagerBase<LandMgr>.instance.isPayment(0, -3))
		{
			if(GlobalSceneController.instance.currentScene == SceneType.Main)
				ManagerBase<LandMgr>.instance.SendFastBuildStructure(gameObject);
			else
				ManagerBase<LandMgr>.instance.SendFriendBuildUseCash(gameObject);
		}
	}
	
	void DefaultBuildProgeress()	{	}
	
	void StartStepBuildProgress()
	{
		if(buildStep == BuildStepType.BuildStepType_StartStep)
		{
			// While CalcTime returns true the stage model follows progress; once it returns false
			// the build moves to EndStep.
			if(timer.CalcTime(Time.deltaTime) )
			{
				float progress = 1.0f - timer.fProgress;
				ShowDummy(progress);
			}
			else
			{
				SetBuildState(BuildStepType.BuildStepType_EndStep);
				// Set at once because the EndStep coroutine waits a fixed update; otherwise the
				// StartStep guard above could still pass on the frames in between and start more
				// EndStep requests.
				buildStep = BuildStepType.BuildStepType_EndStep;
				if(completeObj != null)
				{
					completeObj.Hide();
				}
				completeObj = null;
			}
		}
	}
	
	int playCount = 0;
	
	/// <summary>
	/// Only sets a flag; Update plays the clip on the next frame and clears it.
	/// </summary>
	void PlaySound()
	{
		playCount = 1;
	}

	bool addBar = false;
	void Update()
	{
		if(playCount > 0)
		{
			SoundMgr.instance.PlayClip("Sound/UI/se_ui_building_middle");
			playCount = 0;
		}
		
		// addBar makes StartStep get requested exactly once, on the first Update, after Start has
		// set up BuildProgress.
		if( addBar == false )
		{
			addBar = true;
			SetBuildState(BuildStepType.BuildStepType_StartStep);
		}
		
		if( isWorker == true )
		{
			BuildProgress();
		}else{
			// Without a worker the progress callback is not run; LandWorkerMgr is asked whether to
			// hand work to this dummy.
			if(ManagerBase<LandWorkerMgr>.instance.IsPopWorker(gameObject))
				ManagerBase<LandWorkerMgr>.instance.PopWork(gameObject);
		}
		
		// Clicks and popup refresh are handled only when LandMgr is in its none state.
		if(ManagerBase<LandMgr>.instance.IsNoneState() == true )
		{
			if(ManagerBase<PickController>.instance.isClick(gameObject))
			{
				PlaySound();

				ManagerBase<PickController>.instance.GetClickObj();
					
				// An index of -1 is rejected with a warning instead of opening the popup.
				if( mBldgIdx != -1)
				{
					OpenCompletePage();
				}else
				{
					Debug.LogWarning("DummyInfo Update() : Wrong structure index!!! " + mBldgIdx.ToString());
				}
			}

			if(completeObj != null)
			{
				if(GlobalSceneController.instance.currentScene == SceneType.Main)
				{
					int perCount = TempUtil.GetPerlCount(timer.totalTime);
					completeObj.SetPearlNumber(perCount);
				}
				
				completeObj.SetTimeText(timer.GetStringTime() );

				// Bar fills as remaining time drops, e.g. totalTime 40 of maxTime 100 gives 0.6.
				completeObj.progressBar.Value = 1.0f - (float)(timer.totalTime / timer.maxTime);
			}
		}
		
	}

#endregion


	void DefaultEndEvent()
	{
	}
	
	protected PlayerTooltipPage tooltip;
	
	public void OnDestroy()
	{
		// An open popup is closed here, and picking and the camera found as "Main Camera" are
		// released, before unregistering.
		if(completeObj != null)
		{
			ManagerBase<PickController>.instance.enabled = true;
			GameObject mainCamera = GameObject.Find("Main Camera");
			mainCamera.GetComponent<MainCameraController>().isFreezed = false;	
			completeObj.Hide();
			Destroy(completeObj.gameObject);
		}
		ManagerBase<DummyMgr, DummyInfo>.instance.Remove(this);
	}
	
	void InitModelObj()
	{
		if(modelRendererList == null)
		{
			modelRendererList = new List<List<Renderer>>();
			string dust_prefix = "fx_dust_0";
			string buildingstage_prefix = "building_stage_00";

			Renderer[] objs = transform.GetComponentsInChildren<Renderer>();
	
			// Names are matched exactly, so stage ii holds "building_stage_00" + ii and
			// "fx_dust_0" + ii; an unmatched stage gets an empty list.
			for(int ii = 1; ii< 5; ii++)
			{
				List<Renderer> modelObjs = new List<Renderer>();

				foreach(Renderer obj in objs)
				{
					if(obj.gameObject.name == buildingstage_prefix + ii.ToString() ||
						obj.gameObject.name == dust_prefix + ii.ToString())
					{
						modelObjs.Add(obj);
					}
				}
				modelRendererList.Add(modelObjs);
			}
		}

	}

	void ShowDummy(float progress)
	{
		
		if(modelRendererList != null && modelRendererList.Count > 0)
		{
			// With four stages divide is 0.25, so progress 0.6 picks stage 2; progress 1.0 gives
			// 4, which SetStateModel ignores.
			float divide = 1f / modelRendererList.Count;

			// Keys starting with "ranch" use halves, so 0.3 gives stage 0 and 0.7 stage 1; only
			// the first two stages are shown.
			if(structureInfo.keyString.StartsWith("ranch"))
			{
				SetStateModel((int)(progress / 0.5f));	
			}
			else{
				SetStateModel((int)(progress / divide));
			}
		}
	}
	
	void SetStateModel(int count)
	{
		if(modelRendererList != null)
		{

			// An out-of-range stage leaves the current model unchanged; otherwise only the chosen
			// stage's renderers stay enabled.
			if(count < modelRendererList.Count)
			{

				buildingPhase = count;
				
				for(int ii = 0; ii < modelRendererList.Count; ii++)
				{
					bool updateColliders = ii == count ? true : false;
					
					foreach(Renderer obj in modelRendererList[ii])
					{
						obj.renderer.enabled = updateColliders;
					}
				}
			}

		}else{
			Debug.Log("modelRendererList is null");
		}
	}
	
	public void AddToolTip(PlayerTooltipPage _tooltip)
	{
		// Any previous tooltip is destroyed; the stored one is reattached to the real building in
		// Complete.
		if(tooltip != null)
			Destroy(tooltip);
		tooltip = _tooltip;
	}
}
