/*
 * Runs the land's build and redesign modes: placing a preview structure, snapping it to a
 * half-unit grid from taps, tinting it red or its default colour by collision, then turning it
 * into a building or moving an existing one when the player confirms. StartBuild or StartRedesign
 * sets the state and creates or clears the preview in makingObj. UpdateBuildMode then drives it
 * each frame from mouse input, and EndBuild commits or discards it according to that state.
 * CollideMgr's ignore list keeps the object being placed out of its own collision test, and
 * RefreshCollider is called after that list changes. The second half checks and spends the
 * inventory ingredients of product recipes.
 */
using System;
using UnityEngine;
public partial class LandMgr: ManagerBase<LandMgr>
{
	/// <summary>
	/// Overwrites dir with a position, not a direction: ObjPos shifted by half of a collision
	/// extent from CollideMgr. A crash code of 1 moves along x against dir.x; a code of 2 moves
	/// along z against dir.z, using GetCrashPosY. Any other code picks the axis with the larger
	/// absolute component of dir, and ties go by the x sign. Example: crash 1, dir.x = 2,
	/// GetCrashPosX() = 3 gives dir = ObjPos - (1.5, 0, 0). When the chosen component is exactly
	/// zero, no branch matches and dir is left as it was.
	/// </summary>
	private void MoveDirction(ref Vector3 dir, Vector3 ObjPos, Vector2 size)
	{
		if (ManagerBase<CollideMgr>.instance.GetCrash() == 1)
		{
			if (dir.x > 0f)
			{
				float stepDistance = ManagerBase<CollideMgr>.instance.GetCrashPosX() * 0.5f;
				dir = (ObjPos - Vector3.right * stepDistance);
				return;
			}
			if (dir.x < 0f)
			{
				float stepDistance2 = ManagerBase<CollideMgr>.instance.GetCrashPosX() * 0.5f;
				dir = (ObjPos + Vector3.right * stepDistance2);
				return;
			}
		}
		else if (ManagerBase<CollideMgr>.instance.GetCrash() == 2)
		{
			if (dir.z > 0f)
			{
				float stepDistance3 = ManagerBase<CollideMgr>.instance.GetCrashPosY() * 0.5f;
				dir = (ObjPos - Vector3.forward * stepDistance3);
				return;
			}
			if (dir.z < 0f)
			{
				float stepDistance4 = ManagerBase<CollideMgr>.instance.GetCrashPosY() * 0.5f;
				dir = (ObjPos + Vector3.forward * stepDistance4);
				return;
			}
		}
		else
		{
			if (Mathf.Abs(dir.x) > Mathf.Abs(dir.z))
			{
				if (dir.x > 0f)
				{
					float stepDistance5 = ManagerBase<CollideMgr>.instance.GetCrashPosX() * 0.5f;
					dir = (ObjPos + Vector3.right * stepDistance5);
					return;
				}
				if (dir.x < 0f)
				{
					float stepDistance6 = ManagerBase<CollideMgr>.instance.GetCrashPosX() * 0.5f;
					dir = (ObjPos = ObjPos + Vector3.right * stepDistance6);
					return;
				}
			}
			else if (Mathf.Abs(dir.x) < Mathf.Abs(dir.z))
			{
				if (dir.z > 0f)
				{
					float stepDistance7 = ManagerBase<CollideMgr>.instance.GetCrashPosY() * 0.5f;
					dir = (ObjPos = ObjPos + Vector3.forward * stepDistance7);
					return;
				}
				if (dir.z < 0f)
				{
					float stepDistance8 = ManagerBase<CollideMgr>.instance.GetCrashPosY() * 0.5f;
					dir = (ObjPos = ObjPos + Vector3.forward * stepDistance8);
					return;
				}
			}
			else if (Mathf.Abs(dir.x) == Mathf.Abs(dir.z))
			{
				if (dir.x > 0f)
				{
					float stepDistance9 = ManagerBase<CollideMgr>.instance.GetCrashPosX() * 0.5f;
					dir = (ObjPos + Vector3.right * stepDistance9);
					return;
				}
				if (dir.x < 0f)
				{
					float stepDistance10 = ManagerBase<CollideMgr>.instance.GetCrashPosX() * 0.5f;
					dir = (ObjPos = ObjPos + Vector3.right * stepDistance10);
				}
			}
		}
	}
    
    /// <summary>
    /// Gives the footprint used for collision and build tests: the structure's mSize shrunk by one
    /// on each axis, so (4, 4) becomes (3, 3). With no structure it falls back to a fixed 3.9 by
    /// 3.9 square.
    /// </summary>
    private Vector2 CheckCollider(StructureBase makingObj)
    {
        Vector2 result;
        if (makingObj != null)
        {
            result=makingObj.mSize;
            result.x--;
            result.y--;
        }
        else
        {
            result = new Vector2(3.9f, 3.9f);
        }

        return result;
    }

