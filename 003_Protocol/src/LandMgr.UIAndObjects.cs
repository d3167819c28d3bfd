/*
 * Handles the land scene's building and worker interactions for the manager, around a shared
 * selection in makingObj. The button handlers that take a MonoBehaviour store the clicked
 * structure in makingObj and then call their parameterless versions, which act on it and clear it.
 * destRedesignObj and redesignPrePos carry a moved structure into the sell and inventory paths.
 * CastRectRay checks placement, MakeDummyObj builds size-matched placeholders, and
 * UpgradeButtonClick swaps a structure for its next-level prefab and reports it to the server.
 * MakeWorker spawns workers into workerActorList, which LandUpdate reads each frame to react to
 * clicks and to call idle workers to a point. noneIndexObjList holds spawned objects until
 * SetIndexForObject gives them their server index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LandMgr : ManagerBase<LandMgr>
{
    /// <summary>
    /// Looks up the structure record for keyString and returns true only when that record's
    /// keyString is not empty, the account's gold is at least its price, and UserInfo accepts its
    /// cash cost. Any failed condition, including an empty keyString, falls through to false.
    /// </summary>
    bool isPayment(string keyString)
    {
        TableInfo.StructureInfo si = Singleton<TableInfo>.instance.GetStructureInfo(keyString);

        if (si.keyString != string.Empty)
        {
            var accountInfo = Singleton<UserInfo>.instance.account;

            if ((accountInfo.gold >= si.price) &&
                (Singleton<UserInfo>.instance.canBuyItemByCash(si.cash)))
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Tests whether a footprint of size.x by size.y, centred on vPos in the XZ plane, lies
    /// entirely on one island field. For example, vPos (10,0,20) with size (4,2) gives corners at x
    /// 8 or 12 and z 19 or 21, all at height vPos.y.
    /// </summary>
    bool CastRectRay(Vector3 vPos, Vector2 size)
    {
        Vector3[] vCastPosArray = new Vector3[4];
        Vector2 vHalfSize = new Vector2(size.x / 2, size.y / 2);

        vCastPosArray[0] = new Vector3(vPos.x - vHalfSize.x, 
                                       vPos.y, 
                                       vPos.z - vHalfSize.y);

        vCastPosArray[1] = new Vector3(vPos.x + vHalfSize.x, 
                                       vPos.y, 
                                       vPos.z - vHalfSize.y);

        vCastPosArray[2] = new Vector3(vPos.x - vHalfSize.x, 
                                       vPos.y, 
                                       vPos.z + vHalfSize.y);

        vCastPosArray[3] = new Vector3(vPos.x + vHalfSize.x, 
                                       vPos.y, 
                                       vPos.z + vHalfSize.y);

        // Holds the ground object found under each corner, in the same order as vCastPosArray. A
        // slot left null makes the final check fail.
        GameObject[] goCollideArray = new GameObject[4];

        for (int i = 0; i < vCastPosArray.Length; ++i)
        {
            RaycastHit[] hitInfo;
            // Each ray starts 100 units above its corner and points straight down, so objects up
            // to that height above vPos.y are crossed before the ground.
            hitInfo = PickController.instance.RaycastAll(
                new Vector3(vCastPosArray[i].x, vCastPosArray[i].y + 100, vCastPosArray[i].z), 
                Vector3.down);

            // If any corner's ray hits nothing, the footprint is rejected at once and the
            // remaining corners are not cast.
            if (hitInfo.Length > 0)
            {
                // The first hit is skipped when it is makingObj or a direct child of it, so the
                // structure being placed does not count as its own ground. The second hit is used
                // in its place. If only the structure itself is hit, that corner stays null.
                if (hitInfo[0].collider.gameObject == makingObj ||
                    makingObj.transform == hitInfo[0].collider.gameObject.transform.parent )
                {
                    if (hitInfo.Length > 1)
                    {
                        goCollideArray[i] = hitInfo[1].collider.gameObject;

                        // When isShowRayPosition is set, the cube in cubeList with the same index
                        // as the corner is moved to the ground hit point as a visual marker.
                        if (isShowRayPosition)
                        {
                            if (cubeList != null && cubeList[i] != null)
                            {
                                cubeList[i].transform.position = hitInfo[1].point;
                            }
                        }
                    }
                }
                else
                {
                    goCollideArray[i] = hitInfo[0].collider.gameObject;

                    if (isShowRayPosition)
                    {
                        if (cubeList != null && cubeList[i] != null)
                        {
                            cubeList[i].transform.position = hitInfo[0].point;
                        }
                    }
                }
            }
            else
            {
                return false;
            }
        }

        // All four corners must have found the same object, and its name must start with
        // "island_field_001". A footprint spanning two field objects, or resting on anything else,
        // returns false.
        if (goCollideArray[0] != null && goCollideArray[1] != null && goCollideArray[2] != null &&goCollideArray[3] != null &&
           (goCollideArray[0] == goCollideArray[1] &&
            goCollideArray[0] == goCollideArray[2] &&
            goCollideArray[0] == goCollideArray[3] &&
           (goCollideArray[0].name.StartsWith("island_field_001"))) )
        {
            return true;
        }

        return false;
    }

    public void OpenTempPage() { }
    
    bool MakeUI()
    {
        return true;
    }

    public void OpenUpgradeUI()
    {
        MakeUI();
    }

    /// <summary>
    /// Outside friends_scene, this only stores strCon as makingObj, and only when its structure
    /// record has a non-empty keyString. UpgradeButtonClick then acts on that selection.
    /// </summary>
    public void OpenUpgradeUI(StructureController strCon)
    {
        if (Application.loadedLevelName != "friends_scene")
        {
            TableInfo.StructureInfo info = strCon.structureInfo;

            if (info.keyString != string.Empty)
            {
                makingObj = strCon;
            }
        }
    }

    public void DeselectBuildButton()
    {
    }

    public void CloseUpgradeUI()
    {
        makingObj = null;
    }

    /// <summary>
    /// Refreshes readyFarmCount through CheckReadyFarmCount before reading it, so the plant page
    /// opens only when at least one farm is ready. In friends_scene nothing happens.
    /// </summary>
    public void OpenPlantSelectUI()
    {
        if (Application.loadedLevelName == "friends_scene")
        {
            return;
        }
        MakeUI();

        CheckReadyFarmCount();

        if (readyFarmCount > 0)
        {
            UIFullController.instance.CreatePlantPage();
        }
    }
    
    /// <summary>
    /// Resets the full-screen UI object to the Crops prefab and drops both the structure and the
    /// farm selection.
    /// </summary>
    public void ClosePlantSelectUI()
    {
        GUIControlMgr.instance.SetFullObj("UI_Prefab/Crops");
        makingObj = null;
        selectedFarmObj = null;
    }

    /// <summary>
    /// Does nothing in friends_scene. With one or more heroes it opens the temple page. With none,
    /// it shows a Hire popup whose first button opens the hero invite page.
    /// </summary>
    public void OpenHeroSelectPage()
    {
        if (Application.loadedLevelName == "friends_scene")
        {
            return;
        }

        if (Singleton<UserInfo>.instance.heros.Count > 0)
        {
            UIFullController.instance.CreateTemplePage();
        }
        else if (Singleton<UserInfo>.instance.heros.Count == 0)
        {
            PopupTypeHero popup = GUIPopupController.instance.CreateHeroPopup(PopupTypeHero.PopupHeroState.Hire);
            popup.button1Click = ShowHeroInvitePage;
        }
    }

    /// <summary>
    /// Arguments that are not a StructureBase are ignored. Otherwise the structure becomes
    /// makingObj, because EndBuild acts on that field.
    /// </summary>
    public void ConsecutivelyOkClick(MonoBehaviour mono)
    {
        if (mono is StructureBase)
        {
            makingObj = mono as StructureBase;
            EndBuild(true, true);
        }
    }

    public void BuildButtonOkClick(MonoBehaviour mono)
    {
        if (mono is StructureBase)
        {
            makingObj = mono as StructureBase;
            BuildButtonOkClick();
        }
    }

    public void BuildButtonOkClick()
    {
        EndBuild(true);
    }

    /// <summary>
    /// The parameterless cancel runs first while makingObj still points at the structure. Only
    /// afterwards is the selection cleared and the camera's build mode switched off.
    /// </summary>
    public void BuildButtonCancelClick(MonoBehaviour mono)
    {
        if (mono is StructureBase)
        {
            makingObj = mono as StructureBase;
            BuildButtonCancelClick();

            makingObj = null;
            if (cameraTController != null)
            {
                cameraTController.SetBuildMode(false);
            }
        }
    }

    public void BuildButtonCancelClick()
    {     
        EndBuild(false);
        bcPage.Hide();
    }

    /// <summary>
    /// makingObj and destRedesignObj are set to null after the shared sell logic has run, so no
    /// stale selection reaches the next build action.
    /// </summary>
    public void BuildButtonSellClick(MonoBehaviour mono)
    {
        if (mono is StructureBase)
        {
            makingObj = mono as StructureBase;
            BuildButtonSellClick();

            makingObj = null;
            destRedesignObj = null;
        }
    }

    /// <summary>
    /// Same order as the sell overload: the inventory logic runs on the selection first, and both
    /// selection fields are cleared afterwards.
    /// </summary>
    public void BuildButtonInvenClick(MonoBehaviour mono)
    {
        if (mono is StructureBase)
        {
            makingObj = mono as StructureBase;
            BuildButtonInvenClick();

            makingObj = null;
            destRedesignObj = null;
        }
    }

    /// <summary>
    /// A structure being redesigned is moved back to redesignPrePos before SendSellStructure is
    /// called, so the request is made with the object at its position from before the move.
    /// </summary>
    public void BuildButtonSellClick()
    {
        if (destRedesignObj != null)
        {
            destRedesignObj.transform.position = redesignPrePos;
            SendSellStructure(destRedesignObj);
        }

        if (makingObj != null)
        {
            // The whole structure is reset to defaultColor first. Then every child renderer tagged
            // "pannel" is set to opaque green, the same colour ShowObjPannel uses.
            ChangeColor(makingObj.gameObject, defaultColor);

            Renderer[] r = makingObj.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < r.Length; ++i)
            {
                if (r[i].tag == "pannel")
                {
                    ChangeColor(r[i].gameObject, new Color(0, 1, 0, 1));
                }
            }

            makingObj = null;
        }
        // Build mode is switched off whether or not there was a selection. A missing camera
        // controller is only logged, and the page is still hidden.
        if (cameraTController != null)
        {
            cameraTController.SetBuildMode(false);
        }
        else
        {
            Debug.Log("BuildButtonSellClick() " + state + "cameraTController is null");
        }

        bcPage.Hide();
    }

    /// <summary>
    /// Mirrors BuildButtonSellClick step for step, except that the restored object is sent to the
    /// inventory through SendInvenStructure with its GameObject.
    /// </summary>
    public void BuildButtonInvenClick()
    {
        if (destRedesignObj != null)
        {
            destRedesignObj.transform.position = redesignPrePos;
            SendInvenStructure(destRedesignObj.gameObject);
        }

        if (makingObj != null)
        {
            ChangeColor(makingObj.gameObject, defaultColor);

            Renderer[] r = makingObj.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < r.Length; ++i)
            {
                if (r[i].tag == "pannel")
                {
                    ChangeColor(r[i].gameObject, new Color(0, 1, 0, 1));
                }
            }

            makingObj = null;
        }
        if (cameraTController != null)
        {
            cameraTController.SetBuildMode(false);
        }
        else
        {
            Debug.Log("BuildButtonInvenClick() " + state + "cameraTController is null");
        }

        bcPage.Hide();
    }

    /// <summary>
    /// Picks the placeholder prefab by footprint size. For example, a size of 2 by 3 loads
    /// "ProcessedPrefab/Build/DummyObject2x3".
    /// </summary>
    public StructureBase MakeDummyObj(StructureBase trueObj, TableInfo.StructureInfo info)
    {
        StructureBase dummyObj;

        string dumyObjPath = "ProcessedPrefab/Build/DummyObject";
        dumyObjPath = dumyObjPath + string.Format("{0}x{1}",
                                                info.size.x.ToString(),
                                                info.size.y.ToString());

        dummyObj = UnityEngine.Object.Instantiate(
            Singleton<ResourceMgr>.instance.Load<StructureBase>(dumyObjPath)) as StructureBase;

        if (dummyObj != null)
        {
            // The placeholder is parented under mBuildingObjs and tagged "build", which makes it
            // visible to GetObjectFromIndex and GetDummyObjectFromIndex. If it carries DummyInfo,
            // it keeps a link back to the real structure in trueObj.
            dummyObj.transform.parent = LoadMgr.instance.mBuildingObjs.transform;
            dummyObj.gameObject.tag = "build";
            dummyObj.structureInfo = info;

            if (dummyObj is DummyInfo)
            {
                (dummyObj as DummyInfo).trueObj = trueObj;
            }
        }

        return dummyObj;
    }

    /// <summary>
    /// Runs only when a structure is selected and isPayment succeeds for its next-level key. The
    /// payment check looks at the price of the next level, not the current one.
    /// </summary>
    public void UpgradeButtonClick()
    {
        if (makingObj != null &&
            isPayment(makingObj.GetComponent<StructureController>().structureInfo.NextLevelKey))
        {
            StructureController structureCtlr = makingObj.GetComponent<StructureController>();

            if (structureCtlr != null)
            {
                // A next-level key of "nothing" or an empty string returns early after logging.
                // This skips the clean-up below, so makingObj stays set and no upgrade event is
                // raised.
                if (structureCtlr.structureInfo.NextLevelKey != "nothing" &&
                    structureCtlr.structureInfo.NextLevelKey != string.Empty)
                {
                    StructureBase structureBase = Singleton<ResourceMgr>.instance.LoadFromTable<StructureBase>(structureCtlr.structureInfo.NextLevelKey);

                    if (structureBase != null)
                    {
                        // The old object is destroyed before the new one is created. Unity's
                        // Destroy waits until the end of the frame, so makingObj's transform can
                        // still be read further down for the new position.
                        UnityEngine.Object.Destroy(makingObj.gameObject);

                        StructureController newStructureCtlr = UnityEngine.Object.Instantiate( structureBase ) as StructureController;
                        newStructureCtlr.transform.parent = LoadMgr.instance.mBuildingObjs.transform;
                        newStructureCtlr.tag = "build";
                        newStructureCtlr.structureInfo = Singleton<TableInfo>.instance.GetStructureInfo(structureCtlr.structureInfo.NextLevelKey);
                        // The new controller inherits the old building index, and the upgrade
                        // request uses that same index, so the server keeps referring to one
                        // building across levels.
                        newStructureCtlr.mBldgIdx = structureCtlr.mBldgIdx;
                        newStructureCtlr.InfoKeyString = string.Empty;

                        //------------------//
                        // 서버로 보내는 곳 //
                        //------------------//
                        ProtocolMgr.instance.buildProtocol.ReqUpgrade(structureCtlr.mBldgIdx);
                        // Reads the number after the "base0" prefix of the current key. For
                        // example, "base03" gives Substring(5) = "3", so level 3, and
                        // UpgradeGround(3) hides island_extension[2]. int.Parse throws if the
                        // remaining characters are not digits.
                        int groundLevel = int.Parse(structureCtlr.structureInfo.keyString.Substring("base0".Length));
                        ManagerBase<LandMgr>.instance.UpgradeGround(groundLevel);
                        //------------------//
                        //------------------//

                        if (newStructureCtlr != null)
                        {
                            newStructureCtlr.transform.position = makingObj.transform.position;
                        }
                        else
                        {
                            Debug.Log("newObj is null");
                        }

                        MakeStarFX(newStructureCtlr.gameObject);
                        SoundMgr.instance.PlayClip("Sound/UI/se_ui_pearl_001");
                    }
                    else
                    {
                        Debug.Log("tempObj is null");
                    }
                }
                else
                {
                    Debug.Log("Can't upgrade this Structure.");
                    return;
                }
            }
            else
            {
                Debug.Log("info is null");
            }

            // Both the direct assignment and CloseUpgradeUI clear the selection. The
            // UpgradeCityHall event carries the pre-upgrade key, which is read from the old
            // controller instance.
            makingObj = null;
            CloseUpgradeUI();

            EventSystem.instance.Notify(GameEventID.UpgradeCityHall, 
                                        structureCtlr.structureInfo.keyString, 0, 0);
        }
    }

    /// <summary>
    /// A worker with a cash price is requested without any local check. A gold-priced worker is
    /// requested only when the account has at least its price. Otherwise nothing is sent.
    /// </summary>
    public void WorkerButtonClick(GameObject obj, int index)
    {
        TableInfo.WorkerInfo workInfo = (TableInfo.WorkerInfo)Singleton<TableInfo>.instance.workerTable[index];
        
        if (workInfo.cash > 0)
        {
            SendMakeWorker(obj, index);
        }
        else if (Singleton<UserInfo>.instance.account.gold >= workInfo.price)
        {
            SendMakeWorker(obj, index);
        }
    }

    /// <summary>
    /// Loads "Prefab/vc_workman_" followed by workerType minus 1, so type 3 loads vc_workman_2. The
    /// worker is spawned at vPos facing 90 degrees on Y and parented under mWorkerObjs.
    /// </summary>
    public GameObject MakeWorker(Vector3 vPos, int workerType)
    {
        GameObject obj;
        obj = UnityEngine.Object.Instantiate(
              Singleton<ResourceMgr>.instance.Load("Prefab/vc_workman_"+(workerType-1).ToString()), 
                                                    vPos, 
                                                    Quaternion.Euler(0, 90, 0)) as GameObject;
        obj.tag = "worker";
        obj.transform.parent = LoadMgr.instance.mWorkerObjs.transform;
        // Adds a trigger box collider, 2 by 2 by 1 and raised 1 unit, which gives the worker a
        // clickable volume around its body.
        BoxCollider boxCol = obj.AddComponent<BoxCollider>();
        boxCol.size = new UnityEngine.Vector3(2.0f, 2.0f, 1.0f);
        boxCol.center = new UnityEngine.Vector3(0.0f, 1.0f, 0.0f);
        boxCol.isTrigger = true;

        PawnBaseData pawnData;
        // Types 1 to 6 each get their own data component. Any other value falls back to WukaData,
        // the same as type 1, even though its prefab name still uses workerType minus 1.
        switch (workerType)
        {
            case 1:
                pawnData = obj.AddComponent<WukaData>();
                break;
            case 2:
                pawnData = obj.AddComponent<BeaverData>();
                break;
            case 3:
                pawnData = obj.AddComponent<WorkerDragonData>();
                break;
            case 4:
                pawnData = obj.AddComponent<HukaData>();
                break;
            case 5:
                pawnData = obj.AddComponent<WinderData>();
                break;
            case 6:
                pawnData = obj.AddComponent<CatData>();
                break;
            default:
                pawnData = obj.AddComponent<WukaData>();
                break;
        }

        pawnData.Init(obj);        
        pawnData.SetCharClass(CharClass.NotClass);
        // Halves whatever runSpeed holds after Init and SetCharClass, so workers move at half
        // their configured run speed.
        pawnData.runSpeed /= 2;

        WorkerActor worker = obj.AddComponent<WorkerActor>();
        worker.Init(pawnData, null);

        // Searches the whole hierarchy for the right-hand weapon bone. The break means only the
        // first bone with that name receives the props.
        Transform[] bones = obj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < bones.Length; ++i)
        {
            if (bones[i].name == "vc_workman_weapon_Bone_r")
            {
                worker.weaponBone = bones[i];
                GameObject hammer = UnityEngine.Object.Instantiate(
                                        Singleton<ResourceMgr>.instance.Load("Prefab/prop_hammer"))
                                        as GameObject;
                hammer.transform.position = bones[i].position;
                // Every prop is placed at the bone and parented to it, so it follows the hand's
                // animation. Only the hammer is tilted 45 degrees back on X and only the watering
                // pot is turned 75 degrees on Y. The others copy the bone's rotation.
                hammer.transform.rotation = Quaternion.Euler(
                    bones[i].rotation.eulerAngles.x - 45.0f, 
                    bones[i].rotation.eulerAngles.y, 
                    bones[i].rotation.eulerAngles.z);
                hammer.transform.parent = bones[i];
                
                // Each prop starts with its renderer disabled, so the worker spawns holding
                // nothing visible.
                hammer.GetComponent<Renderer>().enabled = false;

                GameObject pitchfork = UnityEngine.Object.Instantiate(
                                          Singleton<ResourceMgr>.instance.Load("Prefab/prop_pitchfork")) 
                                          as GameObject;
                pitchfork.transform.position = bones[i].position;
                pitchfork.transform.rotation = Quaternion.Euler(
                    bones[i].rotation.eulerAngles.x,
                    bones[i].rotation.eulerAngles.y,
                    bones[i].rotation.eulerAngles.z);
                pitchfork.transform.parent = bones[i];

                pitchfork.GetComponent<Renderer>().enabled = false;

                GameObject wateringpot = UnityEngine.Object.Instantiate(
                                            Singleton<ResourceMgr>.instance.Load("Prefab/prop_wateringpot")) 
                                            as GameObject;
                wateringpot.transform.position = bones[i].position;
                wateringpot.transform.rotation = Quaternion.Euler(
                    bones[i].rotation.eulerAngles.x,
                    bones[i].rotation.eulerAngles.y + 75.0f,
                    bones[i].rotation.eulerAngles.z);
                wateringpot.transform.parent = bones[i];

                wateringpot.GetComponent<Renderer>().enabled = false;

                GameObject pickax = UnityEngine.Object.Instantiate(
                                        Singleton<ResourceMgr>.instance.Load("Prefab/prop_pickax")) 
                                        as GameObject;
                pickax.transform.position = bones[i].position;
                pickax.transform.rotation = Quaternion.Euler(
                    bones[i].rotation.eulerAngles.x,
                    bones[i].rotation.eulerAngles.y,
                    bones[i].rotation.eulerAngles.z);
                pickax.transform.parent = bones[i];

                pickax.GetComponent<Renderer>().enabled = false;

                GameObject cutaxe = UnityEngine.Object.Instantiate(
                                        Singleton<ResourceMgr>.instance.Load("Prefab/prop_cutax")) 
                                        as GameObject;
                cutaxe.transform.position = bones[i].position;
                cutaxe.transform.rotation = Quaternion.Euler(
                    bones[i].rotation.eulerAngles.x,
                    bones[i].rotation.eulerAngles.y,
                    bones[i].rotation.eulerAngles.z);
                cutaxe.transform.parent = bones[i];

                cutaxe.GetComponent<Renderer>().enabled = false;

                GameObject fishingrod = UnityEngine.Object.Instantiate(
                                        Singleton<ResourceMgr>.instance.Load("Prefab/building_deco_fishingrod_001")) 
                                        as GameObject;
                fishingrod.transform.position = bones[i].position;
                fishingrod.transform.rotation = Quaternion.Euler(
                    bones[i].rotation.eulerAngles.x,
                    bones[i].rotation.eulerAngles.y,
                    bones[i].rotation.eulerAngles.z);
                fishingrod.transform.parent = bones[i];
                // The fishing rod's renderer is looked up among its children rather than on the
                // root object.
                fishingrod.GetComponentInChildren<Renderer>().enabled = false;
                
                worker.hammerObj = hammer;
                worker.pitchforkObj = pitchfork;
                worker.wateringpotObj = wateringpot;
                worker.pickaxObj = pickax;
                worker.cutaxeObj = cutaxe;
                worker.cutaxeObj = cutaxe;

                worker.fishingrodObj = fishingrod;
                break;
            }
        }
        // New workers start in JumpingState. They are then registered both in this manager's list
        // and with LandWorkerMgr.
        worker.StateMachine.ChangeState(new WorkerActor.JumpingState(worker));

        workerActorList.Add(worker);

        ManagerBase<LandWorkerMgr>.instance.AddWorker(worker);

        return obj;
    }

    /// <summary>
    /// Returns true as soon as any worker is idle or patrolling. An empty list, or one where every
    /// worker is in some other state, gives false.
    /// </summary>
    public bool IsWorker()
    {
        foreach (WorkerActor worker in workerActorList)
        {
            if (worker.StateMachine.currentState is BaseActor.IdleState ||
                worker.StateMachine.currentState is BaseActor.PatrolState)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Work is keyed by target object. A second request for the same object is logged and dropped,
    /// even if the work type differs.
    /// </summary>
    public void AddWork(GameObject obj, WorkerActor.EWorkType workType)
    {
        for (int i = 0; i < workInfoList.Count; ++i)
        {
            if (workInfoList[i].obj == obj)
            {
                Debug.Log(obj.name + " already added");
                return;
            }
        }

        workInfoList.Add(new WorkerActor.WorkInfo(obj, workType));
    }

    /// <summary>
    /// Runs once per frame from Update and checks the current click against several targets in
    /// turn. The gift branch can return early and skip all the blocks after it for that frame.
    /// </summary>
    void LandUpdate()
    {
        // Worker clicks are handled only when no build or edit state is active. The worker must be
        // in a clickable state and must not already be waiting in LandWorkerMgr, which stops one
        // click from queuing it twice.
        if (IsNoneState() &&
            PickController.instance.clickObj != null && PickController.instance.clickObj.tag == "worker")
        {
            PawnBaseData clickObj = PickController.instance.GetClickObj().GetComponent<PawnBaseData>();
            if (clickObj != null)
            {
                WorkerActor worker = (WorkerActor)clickObj.ActorOwner;
                if (worker != null)
                {
                    if (worker.IsClickAbleState())
                    {
                        if (!ManagerBase<LandWorkerMgr>.instance.HasWaiting(worker))
                        {
                            worker.StateMachine.ChangeState(worker.GetNewState(EActorState.Other));
                        }
                    }
                }
            }
        }

        //강아지클릭시,..        
        if (PickController.instance.clickObj != null &&
            PickController.instance.clickObj.name.Contains("animal_dog"))
        {
            PawnBaseData clickObj = PickController.instance.GetClickObj().GetComponent<PawnBaseData>();
            if (clickObj != null)
            {
                DogActor dog = clickObj.ActorOwner as DogActor;
                if (dog.StateMachine.currentState is BaseActor.IdleState ||
                    dog.StateMachine.currentState is BaseActor.PatrolState)
                {
                    dog.StateMachine.ChangeState(dog.GetNewState(EActorState.Other));
                }
            }
        }

        //필드NPC Click
        if( PickController.instance.clickObj != null &&
            PickController.instance.clickObj.name.Contains("building_event_gift_001")  &&
            GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            // mSendTime of 0 means no gift request has been sent yet. After that, any click within
            // 5 seconds of real time of the last request ends LandUpdate for this frame.
            if (mSendTime != 0)
            {
                if (Time.realtimeSinceStartup - mSendTime < 5)
                {
                    return;
                }
            }
            mSendTime = Time.realtimeSinceStartup;
            // The timestamp is set before the request is sent, so repeated clicks are throttled
            // even while a reply is pending. The reply opens the gift page in its received view
            // and unlocks input.
            ProtocolMgr.instance.userProtocol.ReqRecvGift(1, () =>
            {
                ManagerBase<UIFullController>.instance.ShowGiftPage()
                    .SetData(ReqGiftPage.TYPE.RECIEVED);
                UIManager.instance.UnlockInput();
            });

        }

        //모험단원들 클릭
        if ( GlobalSceneController.instance.currentScene == SceneType.AnotherLand &&
             PickController.instance.clickObj != null &&
             PickController.instance.clickObj.CompareTag("hero"))
        {
            BattleActor clickObj = PickController.instance.GetClickObj().GetComponent<BattleActor>();
            if( clickObj != null)
            {
                if (clickObj.StateMachine.currentState is BaseActor.PatrolState)
                {
                    clickObj.StateMachine.ChangeState(new BattleActor.CheerState(clickObj));
                }
            }
        }


        //일꾼 부르기.
        if (IsMainScene() &&  IsNoneState()   &&
            PickController.instance.clickObj != null &&
            PickController.instance.GetFirstGameObject().layer == (int)eLayer.StructureCollider &&
            !IsCollide(PickController.instance.GetFirstPoint()))            
        {
            // CallWaitTime of 0 means workers were never called. After a successful call, another
            // is accepted only once more than 5 seconds of game time have passed.
            if (CallWaitTime == 0 ||
                Time.time - CallWaitTime > 5.0f)
            {
                float moveXPos = 0.0f;
                float moveZPos = 0.0f;
                int count = 0;

                List<string> workerNameList = new List<string>();
                workerNameList.Clear();

                DestroyWorkControllerPages();
                
                // Workers whose name has already been used this pass are skipped, so two workers
                // with the same name get one move order.
                foreach (WorkerActor worker in workerActorList)
                {
                    if (worker.IsCallAbleState())
                    {
                        bool isBreak = false;
                        for (int i = 0; i < workerNameList.Count; ++i)
                        {
                            if (workerNameList[i] == worker.name)
                            {
                                isBreak = true;
                                break;
                            }
                        }

                        if (isBreak)
                        {
                            continue;
                        }

                        // Spreads called workers around the point in rings of four corners, each
                        // ring 2 units further out. Count 0 goes to (-2,-2), 1 to (-2,2), 2 to
                        // (2,-2), 3 to (2,2), and count 4 starts the next ring at (-4,-4).
                        if (count % 4 < 2)
                        {
                            moveXPos = -(count / 4 + 1) * 2;
                        }
                        else
                        {
                            moveXPos = (count / 4 + 1) * 2;
                        }

                        if (count % 2 == 0)
                        {
                            moveZPos = -(count / 4 + 1) * 2;
                        }
                        else
                        {
                            moveZPos = (count / 4 + 1) * 2;
                        }

                        Vector3 offset;
                        offset.x = moveXPos;
                        offset.y = 0;
                        offset.z = moveZPos;

                        worker.MoveToPoint(PickController.instance.GetFirstPoint(), offset);
                        worker.StateMachine.ChangeState(worker.GetNewState(EActorState.MoveToPoint));

                        workerNameList.Add(worker.name);
                        ++count;
                    }
                }

                // The cooldown starts and the effect appears only if at least one worker was sent.
                // Any previous call effect is destroyed first, so only one is shown at a time.
                if (count > 0)
                {
                    CallWaitTime = Time.time;

                    if (ClickEffObj != null)
                    {
                        MonoBehaviour.Destroy(ClickEffObj);
                        ClickEffObj = null;
                    }
                    GameObject effectObj = Singleton<ResourceMgr>.instance.Load("Prefab/fx_workman_call_001") as GameObject;
                    ClickEffObj = MonoBehaviour.Instantiate(effectObj,
                                                            PickController.instance.GetFirstPoint(),
                                                            effectObj.transform.rotation)
                                                            as GameObject;
                    ClickEffObj.transform.parent = LoadMgr.instance.mBuildingObjs.transform;
                }
            }
        }
    }
    
    public void UpgradeGround(int currentLevel)
    {
        UpgradeGround(currentLevel, true);
    }
    
    /// <summary>
    /// currentLevel counts from 1, so level 3 affects island_extension[2], and a level below 1
    /// indexes out of range. hide true deactivates the extension and its children, then refreshes
    /// the guide colliders for that level.
    /// </summary>
    public void UpgradeGround(int currentLevel, bool hide)
    {
        GameObject groundObj = mLandVC.island_extension[currentLevel - 1];

        if (groundObj != null)
        {
            groundObj.SetActiveRecursively(!hide);

            if (hide)
            {
                RefreshGuideCollider(currentLevel);
            }
        }
        
    }

    /// <summary>
    /// Works on the active objects named GuideCollider followed by index and by index plus 1.
    /// GameObject.Find does not return inactive objects, so either one may be null.
    /// </summary>
    void RefreshGuideCollider(int index )
    {
        GameObject GuideColliderNew = GameObject.Find("GuideCollider"+index);              
        GameObject GuideColliderOld = GameObject.Find("GuideCollider"+(index+1));
        string strCompare = "GuideRect";

        if( GuideColliderNew != null )
        {
            Transform[] allChildren = GuideColliderNew.GetComponentsInChildren<Transform>(false);
            for( int i = 0 ; i < allChildren.Length ; ++i )
            {
                // Active children whose name starts with "GuideRect" get "-" and the index
                // appended. With index 3, "GuideRect" becomes "GuideRect-3".
                if( allChildren[i].name.StartsWith( strCompare))
                {
                    allChildren[i].name = allChildren[i].name+"-"+index;
                }
            }
        }

        if( GuideColliderOld != null )
        {
            Transform[] allChildren = GuideColliderOld.GetComponentsInChildren<Transform>(false);
            for( int i = 0 ; i < allChildren.Length ; ++i )
            {
                if( allChildren[i].name.StartsWith( strCompare))
                {
                    // Removes the last two characters from matching child names. This undoes a
                    // suffix such as "-4" only when the number has a single digit.
                    allChildren[i].name = allChildren[i].name.Substring( 0, allChildren[i].name.Length-2 );
                }
            }
        }

        if( GuideColliderNew != null )
        {
            Transform[] allChildren = GuideColliderNew.GetComponentsInChildren<Transform>(false);

            // The patrol bounds are rebuilt before the new guide children are untagged and the
            // colliders refreshed. GetComponentsInChildren includes the root, so GuideCollider
            // itself is untagged as well.
            Singleton<RandomPatrolMgr>.instance.MakeBound();
            foreach( var child in allChildren )
            {
                child.tag = "Untagged";
            }
            RefreshCollider();
        }

    }
    
    /// <summary>
    /// Runs the click handling before the optional per-mode delegate. dMainTime accumulates frame
    /// time only while mainTime is set.
    /// </summary>
    public override void Update()
    {
        LandUpdate();

        if (updateMode != null)
        {
            updateMode();
        }

        if (mainTime != null)
        {
            dMainTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Gives the server-assigned index to a spawned object that is still waiting in
    /// noneIndexObjList. Objects that are not in that list are logged and return false.
    /// </summary>
    public bool SetIndexForObject(int instanceId, long index)
    {
        GameObject sObj = GetObjWithInstanceID(instanceId);

        if (sObj != null)
        {
            StructureController sb = sObj.GetComponent<StructureController>();

            if (sb != null)
            {
                // A key that contains "board" and is longer than just "board" marks a board
                // structure. Its tooltip is shown and its BoardInfo receives the same index.
                if ((sb.structureInfo.keyString.Contains("board")) &&
                    (sb.structureInfo.keyString.Length > "board".Length))
                {
                    BoardInfo boardInfo = sObj.GetComponent<BoardInfo>();
                    if (boardInfo != null)
                    {
                        Debug.LogWarning("Board done");
                        boardInfo.boardTooltip.Show();
                        boardInfo.UniqueIndex = index;
                    }
                }

                sb.mBldgIdx = index;

                AutoFarmInfo autoFarmInfo = sObj.GetComponent<AutoFarmInfo>();

                // Auto-farms built from an item reset their decoration after a 0.1 second delay,
                // once the index is already in place.
                if (autoFarmInfo != null && sb.mIsItemBuild == true)
                {
                    TempUtil.StartCoroutine(() =>
                    {
                        autoFarmInfo.ResetDecoInfo();
                    }, 0.1f);
                }
            }
            else
            {
                // Objects without a StructureController are treated as placeholders, and the index
                // goes on their DummyInfo if present. Either way, the object then leaves the
                // pending list.
                DummyInfo db = sObj.GetComponent<DummyInfo>();
                if (db)
                {
                    db.mBldgIdx = index;
                }
            }
            noneIndexObjList.Remove(sObj);
            return true;
        }
        else
        {
            Debug.Log(instanceId + " can't find.(idx: " + index + ")");
        }
        return false;
    }

    /// <summary>
    /// Linear search of the pending list by Unity instance ID. A miss is logged and returns null.
    /// </summary>
    public GameObject GetObjWithInstanceID(int instanceID)
    {
        for (int i = 0; i < noneIndexObjList.Count; ++i)
        {
            if (noneIndexObjList[i].GetInstanceID() == instanceID)
            {
                return noneIndexObjList[i];
            }
        }
        Debug.Log(instanceID + " can't find.");
        return null;
    }

    public bool RemoveNoneIndexObj(int instanceID)
    {
        GameObject obj = GetObjWithInstanceID(instanceID);
        if (obj != null)
        {
            noneIndexObjList.Remove(obj);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The object is looked up before it is removed, because removal takes it out of the list the
    /// lookup searches. While it sits on CollideMgr's ignore list, it is untagged and the colliders
    /// are rebuilt without it. It is then taken off the ignore list and destroyed.
    /// </summary>
    public bool RemoveAndDestroyNoneIndexObj(int instanceID)
    {
        GameObject obj = GetObjWithInstanceID(instanceID);
        if (RemoveNoneIndexObj(instanceID) && obj != null)
        {
            ManagerBase<CollideMgr>.instance.AddIgnoreList(obj);
            obj.tag = "Untagged";
            RefreshCollider();
            ManagerBase<CollideMgr>.instance.RemoveIgnoreList(obj);

            UnityEngine.Object.Destroy(obj);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scans active objects tagged "build" and returns the first placeholder whose DummyInfo index
    /// matches, or null.
    /// </summary>
    public GameObject GetDummyObjectFromIndex(long index)
    {
        GameObject[] goArr = GameObject.FindGameObjectsWithTag("build");
        for (int i = 0; i < goArr.Length; ++i)
        {
            DummyInfo sb = goArr[i].GetComponent<DummyInfo>();
            if (sb != null && sb.mBldgIdx == index)
            {
                return goArr[i];
            }
        }
        return null;
    }

    /// <summary>
    /// For each "build" object, the StructureController index is checked before the DummyInfo
    /// index, and the first match of either kind is returned.
    /// </summary>
    public GameObject GetObjectFromIndex(long index)
    {
        GameObject[] goArr = GameObject.FindGameObjectsWithTag("build");
        for (int i = 0; i < goArr.Length; ++i)
        {
            StructureController sb = goArr[i].GetComponent<StructureController>();
            if (sb != null && sb.mBldgIdx == index)
            {
                return goArr[i];
            }

            DummyInfo dm = goArr[i].GetComponent<DummyInfo>();
            if (dm != null && dm.mBldgIdx == index)
            {
                return goArr[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Shows every active object tagged "pannel" that has a renderer and tints it opaque green.
    /// HideObjPannel only disables the renderers and leaves the colour unchanged.
    /// </summary>
    public void ShowObjPannel()
    {
        GameObject[] pArr = GameObject.FindGameObjectsWithTag("pannel");

        for (int i = 0; i < pArr.Length; ++i)
        {
            if (pArr[i].renderer)
            {
                pArr[i].renderer.enabled = true;
                ChangeColor(pArr[i], new Color(0, 1, 0, 1));
            }
        }
    }

    public void HideObjPannel()
    {
        GameObject[] pArr = GameObject.FindGameObjectsWithTag("pannel");

        for (int i = 0; i < pArr.Length; ++i)
        {
            if (pArr[i].renderer)
            {
                pArr[i].renderer.enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Sends a hire request only while the user has fewer than two heroes. Otherwise the call does
    /// nothing.
    /// </summary>
    public void InviteHero(int index)
    {
        if (Singleton<UserInfo>.instance.heros.Count < 2)
        {
            ProtocolMgr.instance.heroProtocol.ReqEmployHero(index);
        }
    }
}
