/*
 * Shows a board tooltip above a structure and opens an info popup when the board is tapped. Create
 * builds it from a GUI prefab and attaches a numbered background prefab that supplies the
 * background and text sprites. It then links the tooltip and the structure to each other and
 * pushes it back along z. Taps lead to BoardInfo.OpenPopup only in the Main scene, while use is
 * set, and while the text is still the localized default board text.
 */
using UnityEngine;
using System;

public class BoardTooltipPage : GUIScaleZoomControll {
	
	public enum BackgroundType {
		Type1 = 0, Type2, Type3, Type4, Type5, Type6, Type7, Type8,
		Type9, Type10, Type11, Type12, Type13, Type14, Type15, Type16
	}
	
	public BackgroundType BoardType;
	public static float BoardCount = 0;
	
	public UIButton backgroundButton;
	public SpriteText boardText;
	public SimpleSprite background;

	public GameObject allObject;	
	public bool use = true;
	
	void Start() {
		Init();
	}
	
	protected void Init(){
		if(gameObject.layer != 15){
			gameObject.layer = 15;
		}
		backgroundButton.SetInputDelegate(ButtonClick);
		if(gameObject.layer != 15){
			gameObject.layer = 15;
		}
	}
	
	/// <summary>
	/// Only taps count. A board whose text was replaced through SetTooltipText no longer equals the
	/// localized default, so tapping it opens nothing.
	/// </summary>
	private void ButtonClick(ref POINTER_INFO ptr){
		if ((ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)) return;
		
		if(GlobalSceneController.instance.currentScene == SceneType.Main){
			// Hide clears use, which blocks the popup. Any SetTooltipText call sets use back to
			// true.
			if(use && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign){
				if(boardText.text == Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.boardText).explanation){				
					mAttachMono.GetComponent<BoardInfo>().OpenPopup(boardText.text);
				}
			}
		}
	}

	/// <summary>
	/// The enum value picks the prefab name. For example, Type3 has value 2 and loads
	/// "UI_Prefab/board_2".
	/// </summary>
	public static BoardTooltipPage Create(GameObject _attachObj, BackgroundType backgroundType) {
		GUIControllerBase controller;
		controller = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/BoardTooltip", null, ATTACHTYPE.Board);

		int backgroundNumber = (int)backgroundType;
		string backgroundString = "board_" + backgroundNumber.ToString();
		StructureController structureCtrl = _attachObj.GetComponent<StructureController>();
		BoardTooltipPage boardToolTip = controller.GetComponent<BoardTooltipPage>();
		// The structure keeps a reference to its tooltip, and SetAttachObj below links the tooltip
		// back to the structure.
		structureCtrl.boardtoolTip = boardToolTip;

		if( null != boardToolTip )
		{
			GameObject temp = Instantiate( Singleton<ResourceMgr>.instance.Load("UI_Prefab/" + backgroundString ) ) as GameObject;
			
			if( temp != null ) {
				temp.layer = controller.gameObject.layer;
				temp.name = backgroundString;

				temp.transform.parent = boardToolTip.transform;
				temp.transform.localPosition = Vector3.zero;
				
				// The background prefab must have children named "Background" and "Text".
				// Otherwise Find returns null and GetComponent throws.
				boardToolTip.background = temp.transform.Find("Background").GetComponent<SimpleSprite>();
				boardToolTip.boardText = temp.transform.Find("Text").GetComponent<SpriteText>();
				boardToolTip.BoardType = backgroundType;
			}
		}
		boardToolTip.SetAttachObj(structureCtrl);
		Vector3 v = _attachObj.transform.position;
		// Translate works in the tooltip's local space by default. A structure at (3, 0, 4) is 5
		// units from the origin, so the tooltip moves 5 units along its local -z.
		boardToolTip.transform.Translate(0, 0, -Vector3.Distance(Vector3.zero, v));
		// An empty string makes SetTooltipText fill in the localized default text, which is the
		// only text that makes taps open the popup.
		boardToolTip.SetTooltipText(String.Empty);
		return boardToolTip;
	}
	
	/// <summary>
	/// Nothing is hidden on screen; only the tap response turns off.
	/// </summary>
	public void Hide() {
		use = false;
	}
	
	public void Show() {
		use = true;
	}
	
	public void SetTooltipText(string textString) {
		// Only String.Empty selects the localized default; any other string is shown as given.
		// Either path calls Show, so setting text re-enables taps.
		if(textString == String.Empty) {
			boardText.Text = Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.boardText).explanation;		
		} else {
			boardText.Text = textString;
		}
		Show();
	}
	
	public string GetTooltipText() {
		return boardText.text;
	}
}