    /// <summary>
    /// Per-frame input handling for a new placement. It does nothing unless a main camera exists,
    /// the state is BuildState_Building and a preview object exists, so sea building and redesign
    /// are not driven here.
    /// </summary>
    private void UpdateBuildMode()
    {
        if (Camera.main == null)
        {
            return;
        }


        if (state == EBuildState.BuildState_Building && makingObj != null)
        {
            StructureController stControllerObj;
            stControllerObj = (object)makingObj as StructureController;

            // The build control page is created on first use and kept in bcPage. It stays until
            // EndBuild hides it.
            if (bcPage == null)
            {
                GUIControllerBase worker;
                worker = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/BuildControllPage", stControllerObj, ATTACHTYPE.BuildControll);
                bcPage = worker as BuildControllPage;
            }

            // This check only turns the preview red and disables the build button. Nothing here
            // turns it back; only a valid tap placement below restores the default colour.
            if (ManagerBase<LandMgr>.instance.IsCollide(makingObj.transform.position, CheckCollider(makingObj)))
            {
                ChangeColor(makingObj.gameObject, new Color(1f, 0f, 0f, 1f));
                BuildButtonEnable(stControllerObj, false);
                Crash = true;
            }

            // A press counts only if the mouse has moved since the last recorded press and no drag
            // is in progress. A press on the move button or on the page itself starts a drag. Any
            // other press stores its screen position so the release can tell a tap from a swipe.
            if (Input.GetMouseButtonDown(0) && preMousePos != Input.mousePosition && !mRedesign)
            {
                if (ManagerBase<PickController>.instance.firstUI == bcPage.moveButton)
                {
                    mRedesign = true;
                    // Keeps the offset between the move button and its page so that ObjMove can
                    // keep the object under the finger during the drag.
                    mMovePos = DifferMovePos(bcPage.moveButton.transform.position, bcPage.gameObject.transform.position);
                    
                    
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
            
            if (Input.GetMouseButtonUp(0))
            {
                // A release within 10 pixels of the press position is a tap. Longer movements are
                // treated as camera swipes and do not move the preview.
                if (Vector3.Distance(preMousePos, Input.mousePosition) < 10f)
                {
                    // The ray only places the object when it hits something and the press did not
                    // start on a UI element (firstUI is null). The first hit gives the ground
                    // point.
                    RaycastHit[] hit = ManagerBase<PickController>.instance.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 1000f, 9);
                    if (ManagerBase<PickController>.instance.firstUI == null && hit.Length > 0)
                    {
                        Vector3 top = new Vector3(hit[0].point.x, 0.04f, hit[0].point.z);
                        // Snaps to the half-unit grid by removing the remainder. For example, 3.7
                        // becomes 3.5, and because C# keeps the sign of the dividend, -3.7 becomes
                        // -3.5, so negative values snap toward zero.
                        top.x -= top.x % 0.5f;//단위를 넘어 갈수 있어서 나눠준다.
                        top.z -= top.z % 0.5f;

                        Vector2 size = CheckCollider(makingObj);

                        // A spot is valid only if nothing collides with the shrunk footprint and
                        // IsBuild accepts it. Either way the preview is moved to the tapped point;
                        // only its colour, the build button and Crash differ.
                        if (!ManagerBase<LandMgr>.instance.IsCollide(top, size) && IsBuild(top, size))
                        {

                            ChangeColor(makingObj.gameObject, defaultColor);
                            BuildButtonEnable(stControllerObj, true);
                            Crash = false;
                        }
                        else
                        {
                            ChangeColor(makingObj.gameObject, new Color(1f, 0f, 0f, 1f));
                            BuildButtonEnable(stControllerObj, false);
                            Crash = true;
                        }
                        makingObj.transform.position = top;
                    }

                }
                // Every release ends any drag and clears the stored offset, tap or not.
                mRedesign = false;
                mMovePos = Vector3.zero;
            }

            // While the button is held after a drag has started, the object follows the pointer
            // every frame.
            if (Input.GetMouseButton(0) && mRedesign)
			{
				ObjMove();
				
            }

        }
    }

    /// <summary>
    /// Finishes work on one redesigned object but stays in BuildState_Redesign, so another object
    /// can be picked. It puts the object back under collision testing and turns off the camera's
    /// build mode. It does nothing outside redesign or when no target is held.
    /// </summary>
    public void ContinueRedesign()
    {
        if (state == EBuildState.BuildState_Redesign && destRedesignObj != null)
        {
            ManagerBase<CollideMgr>.instance.RemoveIgnoreList(destRedesignObj.gameObject);
			ManagerBase<LandMgr>.instance.RefreshCollider();
            destRedesignObj = null;

            if (cameraTController != null)
            {
                cameraTController.SetBuildMode(false);
            }
        }
    }

    /// <summary>
    /// Commits (isComplete) or cancels the current placement. What happens depends on state. With
    /// consecutively set, a finished build keeps the build state open, so the next StartBuild can
    /// place the next piece beside the last one.
    /// </summary>
    public void EndBuild(bool isComplete, bool consecutively=false)
    {
        // The build sound plays on every call in BuildState_Building, whether confirmed or
        // cancelled. It does not play for sea building.
        if (state == EBuildState.BuildState_Building)
        {
            SoundMgr.instance.PlayClip(SoundMgr.BuildSoundPath);
        }
        if (bcPage != null)
            bcPage.Hide();

        if (makingObj != null&& state == EBuildState.BuildState_Redesign)
        {
            ChangeColor(makingObj.gameObject, defaultColor);
            
        }
        // The camera controller is looked up lazily from GUIControlMgr's main camera and cached
        // for BuildStateEnd and ContinueRedesign.
        if (cameraTController == null && ManagerBase<GUIControlMgr>.instance.mMainCamera != null)
            cameraTController = ManagerBase<GUIControlMgr>.instance.mMainCamera.GetComponent<MainCameraController>();

        // Building and sea building share this path. When makingObj is null, none of it runs and
        // the state is left unchanged.
        if (state == EBuildState.BuildState_Building||state==EBuildState.BuildState_SeaBuilding)
        {
            if (makingObj != null)
            {


                bool isItemBuild = makingObj.mIsItemBuild;
                // Remembers where this piece stood. StartBuild uses it to place the next preview
                // next to it.
                mConsecutivelyModelPos = makingObj.transform.position;
                TableInfo.StructureInfo structureInfo = makingObj.structureInfo;
                if (isComplete)
                {
                    // Taken off the ignore list so the placed structure now blocks later
                    // placements.
                    ManagerBase<CollideMgr>.instance.RemoveIgnoreList(makingObj.gameObject);
                    
					SoundMgr.instance.PlayClip("Sound/sound_effect_myland_build1");
                    makingObj.tag = "build";

                    // Structures with a build time that are not placed from the inventory get a
                    // separate dummy object made from the table prefab. That dummy goes to the
                    // server, and the preview itself is destroyed further down because makingObj
                    // is still set.
                    if (makingObj.mIsItemBuild == false && structureInfo.buildTime > 0)
                    {
						StructureBase neeedObj = Singleton<ResourceMgr>.instance.LoadFromTable<StructureBase>(structureInfo.keyString);
                        StructureBase newBuildingObj = ManagerBase<LandMgr>.instance.MakeDummyObj(neeedObj, structureInfo);
                        newBuildingObj.transform.position = makingObj.transform.position;
                        newBuildingObj.gameObject.transform.parent = ManagerBase<LoadMgr>.instance.mBuildingObjs.transform;

                        // The build needs a free worker. Without one, a popup is shown and both
                        // the dummy and the preview are destroyed.
                        if(ManagerBase<LandWorkerMgr>.instance.IsPopWorker(newBuildingObj.gameObject))
                            SendBuildStart(structureInfo, newBuildingObj, isItemBuild, consecutively);
                        else
                        {
                            PopupController.CreateWokerLimitPopup();
                            GameObject.Destroy(newBuildingObj.gameObject);
                            GameObject.Destroy(makingObj.gameObject);
                        }
                    }
                    else
                    {
                        // Instant or inventory builds reuse the preview object as the real
                        // structure. makingObj is cleared so the cleanup block below does not
                        // destroy it.
                        StructureBase structureBase = makingObj;
                        StructureController structureController = (object)structureBase as StructureController;
                        if (structureController != null)
                        {
                            ManagerBase<LandMgr>.instance.structureList.Add(structureController);
                            StructureStartEvent startEvent = structureController.startEvent;
                            if (startEvent != null)
                            {
                                startEvent.StartEvent();
                            }
                        }
                        makingObj = null;
                        if (structureController != null)
                        {
                            structureController.structureInfo = structureInfo;
                            if (structureInfo.type == TableInfo.StructureType.DecoObject)
                            {
                                // Decoration objects get a separate tag; every other structure
                                // type is tagged "build".
                                structureBase.tag = "Decoration";
                            }
                            else
                            {
                                structureBase.tag = "build";
                            }
                            structureController.MakeMark();
                            // Inventory placements go through SendItemBuild and skip the worker
                            // check. Other placements need a free worker or are destroyed after
                            // the limit popup.
                            if (isItemBuild)
                            {
                                SendItemBuild(structureController, isItemBuild, consecutively);
                            }
                            else if(ManagerBase<LandWorkerMgr>.instance.IsPopWorker(structureBase.gameObject))
                                SendBuildStart(structureInfo, structureBase, isItemBuild, consecutively);
                            else
                            {
                                PopupController.CreateWokerLimitPopup();
                                bcPage.Hide();
                                GameObject.Destroy(structureBase.gameObject);
                            }
                            FarmInfo farmInfo = structureController.farmInfo;
                            if (farmInfo != null)
                            {
                                farmInfo.Init();
                            }
                            // Every structure reaching this point raises CompletedBuilding and
                            // plays a punch-scale bounce. This happens even when the worker check
                            // above has just destroyed it.
                            EventSystem.instance.Notify(GameEventID.CompletedBuilding,
                                structureController.structureInfo.buildingType, structureController.mBldgIdx, 0);
                            iTween.PunchScale(structureBase.gameObject, new Vector3(1f, 2f, 1f), 1f);
                        }
                    }
                    // Only set here on the dummy path. The preview has served its purpose, so it
                    // is untagged and destroyed.
                    if (makingObj != null)
                    {
                        ManagerBase<CollideMgr>.instance.RemoveIgnoreList(makingObj.gameObject);
                        makingObj.tag = "Untagged";
                        GameObject.Destroy(makingObj.gameObject);
                    }
                }
                else
                {
                    // On cancel, a preview tagged "worker" is neither destroyed nor cleared.
                    // Anything else is removed and colliders are rebuilt without it.
                    if (makingObj.tag != "worker")
                    {
                        ManagerBase<CollideMgr>.instance.RemoveIgnoreList(makingObj.gameObject);
                        makingObj.tag = "Untagged";
                        UnityEngine.Object.Destroy(makingObj.gameObject);
                        makingObj = null;
                        RefreshCollider();
                    }
                    
                }

                // A consecutive build leaves the state and hidden HUD in place for the next piece.
                if (consecutively == false)
                {
                    BuildStateEnd();
                }
            }
        }
        else if (state == EBuildState.BuildState_Redesign)
        {
            // In redesign, makingObj is the object being moved and destRedesignObj is the one it
            // was picked from. On confirm the target takes the preview's position, and SendMove
            // reports the new and the previous position.
            if (isComplete)
            {
                if (destRedesignObj != null)
                {
                    ManagerBase<CollideMgr>.instance.RemoveIgnoreList(destRedesignObj.gameObject);
                    Vector3 pos = makingObj.transform.position;
                    destRedesignObj.transform.position = pos;
                    ChangeColor(destRedesignObj.gameObject, defaultColor);
                    SendMove(destRedesignObj, pos, redesignPrePos);
                    Renderer[] components = destRedesignObj.GetComponentsInChildren<Renderer>();
                    Renderer[] array = components;
                    for (int i = 0; i < array.Length; i++)
                    {
                        Renderer renderer = array[i];
                        // Child renderers tagged "pannel" are set to green. Other children keep
                        // the default colour applied just above.
                        if (renderer.tag == "pannel")
                        {
                            ChangeColor(renderer.gameObject, new Color(0f, 1f, 0f, 1f));
                        }
					}
                    RefreshCollider();
                }
				else
				{
					if (makingObj.tag != "worker")
					{
						ManagerBase<CollideMgr>.instance.RemoveIgnoreList(makingObj.gameObject);
						makingObj.tag = "Untagged";
						UnityEngine.Object.Destroy(makingObj.gameObject);
						
						RefreshCollider();
					}
				}
                    // Whatever was confirmed, the moved reference is dropped and ContinueRedesign
                    // releases the target, leaving redesign mode active.
                    makingObj = null;
                    ContinueRedesign();
            }
            else if (makingObj != null)
            {

                if (makingObj.tag != "worker")
                {
                    ManagerBase<CollideMgr>.instance.RemoveIgnoreList(makingObj.gameObject);
                    makingObj.transform.position = redesignPrePos;
                    makingObj = null;

                    if (destRedesignObj != null)
                    {
                        ChangeColor(destRedesignObj.gameObject, defaultColor);
                        ManagerBase<CollideMgr>.instance.RemoveIgnoreList(destRedesignObj.gameObject);
                        Renderer[] components = destRedesignObj.GetComponentsInChildren<Renderer>();
                        Renderer[] array = components;
                        for (int i = 0; i < array.Length; i++)
                        {
                            Renderer renderer = array[i];
                            if (renderer.tag == "pannel")
                            {
                                ChangeColor(renderer.gameObject, new Color(0f, 1f, 0f, 1f));
                            }
                        }
                        destRedesignObj = null;
                    }
                    RefreshCollider();
                }
                else
                {
                    makingObj = null;
                }
            }
            else
            {
                BuildStateEnd();
            }
        }
    }

    /// <summary>
    /// Common exit from any build mode: camera out of build mode, main HUD shown again, state back
    /// to normal, colliders rebuilt.
    /// </summary>
    private void BuildStateEnd()
    {
        if (cameraTController != null)
        {
            cameraTController.SetBuildMode(false);
        }

        MainHud.instance.Show();
        SetState(EBuildState.BuildState_Normal);
        RefreshCollider();        
    }

    /// <summary>
    /// Only in another player's land scene; the HUD is found by the object name "oHud".
    /// </summary>
    public void RefreshAlbaCount()
    {
        if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
        {
            GameObject go = GameObject.Find("oHud");
            if (go != null)
            {
                OtherLandHUD ohud = go.GetComponent<OtherLandHUD>();

                ohud.RefreshAlbaCount();
            }
        }
    }
    /// <summary>
    /// Tints an object, writing "_MainColor" when the material has it and the main colour
    /// otherwise. An object with its own renderer has only that one tinted. Otherwise every child
    /// renderer is tinted, with two exceptions by name.
    /// </summary>
    public void ChangeColor(GameObject obj, Color color)
    {
        if (obj == null)
        {
            return;
        }

        if (obj.renderer)
        {


            if (obj.renderer.material.HasProperty("_MainColor"))
            {
                obj.renderer.material.SetColor("_MainColor", color);
            }
            else
            {
                obj.renderer.material.color = color;
            }

        }
        else
        {
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            foreach (Renderer render in renderers)
            {
                if (render.renderer)
                {
                    // This ground mesh keeps its own colour.
                    if (render.name.StartsWith("building_deco_tree_normal_01_ground_001"))
                    {
                        continue;
                    }

                    // When restoring defaultColor, base meshes whose names start with
                    // "building_bottom" are set to yellow instead. Any other colour, such as the
                    // red collision tint, is applied to them as usual.
                    if ((render.gameObject.name.StartsWith("building_bottom")) && color == defaultColor)
                    {

                        Color c = new Color(1f, 1f, 0f, 1f);
                        if (render.material.HasProperty("_MainColor"))
                        {
                            render.material.SetColor("_MainColor", c);
                        }
                        else
                        {
                            render.material.color = c;
                        }

                        continue;
                    }


                    if (render.material.HasProperty("_MainColor"))
                    {
                        render.material.SetColor("_MainColor", color);
                    }
                    else
                    {
                        render.material.color = color;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads the colour to restore later. StartBuild stores it in defaultColor before any tint is
    /// applied. It returns white when nothing matches.
    /// </summary>
    public Color GetObjColor(GameObject obj)
    {
        if (obj != null)
        {
            if (obj.renderer)
            {
                if (obj.renderer.material.HasProperty("_MainColor"))
                {
                    return obj.renderer.material.GetColor("_MainColor");
                }

                return Color.white;
            }
            else
            {
                Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
                
                foreach (Renderer render in renderers)
                {

                    // Only the first child whose name has one of these prefixes, and is not a
                    // bottom mesh, is read. Its "_MainColor" is preferred, then "_Color". Children
                    // without either property are skipped.
                    if (render.gameObject.name.StartsWith("building_") ||
                        render.gameObject.name.StartsWith("land_stone_01") ||
                        render.gameObject.name.StartsWith("Point002") ||
                        render.gameObject.name.StartsWith("Dummy002"))
                    {
                        if (render.gameObject.name.StartsWith("building_bottommesh_") == false)
                        {
                            if (render.material.HasProperty("_MainColor"))
                            {
                                return render.material.GetColor("_MainColor");
                            }
                            else if (render.material != null && render.material.HasProperty("_Color"))
                            {
                                return render.material.color;
                            }
                        }
                    }
                }
            }

            
        }
        return Color.white;
    }
    

    /// <summary>
    /// Switches redesign mode on or off. When it is on, any object in hand is reverted first, so
    /// that EndBuild finds makingObj null and ends the build state. When it is off, any build in
    /// progress is cancelled before redesign starts.
    /// </summary>
    public void ToggleRedesign()
    {
        if (state == EBuildState.BuildState_Redesign)
        {
            if (makingObj != null)
            {
                if (makingObj.tag != "worker")
                {
                    makingObj.transform.position = redesignPrePos;
                    makingObj = null;

                    if (destRedesignObj != null)
                    {
                        ChangeColor(destRedesignObj.gameObject, defaultColor);
                        ManagerBase<CollideMgr>.instance.RemoveIgnoreList(destRedesignObj.gameObject);
                        Renderer[] components = destRedesignObj.GetComponentsInChildren<Renderer>();
                        Renderer[] array = components;
                        for (int i = 0; i < array.Length; i++)
                        {
                            Renderer renderer = array[i];
                            if (renderer.tag == "pannel")
                            {
                                ChangeColor(renderer.gameObject, new Color(0f, 1f, 0f, 1f));
                            }
                        }
                        destRedesignObj = null;
                    }
                }
                else
                {
                    // A held worker is only let go, not moved back or recoloured.
                    makingObj = null;
                    destRedesignObj = null;
                }
            }
            EndBuild(false, false);
        }
        else if (state != LandMgr.EBuildState.BuildState_Redesign)
        {
            EndBuild(false, false);
            StartRedesign();
        }
    }

    public void StartRedesign()
    {
        makingObj = null;
        SetState(LandMgr.EBuildState.BuildState_Redesign);
        MakeUI();
        
        EventSystem.instance.Notify(GameEventID.UI_Clk_BuildGUI_StartRedesign, 0, 0, 0);
    }

    public void RedesignCancelButtonClick()
    {
        EndBuild(false, false);
    }

    /// <summary>
    /// makingObj is also cleared after EndBuild because EndBuild keeps the reference when the
    /// preview is tagged "worker".
    /// </summary>
    public void UpgradeCancelButtonClick()
    {
        EndBuild(false, false);
        makingObj = null;
    }

    /// <summary>
    /// Returns true when the build must not start, either because a popup was shown or because the
    /// key is null. The structure is looked up from the table by key.
    /// </summary>
    private bool ShowPopup(string keystring, int workerCout, int gold, int cash, int heart)
    {

        if (keystring == null)
            return true;

        TableInfo.StructureInfo info = Singleton<TableInfo>.instance.GetStructureInfo(keystring);

        return ShowPopup(info, workerCout, gold, cash, heart);
    }
    /// <summary>
    /// Checks cash, gold, heart and then workers, and only the first shortfall gets a popup. The
    /// worker check reads LandWorkerMgr's count rather than the workerCount argument.
    /// </summary>
    private bool ShowPopup(TableInfo.StructureInfo info, int workerCount, int gold, int cash, int heart)
    {
        
        if (Singleton<UserInfo>.instance.canBuyItemByCash(info.cash) == false)
        {
			GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
            return true;
        }
        if (gold < info.price)
        {
			GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.gold);
            return true;
        }
        if (heart < info.heart)
        {
			GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.heart);
            return true;
        }
        if (ManagerBase<LandWorkerMgr>.instance.workerCount <= 0)
        {
            GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.Worker);
            return true;
        }

        return false;
    }

    public void StartBuild(string keyString)
    {
        StartBuild(keyString, 0);
    }

    /// <summary>
    /// Checks the cost for shop builds, or that at least one item is held for inventory builds. On
    /// failure it leaves build mode at once. The HUD is hidden and the old preview reference
    /// dropped only when not already building, so a consecutive build keeps the HUD hidden.
    /// </summary>
    public void StartBuild(string keyString, int itemType, bool isInvenBuild = false)
    {
        TableInfo.StructureInfo info = Singleton<TableInfo>.instance.GetStructureInfo(keyString);

        if (isInvenBuild == false)
        {
            if (ShowPopup(keyString, this.workerActorList.Count,
                Singleton<UserInfo>.instance.account.gold, Singleton<UserInfo>.instance.account.cash, Singleton<UserInfo>.instance.account.heart))
            {
                BuildStateEnd();
                return;
            }
        }
        else
        {
            if (Singleton<InventoryMgr>.instance.GetItemCount(info.keyString) < 1)
            {
                BuildStateEnd();
                return;
            }
        }

        if (state != EBuildState.BuildState_Building)
        {
            makingObj = null;
            MainHud.instance.SetHide();
        }


        StartBuild(info, itemType, isInvenBuild);
    }

    /// <summary>
    /// Creates the preview and enters the building or sea building state. itemType 3 skips the
    /// isPayment check on the key. An empty key or a failed check does nothing, leaving the state
    /// as the caller set it.
    /// </summary>
    private void StartBuild(TableInfo.StructureInfo info, int itemType, bool isInvenBuild)
    {

        if (info.keyString != string.Empty)
        {
            TableInfo.FarmsInfo farmInfo = (TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[Singleton<UserInfo>.instance.account.level];
            if (isPayment(info.keyString) || itemType == 3)
            {

                prefabObj = Singleton<ResourceMgr>.instance.LoadFromTable<StructureBase>(info.keyString);

                // The preview starts at the origin with the prefab's rotation and is parented with
                // the other buildings. mIsItemBuild tells EndBuild to take the inventory path
                // later.
                makingObj = (StructureBase)UnityEngine.Object.Instantiate(prefabObj, new Vector3(0, 0, 0), prefabObj.transform.rotation);
                makingObj.gameObject.transform.parent = ManagerBase<LoadMgr>.instance.mBuildingObjs.transform;
                makingObj.mIsItemBuild = isInvenBuild;
                // With no previous piece remembered, the preview is put where the screen centre
                // hits the ground, snapped to the half-unit grid. If that spot is not buildable or
                // nothing is hit, the camera returns to its default position and the preview stays
                // at the origin.
                if (mConsecutivelyModelPos == Vector3.zero)
                {
                    Camera cam = Camera.mainCamera;
                    Ray ray = cam.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));

                    RaycastHit[] hit = ManagerBase<PickController>.instance.RaycastAll(ray, 1000f, 9);

                    if (hit.Length > 0)
                    {
                        Vector3 top = new Vector3(hit[0].point.x, 0.04f, hit[0].point.z);
                        top.x -= top.x % 0.5f;//단위를 넘어 갈수 있어서 나눠준다.
                        top.z -= top.z % 0.5f;
                        if (IsBuild(top, info.size))
                        {

                            makingObj.transform.position = top;
                        }
                        else
                        {
                            cam.GetComponent<MainCameraController>().MoveDefaultPosition();
                        }
                    }
                    else
                    {
                        cam.GetComponent<MainCameraController>().MoveDefaultPosition();
                    }
                }
                else
                {
                    // Next to the previous piece, offset by half the footprint. For example, a
                    // previous position of (10, 0.04, 6) with size (4, 2) gives (12, 0.04, 7). If
                    // that spot is not buildable, the preview sits on the previous position
                    // instead.
                    Vector3 build = mConsecutivelyModelPos;
                    build.x += info.size.x / 2;
                    build.z += info.size.y / 2;

                    Camera cam = Camera.mainCamera;

                    if (IsBuild(build, info.size))
                    {
                        makingObj.transform.position = build;
                    }
                    else
                    {
                        makingObj.transform.position = mConsecutivelyModelPos;
                    }
                }

                // The preview goes on the ignore list so the collision test in UpdateBuildMode
                // does not count the preview against itself.
                ManagerBase<CollideMgr>.instance.AddIgnoreList(makingObj.gameObject);
				RefreshCollider();

                // Read before any tint so that ChangeColor can restore it later.
                defaultColor = GetObjColor(makingObj.gameObject);

                StructureController structureController = (object)makingObj as StructureController;

                // A prefab that is not a StructureController is left in the scene and build mode
                // ends.
                if (structureController == null)
                {
                    BuildStateEnd();
                    return;
                }
                structureController.structureInfo = info;

                // Sea decorations use their own state, which UpdateBuildMode does not drive.
                if (structureController.structureInfo.type == TableInfo.StructureType.SeaDeco)
                {
                    SetState(EBuildState.BuildState_SeaBuilding);
                }
                else
                {
                    SetState(EBuildState.BuildState_Building);
                }
            }
        }
    }

    /// <summary>
    /// True when gold covers the price and UserInfo accepts the cash amount.
    /// </summary>
    public bool isPayment(int gold, int cash)
    {
        UserInfo.UserAccountInfo info = Singleton<UserInfo>.instance.account;

        if (info.gold >= gold && Singleton<UserInfo>.instance.canBuyItemByCash(cash))
            return true;

        return false;
    }

    /// <summary>
    /// Finds a recipe by index range and checks its ingredients without spending them. Below 10000
    /// is the factory table by the index itself. 10000 to 19999 is the blacksmith table less 10000,
    /// so 10025 reads key 25. 20000 to 29999 reads the lumbermill table less 20000, and 30000 and
    /// above reads the same table less 30000.
    /// </summary>
    public bool isPaymentProduct(int index)
    {
        // Slots stay at -1 when no recipe is found. In that case the result rests on what HasItem
        // returns for index -1.
        int index1 = -1, index2 = -1, index3 = -1, count1 = -1, count2 = -1, count3 = -1;
        if (index < 10000)
        {
            if (Singleton<TableInfo>.instance.factoryProductInfoTable.Contains(index))
            {
                TableInfo.FactoryProductInfo info = (TableInfo.FactoryProductInfo)Singleton<TableInfo>.instance.factoryProductInfoTable[index];
                index1 = info.item1Index;
                index2 = info.item2Index;
                index3 = info.item3Index;
                count1 = info.item1Count;
                count2 = info.item2Count;
                count3 = info.item3Count;
            }
        }
        else if (index < 20000)
        {
            if (Singleton<TableInfo>.instance.blacksmithRecipeInfoTable.Contains(index - 10000))
            {
                TableInfo.ProductRecipeInfo info = (TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.blacksmithRecipeInfoTable[index - 10000];
                index1 = info.item1Index;
                index2 = info.item2Index;
                index3 = info.item3Index;
                count1 = info.item1Count;
                count2 = info.item2Count;
                count3 = info.item3Count;
            }
        }
        else if (index < 30000)
        {
            if (Singleton<TableInfo>.instance.lumbermillRecipeInfoTable.Contains(index - 20000))
            {
                TableInfo.ProductRecipeInfo info = (TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.lumbermillRecipeInfoTable[index - 20000];
                index1 = info.item1Index;
                index2 = info.item2Index;
                index3 = info.item3Index;
                count1 = info.item1Count;
                count2 = info.item2Count;
                count3 = info.item3Count;
            }
        }
        else
        {
            if (Singleton<TableInfo>.instance.lumbermillRecipeInfoTable.Contains(index - 30000))
            {
                TableInfo.ProductRecipeInfo info = (TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.lumbermillRecipeInfoTable[index - 30000];
                index1 = info.item1Index;
                index2 = info.item2Index;
                index3 = info.item3Index;
                count1 = info.item1Count;
                count2 = info.item2Count;
                count3 = info.item3Count;
            }
        }

        // The first ingredient is always checked. The second is checked only if its index is set,
        // and the third only after the second has been.
        if (Singleton<InventoryMgr>.instance.HasItem(index1, count1) == true)
        {
            if (index2 > -1)
            {
                if (Singleton<InventoryMgr>.instance.HasItem(index2, count2) == true)
                {
                    if (index3 > -1)
                    {
                        if (Singleton<InventoryMgr>.instance.HasItem(index3, count3) == true)
                        {
                            return true;
                        }
                        return false;
                    }
                    return true;
                }
                return false;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Spends the recipe's ingredients; see the overload.
    /// </summary>
    public bool PaymentProduct(int index)
    {
        return PaymentProduct(index, false);
    }

    /// <summary>
    /// Same recipe lookup and checks as isPaymentProduct, but the inventory changes only once every
    /// needed ingredient has passed. A failure part way through changes nothing. isPlus adds the
    /// counts back instead of taking them, so a count of 3 becomes AddItem(index, -3) when spending
    /// and +3 when returning.
    /// </summary>
    public bool PaymentProduct(int index, bool isPlus)
    {
        int index1 = -1, index2 = -1, index3 = -1, count1 = -1, count2 = -1, count3 = -1;
        if (index < 10000)
        {
            if (Singleton<TableInfo>.instance.factoryProductInfoTable.Contains(index))
            {
                TableInfo.FactoryProductInfo info = (TableInfo.FactoryProductInfo)Singleton<TableInfo>.instance.factoryProductInfoTable[index];
                index1 = info.item1Index;
                index2 = info.item2Index;
                index3 = info.item3Index;
                count1 = info.item1Count;
                count2 = info.item2Count;
                count3 = info.item3Count;
            }
        }
        else if (index < 20000)
        {
            if (Singleton<TableInfo>.instance.blacksmithRecipeInfoTable.Contains(index - 10000))
            {
                TableInfo.ProductRecipeInfo info = (TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.blacksmithRecipeInfoTable[index - 10000];
                index1 = info.item1Index;
                index2 = info.item2Index;
                index3 = info.item3Index;
                count1 = info.item1Count;
                count2 = info.item2Count;
                count3 = info.item3Count;
            }
        }
        else if (index < 30000)
        {
            if (Singleton<TableInfo>.instance.lumbermillRecipeInfoTable.Contains(index - 20000))
            {
                TableInfo.ProductRecipeInfo info = (TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.lumbermillRecipeInfoTable[index - 20000];
                index1 = info.item1Index;
                index2 = info.item2Index;
                index3 = info.item3Index;
                count1 = info.item1Count;
                count2 = info.item2Count;
                count3 = info.item3Count;
            }
        }
        else
        {
            if (Singleton<TableInfo>.instance.lumbermillRecipeInfoTable.Contains(index - 30000))
            {
                TableInfo.ProductRecipeInfo info = (TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.lumbermillRecipeInfoTable[index - 30000];
                index1 = info.item1Index;
                index2 = info.item2Index;
                index3 = info.item3Index;
                count1 = info.item1Count;
                count2 = info.item2Count;
                count3 = info.item3Count;
            }
        }

        if (Singleton<InventoryMgr>.instance.HasItem(index1, count1) == true)
        {
            if (index2 > -1)
            {
                if (Singleton<InventoryMgr>.instance.HasItem(index2, count2) == true)
                {
                    if (index3 > -1)
                    {
                        if (Singleton<InventoryMgr>.instance.HasItem(index3, count3) == true)
                        {
                            Singleton<InventoryMgr>.instance.AddItem(index1, isPlus ? count1 : -count1);
                            Singleton<InventoryMgr>.instance.AddItem(index2, isPlus ? count2 : -count2);
                            Singleton<InventoryMgr>.instance.AddItem(index3, isPlus ? count3 : -count3);

                            return true;
                        }
                        return false;
                    }
                    Singleton<InventoryMgr>.instance.AddItem(index1, isPlus ? count1 : -count1);
                    Singleton<InventoryMgr>.instance.AddItem(index2, isPlus ? count2 : -count2);
                    return true;
                }
                return false;
            }
            Singleton<InventoryMgr>.instance.AddItem(index1, isPlus ? count1 : -count1);
            return true;
        }

        return false;
    }
}
