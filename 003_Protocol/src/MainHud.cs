/*
 * Builds and shows the main HUD from UI prefabs parented under this object: a coin panel in every
 * scene, plus status and navigation panels in the Main scene. Awake moves the HUD, creates the
 * panels and parents itself under GUIControlMgr's UI object. Only after that does it publish
 * itself as the static instance. SetHide and Show switch all three panels and the quest alarm
 * together.
 */
using UnityEngine;

public class MainHud : GUIControllerBase {
	private static MainHud s_Instance = null;
	public static MainHud instance
	{ 
		get { return s_Instance; }
		set { s_Instance = value;}
	}
		

	public CoinInfomation coinInfo;
	public StatusInfo statusInfo;
	public NavigationMenuBar navi;
	public QuestAlram questAlarm;

	GameObject obj;
	
	public void Awake()
	{
		MainHudRePos();
		CreateCoinInfo();
		CreateStatusInfo();
		CreateNaviMenu();
		gameObject.transform.parent = ManagerBase<GUIControlMgr>.instance.mUIobj.transform;
		s_Instance = this;
	}
	private void MainHudRePos()
	{
		// Puts the HUD at world x 0, y 1000 before its panels are attached.
		Vector3 position = transform.position;
		position.x = 0;
		position.y = 1000;
		transform.position = position;
	}
	
	public void CreateCoinInfo(){
		if(coinInfo == null)
		{
			obj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/CoinInfomation")) as GameObject;
			coinInfo = obj.GetComponent<CoinInfomation>();
			SetParent(obj);
		}
		else
		{
			// An existing coin panel is refreshed by running its Start again.
			coinInfo.Start();
		}
			
	}
	public void CreateStatusInfo(){
		if(GlobalSceneController.instance.currentScene == SceneType.Main && statusInfo == null)
		{
			obj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/StatusInfo")) as GameObject;
			statusInfo = obj.GetComponent<StatusInfo>();
			SetParent(obj);
		}
		else
		{
			// Outside the Main scene, or when the panel already exists, this branch re-runs Start
			// on statusInfo.
			statusInfo.Start();
		}
		
	}
	public void CreateNaviMenu(){
		if(GlobalSceneController.instance.currentScene == SceneType.Main && navi == null)
		{
			obj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/NavigationMenu")) as GameObject;
			navi = obj.GetComponent<NavigationMenuBar>();	
			SetParent(obj);
		}
		else
		{
			navi.Start();
		}
	}
	
	public void SetParent(GameObject obj){
		obj.GetComponent<GUIControllerBase>().Obj_Init();
		obj.transform.parent = transform;
		Vector3 localPosition = obj.transform.localPosition;
		// Only z is reset, so each panel keeps its prefab x and y but sits at the HUD's depth.
		localPosition.z = 0f;
		obj.transform.localPosition = localPosition;	
		obj = null;
	}
	
	public void SetHide()
	{
		coinInfo.gameObject.SetActiveRecursively(false);
		statusInfo.gameObject.SetActiveRecursively(false);
		navi.gameObject.SetActiveRecursively(false);
        
        // 퀘스트 알람 숨김
		EventSystem.instance.VisibleQuestAlarm(false);
	}
	
	public void Show()
	{
		coinInfo.gameObject.SetActiveRecursively(true);
		statusInfo.gameObject.SetActiveRecursively(true);
		navi.gameObject.SetActiveRecursively(true);
		
        // 퀘스트 알람 보여짐
        EventSystem.instance.VisibleQuestAlarm(true);
        		
		// Reactivation alone does not refresh values, so Start redraws the currency texts and
		// hides the boost badges again.
		coinInfo.Start();
		
		// SetActiveRecursively turned on every child, so the parts that do not match the menu
		// state are hidden again.
		if(navi.isMenuOn)
		{
            navi.friend.gameObject.SetActiveRecursively(false);
            navi.StoreButton.gameObject.SetActiveRecursively(false);
            navi.MenuBtn.gameObject.SetActiveRecursively(false);
		}
		else
		{
			navi.groupPanel.SetActiveRecursively(false);
		}
	}
}
