/*
 * Shows a quest's name, title and rewards in a modal panel with an OK button. Start sets the
 * localized labels, freezes the camera, disables picking and reveals the panel, and SetQuest fills
 * in the content. OK hides the panel and sends UI_Close_Panel, and the hide transition destroys
 * it. Camera and picking are restored only when no QuestViewerPanel exists, since the viewer keeps
 * them off while it is open. SetRewardGroup is static and is also used by QuestCompletePanel.
 */
using UnityEngine;

public class QuestSummaryPanel : GUIControllerBase
{
	public SpriteText titleText;
	public SpriteText symoblText;
	public SpriteText descText;
	public UIButton okButton;
	public BTButton backgroundBtn;
	public GameObject rewardGroup;
	
	UIBistateInteractivePanel panelOwner;
	Quest relatedQuest;
	
	protected void Init()
	{
		DontDestroyOnLoad(gameObject);
		
		okButton.SetInputDelegate(ClickOk);
		
		panelOwner = GetComponent<UIBistateInteractivePanel>();
		panelOwner.deactivateAllOnDismiss = true;
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).AddTransitionEndDelegate (
		        delegate (EZTransition transition) {
			        	panelOwner.deactivateAllOnDismiss = false;
				}
        );
		
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.BACK_MODE).AddTransitionEndDelegate (
		        delegate (EZTransition transition) {
					Debug.Log("QuestSummaryPanel Destroy! : " + panelOwner.name);
					// QuestViewerPanel opens this panel from its list; leaving the camera frozen
					// keeps the viewer modal after this panel closes.
					if( FindObjectOfType(typeof(QuestViewerPanel)) == null ) {
						CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
						if( cameraController ) {
							cameraController.isFreezed = false;
						}
						PickController.instance.enabled = true;
					}				
					Destroy(panelOwner.gameObject);
				}
        );
	}
	
	protected void ResolutionSize(){
		RecalculateScreenComponents();
	}
	
	void RecalculateScreenComponents()
	{
		// Writes the resolution factor into the start vector of the show transition, with z fixed
		// at 1.
		panelOwner.GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).animParams[0].vec
			= new Vector3(ManagerBase<ResolutionMgr>.instance.resolutionFactor.x,
		        		 ManagerBase<ResolutionMgr>.instance.resolutionFactor.y,
						 1);	
	}
	
	protected void Start()
	{
		backgroundBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50269).explanation;
		symoblText.Text = Singleton<LanguageMgr>.instance.GetEtc(50250).explanation;
		okButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		
		CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
		if( cameraController ) {
			cameraController.isFreezed = true;
		}
		
		PickController.instance.enabled = false;
		panelOwner.Reveal();
	}
	
	void ClickOk(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
		    // The panel is hidden before the event fires. relatedQuest has to have been set by
		    // SetQuest, since its id is read here.
		    panelOwner.Hide();

			EventSystem.instance.Notify(
					GameEventID.UI_Close_Panel, 
					this.GetType().ToString(),
					relatedQuest.questId,
					0
			);
			
			// Quest id 1 additionally locks UI input through UIManager after closing.
			if( relatedQuest.questId == 1) {
				UIManager.instance.LockInput();
			}
		}
	}
	
	public void SetQuest(Quest _quest)
	{
		if(_quest == null)
		{
			// A null quest shows error text and leaves relatedQuest unset.
			titleText.Text = "NULL";
			descText.Text = "Quest is NULL!!";
			return;
		}
		
		relatedQuest = _quest;
		
		ApplyQuestData();
	}
	
	void ApplyQuestData()
	{
		titleText.Text = relatedQuest.name;
		descText.Text = relatedQuest.title;
		
		SetRewardGroup(rewardGroup, relatedQuest.rewardExp, relatedQuest.rewardHeart, relatedQuest.rewardGold);
	}
	
	public static void SetRewardGroup(GameObject groupObj, int exp, int heart, int gold)
	{
		// Rewards are checked in the order exp, heart, gold. Zero or negative amounts are skipped,
		// and each shown reward takes the next slot: exp 0, heart 5, gold 100 puts heart in
		// rewardCase1 and gold in rewardCase2.
		int[] rewardArray = { exp, heart, gold };
		
		Transform groupTrans = (groupObj).transform;
		Transform[] rewardCases = new Transform[] {
			groupTrans.Find("rewardCase1"),
			groupTrans.Find("rewardCase2"),
		};
		
		int caseIdx = 0;
		
		for(int i=0; i<rewardArray.Length; ++i){
			if(rewardArray[i] <= 0) continue;
			
			SimpleSprite rewardImg = (rewardCases[caseIdx].Find("rewardImage")).GetComponent<SimpleSprite>(); 
			SimpleSprite symbolImg = (rewardCases[caseIdx].Find("symbolImage")).GetComponent<SimpleSprite>();
			SpriteText rewardText = (rewardCases[caseIdx].Find("text")).GetComponent<SpriteText>();
			
			// The index in rewardArray picks the sprite size and atlas position for that reward
			// type.
			switch(i){
				case 0: // Exp
					rewardImg.SetSize(34, 20);
					rewardImg.SetPixelDimensions( 34, 20 );
					rewardImg.SetLowerLeftPixel(new Vector2(   26, 305));
					caseIdx++;
					break;
					
				case 1: // Heart
					rewardImg.SetSize(23, 23);
					rewardImg.SetPixelDimensions( 23, 23 );
					rewardImg.SetLowerLeftPixel(new Vector2( 1, 307));
					caseIdx++;
					break;
					
				case 2: // Gold
					rewardImg.SetSize(32, 32);
					rewardImg.SetPixelDimensions( 32, 32 );
					rewardImg.SetLowerLeftPixel(new Vector2( 221, 111));				
					caseIdx++;
					break;
			}
					
			rewardImg.CalcSize();
			rewardImg.UpdateUVs();
			
			if(rewardArray[i] >= 0){
				symbolImg.SetLowerLeftPixel(new Vector2(196, 18));
			}else{
				symbolImg.SetLowerLeftPixel(new Vector2(171, 18));
			}
			
			symbolImg.CalcSize();
			symbolImg.UpdateUVs();
			
			// The amount is shown without its sign.
			rewardText.Text = Mathf.Abs(rewardArray[i]).ToString();
		}
		
	}
}
