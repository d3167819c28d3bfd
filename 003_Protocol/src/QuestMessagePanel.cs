/*
 * Shows a quest's start messages, or one of its help message lists, one page at a time. Init wires
 * the Next button and the transitions. SetQuest or SetQuestForHelp picks the message list and lays
 * out the text. Start freezes the camera, disables picking and reveals the panel, and pauses the
 * scene for help messages that asked for it. A tap on the last page sends UI_Close_Panel and hides
 * the panel. The hide transition restores camera and picking and destroys the panel, and OnDestroy
 * lifts the pause under the same condition that set it.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestMessagePanel : GUIControllerBase
{
	public SpriteText titleText;
	public SpriteText descText;
	public UIButton NextButton;
	public SimpleSprite nextImage;
	
	public UIBistateInteractivePanel panelOwner;
	
	Quest relatedQuest;
	List<string> dialogueList = new List<string>();
	int dialogueIdx = 0;

	/// <summary>
	/// Stays -1 for normal quest messages and is sent with the close event, so listeners can tell
	/// which help list ended.
	/// </summary>
	int helpIndex = -1;
	bool isCheckFirst;
	bool isHelpMsg;
	bool canPause;
	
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
					// Help messages never play the quest start sound, and normal ones play it only
					// once.
					if(isCheckFirst && !isHelpMsg){
						SoundMgr.instance.PlayClip("Sound/Quest/se_ui_quest_start_001");
						isCheckFirst = false;
					}
				}
        );
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.BACK_MODE).AddTransitionEndDelegate (
		        delegate (EZTransition transition) {
					Debug.Log("QuestMessagePanel Destroy! : " + panelOwner.name);
					CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
					if (cameraController != null) {
					    cameraController.isFreezed = false;
					}
					PickController.instance.enabled = true;
					EZGUIController.instance.WaitInputForUI(0.25f);
					Destroy(panelOwner.gameObject);
				}
        );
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
				showPos.y = 723f + ((800-Screen.height)/80)*28;
				
				// In both SD cases the hide position is also moved 100 below the show position.
				// For example, height 720 gives (80/80)*28 = 28, so show is 751 and hide is 651.
				hidePos.y = showPos.y - 100f;
			}
			else{
				showPos.y = 723f - ((Screen.height-800)/80)*28;
				
				hidePos.y = showPos.y - 100f;
			}
		}
		else{
			// HD Resolution --
			if(Screen.height > 800){
				// At height 1280, (480/80)*28 = 168 gives 683 - 168 = 515; at a height of 800 or
				// less, the stored show y is kept.
				showPos.y = 683f - ((Screen.height-800)/80)*28;					
			}
			
			hidePos.y = showPos.y - 100f;
		}
		
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).animParams[0].vec = hidePos;
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).animParams[0].vec2 = showPos;
	}
	
	protected void Start()
	{
		CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
		if( cameraController != null ) {
			cameraController.isFreezed = true;
		}
		
		PickController.instance.enabled = false;
		panelOwner.Reveal();
		// The pause is taken here and released in OnDestroy only when both flags are set, so
		// SetQuestForHelp has to run before Start for the pause to happen.
		if (isHelpMsg && canPause) {
			GlobalSceneController.instance.SetPause(true);
		}
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if (isHelpMsg && canPause) {
			GlobalSceneController.instance.SetPause(false);
		}
	}
	
	public void SetQuest(Quest _quest)
	{
		if(_quest == null)
		{
			dialogueList.Add ("Quest is NULL!!");
			return;
		}
		isHelpMsg = false;
		relatedQuest = _quest;
		dialogueList = relatedQuest.startMsg;
		
		ApplyQuestData();
	}	
	
	public void SetQuestForHelp(Quest _quest, int helpIndex, bool doPause)
	{
		isHelpMsg = true;
		canPause = doPause;
		this.helpIndex = helpIndex;
		relatedQuest = _quest;
		// helpIndex has to be a valid index into the quest's help message lists.
		dialogueList = relatedQuest.helpMsgLists[helpIndex];
		
		ApplyQuestData();
	}	
	
	void ApplyQuestData()
	{
		// Help pages hide the title and place the text higher with wider line spacing, using
		// separate heights for HD and for other resolutions.
		if(isHelpMsg)
		{
			titleText.Hide(true);
			Vector3 transform = descText.transform.localPosition;
			if (ManagerBase<ResolutionMgr>.instance.resolutionType == ResolutionType.HD) {
				transform.y = 65;	
			}
			else {
				transform.y = 45;
			}
			
			descText.transform.localPosition = transform;
			descText.lineSpacing = 1.6f;
		}
		else
		{
			titleText.Text = relatedQuest.title;
			Vector3 transform = descText.transform.localPosition;
			if (ManagerBase<ResolutionMgr>.instance.resolutionType == ResolutionType.HD) {
				transform.y = 41;
			}
			else {
				transform.y = 23;	
			}
			descText.transform.localPosition = transform;
			descText.lineSpacing = 1.3f;
		}
		
		// dialogueIdx is still 0 here, so the first page is shown.
		descText.Text = dialogueList[dialogueIdx];
		
		CheckQuestDialogue();
	}
	
	void ClickNextButton(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(dialogueIdx < dialogueList.Count - 1)
			{
				descText.Text = dialogueList[++dialogueIdx];
				
				if(dialogueIdx >= dialogueList.Count - 1)
				{
					ChangeBtnImgToOK(nextImage);
				}
			}
			else{
				// Listeners get the class name, whether this was a help message, and which help
				// list it was (-1 for quest start messages).
				EventSystem.instance.Notify(
						GameEventID.UI_Close_Panel, 
						this.GetType().ToString(),
						isHelpMsg,
						helpIndex
				);
				
		        panelOwner.Hide();
			}
		}
	}
	
	void CheckQuestDialogue()
	{
		// While more pages are left, the image is shown with a small, lowered label. On the last
		// page the image is hidden and a centered OK label is used.
		if(dialogueIdx < dialogueList.Count - 1)
		{
			ChangeBtnImgToNext(nextImage);
		}
		else{
			ChangeBtnImgToOK(nextImage);
		}
	}
	
	public void ChangeBtnImgToNext(SimpleSprite image)
	{
		image.Hide(false);
		((image).transform.Find("nextText")).GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50268).explanation;
		((image).transform.Find("nextText")).GetComponent<SpriteText>().transform.localPosition = new Vector3(0,-17f,0);
		((image).transform.Find("nextText")).GetComponent<SpriteText>().SetCharacterSize(12f);
	}
	
	public void ChangeBtnImgToOK(SimpleSprite image)
	{
		image.Hide(true);
		((image).transform.Find("nextText")).GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		((image).transform.Find("nextText")).GetComponent<SpriteText>().transform.localPosition = new Vector3(0,0,0);
		((image).transform.Find("nextText")).GetComponent<SpriteText>().SetCharacterSize(20f);
	}
	
}
