/*
 * Start hides all other pages, freezes the camera, resets and disables picking, reveals the panel
 * and fills the quest list in a coroutine. Picking a row instantiates a QuestSummaryPanel for that
 * row's quest. While that panel exists, Update keeps this panel's children inactive, and it
 * reactivates everything once the summary is destroyed. Exit hides the panel, and the hide
 * transition restores camera and picking and destroys it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Scrollable list of the player's quests; picking one opens a summary panel and this panel
/// hides its contents while the summary exists.
/// </summary>
public class QuestViewerPanel : GUIControllerBase
{
	public UIButton exitBtn;
	public BTButton backgroundBtn;
	
	public UIScrollList questList;
	public GameObject questListItemPrefab;

	UIBistateInteractivePanel panelOwner;
	
	/// <summary>
	/// The summary panel last opened from the list; Update reads it every frame.
	/// </summary>
	GameObject questPanelObj;
	
	protected void Init()
	{
		exitBtn.AddInputDelegate(ClickExit);
		
		panelOwner = GetComponent<UIBistateInteractivePanel>();
		panelOwner.deactivateAllOnDismiss = false;
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).AddTransitionEndDelegate (
		        delegate (EZTransition transition) {
			        	panelOwner.deactivateAllOnDismiss = false;
				}
        );
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.BACK_MODE).AddTransitionEndDelegate (
		        delegate (EZTransition transition) {
					Debug.Log("QuestViwerPanel Destroy! : " + panelOwner.name);
					CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
					if (cameraController != null) {
					    cameraController.isFreezed = false;
					}
					PickController.instance.enabled = true;
					Destroy(panelOwner.gameObject);
				}
        );
	}
	
	protected void Start()
	{
		ManagerBase<GUIControlMgr>.instance.AllPageHide();
		CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
		if (cameraController != null) {
		    cameraController.isFreezed = true;
		}
		PickController.instance.Reset();
		PickController.instance.enabled = false;
		
		panelOwner.Reveal();
		
		StartCoroutine(InitQuestList());		
		
		backgroundBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50270).explanation;
	}
	
	protected void ResolutionSize(){
		RecalculateScreenComponents();
	}
	
	void RecalculateScreenComponents()
	{
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).animParams[0].vec2
			= new Vector3(ManagerBase<ResolutionMgr>.instance.resolutionFactor.x,
		        		 ManagerBase<ResolutionMgr>.instance.resolutionFactor.y,
						 1);	
	}
	
	IEnumerator InitQuestList()
	{
		EZGUIController.instance.IsIndiCator(true);
		
		// Waits 0.2 seconds with the busy indicator on before building rows, and again afterwards
		// before hiding it.
		yield return new WaitForSeconds(0.2f);
		
		Quest questInfo = null;
		IUIListObject listObject = null;

		int questCount = Singleton<UserInfo>.instance.questInfoList.Count;
		for (int i=0; i<questCount; i++) {
			// Stops early if the panel was destroyed while the coroutine was running.
			if (panelOwner == null) {
				break;
			}
			
			// Skipped entries leave no gap; only the remaining quests get rows, in list order.
			if (Singleton<UserInfo>.instance.questInfoList[i].watcherState == 255 || 
				Singleton<UserInfo>.instance.questInfoList[i].questIndex == 3 )
			{
				continue;
			}
			questInfo = Quest.CreateQuest(Singleton<UserInfo>.instance.questInfoList[i].questIndex);
			
			listObject = questList.CreateItem(questListItemPrefab);
			// The Quest stored as row data is read back in SelectedItem.
			listObject.Data = questInfo;
			
			Transform trans = listObject.transform.FindChild("titleLabel");
			
			trans.GetComponent<SpriteText>().Text = questInfo.name;
		}
		
		questList.scriptWithMethodToInvoke = this;
		// The list calls SelectedItem by name on this script, so renaming that method breaks
		// selection.
		questList.methodToInvokeOnSelect = "SelectedItem";
		questList.ScrollListTo(0);
		
		yield return new WaitForSeconds(0.2f);
		
		EZGUIController.instance.IsIndiCator(false);
	}
	
	void SelectedItem()
	{
		//Quest dialog
		UIListItemContainer lastClicked = questList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		Debug.Log("ClickedListitem : " + ((Quest)lastClicked.Data).name);
		
		//퀘스트 설정
		GameObject obj = Instantiate(Singleton<ResourceMgr>.instance.LoadForPlatform(ResourceMgr.uiQuestPath + "QuestSummaryPanel")) as GameObject;
		obj.GetComponent<QuestSummaryPanel>().SetQuest((Quest)lastClicked.Data);
		obj.SetActiveRecursively(false);
		obj.SetActiveRecursively(true);
		// Kept so Update hides this panel for as long as the summary object exists.
		questPanelObj = obj;
	}
	
	void ClickExit(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PickController.instance.enabled = true;
			panelOwner.Hide();
		}
	}	
	
	protected override void Update ()
	{	
		if(questPanelObj != null){
			// Runs every frame. Children are deactivated each frame while the summary lives, and
			// once Unity reports it destroyed, the whole object is reactivated each frame.
			foreach (Transform child in transform) {
				child.gameObject.SetActiveRecursively(false);
			}
		}else{
			gameObject.SetActiveRecursively(true);
		}
	}
}
