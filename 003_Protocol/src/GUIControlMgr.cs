/*
 * Creates, tracks and destroys UI objects loaded by resource path, parenting all of them under one
 * shared "UIobjs" object and sorting them into four groups: full-screen pages keyed by path, one
 * visible popup with a queue of waiting popups, attach widgets bound to a MonoBehaviour, and
 * effect widgets. Full pages are stacked by z: each new page pushes the existing ones back by 200
 * and loads at 400, and removing a page pulls the others forward again, clamped at 400. HideUIObj
 * hides and restores attach and effect widgets together, and Show picks how each effect reappears.
 * Scene objects such as cameras and managers are found by name on first access and cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIControlMgr : ManagerBase<GUIControlMgr>
{
    #region 레퍼런스
    /// <summary>
    /// Holds the page last returned by GetBoardInfoPage.
    /// </summary>
    public BoardInform mBoardInform; // 보드 인포
    public float differWidth;
    public float ratio;
    const float mBaseWidth = 1024f;
    const float mBaseHeight = 768f;
    public Rect mUVRect = new Rect(0f, 0f, 1f, 1f);
    #region Setting
    /// <summary>
    /// differWidth is how much wider the screen is than 4:3, scaled by 384; for example, 1920x1080
    /// gives ratio 1.778, and (1.778 - 1.333) * 384 is about 170.7, a 4:3 screen gives 0 and a
    /// narrower one gives a negative value.
    /// </summary>
    private void SetDiffer(){
        ratio = (float)Screen.width / (float)Screen.height; 
        differWidth = (ratio-(float)4/3) * 384;
    }
    UIManager uiManager;
    public UIManager mUIManager
    {
        get
        {
            // Requires a scene object named "UIManager": GameObject.Find returns null otherwise
            // and the chained GetComponent call throws; once the cached component is destroyed it
            // compares equal to null, so the next get searches again.
            if(uiManager == null)
                uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
            return uiManager;
        }
    }
    protected UIPanelManager uiPanelManager;
    public UIPanelManager mUIPanelManager
    {
        get
        {
            if(uiPanelManager == null) uiPanelManager = GameObject.Find("UIPanelManager").GetComponent<UIPanelManager>();
            return uiPanelManager;
        }
    }
    protected Camera uiCamera;
    public Camera mUICamera
    {
        get
        {
            // Unlike mUIManager, a missing "UICamera" yields null, and the search is repeated on
            // every get until the camera exists.
            if(uiCamera == null && GameObject.Find("UICamera") != null)
                uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            return uiCamera;
        }
    }
    protected Camera MainCamera;
    public Camera mMainCamera
    {
        get
        {
            if(MainCamera == null && GameObject.Find("Main Camera") != null)
                MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>(); 
            return MainCamera;
        }
    }
    public Transform mMainCameraTrs
    {
        // Returns null rather than throwing when no "Main Camera" object can be found.
        get{ if(mMainCamera != null) return mMainCamera.transform;return null;}
    }
    protected GameObject UIobjs;
    public GameObject mUIobj
    {
        get
        {
            // Built lazily as the parent of every managed UI object; after Clear destroys it,
            // Unity's null comparison turns true once the destruction completes at frame end, and
            // the next access builds a fresh parent.
            if(UIobjs == null)
                UIobjs = new GameObject("UIobjs");
            return UIobjs; 
        }
    }
    /// <summary>
    /// Each collection is created here so the other methods can use them without null checks;
    /// differWidth and ratio are computed once from the screen size at construction and are not
    /// recomputed by the code shown.
    /// </summary>
    public GUIControlMgr()
    {
        if(mUIFullObjList == null) mUIFullObjList = new Dictionary<string, GameObject>();
        if(mUIPopUpList == null) mUIPopUpList = new Queue<GameObject>();
        if(mUIAttachList == null) mUIAttachList = new List<GUIControllerBase>();
        if(mUIEffectList == null) mUIEffectList = new List<GUIControllerBase>();
        SetDiffer();
    }
    #endregion
    #endregion


    
    #region UI Object
    /// <summary>
    /// Keyed by resource path, which AddFullObj also uses as the GameObject name.
    /// </summary>
    public Dictionary<string, GameObject> mUIFullObjList;
    /// <summary>
    /// Waiting popups, each deactivated, shown in first-in first-out order by RemovePopUpObj.
    /// </summary>
    public Queue<GameObject> mUIPopUpList;
    public List<GUIControllerBase> mUIAttachList;
    public List<GUIControllerBase> mUIEffectList;

    /// <summary>
    /// z step applied to every open full page when another page is added or removed.
    /// </summary>
    const int MoveDepth = 200;
    
    #region Delete
    public void Clear()
    {
        // Destroying the shared parent also destroys every UI object parented to it, so the
        // collections only need clearing afterwards.
        Object.Destroy(mUIobj);
        if(mUIFullObjList != null) mUIFullObjList.Clear();
        if(mUIPopUpList != null) mUIPopUpList.Clear();
        if(mUIAttachList != null) mUIAttachList.Clear();
        if(mUIEffectList != null) mUIEffectList.Clear();
    }
    public void UIPopUpClear()
    {
        if(mUIPopUpList != null) mUIPopUpList.Clear();
    }
    public void AllPageHide()
    {
        // mCurrentPopUp is set only by CheckPopUp, so this affects the popup most recently taken
        // from the queue.
        if(mCurrentPopUp != null) mCurrentPopUp.gameObject.SetActiveRecursively(false);
        if(mUIEffectList != null && mUIEffectList.Count > 0)
        {
            foreach(GUIControllerBase mUIEffect in mUIEffectList)
            {
                mUIEffect.gameObject.SetActiveRecursively(false);
            }
        }
    }
    public void AllPageShow()
    {
        if(mCurrentPopUp != null) mCurrentPopUp.gameObject.SetActiveRecursively(true);
        if(mUIEffectList != null && mUIEffectList.Count > 0)
        {
            foreach(GUIControllerBase mUIEffect in mUIEffectList)
            {
                mUIEffect.gameObject.SetActiveRecursively(true);
            }
        }
    }
    /// <summary>
    /// Destroys every tracked object but leaves the collections themselves unchanged.
    /// </summary>
    private void Delete()
    {
        foreach(GameObject mUIFull in mUIFullObjList.Values)
        {
            Object.Destroy(mUIFull);
        }
        foreach(GameObject mUIPopUp in mUIPopUpList)
        {
            Object.Destroy(mUIPopUp);
        }
        foreach(GUIControllerBase mUIAttach in mUIAttachList)
        {
            Object.Destroy(mUIAttach.gameObject);
        }
        foreach(GUIControllerBase mUIEffect in mUIEffectList)
        {
            Object.Destroy(mUIEffect.gameObject);
        }
    }
    #endregion

    #region FullscreenUI 
    const int mFullUIBaseDepth = 400;
    /// <summary>
    /// Reuses a live page for the name; an entry whose object has been destroyed compares equal to
    /// null and is removed, then loaded again, so a page never shows up twice under one key.
    /// </summary>
    public GameObject SetFullObj(string name)
    {
        GameObject mUI = null;
        if(!mUIFullObjList.ContainsKey(name))
        {
            mUI = AddFullObj(name);
        }
        else
        {
            if(mUIFullObjList[name] == null)
            {
                RemoveFullObj(name);
                mUI = AddFullObj(name);
            }
            else
            {
                mUI = mUIFullObjList[name];
            }
        }
        
        return mUI;
    }
    private GameObject AddFullObj(string name)
    {    
        // Existing pages are pushed back before the new page is placed at 400, so the newest page
        // is frontmost; for example, a single open page at 400 moves to 600 and the new one takes
        // 400.
        ManagerBase<LandMgr>.instance.DestroyWorkControllerPages();
        AddFullObjDepth();
        GameObject mUIOb = Singleton<ResourceMgr>.instance.LoadAndIns(name) as GameObject;
        if(mUIOb != null)
        {
            // Records the new page as clickUIObj, which CreateCloudFactoryPage and
            // CreateOldDrumPage check before building their pages.
            Singleton<GameInfo>.instance.clickUIObj = mUIOb; 
            mUIOb.transform.parent = mUIobj.transform;
            mUIOb.name = name;
            Vector3 pos = mUIOb.transform.position;
            pos.z = mFullUIBaseDepth;
            mUIOb.transform.position = pos;            
            GUIControllerBase guiController = mUIOb.GetComponent<GUIControllerBase>();
            if(guiController != null) 
            {
                guiController.Obj_Init();
                guiController.SetUIType(UITYPE.Full);
            }
            // Dictionary.Add throws if the name is already a key, so callers must go through
            // SetFullObj or otherwise know the name is absent.
            mUIFullObjList.Add(name, mUIOb);
        }
        return mUIOb;
    }
    protected GameObject GetFullObj(string name)
    {
        GameObject go = null;
        if(mUIFullObjList.ContainsKey(name))
            go = mUIFullObjList[name];        
        
        return go;
    }
    /// <summary>
    /// Returns null both when no page is stored under the name and when the page lacks a T
    /// component.
    /// </summary>
    public T GetFullComponent<T>(string name) where T : Component
    {
        GameObject go = null;
        go = GetFullObj(name);
        if(go != null)
        {
            return go.GetComponent<T>();
        }
        return null;        
    }
    public void RemoveFullObj(string name)
    {
        // Names that are not open are ignored, so no depth shift happens for them.
        if (!mUIFullObjList.ContainsKey(name)) { return; }
        // Closing the shop page also moves the main HUD to y 1000.
        if ("UI_Prefab/Shop" == name)
        {
            if (UIFullController.instance.mainHud != null)
            {
                Vector3 pos = UIFullController.instance.mainHud.transform.position;
                pos.y = 1000.0f;
                UIFullController.instance.mainHud.transform.position = pos;
            }
        }

        Object.Destroy(mUIFullObjList[name]);
        mUIFullObjList.Remove(name);
        RemoveFullObjDepth();        
    }
    protected void AddFullObjDepth()
    {
        if(mUIFullObjList.Count < 1) return;
        foreach(GameObject gui in mUIFullObjList.Values)
        {
            Vector3 pos = gui.transform.position;
            pos.z += MoveDepth;
            gui.transform.position = pos;
        }
    }
    /// <summary>
    /// Pulls each remaining page forward by one step; for example, pages at 800 and 600 move to 600
    /// and 400, and any page that would drop below 400 is held at 400.
    /// </summary>
    protected void RemoveFullObjDepth()
    {
        if(mUIFullObjList.Count < 1) return;
        Vector3 pos;
        foreach(GameObject gui in mUIFullObjList.Values)
        {
            pos = gui.transform.position;
            pos.z -= MoveDepth;
            if(pos.z < mFullUIBaseDepth)
                pos.z = mFullUIBaseDepth;
            gui.transform.position = pos;
        }
    }
    #endregion

    #region PopUp UI
    /// <summary>
    /// The popup currently shown; null when none is open.
    /// </summary>
    public GameObject mPopUpObj;
    /// <summary>
    /// Only objects with a GUIControllerBase are shown or queued: the first becomes the visible
    /// popup at z 150 and later ones are deactivated and queued. Objects without the component are
    /// parented but neither shown at popup depth nor queued.
    /// </summary>
    public GameObject AddPopUpObj(string name)
    {
        ManagerBase<LandMgr>.instance.DestroyWorkControllerPages();
        GameObject mUIOb = Singleton<ResourceMgr>.instance.LoadAndIns(name) as GameObject;
        if(mUIOb != null)
        {
            mUIOb.transform.parent = mUIobj.transform;
            GUIControllerBase guiController = mUIOb.GetComponent<GUIControllerBase>();
            if(guiController != null)
            {
                guiController.SetUIType(UITYPE.PopUp);
                // The main camera is frozen for every popup with a controller, including ones that
                // only go into the queue.
                guiController.MainCamerFreezed();
                if(mPopUpObj == null)
                {    
                    mUIOb.transform.localPosition = PopupObjDepth(mUIOb.transform.localPosition);
                    mPopUpObj = mUIOb;
                }
                else
                {
                    mUIOb.SetActiveRecursively(false);
                    mUIPopUpList.Enqueue(mUIOb);
                }
            }            
        }
        return mUIOb;
    }
    public void RemoveEffectObj(GUIControllerBase obj)
    {
        // The effect's game object is destroyed with it; effects not in the list are ignored.
        if(mUIEffectList.Contains(obj))
        {            
            mUIEffectList.Remove(obj);
            Object.Destroy(obj.gameObject);
        }
    }
    public void RemovePopUpObj()
    {
        // Promotes the next queued popup to popup depth and reactivates it; with an empty queue
        // mPopUpObj becomes null.
        Object.Destroy(mPopUpObj);
        GameObject nextPopObj = CheckPopUp();
        if(nextPopObj != null)
        {
            nextPopObj.transform.localPosition = PopupObjDepth(nextPopObj.transform.localPosition);
            mPopUpObj = nextPopObj;
            mPopUpObj.SetActiveRecursively(true);
        }            
        else mPopUpObj = nextPopObj;
    }
    GameObject mCurrentPopUp;
    protected GameObject CheckPopUp()
    {
        if(mUIPopUpList.Count > 0) mCurrentPopUp = mUIPopUpList.Dequeue();    
        else mCurrentPopUp = null;
        return mCurrentPopUp;
    }
    /// <summary>
    /// Keeps x and y and sets only the z value used for popups.
    /// </summary>
    private Vector3 PopupObjDepth(Vector3 CurrentPos)
    {
        Vector3 popupObjPos = CurrentPos;
        popupObjPos.z = 150f;
        return popupObjPos;
    }
    #endregion

    #region Attatch UI
    /// <summary>
    /// The widget is placed at y 3000, bound to mono with the given attach type, and tracked until
    /// RemoveAttachObj.
    /// </summary>
    public GUIControllerBase AddAttachObj(string name, MonoBehaviour mono, ATTACHTYPE type)
    {
        GUIControllerBase attachObj = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load<GUIControllerBase>(name)) as GUIControllerBase;
        if(attachObj != null)
        {
            attachObj.transform.position = Vector3.up * 3000f;
            attachObj.transform.parent = mUIobj.transform;
            if(attachObj != null)
            {
                attachObj.SetAttachObj(mono);
                attachObj.SetUIType(UITYPE.Attach);
                attachObj.SetAttachType(type);
            }
            mUIAttachList.Add(attachObj);
        }
        return attachObj;
    }
    public GUIControllerBase CreateHaverst(StructureController strCon, ATTACHTYPE type)
    {
        // The type argument is not used here; ATTACHTYPE.Harvest is always passed.
        GUIControllerBase harvest = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/HarvestPopup", strCon, ATTACHTYPE.Harvest);
        // The cast gives null when the loaded prefab's controller is not a HarvestUIPage.
        strCon.harverst = harvest as HarvestUIPage;
        return harvest;
    }
    public PlayerTooltipPage CreatePlayerTooltip(StructureBase strCon, long fidx, string frinedNickName)
    {
        GUIControllerBase playerTooltip = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/PlayerTooltip", strCon, ATTACHTYPE.PlayerTooltip);
        PlayerTooltipPage page = playerTooltip as PlayerTooltipPage;
        // The result is cast to PlayerTooltipPage and initialised with the structure, fidx and
        // nickname before it is returned.
        page.InitPlayerTooltipPage(strCon, fidx, frinedNickName);
        return page;
    }
    #endregion

    #region Effect UI
    /// <summary>
    /// Effect widgets are placed at world z 200 and tracked until RemoveEffectObj, hidden and shown
    /// by HideUIObj and AllPageHide/AllPageShow.
    /// </summary>
    public GUIControllerBase AddEffectObj(string name)
    {
        GUIControllerBase effectObj = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load<GUIControllerBase>(name)) as GUIControllerBase;
        if(effectObj != null)
        {
            effectObj.transform.parent = mUIobj.transform;
            Vector3 pos = effectObj.transform.position;
            effectObj.SetUIType(UITYPE.Effect);
            pos.z = 200f;
            effectObj.transform.position = pos;
            mUIEffectList.Add(effectObj);
        }        
        return effectObj;
    }
    #endregion

    #region 숨기기..
    /// <summary>
    /// Last requested hide state; a repeated request with the same value returns at once.
    /// </summary>
    bool IsUIHide;
    /// <summary>
    /// Hiding disables each attach controller that is visible or enabled and moves it to (3000,
    /// 3000, 3000), and deactivates every effect. Showing enables each controller that is disabled
    /// or visible, and restores each effect through Show. Destroyed attach entries compare equal to
    /// null and are skipped.
    /// </summary>
    public void HideUIObj(bool IsHIde)
    {
        if(IsUIHide == IsHIde) return;
        IsUIHide = IsHIde;
        foreach(GUIControllerBase guiCon in mUIAttachList)
        {
            if(guiCon == null) continue;
            // Returns the first GUIControllerBase on the same object, which is guiCon itself when
            // it has only one.
            GUIControllerBase controller = guiCon.GetComponent<GUIControllerBase>(); 
            if(IsUIHide)
            {
                if(controller.mbCamerIsVisible || controller.enabled)
                {
                    controller.enabled = false;
                    guiCon.transform.position = Vector3.one * 3000f;
                }
            }
            else
            {
                if(controller.mbCamerIsVisible == true || controller.enabled == false)
                    controller.enabled = true;
            }
        }
        foreach(GUIControllerBase effect in mUIEffectList)
        {
            if(IsUIHide)
                effect.gameObject.SetActiveRecursively(!IsUIHide);
            else
                Show(effect);
        }
    }
    /// <summary>
    /// Board tooltips are reactivated and player tooltips are re-enabled. Other effects are
    /// restored only when they are bound to a StructureController, which first redraws its mark,
    /// and then follow the structure's plant state.
    /// </summary>
    private void Show(GUIControllerBase obj)
    {
        if(obj is BoardTooltipPage)
        {
            if(obj.gameObject.active == true) return;
            obj.gameObject.SetActiveRecursively(true);
            return;
        }
        if(obj is PlayerTooltipPage)
        {
            PlayerTooltipPage playerTooltip = obj as PlayerTooltipPage;
            playerTooltip.enabled = true;
            return;
        }
        if(obj == null) return;
        // Destroy on a component removes only that component, not its GameObject.
        if(obj == null || obj.mAttachMono == null)
        {
            UnityEngine.Object.Destroy(obj);
            return;
        }
        StructureController str = obj.mAttachMono as StructureController;

        if(str == null) return;
        
        FarmInfo info = str.farmInfo;
        if(str != null)
            str.MakeMark();
        if(info != null)
        {
            #region 위치 재조정 및 마크 랜더러
            switch(info.plantsState)
            {
                case FarmBase.EPlantsState.NONE:
                    break;
                case FarmBase.EPlantsState.SELECTPLANT:
                    // The exclamation is shown only on plant farms, during the plant-selection
                    // state.
                    if(info is PlantFarmInfo && obj is ExclamationUIPage)
                    {
                        (obj as ExclamationUIPage).Show();;      
                    }
                    break;
                case FarmBase.EPlantsState.SPROUT:
                case FarmBase.EPlantsState.INTERMEDIATE:
                    break;
                case FarmBase.EPlantsState.COMPLETE:
                    if(obj is HarvestUIPage)
                    {
                        HarvestUIPage harverst = obj as HarvestUIPage;
                        // Harvest prompts stay hidden while the structure has a player tooltip
                        // open; the COMPLETE state uses Show and the DEAD state uses ShowClear.
                        if(str != null && str.playerTooltip == null) 
                        {   
                            harverst.Show();
                        }
                    }
                    break;
                case FarmBase.EPlantsState.DEAD:
                    if(obj is HarvestUIPage)
                    {
                        HarvestUIPage harverst = obj as HarvestUIPage;
                        if(str != null && str.playerTooltip == null) 
                        {
                            harverst.ShowClear();
                        }
                    }
                    break;
            }
            #endregion
        }
    }
    #endregion

    #region Return UI
    /// <summary>
    /// Widgets that are not tracked are ignored; tracked ones lose their list entry and their
    /// GameObject together.
    /// </summary>
    public void RemoveAttachObj(GUIControllerBase obj)
    {
        if(mUIAttachList.Contains(obj))
        {    
            mUIAttachList.Remove(obj);
            UnityEngine.Object.Destroy(obj.gameObject);
        }
    }
    #endregion
    #endregion

    #region 2012 New Manager
    public BoardInform GetBoardInfoPage()
    {
        // Loads or reuses the board page through SetFullObj, so repeated calls return the same
        // page while it is alive.
        string str = "UI_Prefab/BoardInform";
        GameObject go = SetFullObj(str);
        BoardInform bin = go.GetComponent<BoardInform>();
        // A board page without a BoardInform component is destroyed immediately and null is
        // returned; its list entry stays, and SetFullObj reloads the page for a null entry.
        if(bin == null)
        {
            Object.DestroyImmediate(go);
            return null;
        }            
        
        mBoardInform = bin;
        return bin;        
    }
    public CloudFactoryPage cloudFactoryPage;
    public CloudFactoryPage CreateCloudFactoryPage()
    {
        // Built once and cached. It is built only while no clickUIObj is recorded; otherwise the
        // cached field is returned, which may still be null.
        if(cloudFactoryPage == null)
        {
            if(Singleton<GameInfo>.instance.clickUIObj == null)
            {
                // Calls AddFullObj directly, bypassing SetFullObj, so this path must not already
                // be open as a full page or Dictionary.Add throws.
                GameObject go = AddFullObj("UI_Prefab/CloudFactoryPage");
                cloudFactoryPage = go.GetComponent<CloudFactoryPage>();
                // Passes three numeric text ids to the page.
                cloudFactoryPage.InitText(50198, 50199, 50200);
            }  
        }

        return cloudFactoryPage;        
    }
    public OldDrumControllPage oldDrumControllPage;
    public OldDrumControllPage CreateOldDrumPage()
    {
        // Follows the same once-only, clickUIObj-gated pattern as CreateCloudFactoryPage.
        if(oldDrumControllPage == null)
        {
            if(Singleton<GameInfo>.instance.clickUIObj == null)
            {
                GameObject go = AddFullObj("UI_Prefab/OldDrumControllPage");
                oldDrumControllPage = go.GetComponent<OldDrumControllPage>();
            }
        }

        return oldDrumControllPage;        
    }
    public OldDrumControllPage GetDrumPage()
    {
        return oldDrumControllPage;
    }
    public CloudFactoryPage GetCloudPage()
    {
        return cloudFactoryPage;
    }

    public void SetUICameraOn()
    {
        // Re-enables picking and the UI manager, and restarts the land updater's timer from its
        // full duration when an updater exists.
        ManagerBase<PickController>.instance.enabled = true;
        UIManager.instance.enabled = true;
        if(landUpdater != null) landUpdater.timer = landUpdater.timerTime;
        if(UIManager.instance.uiCameras.Length > 1)
        {       
            Camera cam = UIManager.instance.uiCameras[1].camera;
            // The second UI camera then renders its own layer plus two named layers; for example,
            // a camera on layer 8 contributes bit 256, and each named layer adds its own bit.
            cam.cullingMask = 
                1 << cam.gameObject.layer |
                1 << LayerMask.NameToLayer("EzGuiBoardTooltip") |
                1 << LayerMask.NameToLayer("Unvisible");
        }
    }
    LandUpdater mlandUpdater;
    private LandUpdater landUpdater
    {
        get
        {
            // Found once by type and cached; this stays null while no LandUpdater exists and is
            // searched again on the next get.
            if(mlandUpdater == null) mlandUpdater = UnityEngine.Object.FindObjectOfType(typeof(LandUpdater)) as LandUpdater;
            return mlandUpdater;
        }
    }
    private void Setting()
    {
        // The current clip is stopped before the popup sound plays so the two do not overlap.
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.popup);
        // Click handling and camera freezing happen only in the main scene, and the freeze happens
        // only when the main camera has a CameraController.
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            ManagerBase<PickController>.instance.GetClickObj();
            if (Camera.main != null && Camera.main.GetComponent<CameraController>() != null)
            {
                Camera.main.GetComponent<CameraController>().isFreezed = true;
            }
        }
    }
    #endregion
}
