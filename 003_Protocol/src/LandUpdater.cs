/*
 * Loads the land scene in stages from Update, so building creation is spread over many frames
 * instead of happening in one. BuildMyLand or BuildFriendLand seeds the land clocks, clears farms
 * and dummies, and arms a state machine through TriggerLandLoading. CheckBuildingState then
 * advances that machine once per Update: it waits for building data, from UserInfo on the own land
 * or from the friend visit result elsewhere, and creates buildings inside an initial bound at
 * once. Other buildings are deferred into two lists, the land objects and HUD are built, and the
 * deferred buildings are created seven at a time. SetBuildingInfo and MakeRanchProduct restore
 * each building's production state from a product dictionary keyed by server building index.
 * Update also hides input and the UI after idle time, refreshes the boost timers and sends the
 * push token, while FirstGameCutScene stages two land monsters beside burning buildings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LandUpdater : MonoBehaviour
{
	private DateTime		time;

	/// <summary>
	/// Starts in the end state, where CheckBuildingState only clears the industry list, so nothing
	/// is built until TriggerLandLoading moves it to eBeginBuildingCreation.
	/// </summary>
	private MakeBuildingState meMakeBuildingState = MakeBuildingState.eEndBuildingCreation;
	/// <summary>
	/// Deferred buildings whose table type is Farming or Industry; the second-priority phase
	/// creates all of them before any entry of DecoBuildingList.
	/// </summary>
	private List<UserInfo.BuildingInfo> IndustryBuildingList = new List<UserInfo.BuildingInfo>();
	/// <summary>
	/// Deferred buildings of any other table type that exists in structureInfoTable; types missing
	/// from the table are never added.
	/// </summary>
	private List<UserInfo.BuildingInfo> DecoBuildingList = new List<UserInfo.BuildingInfo>();
	/// <summary>
	/// Next IndustryBuildingList index to create; moved forward by at most 7 per batch and equal to
	/// Count once the list is done.
	/// </summary>
	private int mnCurrentMakingBuildingIndex = 0;
	/// <summary>
	/// Next DecoBuildingList index to create; it only advances after the industry index has reached
	/// the end of its list.
	/// </summary>
	private int mnCurrentMakingDecoBuildingIndex = 0;
	/// <summary>
	/// Time.time stored after each batch; eCheckWaitTime compares against it so that the next batch
	/// runs in a later frame.
	/// </summary>
	private float mfWaitTimeForCreatingBuilding = 0f;

	/// <summary>
	/// Update lowers timer by deltaTime every frame; once it is below zero the idle branch in
	/// Update may switch off picking and the UI.
	/// </summary>
	public float timerTime = 15.0f;
	public float timer = 15.0f;
	/// <summary>
	/// Makes Update send the empty push token only on its first call for this component.
	/// </summary>
	private bool tokenSent;
	
	private bool isBuildMyLand = false;

    /// <summary>
    /// Covers x from -100 to 40 and y from -40 to 40, matched against a building's world x and z
    /// after the position is divided by 10.
    /// </summary>
    private Rect mInitLoadBound = new Rect(-100.0f, -40.0f, 140.0f, 80.0f);

    /// <summary>
    /// Prepares the player's own land and then starts the staged load; ships and low-level land
    /// monsters are started here, not by the state machine.
    /// </summary>
    public void BuildMyLand()
    {

        // mainTime and dMainTime come from the same server timestamp; MakeRanchProduct compares
        // dMainTime with product decay times.
        ManagerBase<LandMgr>.instance.mainTime = new CustomTimer((long)Singleton<UserInfo>.instance.timestamp);
        ManagerBase<LandMgr>.instance.dMainTime = Singleton<UserInfo>.instance.timestamp;
        ManagerBase<FarmMgr, FarmBase>.instance.RemoveAll();
        ManagerBase<DummyMgr, DummyInfo>.instance.RemoveAll();

        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            // 선물보내기를 위해서 추가 하였습니다.			
            ProtocolMgr.instance.friendProtocol.ReqFriendGiftList(() =>
            {
                // The two ships are spawned only after the gift list response arrives, and
                // CreateShip waits one more frame before instantiating them.
                StartCoroutine(CreateShip());

            });
        }

        // 레벨10 이하이면 월드맵 잡몬 추가
        if (Singleton<UserInfo>.instance.account.level <= 10)
        {
            // Land monsters are started only for accounts at level 10 or below.
            LandMonManager.Instance.StartManager();
        }
		
		// Called last, after the farm and dummy managers are emptied, so buildings created by the
		// state machine start from a cleared land.
		TriggerLandLoading();
    }

	/// <summary>
	/// Arms the state machine; the work itself happens in later Update calls through
	/// CheckBuildingState.
	/// </summary>
	void TriggerLandLoading()
	{
		mnCurrentMakingBuildingIndex = 0;
		IndustryBuildingList.Clear();
		meMakeBuildingState = MakeBuildingState.eBeginBuildingCreation;
	}

    /// <summary>
    /// Runs once from eLoadingLand on the Main scene after the first-priority buildings exist; it
    /// spawns workers, hero and gift objects, marks the scene loaded, closes the loading page,
    /// signals UIReady and begins the nickname, profile and quest chain.
    /// </summary>
    void MakeStruture()
    {
		Debug.Log ("Begin MakeStructure");
        // Workers are reset before MakeWorker creates them again, and colliders are refreshed
        // after.
        ManagerBase<LandWorkerMgr>.instance.Reset();
        ManagerBase<LoadMgr>.instance.MakeWorker();		// 월드 뷰에서 나타나는 ai 초기화후 나타냄.
        ManagerBase<LandMgr>.instance.RefreshCollider();

        ManagerBase<LoadMgr>.instance.MakeHero();
        ManagerBase<LoadMgr>.instance.MakeRecieveGiftObject();
        ManagerBase<LoadMgr>.instance.MakeBoardNewMark();

        ManagerBase<LandMgr>.instance.isSceneLoaded = true;

		if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
        {
            ManagerBase<UIFullController>.instance.CreateOHud();
        }
		EZGUIController.instance.LoadingPageSwitch(false);
		EZGUIController.instance.SetLoadingProgress(1f);
		// UIReady is sent only after the loading page is hidden and progress has reached 1.
		EventSystem.instance.Notify(GameEventID.UIReady, 0, 0, 0);

        // Runs after UIReady, so any nickname or profile popup opens over a finished land.
        CheckAndStartQuest();

		// The camera is initialised only when GUIControlMgr holds a main camera carrying a
		// MainCameraController.
		if(null != ManagerBase<GUIControlMgr>.instance.mMainCamera)
		{
			MainCameraController controller = ManagerBase<GUIControlMgr>.instance.mMainCamera.GetComponent<MainCameraController>();
			
			if(null != controller)
			{
				controller.InitCamer();
			}
		}		
	}

    /// <summary>
    /// Same clock and farm reset as BuildMyLand, but with no ships and no land monsters; the camera
    /// is set up at once through Camera.main rather than at the end of loading.
    /// </summary>
    public void BuildFriendLand()
    {

		Debug.Log ("BuildFriendLand");
		
		Debug.Log ("BuildFriendLand22");
        isBuildMyLand = true;
        ManagerBase<LandMgr>.instance.mainTime = new CustomTimer((long)Singleton<UserInfo>.instance.timestamp);
        ManagerBase<LandMgr>.instance.dMainTime = Singleton<UserInfo>.instance.timestamp;
        ManagerBase<FarmMgr, FarmBase>.instance.RemoveAll();
        ManagerBase<DummyMgr, DummyInfo>.instance.RemoveAll();
		
		MainCameraController controller = Camera.main.GetComponent<MainCameraController>();

		if(null != controller)
		{
			controller.InitCamer();
		}

		TriggerLandLoading();
    }

    /// <summary>
    /// Spawns the red gift ship and the blue wish ship under LoadMgr's building root, one frame
    /// after it starts.
    /// </summary>
    IEnumerator CreateShip()
    {
        yield return null;

        GameObject giftShipGameObject = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/building_social_ship_red_001")) as GameObject;
        giftShipGameObject.transform.parent = ManagerBase<LoadMgr>.instance.mBuildingObjs.transform;
        NpcShip giftShip = giftShipGameObject.GetComponent<NpcShip>();
        // NpcShip.Init runs before ShipActor.Init because the actor is given that NpcShip.
        giftShip.Init(giftShipGameObject);
        ShipActor giftShipActor = giftShipGameObject.GetComponent<ShipActor>();
        giftShipActor.Init(giftShip, null);
        giftShipGameObject.GetComponent<ShipActor>().InitShip(ShipActor.ShipType.Gift);


        GameObject wishShipGameObject = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/building_social_ship_blue_001")) as GameObject;
        wishShipGameObject.transform.parent = ManagerBase<LoadMgr>.instance.mBuildingObjs.transform;
        NpcShip wishShip = wishShipGameObject.GetComponent<NpcShip>();
        wishShip.Init(wishShipGameObject);
        ShipActor wishShipActor = wishShipGameObject.GetComponent<ShipActor>();
        wishShipActor.Init(wishShip, null);
        wishShipGameObject.GetComponent<ShipActor>().InitShip(ShipActor.ShipType.Wish);
    }

    /// <summary>
    /// Spawns one whale a frame after it starts; unlike the ships, it is not parented under the
    /// building root.
    /// </summary>
    IEnumerator CreateDecoWhale()
    {
        yield return null;

        GameObject whalePrefab = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/building_deco_animal_whale_001")) as GameObject;
        NpcWhale whaleData = whalePrefab.GetComponent<NpcWhale>();
        whaleData.Init(whalePrefab);
        WhaleActor actor = whalePrefab.GetComponent<WhaleActor>();
        actor.Init(whaleData, null);
        whalePrefab.GetComponent<WhaleActor>().InitWhale();
    }

    /// <summary>
    /// Spawns three groups of three seagulls, one bird per frame, so nine frames in all.
    /// </summary>
    IEnumerator CreateDecoSeagulls()
    {
        yield return null;

        for (int i = 0; i < 3; i++)
        {
            // Birds in the same group share one speed drawn from 2 up to 6.
            float runSpeed = UnityEngine.Random.Range(2f, 6f);
            for (int idx = 0; idx < 3; idx++)
            {
                GameObject seagullPrefab = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/building_deco_animal_seagull_001")) as GameObject;
                NpcSeagull seagullData = seagullPrefab.GetComponent<NpcSeagull>();
                seagullData.Init(seagullPrefab);
                seagullData.runSpeed = runSpeed;
                SeagullActor actor = seagullPrefab.GetComponent<SeagullActor>();
                actor.Init(seagullData, null);
                // The integer Random.Range gives x offsets of -2 to 1, and z is 0, 1.5 or 3 by the
                // bird's place in its group; the group index i is passed as well.
                seagullPrefab.GetComponent<SeagullActor>().InitSeagull(i, new Vector3(UnityEngine.Random.Range(-2, 2), 0, idx * 1.5f));
                yield return null;
            }
        }
    }

    /// <summary>
    /// Lighter form of MakeStruture for a non-Main scene: workers, colliders and HUD only, with no
    /// hero, gift objects, UIReady event or quests.
    /// </summary>
    void MakeStrutureForFriendLand()
    {

		Debug.Log ("MakeStrutureForFriendLand");
        ManagerBase<LandWorkerMgr>.instance.Reset();
        ManagerBase<LoadMgr>.instance.MakeWorker();
        ManagerBase<LandMgr>.instance.RefreshCollider();

        if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
        {
            ManagerBase<UIFullController>.instance.CreateOHud();
        }
        EZGUIController.instance.SetLoadingProgress(1f);
        ManagerBase<LandMgr>.instance.isSceneLoaded = true;
        EZGUIController.instance.LoadingPageSwitch(false);
	}
	
    // 전구맵->월드맵후 원래 컨텐츠들이 안나오는 현상 수정
	public void ReMakeStructure()
	{
		// Runs the rebuild as a coroutine so each step gets its own frame.
		StartCoroutine( ReMakeStructureCore() );
	}
	
	/// <summary>
	/// Repeats the structure setup one step per frame; here the hero and land monsters are both
	/// created only at level 10 or below, while MakeStruture always makes the hero.
	/// </summary>
	IEnumerator ReMakeStructureCore()
	{
        ManagerBase<LandWorkerMgr>.instance.Reset();
		yield return 0;
		
		ManagerBase<LoadMgr>.instance.MakeWorker();
		yield return 0;
		
		ManagerBase<LandMgr>.instance.RefreshCollider();
		yield return 0;

        // 레벨10 이하이면 월드맵 잡몬 추가
        if (Singleton<UserInfo>.instance.account.level <= 10)
        {
            ManagerBase<LoadMgr>.instance.MakeHero();
            yield return 0;

            LandMonManager.Instance.StartManager();
            yield return 0;
        }
		
		
		EZGUIController.instance.SetLoadingProgress(1f);
		yield return 0;

		EZGUIController.instance.LoadingPageSwitch(false);
	}

	/// <summary>
	/// Each call handles one state: Begin, WaitNetworkResponse, CreateFirstProrioty, LoadingLand,
	/// then CreateSecondProrioty and CheckWaitTime in turn until End.
	/// </summary>
	private void CheckBuildingState()
	{
		switch(meMakeBuildingState)
		{
		case MakeBuildingState.eBeginBuildingCreation:
			{
                float fLoadingPercent = 0.2f;

				// The camera is looked up by the object name "Main Camera", and its child particle
				// system is treated as the bubble effect.
				GameObject gmObj = GameObject.Find ("Main Camera");
				
				if(StructureController.GetSystemPerformance () != SystemPerformance.BEST)
                {
                    ParticleSystem bubbles = gmObj.GetComponentInChildren<ParticleSystem>();
                    if (bubbles)
                    {
                        // Below BEST performance the bubble effect's object is destroyed rather
                        // than only stopped.
                        Destroy(bubbles.gameObject);
                        bubbles = null;
                    }
                }
				else
				{
					ParticleSystem bubbles = gmObj.GetComponentInChildren<ParticleSystem>();
					if(bubbles)
					{
						// The integer Random.Range returns 0 to 8, so bubbles play for 5 of those
						// 9 values and stop for the rest.
						if(UnityEngine.Random.Range(0, 9) <= 4)
							bubbles.Play();
						else
							bubbles.Stop();
					}
				}

				EZGUIController.instance.SetLoadingProgress(fLoadingPercent);
                meMakeBuildingState = MakeBuildingState.eWaitNetworkResponse;
			}
			break;
		case MakeBuildingState.eWaitNetworkResponse:
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				// Returning keeps the state, so the check repeats every frame until UserInfo holds
				// at least one building.
				if(Singleton<UserInfo>.instance.building.Count <= 0)
                    return;

                meMakeBuildingState = MakeBuildingState.eCreateFirstProrioty;
			}
            else
            {
				// On a friend land both a nonzero fIdx and at least one building are required
				// before moving on.
				if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx == 0)
                    return;
				
				if(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.building.Count <= 0)
                    return;

                float fLoadingPercent = 0.4f;
                EZGUIController.instance.SetLoadingProgress(fLoadingPercent);
                meMakeBuildingState = MakeBuildingState.eCreateFirstProrioty;
            }
			break;
		case MakeBuildingState.eCreateFirstProrioty:
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
                float fLoadingPercent = 0.6f;
				
				// Counted before the type and bound checks, so the log reports every entry,
				// including skipped ones.
				int nPreobjectCreateCount = 0;
				
				for (int i = 0; i < Singleton<UserInfo>.instance.building.Count; i++)
				{
					nPreobjectCreateCount++;
					UserInfo.BuildingInfo tempInfo = Singleton<UserInfo>.instance.building[i];
					// Type 105 is skipped here and again when deferred entries are created, so
					// such entries are never built by this loader.
					if (tempInfo.type == 105)
						continue;
					
					// Buildings inside mInitLoadBound are built in this frame; the rest wait for
					// the second-priority batches.
					if(CheckMainCamerShowBuilding( tempInfo.position / 10.0f) == true)
					{
						StructureBase obj = CreateBuilding(tempInfo);
						SetBuildingInfo(obj, tempInfo, Singleton<UserInfo>.instance.products);
					}
					else
					{
						if (Singleton<TableInfo>.instance.structureInfoTable.ContainsKey(tempInfo.type) == false)
						{
							continue;
						}
						
						TableInfo.StructureInfo tempTableInfo = Singleton<TableInfo>.instance.structureInfoTable[tempInfo.type];
						
						if(tempTableInfo.type == TableInfo.StructureType.Farming || tempTableInfo.type == TableInfo.StructureType.Industry)
						{
							IndustryBuildingList.Add(tempInfo);
						}
						else
						{
							DecoBuildingList.Add(tempInfo);
						}
					}					
				}
				
				
				// The main HUD is created after the first-priority buildings and before the state
				// moves on.
				ManagerBase<UIFullController>.instance.CreateMainHud();
				
				Debug.Log ("Create Building Count = " + nPreobjectCreateCount );
				
                EZGUIController.instance.SetLoadingProgress(fLoadingPercent);
                meMakeBuildingState = MakeBuildingState.eLoadingLand;
				// The tech check runs right after the visible buildings exist, before any deferred
				// building is created.
				ManagerBase<LoadMgr>.instance.CheckTech();
			}
			else
			{				
				for (int i = 0; i < ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.building.Count; i++)
                {
					UserInfo.BuildingInfo tempInfo = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.building[i];
					if (tempInfo.type == 105)
						continue;
					
					if(CheckMainCamerShowBuilding( tempInfo.position / 10.0f) == true)
					{
						StructureBase obj = CreateBuilding(tempInfo);
						SetBuildingInfo(obj, tempInfo, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.products);
					}
					else
					{
						if (Singleton<TableInfo>.instance.structureInfoTable.ContainsKey(tempInfo.type) == false)
						{
							continue;
						}

						TableInfo.StructureInfo tempTableInfo = Singleton<TableInfo>.instance.structureInfoTable[tempInfo.type];
						if(tempTableInfo.type == TableInfo.StructureType.Farming || tempTableInfo.type == TableInfo.StructureType.Industry)
						{
							IndustryBuildingList.Add(tempInfo);
						}
						else
						{
							DecoBuildingList.Add(tempInfo);
						}
					}										
				}
				
                float fLoadingPercent = 0.6f;
                EZGUIController.instance.SetLoadingProgress(fLoadingPercent);
                meMakeBuildingState = MakeBuildingState.eLoadingLand;
				ManagerBase<LoadMgr>.instance.CheckTech();
			}
			break;
		case MakeBuildingState.eLoadingLand:
			Debug.Log ("MakeBuildingState.eLoadingLand");
			// Main uses the full structure setup; every other scene uses the friend-land version.
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
		    {
                MakeStruture();
            }
            else
            {
                MakeStrutureForFriendLand();
            }
            meMakeBuildingState = MakeBuildingState.eCreateSecondProrioty;
            break;
		case MakeBuildingState.eCreateSecondProrioty:
			// Ends when both lists are empty or fully consumed. With both lists empty this ends at
			// once, without any batch.
			if(IndustryBuildingList.Count == 0 || mnCurrentMakingBuildingIndex == IndustryBuildingList.Count)
			{
				if(DecoBuildingList.Count == 0 || mnCurrentMakingDecoBuildingIndex == DecoBuildingList.Count)
				{
					meMakeBuildingState = MakeBuildingState.eEndBuildingCreation;
					break;
				}
			}
			
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{				
				int nCurrentIndex = 0 ;
				int nNextIndex = 0;
				
				// Batches take up to 7 industry entries until that list ends, then deco entries.
				// Example: 10 industry and 3 deco give batches industry 0-7, industry 7-10 and
				// deco 0-3, then the end state.
				if(IndustryBuildingList.Count != mnCurrentMakingBuildingIndex)
				{
					nCurrentIndex = mnCurrentMakingBuildingIndex;
					nNextIndex = mnCurrentMakingBuildingIndex + 7;
					if(nNextIndex > IndustryBuildingList.Count)
						nNextIndex = IndustryBuildingList.Count;
				}
				else if(DecoBuildingList.Count != mnCurrentMakingDecoBuildingIndex)
				{
					nCurrentIndex = mnCurrentMakingDecoBuildingIndex;
					nNextIndex = mnCurrentMakingDecoBuildingIndex + 7;
					if(nNextIndex > DecoBuildingList.Count)
						nNextIndex = DecoBuildingList.Count;
				}
				
				
				for (int i = nCurrentIndex; i < nNextIndex; i++)
				{
					UserInfo.BuildingInfo tempInfo;
					// Uses the same test as above, and the index is only updated after the loop,
					// so every entry in one batch comes from the same list.
					if(IndustryBuildingList.Count != mnCurrentMakingBuildingIndex)
						tempInfo= IndustryBuildingList[i];
					else
						tempInfo= DecoBuildingList[i];
					
					if (tempInfo.type == 105)
						continue;
					
					StructureBase obj = CreateBuilding(tempInfo);
					// Own-land buildings take product data from UserInfo, and friend-land
					// buildings take it from the visit result.
					SetBuildingInfo(obj, tempInfo, Singleton<UserInfo>.instance.products);
					
				}
				
				// The index of whichever list was just used moves to the end of the batch.
				if(IndustryBuildingList.Count != mnCurrentMakingBuildingIndex)
					mnCurrentMakingBuildingIndex = nNextIndex;
				else
					mnCurrentMakingDecoBuildingIndex = nNextIndex;
				
				if(mnCurrentMakingBuildingIndex == IndustryBuildingList.Count && mnCurrentMakingDecoBuildingIndex == DecoBuildingList.Count)
				{
					meMakeBuildingState = MakeBuildingState.eEndBuildingCreation;
					break;
				}					
			}
			else
			{					
				int nCurrentIndex = 0 ;
				int nNextIndex = 0;
				
				if(IndustryBuildingList.Count != mnCurrentMakingBuildingIndex)
				{
					nCurrentIndex = mnCurrentMakingBuildingIndex;
					nNextIndex = mnCurrentMakingBuildingIndex + 7;
					if(nNextIndex > IndustryBuildingList.Count)
						nNextIndex = IndustryBuildingList.Count;
				}
				else if(DecoBuildingList.Count != mnCurrentMakingDecoBuildingIndex)
				{
					nCurrentIndex = mnCurrentMakingDecoBuildingIndex;
					nNextIndex = mnCurrentMakingDecoBuildingIndex + 7;
					if(nNextIndex > DecoBuildingList.Count)
						nNextIndex = DecoBuildingList.Count;
				}
				
				for (int i = nCurrentIndex; i < nNextIndex; i++)
				{
					UserInfo.BuildingInfo tempInfo;
					if(IndustryBuildingList.Count != mnCurrentMakingBuildingIndex)
						tempInfo= IndustryBuildingList[i];
					else
						tempInfo= DecoBuildingList[i];
					
					if (tempInfo.type == 105)
						continue;
					
					StructureBase obj = CreateBuilding(tempInfo);
					SetBuildingInfo(obj, tempInfo, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.products);					
				}

				if(IndustryBuildingList.Count != mnCurrentMakingBuildingIndex)
					mnCurrentMakingBuildingIndex = nNextIndex;
				else
					mnCurrentMakingDecoBuildingIndex = nNextIndex;
				
				if(mnCurrentMakingBuildingIndex == IndustryBuildingList.Count && mnCurrentMakingDecoBuildingIndex == DecoBuildingList.Count)
				{
					meMakeBuildingState = MakeBuildingState.eEndBuildingCreation;
					break;
				}
				
			}
			
			// After a batch the machine waits in eCheckWaitTime before making the next one.
			mfWaitTimeForCreatingBuilding = Time.time;
			meMakeBuildingState = MakeBuildingState.eCheckWaitTime;
			break;
		case MakeBuildingState.eCheckWaitTime:
			// Time.time stays the same within a frame, so this passes no earlier than the next
			// frame, leaving at least one frame between batches.
			if (mfWaitTimeForCreatingBuilding < Time.time)
			{
				mfWaitTimeForCreatingBuilding = Time.time;
				
				meMakeBuildingState = MakeBuildingState.eCreateSecondProrioty;
			}
			break;			
		case MakeBuildingState.eEndBuildingCreation:
			// Runs on every frame while the state is ended, after loading is finished.
			IndustryBuildingList.Clear();
			break;
		}
	}
	
	/// <summary>
	/// Buildings whose type is not in the table, or that have no product entry under their server
	/// index, keep no farm state. Otherwise the product's type, finish time, count and decay time
	/// are passed on.
	/// </summary>
	void SetBuildingInfo(StructureBase structbase, UserInfo.BuildingInfo info, Dictionary<long, UserInfo.ProductInfo> productList)
	{
		if (Singleton<TableInfo>.instance.structureInfoTable.ContainsKey(info.type) == false)
		{
			return;
		}
		
		if(productList.ContainsKey(info.srvbldgIdx))
		{
			MakeRanchProduct(structbase, productList[info.srvbldgIdx].type, productList[info.srvbldgIdx].finishTime, productList[info.srvbldgIdx].count, productList[info.srvbldgIdx].decayTime);
			
		}
	}
	

	/// <summary>
	/// Restores a farm to match saved production: sets up the farm subtype, reads its production
	/// length into farmTime, then compares the elapsed time from GetLimitedTime with it to choose
	/// between growing, complete and dead.
	/// </summary>
	void MakeRanchProduct(StructureBase obj, int itemType, int time, int count, int decayTime)
	{
        if (null == obj)
        {
			return;
        }

        StructureController controller = obj as StructureController;

        if (null == controller)
        {
            return;
        }

        FarmInfo farm = controller.farmInfo;

		if (null == farm)
		{
			return;
		}
		
		int farmTime = 0;
		// _Start runs before any subtype setup below.
		farm._Start();
		
		if (farm is PlantFarmInfo)
		{
			if(farm.exclamation != null)
			{
				farm.exclamation.Hide();
			}

			TableInfo.PlantInfo plantInfo = (TableInfo.PlantInfo)Singleton<TableInfo>.instance.plantTable[itemType];
            // A plant farm's object is renamed to its building index before the crop is planted.
            farm.gameObject.name = controller.mBldgIdx.ToString();
            farm.PlantFarm(itemType);
			farmTime = plantInfo.productTime;
		}
		else if (farm is WorkFarmInfo)
		{
			WorkFarmInfo workerFarm = farm as WorkFarmInfo;
			farmTime = Singleton<TableInfo>.instance.GetWorkerFarmInfo(controller.structureInfo.keyString).productTime;
			// getTime is computed separately so that the worker decision can be made before the
			// shared state handling below.
			double getTime = ManagerBase<LoadMgr>.instance.GetLimitedTime (time, farmTime);
			workerFarm.isWorker = true;
			workerFarm.PlantFarm(Singleton<TableInfo>.instance.GetWorkerFarmInfo(controller.structureInfo.keyString).typeIndex);
			WorkerActor worker = ManagerBase<LandWorkerMgr>.instance.FindWorker(obj);
			
			if (worker != null)
			{
				// An unfinished worker farm that has a worker queues that worker and sends it to
				// work.
				if(getTime < farmTime)
				{
					ManagerBase<LandWorkerMgr>.instance.AddWaitingList(obj.gameObject, worker);
					ManagerBase<LandWorkerMgr>.instance.PopWork(obj.gameObject);				
				}
			}
			
		}
		else if (farm is RubyFarmInfo)
		{
            RubyFarmInfo rubyInfo = farm as RubyFarmInfo;
            farmTime = rubyInfo.productInfo.productTime;
			rubyInfo.InitRuby(itemType);
			rubyInfo._Start();
		}
		else if (farm is RanchFarmInfo)
		{
            RanchFarmInfo ranchInfo = farm as RanchFarmInfo;
            farmTime = ranchInfo.productInfo.productTime;
		}
		else if (farm is AutoFarmInfo)
		{
            AutoFarmInfo autoInfo = farm as AutoFarmInfo;
            farmTime = autoInfo.decoInfo.productTime;
			autoInfo.PlantFarm(itemType, count);
		}
		
		// Every farm starts as SPROUT, and the finished branch below changes this to COMPLETE or
		// DEAD.
		farm.SetState(FarmBase.EPlantsState.SPROUT);
		
		double realTime = ManagerBase<LoadMgr>.instance.GetLimitedTime(time, farmTime);

		if (realTime < farmTime)
		{
			// Still in production: the farm timer continues from the elapsed time.
			farm.timer.CalcTime(realTime);
		}
		else
		{
			// realTime becomes time since completion. Example: farmTime 600 and realTime 750 leave
			// 150, and a non-plant farm then gets CalcTime(-150).
			realTime -= farmTime;
			// The product can still be collected only while the current land time is before its
			// decay time; otherwise the farm is set DEAD.
			if(ManagerBase<LandMgr>.instance.dMainTime < decayTime)
			{
				if(farm is PlantFarmInfo)
				{
					// Plant farms store decay length from production start, and their timer is set
					// from the full time since that start.
					farm.decayTime = decayTime - time;
					farm.SetState(FarmBase.EPlantsState.COMPLETE);
					farm.timer.CalcTime(-(ManagerBase<LandMgr>.instance.dMainTime - time));
				}
				else
				{
					if(farm is RanchFarmInfo)
					{
						RanchFarmInfo ranchInfo = farm as RanchFarmInfo;
						ranchInfo.productInfo.decayTime = decayTime - time;
					}
					if(farm is FactoryInfo)
					{
						FactoryInfo factoryInfo = farm as FactoryInfo;
						factoryInfo.productInfo.decayTime = decayTime - time;
					}
					
					// Raises the farm's decayTime to the time left until decay. Example: decayTime
					// 5000 and dMainTime 4000 give 1000, which replaces a stored 800.
					if((int)(decayTime - ManagerBase<LandMgr>.instance.dMainTime) > farm.decayTime)
					{
						farm.decayTime = (int)(decayTime - ManagerBase<LandMgr>.instance.dMainTime);
					}
					farm.SetState(FarmBase.EPlantsState.COMPLETE);
					farm.timer.CalcTime(-realTime);
				}
			}
			else
				farm.SetState(FarmBase.EPlantsState.DEAD);
		}
		
	}
	
	/// <summary>
	/// Makes the structure at the stored position divided by 10, then adds a player tooltip for
	/// entries that have a friend index and a friend ID.
	/// </summary>
	StructureBase CreateBuilding(UserInfo.BuildingInfo info)
	{
		StructureBase obj = ManagerBase<LoadMgr>.instance.MakeStructure(info.type, info.position / 10.0f, info.finishTime, info.srvbldgIdx, info.tech);
		if(obj != null && info.fidx > 0 && info.friendID != string.Empty)
		{
			ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip(obj, info.fidx, info.friendID);
			
			// Animation components are removed on LOW performance, only for the tooltip buildings
			// in this branch.
			if(StructureController.GetSystemPerformance() == SystemPerformance.LOW)
			{
				Animation[] animationTag = obj.GetComponentsInChildren<Animation>();
				foreach(Animation animation in animationTag)
				{
					Destroy(animation);
				}
			}			
		}		
		
		return obj;
	}
	
	/// <summary>
	/// Maps world x and z onto the rectangle's x and y. Example: a stored position of (300, 0, 200)
	/// becomes (30, 0, 20), which is inside; (500, 0, 0) becomes x 50, which lies beyond 40, so the
	/// building is deferred.
	/// </summary>
	bool CheckMainCamerShowBuilding(Vector3 buildingPos)
	{
		Vector2 buildConverPos = Vector2.zero;
		buildConverPos.x = buildingPos.x;
		buildConverPos.y = buildingPos.z;
		
		if(mInitLoadBound.Contains(buildConverPos))
			return true;
		
		return false;
	}

    /// <summary>
    /// Only on the Main scene: a nickname containing "_" opens the nickname popup first, and
    /// CheckProfile runs from its NickEvent; any other nickname goes straight to CheckProfile.
    /// </summary>
    void CheckAndStartQuest()
    {
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            if (Singleton<UserInfo>.instance.account.nickname.Contains("_"))
            {
                NickNameCheck nickNameCheck = GUIPopupController.instance.CreateNickNameCheck().GetComponent<NickNameCheck>();

                if (null != nickNameCheck)
                {
                    nickNameCheck.NickEvent = () =>
                    {
                        CheckProfile();
                    };
                }
            }
            else
            {
                CheckProfile();
            }
        }
    }

    /// <summary>
    /// An undefined profile setting (-1) opens the profile popup, passing ReqQuestList as its
    /// completion action; any other value requests the quest list at once.
    /// </summary>
    void CheckProfile()
    {
        if (Singleton<GameInfo>.instance.profileSetting == (int)profileSettingState.undefined)
        {
            ManagerBase<UIFullController>.instance.CreateModifyProfile(PopupTypeModify.ModifyState.ModifyExplain, PopupTypeModify.CompleteActionState.Heart, EventSystem.instance.ReqQuestList);
        }
        else
        {
            EventSystem.instance.ReqQuestList();
        }
    }

    void Update()
    {
        timer -= Time.deltaTime;
        // Any mouse release that UIManager is not blocking turns the UI camera back on.
        if (Input.GetMouseButtonUp(0) && ! UIManager.instance.blockInput)
        {
            ManagerBase<GUIControlMgr>.instance.SetUICameraOn();
        }

		// The idle branch needs the land in its none state, fewer than two full-screen UI objects,
		// no view mode, no web view and an expired timer.
		if(ManagerBase<LandMgr>.instance.IsNoneState ()
		   && (ManagerBase<GUIControlMgr>.instance.mUIFullObjList.Count < 2 ) 
		   && CameraController.viewMode == false 
		   && GUIPopupController.instance.IsWebView () == false 
		   && timer < 0f)
        {
	        // With no loading panel, picking and UIManager are switched off, and a culling mask of
	        // 0 makes the second UI camera render nothing.
	        if(null != EZGUIController.instance
	        	&& null == EZGUIController.instance.loadingPanel
	           )
	        {
	        	ManagerBase<PickController>.instance.enabled = false;
                UIManager.instance.enabled = false;

	            if (UIManager.instance.uiCameras.Length > 1)
	            {
	                Camera cam = UIManager.instance.uiCameras[1].camera;
	                cam.cullingMask = 0;
	            }
	        }
        }

	    // The boost timers are refreshed every frame, before the building state machine advances.
	    ExpMultipleTime();
		CoinMultipleTime();

		CheckBuildingState();
		
		// PushToken 을 서버로 날린다.
		if(!tokenSent)
		{
			// This first request carries an empty token; OnMessage sends the Android token after
			// registration.
			ProtocolMgr.instance.userProtocol.ReqSendPushToken("0", string.Empty, 1, Singleton<UserInfo>.instance.osVersion, (int)GlobalSceneController.instance.purchaseType);
			tokenSent = true;
		}
    }
	
	//경험치 증폭기 
	void ExpMultipleTime()
	{
		DateTime setTime = CustomTimer.ConvertFromUnixTimestamp( (double)Singleton<UserInfo>.instance.account.expMltipleTime);
		TimeSpan currentTime = setTime - DateTime.Now ;
		
		if(currentTime.TotalSeconds < 1.0f)
		{
			if(Singleton<UserInfo>.instance.account.expMultiple != 1)
			{
				Singleton<UserInfo>.instance.account.expMultiple = 1 ;
				SetHudMultipleUI((int)(currentTime.Hours),(int)(currentTime.Minutes),true);
			}
		}
		else
		{
			SetHudMultipleUI((int)(currentTime.Hours),(int)(currentTime.Minutes),true);
		}
	}
	
	//돈 증폭기
	void CoinMultipleTime()
	{
		DateTime setTime = CustomTimer.ConvertFromUnixTimestamp( (double)Singleton<UserInfo>.instance.account.coinMltipleTime);
		TimeSpan currentTime = setTime - DateTime.Now ;
		
		if(currentTime.TotalSeconds < 1.0f)
		{
			if(Singleton<UserInfo>.instance.account.coinMultiple != 1)
			{
				Singleton<UserInfo>.instance.account.coinMultiple = 1 ;
				SetHudMultipleUI((int)(currentTime.Hours),(int)(currentTime.Minutes),false);
			}		
		}
		else
		{
			SetHudMultipleUI((int)(currentTime.Hours),(int)(currentTime.Minutes),false);
		}
		
	}
	
	/// <summary>
	/// The Main scene writes to the main HUD's coin panel and other scenes to Hud; nothing happens
	/// if that HUD is null.
	/// </summary>
	void SetHudMultipleUI(int hours, int minte , bool IsExpMultiple )
	{
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			if (ManagerBase<UIFullController>.instance.mainHud != null)
			{
				if(IsExpMultiple == true)
				{
					ManagerBase<UIFullController>.instance.mainHud.coinInfo.SetExpMultiple(hours, minte);
				}
				else
				{
					ManagerBase<UIFullController>.instance.mainHud.coinInfo.SetCoinMultiple(hours, minte);
				}
			}
		}
		else
		{
			if (ManagerBase<UIFullController>.instance.Hud != null)
			{
				if(IsExpMultiple == true)
				{
					ManagerBase<UIFullController>.instance.Hud.SetExpMultiple(hours, minte);
				}
				else
				{
					ManagerBase<UIFullController>.instance.Hud.SetCoinMultiple(hours, minte);
				}
			}
		}
	}
	
	/// <summary>
	/// On "RegisterOK" the Android push token is stored in UserInfo and sent to the server together
	/// with the OS version and purchase type.
	/// </summary>
	void OnMessage(string message)
	{
		Debug.Log ("OnMessage ( " + message + " ) ");
		
		if ("RegisterOK" == message)
		{
			Debug.Log ("android Token = " + AOSPushNotification.GetToken());
            Singleton<UserInfo>.instance.pushToken = AOSPushNotification.GetToken();

			int isSandBox = 0;
			if( (int)GlobalSceneController.instance.purchaseType == 0)
				isSandBox = 0;
			else if( GlobalSceneController.instance.purchaseType == PurchaseType.TStore)
				isSandBox = 2;
			
			
			ProtocolMgr.instance.userProtocol.ReqSendPushToken("0", Singleton<UserInfo>.instance.pushToken, 1, Singleton<UserInfo>.instance.osVersion, (int)GlobalSceneController.instance.purchaseType);
		}
	}	
	

	protected void PushComplete ()
	{
	}
	
	/// <summary>
	/// The switch only compares these names, so their declaration order does not match the order in
	/// which the states are used.
	/// </summary>
	private enum MakeBuildingState
	{
		eBeginBuildingCreation,
		eEndBuildingCreation,
		eWaitNetworkResponse,
		eCreateFirstProrioty,
		eCreateSecondProrioty,
		eLoadingLand,
		eCheckWaitTime,
	};

    /// <summary>
    /// Only the undefined value is defined; CheckProfile compares profileSetting with it.
    /// </summary>
    private enum profileSettingState
    {
        undefined = -1,
    }
    
	//world 컨텐츠 추가 (컷씬관련 )
	public LandMonActor monActor1;							//***컷씬에서 사용
	public LandMonActor monActor2;	

	/// <summary>
	/// Locks input and picking, makes sure two land monsters exist, places them beside a combat
	/// building and the temple with fire effects, plays their cut-scene state, then loads quest 1
	/// and restores input about 1.77 seconds later.
	/// </summary>
	public IEnumerator FirstGameCutScene()
	{
		Debug.Log( "!! firstGameCutScene Start !!" );
		
		UIManager.instance.LockInput();
		
		ManagerBase<PickController>.instance.enabled = false;
		
		CameraController mainCameraController = null;
		
		if(Camera.main != null && Camera.main.gameObject != null)
		{
			mainCameraController = Camera.main.gameObject.GetComponent<CameraController>();
		}
		
        bool createdMon = false;
		float delayedTime = 0.0f;
        // Waits for LandMonManager to become enabled, giving up after about 10 seconds of frame
        // time.
        while ( LandMonManager.Instance.enabled == false)
        {
			//몹 생성을 기다리는중 강제 종료 하도록 변경
			if(delayedTime > 10.0f)
			{
				break;
			}
			
			delayedTime += Time.deltaTime;
            yield return null;
        }

		delayedTime = 0.0f;
		
		if (LandMonManager.Instance.landMonList.Count < 2)
		{
			// Example: with one monster present, needCnt is 1, so one monster is processed locally
			// and one add is requested from the server.
			int needCnt = 2 - LandMonManager.Instance.landMonList.Count;
			LandMonManager.Instance.ProcessLandMon(needCnt);
			// 몬스터 정보 생성.
			ProtocolMgr.instance.landProtocol.ReqLandMobAdd(needCnt, (cnt) =>
			{
				createdMon = true;
				
			});
		}
		else
		{
			createdMon = true;
		}
		
		LandMonManager.Instance.enabled = false;
		
		// Waits for the server callback that sets createdMon, again giving up after about 10
		// seconds.
		while ( createdMon == false )
        {
			if(delayedTime > 10.0f)
			{
				break;
			}
			
			delayedTime += Time.deltaTime;
            yield return null;
        }
		
		

		// 처음 시작 준비.
		GameObject monObject1 = LandMonManager.Instance.landMonList[0].monsterObj;
		monActor1 = monObject1.GetComponent<LandMonActor>();
		GameObject monObject2 = LandMonManager.Instance.landMonList[1].monsterObj;
		monActor2 = monObject2.GetComponent<LandMonActor>();

		// 전투 건물.
		Vector3 position1 = Vector3.one;
		if(TutorialBase.GetStructureList("base01").Count == 0)
		{
			if(TutorialBase.GetStructureList("base02").Count == 0)
			{
				if(TutorialBase.GetStructureList("base03").Count == 0)
				{
					
				}
				else
				{
					position1 = TutorialBase.GetStructureList("base03")[0].transform.position;
				}
			}
			else
			{
				position1 = TutorialBase.GetStructureList("base02")[0].transform.position;
			}
			
		}
		else 
		{
			position1 = TutorialBase.GetStructureList("base01")[0].transform.position;
		}		
		
		GameObject fireEff1 = Instantiate(Resources.Load("Prefab/fx_conflagration_001"), position1, Quaternion.identity) as GameObject;

		
		// The monster sits 8 units along +x, so the direction is (-8, 0, 0), normalized to (-1, 0,
		// 0), and it faces the building.
		monActor1.transform.position = position1 + new Vector3(8f, 0f, 0f);
		Vector3 dir1 = position1 - monActor1.transform.position;
		dir1.Normalize();
		dir1.y = 0f;
		monActor1.transform.forward = dir1;


		// 사원(화면 가운데 건물) 위치 확인.
		Vector3 position2 = position1;
		// Without a temple01 tutorial structure, the temple is searched for by its clone name; if
		// neither is found the second fire shares position1.
		if(TutorialBase.GetStructureList("temple01").Count == 0)
		{
			GameObject obj = GameObject.Find("building_temple_001(Clone)");
			
			if(obj != null)
			{
				position2 = obj.transform.position;
			}
		}
		else
		{
			position2 = TutorialBase.GetStructureList("temple01")[0].transform.position;
		}


		// 이펙트 생성		
		GameObject fireEff2 = Instantiate(Resources.Load("Prefab/fx_conflagration_001"), position2, Quaternion.identity) as GameObject;
		
		monActor2.transform.position = position2 + new Vector3(8f, 0f, 0f);
		Vector3 dir2 = position2 - monActor2.transform.position;
		dir2.Normalize();
		dir2.y = 0f;
		monActor2.transform.forward = dir2;		
		

		// Started before the monsters change state, so the fires fade as the monsters are removed.
		StartCoroutine(AutoDestroyFireEff(fireEff1, fireEff2));		
		
		// 상태 머신 재생.
		LandMonActor.LandMonCutScene monState1 = new LandMonActor.LandMonCutScene(monActor1);
		monActor1.StateMachine.ChangeState(monState1);
		LandMonActor.LandMonCutScene monState2 = new LandMonActor.LandMonCutScene(monActor2);
		monActor2.StateMachine.ChangeState(monState2);
		
		// Wait times for the cut-scene animation; quest 1 is loaded only after both waits.
		yield return new UnityEngine.WaitForSeconds(0.77f);
		
		
		mainCameraController.isFreezed = true;
		mainCameraController.isFreezed = false;

		yield return new UnityEngine.WaitForSeconds(1f);
		EventSystem.instance.LoadQuest(1); // 시스템 제일 마지막에 호출
		
		ManagerBase<PickController>.instance.enabled = true;
		
		LandMonManager.Instance.enabled = false;
		
		UIManager.instance.UnlockInput();
	}

	/// <summary>
	/// Each frame a fire fades only once its monster reference is null, losing 4 maxEmission per
	/// second within 0 to 100; for example, 20 reaches 0 after 5 seconds. The coroutine ends 5
	/// seconds after both monsters are null.
	/// </summary>
	private IEnumerator AutoDestroyFireEff(GameObject eff1, GameObject eff2)
	{
		
		bool isLoop = true;
		float Timer = 5.0f;

		ParticleEmitter[] eff1Emits = eff1.GetComponentsInChildren<ParticleEmitter>();
		ParticleEmitter[] eff2Emits = eff2.GetComponentsInChildren<ParticleEmitter>();

		while (isLoop)
		{
			if (monActor1 == null)
			{
				for (int i = 0; i < eff1Emits.Length; i++)
				{
					eff1Emits[i].maxEmission = Mathf.Clamp(eff1Emits[i].maxEmission -Time.deltaTime  * 4f, 0f, 100f);
				}
			}
			if (monActor2 == null)
			{
				for (int i = 0; i < eff1Emits.Length; i++)
				{
					eff2Emits[i].maxEmission = Mathf.Clamp(eff2Emits[i].maxEmission -Time.deltaTime  * 4f, 0f, 100f);
				}
			}

			if (monActor1 == null && monActor2 == null)
			{
				Timer -= Time.deltaTime;
				if (Timer < 0f)
				{
					isLoop = false;
				}
				
			}

			yield return null;
		}
	}

	/// <summary>
	/// Starts the coroutine that plays the effect's five-second motion and then destroys it.
	/// </summary>
	public void DestroyEff(GameObject fx)
	{
		StartCoroutine(DestroyEffCoRoutine(fx));
	}

	/// <summary>
	/// The first second keeps the effect hidden, then it rises, drifts diagonally and slides left
	/// for one second each, rests for the last second, and is destroyed. The steps are per frame,
	/// so distance depends on frame rate; 60 frames give a 6-unit rise.
	/// </summary>
	private IEnumerator DestroyEffCoRoutine(GameObject eff1)
	{
		bool isLoop = true;
		float Timer = 5.0f;

		while (isLoop)
		{
			Timer -= Time.deltaTime;

			if (Timer > 4)
			{
				eff1.active = false;
			}
			else if (Timer > 3)
			{
				eff1.active = true; // 혹시 몰라서
				eff1.transform.Translate(new Vector3(0f, 0.1f, 0f));
			}
			else if(Timer > 2)
			{
				eff1.active = true; // 혹시 몰라서
				eff1.transform.Translate(new Vector3(0.05f, -0.05f, 0f));
			}
			else if(Timer > 1)
			{
				eff1.active = true; // 혹시 몰라서
				eff1.transform.Translate(new Vector3(-0.1f, 0f, 0f));
			}

			if (Timer < 0f)
			{
				isLoop = false;
			}
			yield return null;
		}

		Destroy(eff1);
	}
}
