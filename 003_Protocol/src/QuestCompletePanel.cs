/*
 * Shows a finished quest's result messages one page at a time, together with its reward icons.
 * Init wires the Next button and the panel's show and hide transitions. SetQuest then loads the
 * quest's result messages and fills the title, the first page and the rewards. Each tap advances
 * one page, and a tap on the last page sends a UI_Close_Panel event and hides the panel; the hide
 * transition then destroys it. _Start freezes the camera and disables picking when the GUI is
 * visible, and the hide transition restores them only when that visibility flag is off.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestCompletePanel : GUIControllerBase
{
	public SpriteText titleText;
	public SpriteText descText;
	public UIButton NextButton;
	public SimpleSprite nextImage;
	public GameObject rewardGroup;
	
	UIBistateInteractivePanel panelOwner;
	Quest relatedQuest;
	List<string> dialogueList = new List<string>();
	int dialogueIdx = 0;
	/// <summary>
	/// Makes the completion sound play only on the first finished show transition.
	/// </summary>
	bool isCheckFirst;
	
	void Init()
	{
		DontDestroyOnLoad(gameObject);
		
		isCheckFirst = true;
		
		NextButton.SetInputDelegate(ClickNextButton);
		
		panelOwner = GetComponent<UIBistateInteractivePanel>();
		panelOwner.deactivateAllOnDismiss = true;
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).AddTransitionEndDelegate (
		        delegate (EZTransition transition) {
			        	panelOwner.deactivateAllOnDismiss = false;
					if(isCheckFirst){
						SoundMgr.instance.PlayClip("Sound/Quest/se_ui_quest_complete_001");
						isCheckFirst = false;
					}
				}
        );
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.BACK_MODE).AddTransitionEndDelegate (
		        delegate (EZTransition transition) {
					Debug.Log("QuestMessagePanel Destroy! : " + panelOwner.name);
					// _Start sets isVisible to false when it freezes the camera, so this branch
					// undoes that freeze. It falls back to Camera.main when no main camera is
					// registered.
					if( !EZGUIController.instance.isVisible ) {
						GameObject mainCam = EZGUIController.instance.mainCam;
						CameraController cameraController = null;
						if( mainCam != null ) {
							cameraController = mainCam.GetComponent<CameraController>();
						}
						else {
							cameraController = Camera.main.gameObject.GetComponent<CameraController>();
						}
						if( cameraController != null ) {
							cameraController.isFreezed = false;
						}
						PickController.instance.enabled = true;
					}
					// Blocks UI input for 0.25 seconds, then destroys the panel object
					// immediately.
					EZGUIController.instance.WaitInputForUI(0.25f);
					DestroyImmediate(panelOwner.gameObject);
				}
        );
	}
	
	public void ChangeBtnImgToNext(SimpleSprite image)
	{
		((image).transform.Find("nextText")).GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		((image).transform.Find("nextText")).GetComponent<SpriteText>().transform.localPosition = new Vector3(0,0,0);
		((image).transform.Find("nextText")).GetComponent<SpriteText>().SetCharacterSize(20f);
		
		image.Hide(true);
	}
	
	public void ChangeBtnImgToOK(SimpleSprite image)
	{
		image.Hide(false);
		((image).transform.Find("nextText")).GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50268).explanation;
		((image).transform.Find("nextText")).GetComponent<SpriteText>().transform.localPosition = new Vector3(0,-17f,0);
		((image).transform.Find("nextText")).GetComponent<SpriteText>().SetCharacterSize(12f);
	}
		
	protected void ResolutionSize(){
		RecalculateScreenComponents();
	}
	
	void RecalculateScreenComponents()
	{
		Vector3 hidePos = panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).animParams[0].vec;
		Vector3 showPos = panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).animParams[0].vec2;
		
		if(ManagerBase<ResolutionMgr>.instance.resolutionType == ResolutionType.None){
			// SD Resolution --
			if(Screen.height <= 800){
				// Steps of 80 pixels use integer division and move the show position 28 units
				// each. At height 640, (800-640)/80 = 2 gives 723 + 56 = 779; at height 1080,
				// 280/80 = 3 gives 723 - 84 = 639. In this branch the hide position keeps its
				// stored value.
				showPos.y = 723f + ((800-Screen.height)/80)*28;
			}
			else{
				showPos.y = 723f - ((Screen.height-800)/80)*28;
			}
		}else{
			// HD Resolution --
			if(Screen.height > 800){
				showPos.y = 683f - ((Screen.height-800)/80)*28;
			}
			
			// In HD the hide position sits 100 below the show position; at a height of 800 or
			// less, showPos.y keeps its stored value.
			hidePos.y = showPos.y - 100f;
		}
		
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).animParams[0].vec = hidePos;
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).animParams[0].vec2 = showPos;
	}
	
	protected void _Start()
	{
		if( EZGUIController.instance.isVisible ) {
			CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
			if( cameraController != null ) {
				cameraController.isFreezed = true;
				EZGUIController.instance.isVisible = false;
			}
			PickController.instance.enabled = false;
		}
	}	
	
	public void SetQuest(Quest _quest)
	{
		if(_quest == null)
		{
			// A null quest leaves the list with one error line, but nothing is displayed because
			// ApplyQuestData is not called.
			dialogueList.Add ("Quest is NULL!!");
			return;
		}
		
		relatedQuest = _quest;
		dialogueList = relatedQuest.resultMsg;
		
		ApplyQuestData();
	}
	
	void ApplyQuestData()
	{
		titleText.Text = relatedQuest.name;
		descText.Text = dialogueList[dialogueIdx];
		
		CheckQuestDialogue();	
		
        // 보상 셋팅.
        QuestSummaryPanel.SetRewardGroup(rewardGroup, relatedQuest.rewardExp, relatedQuest.rewardHeart, relatedQuest.rewardGold);
	}
	
	void ClickNextButton(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// With three messages, taps move the index from 0 to 1 to 2. The move onto 2 switches
			// the button look, and the next tap closes the panel.
			if(dialogueIdx < dialogueList.Count - 1)
			{
				descText.Text = dialogueList[++dialogueIdx];
				
				if(dialogueIdx >= dialogueList.Count - 1)
				{
					ChangeBtnImgToOK(nextImage);
				}
			}
			else{
				// Listeners get this class name and the quest id; the panel is hidden after the
				// event is sent.
				EventSystem.instance.Notify(
						GameEventID.UI_Close_Panel, 
						this.GetType().ToString(),
						relatedQuest.questId,
						0
				);
				
		        panelOwner.Hide();
			}
		}
	}
	
	void CheckQuestDialogue()
	{
		// True for any non-empty list, so the button gets the ChangeBtnImgToOK look, with the
		// image shown.
		if(dialogueIdx <= dialogueList.Count - 1)
		{	
			ChangeBtnImgToOK(nextImage);
		}
	}
	
}
