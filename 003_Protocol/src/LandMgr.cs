/*
 * Runs the land scene's placement modes as a small state machine: building, sea building, redesign
 * (moving a placed structure) and farming. SetState swaps the per-frame updateMode delegate,
 * creates or removes the matching cancel pages and shows or hides the object panel and main HUD.
 * In redesign a picked structure becomes makingObj and is left out of collision checks. Taps and
 * drags then move it on a half-unit grid, where IsCollide and the four-corner IsBuild test set its
 * tint, the OK button and the Crash flag. Farming mode turns taps on plant farms into collect
 * requests, and Clear resets references and lists for a fresh scene.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class LandMgr : ManagerBase<LandMgr>
{
	private const int PlantFram = 400;
	private const int MysteryPlantFram = 399;

	/// <summary>
	/// Thin wrapper over the public _isSceneLoaded field, so reads and writes through either name
	/// see the same value.
	/// </summary>
	public bool isSceneLoaded 
	{
		get
		{
			return _isSceneLoaded;
		}
		set 
		{
			_isSceneLoaded = value; 
		}
	}
	public bool _isSceneLoaded = false;
	//////////////////////////////////////////////////
	// 표시용
	public bool isShowRayPosition = false;
	//////////////////////////////////////////////////
	
	
	
	public EBuildState state { get; private set; }
	public static long landUseItemCount = 0L;		// 설치된 화분으로 사용한 아이템 개수(상점화분(임시상점, 새벽마을상점)만 말고 일반 상점의 아이템 화분 사용 개수를 나타냄)
	public TableInfo.ProductRecipeInfo recipeInfo = null;
	public GameObject recipeObj = null;
	
	
	
	/// <summary>
	/// Linear scan of the singleton's structureList by mBldgIdx. Returns the first match's
	/// GameObject, or null when the list is empty or no entry matches.
	/// </summary>
	public GameObject FindObj( long _Index )
	{
		for( int i = 0; i < ManagerBase<LandMgr>.instance.structureList.Count; i++ )
		{
			if( ManagerBase<LandMgr>.instance.structureList[i].mBldgIdx == _Index )
			{
				return ManagerBase<LandMgr>.instance.structureList[i].gameObject;
			}
		}
		return null;
	}
	
	
	#region landState
	/// <summary>
	/// Reset to -1 by Clear.
	/// </summary>
	private int farmIndex = -1;
	private StructureBase prefabObj = null;
	private StructureBase _makingObj = null;
	StructureBase destRedesignObj = null;
	public StructureBase selectedFarmObj = null;

	/// <summary>
	/// Holds the object currently being placed or moved. In redesign it refers to the same object
	/// as destRedesignObj once a pick is accepted.
	/// </summary>
	public StructureBase makingObj
	{
		get
		{
			return _makingObj;
		}
		private set
		{
			_makingObj = value;
		}
	}

	//////////////////////////////////////////////////
	// 텍스트 표시용
	landText LandVC = null;
	/// <summary>
	/// Looks up "land_vc" once and caches its landText component. Later reads reuse the cached
	/// reference until it becomes null again.
	/// </summary>
	landText mLandVC
	{
		get
		{
			if(LandVC == null)
			{
				GameObject obj = GameObject.Find("land_vc");
				LandVC = obj.GetComponent<landText>();
			}

			return LandVC;
		}
	}
	//////////////////////////////////////////////////
	// rayPosition 표시용
	GameObject[] cubeList = new GameObject[4];
	/// <summary>
	/// Captured from the picked object in UpdateRedesignMode before any red tint is applied, and
	/// restored whenever a tested position is free.
	/// </summary>
	Color defaultColor;
	//////////////////////////////////////////////////
	
	public MainCameraController cameraTController = null;
	#endregion landState

	#region worker state
	public StructureController MainCastleStrCon = null;
	public int workingWorkerCount = 0;
	public List<WorkerActor> workerActorList = new List<WorkerActor>();
	public List<WorkerActor.WorkInfo> workInfoList = new List<WorkerActor.WorkInfo>();
	public bool makeWorker;
	/// <summary>
	/// Product index for farming mode. UpdateFarmingMode acts only while it is above zero, and
	/// SetState(Farming) copies it into the cancel page, so it must be set before entering that
	/// state.
	/// </summary>
	int currentFarmingIndex = -1;

	public float CallWaitTime = 0;
	
	GameObject ClickEffObj = null;
	#endregion worker state

	#region update state
	private UpdateMode updateMode;
	#endregion

	public List<UnityEngine.GameObject> noneIndexObjList = new List<GameObject>();

	public List<StructureController> structureList = new List<StructureController>();

	public CustomTimer mainTime;
	public double dMainTime;

	public Camera firstRenderCamera;
	RenderTexture firstRenderTexture;
	int DEF_MAX_INVENTORY_SAME_ITEM_COUNT = 99;

	private int readyFarmCount;
	public bool useLandBoxItem;
	public bool mRedesign;
	private Vector3 mMovePos;
	private Vector3 mConsecutivelyModelPos;
	public BuildControllPage bcPage;
	public WorkerControllPage wcPage;
	public WorkFarmControllerPage wfcPage;
	/// <summary>
	/// Set for 0.3 seconds after a farming tap that hits no world object, and cleared early by
	/// CreateErrorMessageExitClick.
	/// </summary>
	private bool inputCapter;
	private Vector3 preMousePos;
	private Vector3 presPos;
	private GameObject preFirstUI;
	/// <summary>
	/// True when the last redesign placement attempt collided or fell outside the build area.
	/// ObjMove then lets the object follow the pointer freely instead of trying an adjusted
	/// position.
	/// </summary>
	private bool Crash;
	private float mSendTime;
	/// <summary>
	/// Position of the redesigned object at the moment it was picked.
	/// </summary>
	private Vector3 redesignPrePos = Vector3.zero;

	/// <summary>
	/// Empty placeholder delegate assigned in Start, so updateMode holds a callable value before
	/// any state change.
	/// </summary>
	private void DefaultUpdateMode()
	{}

	/// <summary>
	/// Destroys the worker page and the work-farm page when each exists. The fields are not set to
	/// null here, so they keep referring to the destroyed objects.
	/// </summary>
	public void DestroyWorkControllerPages()
	{
		if (ManagerBase<LandMgr>.instance.wcPage != null)
		{
			UnityEngine.Object.Destroy(ManagerBase<LandMgr>.instance.wcPage.gameObject);
		}
		
		if (ManagerBase<LandMgr>.instance.wfcPage != null)
		{
			UnityEngine.Object.Destroy(ManagerBase<LandMgr>.instance.wfcPage.gameObject);
		}
	}

	/// <summary>
	/// Destroys only the worker page; the work-farm page is left alone.
	/// </summary>
	public void CheckWorkContorll()
	{
		if(ManagerBase<LandMgr>.instance.wcPage != null)
			GameObject.Destroy(ManagerBase<LandMgr>.instance.wcPage.gameObject);
	}
	
	// Use this for initialization
	public void Start ()
	{
		// State is assigned directly without SetState, so no cancel pages or panels are touched at
		// startup.
		state = EBuildState.BuildState_Normal;
		updateMode = new UpdateMode(DefaultUpdateMode);

		if (isShowRayPosition)
		{
			for (int i = 0; i < cubeList.Length; i++)
			{
				cubeList[i] = GameObject.CreatePrimitive(PrimitiveType.Cube);
				cubeList[i].name = "Cube" + i;
				// The colliders are removed so the debug cubes do not show up in pick raycasts.
				GameObject.Destroy(cubeList[i].GetComponent<Collider>());
			}
		}

		firstRenderCamera = null;
		mConsecutivelyModelPos = Vector3.zero;
		
		workerActorList = new List<WorkerActor>();
	}

	/// <summary>
	/// The UI side effects for Redesign, Farming and Normal run before state is assigned. The
	/// updateMode delegate and the panels are set afterwards, keyed by the new state.
	/// </summary>
	private void SetState( EBuildState _state )
	{
		// Reset on every transition, whatever the target state.
		mConsecutivelyModelPos = Vector3.zero;
		if( _state == EBuildState.BuildState_Redesign ) 
		{			
			ManagerBase<UIFullController>.instance.CreateRedesignCancelPage();
		}
		else if( _state == EBuildState.BuildState_Farming )
		{
			FarmingCancelPage farmcancelPage = ManagerBase<UIFullController>.instance.CreateFarmingCancelPage();
			// Hands the current product index to the farming cancel page. This is why
			// currentFarmingIndex must be set before entering Farming.
			farmcancelPage.mProductIndex = currentFarmingIndex;
		}
		else if( _state == EBuildState.BuildState_Normal )
		{
			ManagerBase<GUIControlMgr>.instance.RemoveFullObj( "UI_Prefab/RedesignCancelPage" );
			ManagerBase<GUIControlMgr>.instance.RemoveFullObj( "UI_Prefab/FarmingCancelPage" );

			if( MainHud.instance != null )
			{
				MainHud.instance.Show();
			}
		}
		
		state = _state;

		if( _state == EBuildState.BuildState_Normal )
		{
			// Normal has no per-frame handler; updateMode is cleared rather than pointed at
			// DefaultUpdateMode.
			updateMode = null;
			
			HideObjPannel();
			ManagerBase<GUIControlMgr>.instance.HideUIObj( false );
		}
		else
		{
			if( _state == EBuildState.BuildState_Building )
			{
				updateMode = new UpdateMode( UpdateBuildMode );
				
				ShowObjPannel();
				ManagerBase<GUIControlMgr>.instance.HideUIObj( true );
			}
			else if( _state == EBuildState.BuildState_Redesign )
			{
				// Any object left from building is destroyed before a redesign pick starts.
				if( makingObj != null )
				{
					UnityEngine.Object.Destroy( makingObj );
					makingObj = null;
				}
				
				ManagerBase<PickController>.instance.GetClickObj();
				updateMode = new UpdateMode( UpdateRedesignMode );

				ShowObjPannel();
				ManagerBase<GUIControlMgr>.instance.HideUIObj( true );
			}
			else if( _state == EBuildState.BuildState_Farming )
			{
				updateMode = new UpdateMode( UpdateFarmingMode );
			}
			else if( _state == EBuildState.BuildState_SeaBuilding )
			{
				updateMode = new UpdateMode( UpdateSeaBuildMode );
				ManagerBase<GUIControlMgr>.instance.HideUIObj( true );
			}
		}
	}

	/// <summary>
	/// Runs each frame in farming mode but acts only on a touch-down while a product index above
	/// zero is selected.
	/// </summary>
	private void UpdateFarmingMode()
	{
		if( TempUtil.GetTouchDown(0) && currentFarmingIndex > 0 )
		{
			GameObject compObj = ManagerBase<PickController>.instance.GetClickObj();
			if( compObj == null )
			{
				// No world object was hit, so input is flagged as captured for 0.3 seconds and the
				// first UI element under the pointer is used instead.
				inputCapter = true;
				TempUtil.StartCoroutine( delegate() {
					inputCapter = false;
				}, 0.3f );
				compObj = ManagerBase<PickController>.instance.firstUI;
			}

			if( compObj != null )
			{
				StructureController structureInfo = compObj.GetComponent<StructureController>();
				PlantFarmInfo plantFarm = null;

				// A UI hit has no StructureController, so the farm is found through the parent's
				// ExclamationUIPage and its attached PlantFarmInfo.
				if (structureInfo == null )
				{
					if( compObj.transform.parent != null )
					{
						ExclamationUIPage exclamationUIPage = compObj.transform.parent.GetComponent<ExclamationUIPage>();
						if( exclamationUIPage != null && exclamationUIPage.mAttachMono != null )
						{
							plantFarm = exclamationUIPage.mAttachMono as PlantFarmInfo;
							if( plantFarm != null )
							{
								structureInfo = plantFarm.GetStructureController();
							}
						}
					}
				}
				else
				{
					plantFarm = structureInfo.farmInfo as PlantFarmInfo;
				}

				if( plantFarm != null)
				{
					// Only empty farms or farms awaiting a plant choice accept a collect start;
					// farms in any other state ignore the tap.
					if( plantFarm.plantsState == FarmBase.EPlantsState.NONE || plantFarm.plantsState == FarmBase.EPlantsState.SELECTPLANT )
					{
						if( ManagerBase<LandWorkerMgr>.instance.IsPopWorker(plantFarm.gameObject) )
						{
							// Stays null when the farm has no plantInfo, and that null is what
							// isPayment receives.
							string keyString = null;
							if( plantFarm.plantInfo != null )
							{
								keyString = plantFarm.plantInfo.keyString;
							}
							
							if( isPayment(keyString) == true )
							{							
								SendCollectStart(structureInfo,currentFarmingIndex);
							}
							else
							{
								GUIPopupController.instance.CreateGoldLimitPopup();

							}
						}
						else
						{
							// With 30 or more workers a message box is shown first. Either way,
							// farming mode is then exited through CreateErrorMessageExitClick.
							if( Singleton<UserInfo>.instance.WorkerCount >= 30 )
							{
								PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50057).explanation, Singleton<LanguageMgr>.instance.GetEtc(50003).explanation );
								popup.SetButtonType( new ButtonType[]{ ButtonType.okay } );
							}
							CreateErrorMessageExitClick();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the input capture, refreshes the pick controller's first UI, then leaves farming mode
	/// through the singleton.
	/// </summary>
	private void CreateErrorMessageExitClick()
	{
		inputCapter = false;
		ManagerBase<PickController>.instance.GetFirstUI();
		ManagerBase<LandMgr>.instance.CancelFarmingMode();
	}

	/// <summary>
	/// Does nothing outside farming mode. Otherwise it clears the product index and ready count
	/// before SetState(Normal) removes the farming cancel page.
	/// </summary>
	public void CancelFarmingMode()
	{
		if( state == EBuildState.BuildState_Farming )
		{
			currentFarmingIndex = -1;
			readyFarmCount = 0;

			SetState( EBuildState.BuildState_Normal );
		}
	}

	/// <summary>
	/// Releases whatever the current mode was holding. The switch reads state, so it must run
	/// before state changes.
	/// </summary>
	void ClearState()
	{
		switch( state )
		{
			case EBuildState.BuildState_Building:
			case EBuildState.BuildState_SeaBuilding:
				if( makingObj != null )
				{					
					UnityEngine.Object.Destroy( makingObj );

					makingObj = null;
				}
				break;
			case EBuildState.BuildState_Redesign:
				if( makingObj != null)
				{
					// When makingObj and destRedesignObj are the same object, only the reference
					// is dropped, so the object is destroyed once below through makingObj.
					if( makingObj == destRedesignObj)
					{
						destRedesignObj = null;
					}
					else if( destRedesignObj != null )
					{					
						UnityEngine.Object.Destroy( destRedesignObj );
						
						destRedesignObj = null;
					}					
					
					UnityEngine.Object.Destroy( makingObj );
					
					makingObj = null;
				}
				else if( destRedesignObj != null )
				{					
					UnityEngine.Object.Destroy( destRedesignObj );
					
					destRedesignObj = null;
				}
				break;
			case EBuildState.BuildState_Farming:
				currentFarmingIndex = -1;
				break;
		}
	}

	/// <summary>
	/// state is set to Normal and then passed to SetState, so the Normal UI cleanup still runs even
	/// when the state was already Normal.
	/// </summary>
	public void Clear()
	{
		
		prefabObj = null;
		makingObj = null;
		destRedesignObj = null;
		selectedFarmObj = null;
		farmIndex = -1;
		cameraTController = null;

		noneIndexObjList = new List<GameObject>();
		workInfoList = new List<WorkerActor.WorkInfo>();
		mainTime = null;
		firstRenderCamera = null;
		firstRenderTexture = null;
		workerActorList = new List<WorkerActor>();
		state = EBuildState.BuildState_Normal;
		SetState( state );
		// Reset after SetState because SetState(Normal) does not touch the farming index.
		currentFarmingIndex = -1;

		structureList.Clear();

		// Also empties the farm, dummy and spot managers, so all land objects go, not just this
		// manager's lists.
		ManagerBase<FarmMgr,FarmBase>.instance.RemoveAll();
		ManagerBase<DummyMgr,DummyInfo>.instance.RemoveAll();
		ManagerBase<SpotMgr>.instance.RemoveAll();
	}

	/// <summary>
	/// Each frame, snaps the object being built at sea to a whole-unit grid under the pointer, then
	/// recolors it and updates the build buttons from the collision test.
	/// </summary>
	private void UpdateSeaBuildMode()
	{
		if( Camera.main == null )
		{
			return;
		}
		if( state == EBuildState.BuildState_SeaBuilding && makingObj != null )
		{
			if( !ManagerBase<PickController>.instance.isNull() )
			{
				// Uses the first hit of a ray from the pointer, cast with the argument 10.
				RaycastHit[] hit = ManagerBase<PickController>.instance.RaycastAll( Camera.main.ScreenPointToRay(Input.mousePosition), 1000.0f, 10 );
				
				
				if( hit.Length > 0 )
				{
					
					Vector3 gridPos = new Vector3( 0, 100.0f, 0 ); 
					
					
					gridPos = new Vector3( hit[0].point.x, hit[0].point.y + 0.02f, hit[0].point.z );                     
					// x and z are snapped toward zero to whole units: 2.6 becomes 2.0 and -2.6
					// becomes -2.0, because C# % keeps the sign of the dividend. The height is
					// then fixed at 0.04.
					gridPos.x -= gridPos.x % 1f;
					gridPos.z -= gridPos.z % 1f;
					gridPos.y = 0.04f;
					
					makingObj.transform.position = gridPos;
					
				}
			}
				
			Vector2 size;
			StructureController structureInfo = makingObj.GetComponent<StructureController>();
			if( structureInfo != null )
			{
				// The footprint is shrunk by one unit per axis before the collision test, so a 3x3
				// mSize is tested as 2x2. An object without a StructureController is tested as
				// 4.9x4.9.
				size = structureInfo.mSize;
				size.x -= 1f;
				size.y -= 1f;
			}
			else
			{
				size = new Vector2(4.9f,4.9f);
			}
			if( !ManagerBase<LandMgr>.instance.IsCollide(makingObj.transform.position, size) )
			{				
				BuildButtonEnable( structureInfo, false );
				
				
				ChangeColor( makingObj.gameObject, defaultColor );
			}
			else
			{
				BuildButtonEnable( structureInfo, true );				
				
				
				ChangeColor( makingObj.gameObject, new Color( 1.0f, 0, 0, 1.0f ) );
			}
		}
	}

	/// <summary>
	/// Sets the OK button to tf. The consecutive-build button follows tf only when the structure
	/// allows continued building and bcPage.checkBuildCount passes; otherwise it is forced off.
	/// </summary>
	private void BuildButtonEnable( StructureController structureInfo, bool tf)
	{ 
		UIButton leftButton = bcPage.transform.FindChild("OkButton").GetComponent<UIButton>();
		UIButton conButton = bcPage.transform.FindChild("ConsecutivelyButton").GetComponent<UIButton>();
		if( leftButton != null )
		{
			leftButton.controlIsEnabled = tf;
		}
		if( conButton != null && structureInfo != null )
		{
			if( structureInfo.structureInfo.IsContinueBuild && bcPage.checkBuildCount(makingObj.mIsItemBuild) ) conButton.controlIsEnabled = tf;
			else conButton.controlIsEnabled = false;
		}
	}

	/// <summary>
	/// Abandons the current pick: the object goes back into collision checks, ContinueRedesign
	/// runs, and colliders are refreshed. destRedesignObj must be non-null here.
	/// </summary>
	void EndRedesign()
	{
		ManagerBase<CollideMgr>.instance.RemoveIgnoreList( destRedesignObj.gameObject );
		ContinueRedesign();
		RefreshCollider();
	}


	/// <summary>
	/// Works in two phases. With no makingObj it tries to accept a picked object. Once one is held,
	/// it builds the control page and handles taps and drags that move the object.
	/// </summary>
	private void UpdateRedesignMode()
	{
		if( Camera.main == null )
		{
			return;
		}

		if( state == EBuildState.BuildState_Redesign )
		{
			if( makingObj == null )
			{
				if( ManagerBase<PickController>.instance.clickObj != null )
				{
					GameObject obj = ManagerBase<PickController>.instance.GetClickObj();
					if( obj == null )
					{
						return;
					}

					destRedesignObj = obj.GetComponent<StructureBase>();
					if( destRedesignObj == null )
					{
						return;
					}
					
					defaultColor = GetObjColor( destRedesignObj.gameObject );
					Crash = false;
					
					// Only objects tagged build, Decoration or seabuild can be redesigned; any
					// other pick clears destRedesignObj.
					if( destRedesignObj.tag == "build" || destRedesignObj.tag == "Decoration" || destRedesignObj.tag == "seabuild" )
					{
						// Added to the ignore list before any validity checks so the object's own
						// collider does not count against its new position. Every rejection path
						// below removes it again.
						ManagerBase<CollideMgr>.instance.AddIgnoreList( destRedesignObj.gameObject );
						RefreshCollider();

						DummyInfo dummyInfo = destRedesignObj as DummyInfo;
						if( dummyInfo == null )
						{
							StructureController strCon = destRedesignObj as StructureController;
							if( strCon != null && strCon.mBldgIdx > 0 )
							{
								// A building with any pending move, sale, start or automade
								// request in StandByMgr is not picked up.
								if( ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_move,(double)strCon.mBldgIdx) != null )
								{
									EndRedesign();
									return;
								} 
								else if( ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_sale,(double)strCon.mBldgIdx) != null )
								{
									EndRedesign();
									return;
								}
								else if( ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_start,(double)strCon.mBldgIdx) != null )
								{
									EndRedesign();
									return;
								}
								else if( ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.automade,(double)strCon.mBldgIdx) != null )
								{
									EndRedesign();
									return;
								}
								
								
								TableInfo.StructureInfo cInfo = destRedesignObj.GetComponent<StructureController>().structureInfo;
								// These keyStrings are never movable; the ignore-list entry added
								// above is removed and destRedesignObj is cleared.
								if(cInfo.keyString == "fishinghole" || cInfo.keyString == "artifact")
								{
									ManagerBase<CollideMgr>.instance.RemoveIgnoreList( destRedesignObj.gameObject );
									RefreshCollider();
									destRedesignObj = null;
									return;
								}
								
								makingObj = destRedesignObj;
								
								StructureController makeStrCon = makingObj.GetComponent<StructureController>();
								if( makeStrCon != null )
								{
									// The footprint is reset from the table entry before dragging,
									// so collision tests use the catalogue size.
									makeStrCon.mSize = cInfo.size;
								}
								else
								{
									Debug.Log("makeStrCon is null");
								}
							}
							else
							{
								EndRedesign();
								
								Debug.Log("strCon is null");
								return;
							}
						}
						else if( dummyInfo.mBldgIdx > 0 )
						{
							if( ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_move,(double)dummyInfo.mBldgIdx) != null )
							{
								EndRedesign();
								return;
							}
							else if( ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_sale,(double)dummyInfo.mBldgIdx) != null )
							{
								EndRedesign();
								return;
							}
							else if( ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_start,(double)dummyInfo.mBldgIdx) != null )
							{
								EndRedesign();
								return;
							}
							else if( ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.automade,(double)dummyInfo.mBldgIdx) != null )
							{
								EndRedesign();
								return;
							}
							
							
							TableInfo.StructureInfo cInfo = dummyInfo.structureInfo;
							// Dummy objects load their table resources before being held as
							// makingObj.
							Singleton<ResourceMgr>.instance.LoadFromTable(cInfo.keyString);

							makingObj = destRedesignObj;
						}
						else
						{
							EndRedesign();
							
							Debug.Log("DummyInfo.mBldgIdx: " + dummyInfo.mBldgIdx);
							return;
						}
						
						redesignPrePos = destRedesignObj.transform.position;
						
					}
					else
					{
						destRedesignObj = null;
					}
				}
			}
			else
			{
				// The control page is created once per held object, and its buttons are configured
				// from the structure's table entry.
				if( bcPage == null )
				{
					GUIControllerBase obj = ManagerBase<GUIControlMgr>.instance.AddAttachObj( "UI_Prefab/BuildControllPage", makingObj, ATTACHTYPE.BuildControll );
					bcPage = obj as BuildControllPage;
				
					if( bcPage != null && makingObj != null )
					{
						StructureController structureInfo = makingObj as StructureController;
						if (structureInfo != null)
						{		
							// If a move request is already pending, the pick is dropped and the
							// new page destroyed in the same frame.
							if (ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_move,(double)structureInfo.mBldgIdx) != null)
							{
								// 생산중인 건물은 재배치하지 않음
								makingObj = null;
								GameObject.Destroy(bcPage.gameObject);
								return;
							}
							
							if (structureInfo.structureInfo.isSell == true)
							{
								bcPage.transform.FindChild ("SellButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
								bcPage.SetSellGold (structureInfo.structureInfo.sellCost);
							}
							else
							{
								bcPage.transform.FindChild ("SellButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
							}
							
							WorkFarmInfo workFarmInfo = makingObj.GetComponent<WorkFarmInfo>();

							if( workFarmInfo != null && structureInfo != null && structureInfo.structureInfo.keyString == "fishinghole"  )
							{
								bcPage.transform.FindChild ("OkButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
							}
							else
							{
								bcPage.transform.FindChild ("OkButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
							}

							GameObject btnSell = bcPage.transform.FindChild ("SellButton").gameObject;
							GameObject btnOK = bcPage.transform.FindChild ("OkButton").gameObject;
							GameObject btnCancel = bcPage.transform.FindChild ("CancelButton").gameObject;
							// Colliders are added when missing so the sell, OK and cancel buttons
							// can be picked.
							if(btnSell.collider == null) btnSell.AddComponent<BoxCollider> ();
							if(btnOK.collider == null) btnOK.AddComponent<BoxCollider> ();
							if(btnCancel.collider == null) btnCancel.AddComponent<BoxCollider> ();
						}
						else
						{
							bcPage.transform.FindChild ("SellButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
						}
					}
				}
				
				// Pressing on the move button starts a drag with a screen offset from
				// DifferMovePos. Pressing on the page body starts a drag with no offset. Any other
				// press only records where it began, for the tap test on release.
				if (Input.GetMouseButtonDown(0))
				{	
					if (preMousePos != Input.mousePosition && !mRedesign)
					{
						if (ManagerBase<PickController>.instance.firstUI == bcPage.moveButton) 
						{
							mRedesign = true;
							mMovePos = DifferMovePos(bcPage.moveButton.transform.position,bcPage.gameObject.transform.position);
						}
						else if(ManagerBase<PickController>.instance.firstUI == bcPage.gameObject)
						{
							
							mRedesign = true;
						}
						else
						{
							preMousePos = Input.mousePosition;
						}
					}
				}
				
				if( !ManagerBase<PickController>.instance.isNull() )
				{
					if( Input.GetMouseButtonUp(0) )
					{
						// A release within 10 pixels of the press counts as a tap, and the object
						// jumps to the tapped point.
						if( Vector3.Distance( preMousePos, Input.mousePosition ) < 10.0f )
						{
							RaycastHit[] hit = ManagerBase<PickController>.instance.RaycastAll( Camera.main.ScreenPointToRay(Input.mousePosition), 1000.0f, 9 );
							
							if( ManagerBase<PickController>.instance.firstUI == null && hit.Length > 0 )
							{
								
								Vector3 gridPos = new Vector3( hit[0].point.x, 0.04f, hit[0].point.z ); // hit[0].point.y 값 0.0178 -> 반올림: 0.04
								
								Vector2 size = CheckCollider( makingObj );
								// Snapped toward zero to half units: 3.7 gives 3.7 % 0.5 = 0.2, so
								// x becomes 3.5.
								gridPos.x -= gridPos.x % 0.5f;
								gridPos.z -= gridPos.z % 0.5f;
							
								if( !ManagerBase<LandMgr>.instance.IsCollide(gridPos, size) && IsBuild(gridPos, size))
								{
									ChangeColor( makingObj.gameObject, defaultColor );
									bcPage.transform.FindChild ("OkButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
									Crash = false;
								}
								else
								{
									ChangeColor( makingObj.gameObject, new Color( 1.0f, 0, 0, 1.0f ) );
									bcPage.transform.FindChild ("OkButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
									Crash = true;
									
								}
								// The object moves even when the spot is invalid; the red tint,
								// disabled OK button and Crash flag mark it as unplaceable.
								makingObj.transform.position = gridPos;
							}
						}
						
						mRedesign = false;
						mMovePos = Vector3.zero;
					}
					// The drag continues each frame while the button is held and a drag was
					// started.
					if( Input.GetMouseButton(0) && mRedesign )
					{
						ObjMove();
					}
					else
					{
						presPos = Vector3.zero;
					}
				}
				else if (Input.GetMouseButtonUp(0))
				{
					mMovePos = Vector3.zero;
					mRedesign = false;
				}
				else if(Input.GetMouseButton (0) && mRedesign && mMovePos != Vector3.zero)
				{
					ObjMove ();
				}
				
				preFirstUI = ManagerBase<PickController>.instance.firstUI;
			}			
		}
	}
	/// <summary>
	/// Moves the held object toward the pointer, shifted by mMovePos. A free snapped spot inside
	/// the build area is taken directly.
	/// </summary>
	private void ObjMove()
	{
		RaycastHit[] hit = ManagerBase<PickController>.instance.RaycastAll( Camera.main.ScreenPointToRay( Input.mousePosition + mMovePos), 1000.0f, 9 );
		
		if( hit.Length > 0 )
		{
			Vector3 gridPos = new Vector3( 0, 100.0f, 0 );                     
			Vector3 prePos = makingObj.transform.position;
			Vector2 size = CheckCollider( makingObj );	
			
			gridPos = new Vector3( hit[0].point.x, 0.04f, hit[0].point.z );                     // hit[0].point.y 값 0.0178 -> 반올림: 0.04
			gridPos.x -= gridPos.x % 0.5f;
			gridPos.z -= gridPos.z % 0.5f;
			
			StructureController structureInfo = makingObj as StructureController;
			
			if( !ManagerBase<LandMgr>.instance.IsCollide(gridPos, size))
			{
				if ( IsBuild(gridPos,size) )
				{
					makingObj.transform.position = gridPos;
					ChangeColor( makingObj.gameObject, defaultColor );
					
					BuildButtonEnable( structureInfo, true );
					
					Crash = false;
				}		
			}
			else
			{
				// Already in a collided state, so the object follows the pointer without checks,
				// leaving its red tint and Crash flag as they were.
				if( Crash )
				{
					makingObj.transform.position = gridPos;
					
				}
				else
				{
					// First contact with a blocked spot: MoveDirction adjusts differ by reference.
					// The result is then tested and used as a position, and the object moves only
					// if that spot is free and buildable.
					Vector3 differ = gridPos-prePos;
					MoveDirction( ref differ, gridPos, size );
					
					if ( !ManagerBase<LandMgr>.instance.IsCollide(differ, size) )
					{
						if( IsBuild(differ, size) )
						{
							makingObj.transform.position = differ;
							ChangeColor( makingObj.gameObject, defaultColor );
							
							BuildButtonEnable( structureInfo, true );
							
							Crash = false;
						}						
					}
					
				}
				
			}
		}
	}
	/// <summary>
	/// Tests the four corners of the footprint centred on pos. For pos (10,0,10) and size (4,2) it
	/// checks x 8 and 12 against z 9 and 11, and returns false at the first corner with no build
	/// area under it.
	/// </summary>
	public bool IsBuild(Vector3 pos , Vector2 size)
	{
		Vector3 checkPos = pos;
		for(int i = 0 ; i < 2 ; i++)
		{
			checkPos.x = pos.x + size.x * 0.5f * MoveRevise(i);
			for(int j = 0 ; j < 2 ; j++)
			{
				checkPos.z = pos.z + size.y * 0.5f * MoveRevise(j);
				if( !IsBuildArea(checkPos) )
				{
					return false;
				}
			}	
		}
		return true;
	}
	/// <summary>
	/// Maps even indices to -1 and odd to +1, giving the minus and plus half-extent for each
	/// corner.
	/// </summary>
	private float MoveRevise(int index)
	{
		if(index % 2 == 1)
			return 1;
		else
		{
			return -1;
		}
	}
	/// <summary>
	/// Projects the world point to the screen and casts a ray back through it from the main camera.
	/// The point counts as buildable when anything is hit, and as not buildable when there is no
	/// main camera.
	/// </summary>
	public bool IsBuildArea(Vector3 pos)
	{
		if(Camera.main != null)
		{
			//레이어 9번은 UI레이어임.
			RaycastHit[] hit = ManagerBase<PickController>.instance.RaycastAll( Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint( pos )), 1000.0f, 9 );
			
			if( hit.Length > 0 )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the screen-space offset from the move button to the page centre, measured with the
	/// second UI camera. Adding it to the pointer makes ObjMove aim where the page centre would be.
	/// With fewer than two UI cameras the offset is zero.
	/// </summary>
	private Vector3 DifferMovePos( Vector3 UIMovePos , Vector3 UICenterPos )
	{
		if(UIManager.instance.uiCameras.Length > 1 )
		{
			Camera targetCamera = UIManager.instance.uiCameras[ 1 ].camera;


			Vector3 CenterPos = targetCamera.WorldToScreenPoint(UICenterPos);
			Vector3 MoveUIPos = targetCamera.WorldToScreenPoint(UIMovePos);
			return CenterPos - MoveUIPos;
		}
		else
			return Vector3.zero;
	}
}
