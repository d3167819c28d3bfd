/*
 * Base behaviour for GUI pages, popups and screen-attached widgets. Awake spreads the GUI camera
 * layer to child objects. Init plays the popup sound, disables world picking and wires the
 * optional exit, confirm and cancel buttons, and Obj_Init widens or shifts designated children by
 * GUIControlMgr's differWidth. Every frame, an Attach-type instance projects its attached target
 * through the main camera onto the UI camera and follows it. Any destruction, whether from a
 * button tap or otherwise, runs OnDestroy, which deregisters the object from GUIControlMgr by its
 * UITYPE and, for full pages and popups, decides whether the main camera is re-enabled and
 * unfrozen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIControllerBase : MonoBehaviour
{
	/// <summary>
	/// Base z for attached widgets: Update subtracts the attach type's integer value, so an attach
	/// type of value 2 ends up at z = 698 and different types sit at distinct depths.
	/// </summary>
	private const float mAttachDepth = 700.0f;		// Attack Object Root 위치
	/// <summary>
	/// Added upward in world units after projecting into UI camera space, so the widget sits above
	/// its target rather than on top of it.
	/// </summary>
	private const float mAttachUpPos = 50.0f;		// 붙은 위치에 보여질 Gui 를 위로 올림

	/// <summary>
	/// Set only by SetAttachObj; while it is null, Update does no following.
	/// </summary>
	private Transform mTransForm = null;			// 붙은 위치 받기

	/// <summary>
	/// Optional layout targets for Obj_Init; any left null are skipped.
	/// </summary>
	public GameObject MoveRightObj = null;
	public GameObject MoveLeftObj = null;
	public GameObject ScaleObj = null;
	public GameObject TextMAXObj = null;

	public bool mbCamerIsVisible = false;

	/// <summary>
	/// Read in Awake, so a subclass Awake that sets it false before calling base.Awake skips
	/// CheckLayer.
	/// </summary>
	protected bool mbUILayer = true;				// UI 재배치 시에 Layer 바꾸는지 확인
	/// <summary>
	/// Selects which GUIControlMgr removal RemoveObj performs and whether Update follows the
	/// target; with None, neither happens.
	/// </summary>
	protected UITYPE mUIType = UITYPE.None;
	protected ATTACHTYPE mAttachType = ATTACHTYPE.MiddleTop;

	/// <summary>
	/// Kept alongside mTransForm by SetAttachObj; Update reads only the cached transform.
	/// </summary>
	public MonoBehaviour mAttachMono = null;		// Attach 일경우에 붙을 KeyObj ( MiddleTop 의 붙을 위치의 object )

	public UIButton exit_BTB = null;
	public UIButton confirm_BTB = null;
	public UIButton cancel_BTB = null;

	/// <summary>
	/// Each of these actions runs on a tap before the page destroys itself, so the callback can
	/// still read this page's state.
	/// </summary>
	public System.Action Confirm_BTB_Action = null;
	public System.Action Cancel_Action = null;
	public System.Action Exit_Action = null;

	protected List<GameObject> deleteObj = null;

	/// <summary>
	/// Created on first access so callers never see null; DeleteObjAll on a list that was never
	/// used just walks an empty list.
	/// </summary>
	protected List<GameObject> mDeleteObj {
		get {
			if( deleteObj == null ) {
				deleteObj = new List<GameObject>();
			}
			return deleteObj;
		}
	}
	
	/// <summary>
	/// Must be called explicitly; it is not a Unity message. Disabling PickController blocks world
	/// picking while the page is open, and nothing in this class turns it back on. Buttons left
	/// null in the inspector are skipped.
	/// </summary>
	public void Init()
	{
		SoundMgr.instance.PlayClip (SoundMgr.instance.soundName.popup);
		PickController.instance.enabled = false;

		if( confirm_BTB != null ) {
			confirm_BTB.SetInputDelegate(ConfirmBTBDeleagte);
		}
		
		if( exit_BTB != null ) {
			exit_BTB.SetInputDelegate(ExitBTBDelegate);
		}

		if( cancel_BTB != null ) {
			cancel_BTB.SetInputDelegate(CancelBTBDelegate);
		}
	}

	/// <summary>
	/// Clears the stored clicked UI object every time this page becomes active.
	/// </summary>
	public virtual void OnEnable() {
		Singleton<GameInfo>.instance.clickUIObj = null;
	}

	protected virtual void Awake() {
		if( mbUILayer == true )
			CheckLayer();
	}

	/// <summary>
	/// Each step adds to the current size or position, so calling Obj_Init twice widens and shifts
	/// the designated objects twice.
	/// </summary>
	public void Obj_Init() {
		SetResolutionFullSize();
		SetLeftMove();
		SetRightMove();

		ReSolutionFullSizeText();
	}

	
	/// <summary>
	/// Acts only when the root is already on the GUI camera layer, then pushes that layer to
	/// descendants so children authored on other layers still render in the UI camera. Inactive
	/// children are skipped because GetComponentsInChildren is called without includeInactive.
	/// </summary>
	void CheckLayer()
	{
		if( this.gameObject.layer != (int)UILAYER.GUICamera ) {
			return;
		}

		Transform[] child = GetComponentsInChildren<Transform>();
		foreach(Transform obj in child ) {
			obj.gameObject.layer = (int)UILAYER.GUICamera;
		}
	}

	/// <summary>
	/// Same layer propagation as CheckLayer, gated instead on the root's world y being at least
	/// 500.
	/// </summary>
	void CheckPos()
	{
		if( this.gameObject.gameObject.transform.position.y < 500.0f ) {
			return;
		}

		Transform[] child = GetComponentsInChildren<Transform>();
		foreach(Transform obj in child ) {
			obj.gameObject.layer = (int)UILAYER.GUICamera;
		}
	}

	/// <summary>
	/// Widens by twice differWidth because the extra width is split between both screen edges: with
	/// differWidth 40, a 960-wide sprite becomes 1040. A SpriteRoot on an object takes precedence
	/// over a UIScrollList there.
	/// </summary>
	void SetResolutionFullSize() {
		if( ScaleObj == null ) {
			return;
		}


		Transform[] child = ScaleObj.GetComponentsInChildren<Transform>();
		foreach(Transform obj in child ) {
			SpriteRoot sprite = obj.GetComponent<SpriteRoot>();

			if( sprite != null ) {
				sprite.width = sprite.width + (GUIControlMgr.instance.differWidth*2);
			}
			else {
				UIScrollList scrollList = obj.GetComponent<UIScrollList>();
				if( scrollList != null ) {
					scrollList.viewableArea.Set(scrollList.viewableArea.x + (GUIControlMgr.instance.differWidth*2), scrollList.viewableArea.y);
					// After widening, this list pads its end to centre its items: with a viewable
					// width of 1200 and itemSpacing 10, extraEndSpacing = (1200 - (1080 + 50)) / 2
					// = 35. Below 1110 the spacing is left unchanged.
					if( obj.name == "ScrollList_Worker" ) {
						if( scrollList.viewableArea.x >= 1110f ) {
							scrollList.extraEndSpacing = (scrollList.viewableArea.x - (1080f + (scrollList.itemSpacing*5))) / 2;
						}
					}
					// Called after viewableArea changes so the list picks up its new size.
					scrollList.UpdateCamera();
				}
			}
		}
	}

	/// <summary>
	/// Left-anchored texts move left by differWidth and right-anchored ones move right, keeping
	/// them against their screen edges, while centre-anchored texts stay put. Every text's maxWidth
	/// still grows by twice differWidth, so 300 becomes 380 when differWidth is 40.
	/// </summary>
	void ReSolutionFullSizeText() {
		if( TextMAXObj == null )
			return;

		SpriteText[] child = TextMAXObj.GetComponentsInChildren<SpriteText>();

		foreach(SpriteText text in child) {
			switch(text.Anchor) {
			case SpriteText.Anchor_Pos.Lower_Left:		case SpriteText.Anchor_Pos.Middle_Left:		case SpriteText.Anchor_Pos.Upper_Left:
				text.transform.position += GUIControlMgr.instance.differWidth * Vector3.left;
				break;

			case SpriteText.Anchor_Pos.Lower_Right:		case SpriteText.Anchor_Pos.Middle_Right:	case SpriteText.Anchor_Pos.Upper_Right:
				text.transform.position += GUIControlMgr.instance.differWidth * Vector3.right;
				break;
			}

			text.maxWidth += (GUIControlMgr.instance.differWidth*2);
		}
	}

	/// <summary>
	/// Unlike the Obj_Init path, the delta is applied once, not doubled, so callers pass the full
	/// extra width.
	/// </summary>
	public void SetResolutionSize(GameObject obj, float differWidth) {
		if( obj == null ) {
			return;
		}
		
		SpriteRoot sprite = obj.GetComponent<SpriteRoot>();
		
		if( sprite != null ) {
			sprite.width = sprite.width + differWidth;
		}
		else {
			UIScrollList scrollList = obj.GetComponent<UIScrollList>();
			if( scrollList != null ) {
				scrollList.viewableArea.Set(scrollList.viewableArea.x + differWidth, scrollList.viewableArea.y);
				scrollList.UpdateCamera();
			}
		}
	}

	/// <summary>
	/// Shifts in world space, whereas SetRightMove shifts localPosition; under a scaled parent the
	/// two move by different world distances.
	/// </summary>
	void SetLeftMove() {
		if( MoveLeftObj == null ) {
			return;
		}

		MoveLeftObj.transform.position += GUIControlMgr.instance.differWidth * Vector3.left;
	}

	public void SetLeftMove(GameObject obj, float differWidth) {
		if( obj == null ) {
			return;
		}
		
		obj.transform.position += differWidth * Vector3.left;
	}

	void SetRightMove() {
		if( MoveRightObj == null ) {
			return;
		}

		MoveRightObj.transform.localPosition += GUIControlMgr.instance.differWidth * Vector3.right;
	}

	/// <summary>
	/// Moves in local space, unlike SetLeftMove(GameObject, float), which moves the world position.
	/// </summary>
	public void SetRightMove(GameObject obj, float differWidth) {
		if( obj == null ) {
			return;
		}

		obj.transform.localPosition += differWidth * Vector3.right;
	}

	public void AddDeleteObj(GameObject obj) {
		mDeleteObj.Add(obj);
	}

	/// <summary>
	/// Only entries carrying a GUIControllerBase are deregistered from GUIControlMgr by their UI
	/// type. Destroyed entries compare equal to null and are skipped. The objects are not destroyed
	/// and the list is not cleared.
	/// </summary>
	public void DeleteObjAll() {
		foreach(GameObject go in mDeleteObj) {
			if(go == null) {
				continue;
			}
			GUIControllerBase guiScript = go.GetComponent<GUIControllerBase>();
			if(go != null && guiScript != null) {
				RemoveObj(go);
			}
		}
	}

	/// <summary>
	/// A null argument is ignored, leaving any earlier attachment in place; the transform is cached
	/// so Update can project it every frame.
	/// </summary>
	public void SetAttachObj(MonoBehaviour mono)
	{
		if ( mono == null ) {
			return;
		}
		
		mAttachMono = mono;

		// 현재 Transform 매핑 시킴
		mTransForm = mono.transform;

	}

	public void SetUIType(UITYPE Type)
	{
		mUIType = Type;
	}

	public void SetAttachType(ATTACHTYPE Type)
	{
		mAttachType = Type;
	}

	public UITYPE GetUIType()
	{
		return mUIType;
	}

	/// <summary>
	/// Precondition: obj carries a GUIControllerBase, which DeleteObjAll checks before calling. The
	/// switch uses that component's UI type, not this one's, and None removes nothing. Full and
	/// PopUp removals happen before MainCamerEnable, so its counts see only the pages that remain.
	/// </summary>
	void RemoveObj(GameObject obj)
	{
		GUIControllerBase guiScript = obj.GetComponent<GUIControllerBase>(); 
		
		switch(guiScript.mUIType)
		{
		case UITYPE.Attach:
			GUIControlMgr.instance.RemoveAttachObj(guiScript);
			break;
			
		case UITYPE.Effect:
			GUIControlMgr.instance.RemoveEffectObj(guiScript);
			break;
			
		case UITYPE.Full:
			GUIControlMgr.instance.RemoveFullObj(obj.name);
			MainCamerEnable();
			break;
			
		case UITYPE.PopUp:
			GUIControlMgr.instance.RemovePopUpObj();
			MainCamerEnable();
			break;
		}
	}

	/// <summary>
	/// Runs for every destruction, including the button handlers' Destroy calls, so deregistration
	/// needs no separate close call. The quest alarm refresh comes first and is skipped when
	/// MainHud or its alarm is absent.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (MainHud.instance != null && MainHud.instance.questAlarm != null) {
			MainHud.instance.questAlarm.CheckQuestList ();
		}
		RemoveObj(this.gameObject);
	}

	/// <summary>
	/// Re-enables and unfreezes the main camera once at most one full page remains and no popup is
	/// open. With exactly two full pages, tempStr ends as the last key in enumeration order, and if
	/// that key is one of the two cancel pages the same path is taken. Otherwise, two full pages
	/// where one is a profile, mini profile or worker employ page turn the camera back on without
	/// unfreezing it.
	/// </summary>
	void MainCamerEnable()
	{
		if( EZGUIController.instance.mainCam == null )
			return;

		string tempStr = "";
		bool isChk = false;
		if( GUIControlMgr.instance.mUIFullObjList.Count == 2 ) {
			foreach(KeyValuePair<string, GameObject> pair in GUIControlMgr.instance.mUIFullObjList ) {
				tempStr = pair.Key;
			}
			if( tempStr == "UI_Prefab/FarmingCancelPage" || tempStr == "UI_Prefab/RedesignCancelPage" ) {
				isChk = true;
			}
		}

		Camera mainCam = EZGUIController.instance.mainCam.GetComponent<Camera>();
		if( (GUIControlMgr.instance.mUIFullObjList.Count < 2 || isChk == true) &&
		    EZGUIController.instance.mainCam != null && GUIControlMgr.instance.mPopUpObj == null ) {

			if(mainCam != null) {
				CameraController camController = mainCam.GetComponent<CameraController>();

				if( mainCam.enabled == false)
				{
					mainCam.enabled = true;
				}

				if(camController != null) {
					camController.isFreezed = false;
				}
			}
		} else {
			if( GUIControlMgr.instance.mUIFullObjList.Count == 2 ) {
				if( GUIControlMgr.instance.mUIFullObjList.ContainsKey("UI_Prefab/PopupObject_Profile" ) ||
				    GUIControlMgr.instance.mUIFullObjList.ContainsKey("UI_Prefab/PopupObject_MiniProfileInfo" ) ||
				    GUIControlMgr.instance.mUIFullObjList.ContainsKey("UI_Prefab/WorkerEmployPage" ) ) {
					if( mainCam != null ) {
						if( mainCam.enabled == false )
							mainCam.enabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Counterpart to the unfreeze in MainCamerEnable; it only blocks the camera controller and
	/// leaves the camera enabled.
	/// </summary>
	public void MainCamerFreezed() {
		if( EZGUIController.instance.mainCam != null ) {
			CameraController camController = EZGUIController.instance.mainCam.GetComponent<CameraController>();
			if( camController != null ) {
				camController.isFreezed = true;
			}
		}
	}

	/// <summary>
	/// Follows the target only for Attach-type instances with a cached transform, a UI camera and
	/// an enabled main camera. The target's world position goes to screen space on the main camera,
	/// then back to world space on the UI camera.
	/// </summary>
	protected virtual void Update()
	{
		if ( mTransForm != null && mUIType == UITYPE.Attach && GUIControlMgr.instance.mMainCameraTrs != null ) 
		{
			Camera uiCam = GUIControlMgr.instance.mUICamera;
			if( uiCam != null && 
			   GUIControlMgr.instance.mMainCameraTrs.camera != null &&
			   GUIControlMgr.instance.mMainCameraTrs.camera.enabled ) {
				
				// 붙을 곳의 3D -> 2D로 바꿈
				Vector3 v2dPos = GUIControlMgr.instance.mMainCameraTrs.camera.WorldToScreenPoint(mTransForm.position);
				
				// 3D포지션과 스크린 포지션이 같으면 빠저나옴
				if( v2dPos == mTransForm.position ) {
					return;
				}
				
				// GUI 카메라에서 처리
				v2dPos = uiCam.ScreenToWorldPoint(v2dPos) + Vector3.up * mAttachUpPos;
				v2dPos.z = mAttachDepth - (int)mAttachType;
				
				// 실제 붙을 GUI에 포지션을 조절해줌
				transform.position = v2dPos;
			}
		}
	}
	
	float CheckPosition(float Value)
	{
		Vector3 sPos ;
		
		sPos.x = Screen.width/2;
		sPos.y = Screen.height/2;
		sPos.z = 0;
		
		sPos = Camera.main.ScreenToWorldPoint(sPos);
		
		sPos = sPos.normalized;
		
		return Mathf.Abs (Value - Vector3.Distance (Camera.main.transform.position, sPos));
	}

	/// <summary>
	/// Sets the first descendant component of type T whose GameObject has the given name, then
	/// stops. The switch tests the generic T, not the runtime type, so T must be exactly BTButton,
	/// SpriteText, UIButton or UITextField; any other T, a null obj or no matching name changes
	/// nothing.
	/// </summary>
	public void SetText<T>( GameObject obj, string objname, string text )
		where T : Component
	{

		if( obj == null ) {
			return;
		}
		
		T[] buttons = obj.GetComponentsInChildren<T>();

		foreach( T button in buttons ) {
			if( button.name != objname ) {
				continue ;
			}
			
			switch( typeof(T).Name ) {
				case "BTButton":
					(button as BTButton).Text = text;
					return;
				case "SpriteText":
					(button as SpriteText).Text = text;
					return;
				case "UIButton":
					(button as UIButton).Text = text;
					return;
				case "UITextField":
					(button as UITextField).Text = text;
					return;
			}
		}
	}

	/// <summary>
	/// Copies the text onto a child named shadow when there is one, so the drop shadow shows the
	/// same string.
	/// </summary>
	protected void SetText_shadow(SpriteText txt, string content) {
		if( txt == null )
			return ;

		txt.Text = content;
		Transform shadow = txt.transform.FindChild("shadow");
		if(shadow != null) {
			SpriteText shadowTxt = shadow.GetComponent<SpriteText>();
			shadowTxt.Text = txt.Text;
		}
	}

	/// <summary>
	/// The colour goes to the main text only; the shadow copy keeps its own colour.
	/// </summary>
	protected void SetText(string text, Transform obj, Color _color)
	{
		SpriteText txt = obj.GetComponent<SpriteText>();
		txt.Text = text;
		txt.Color = _color;
		
		Transform shadow = txt.transform.FindChild("shadow");
		if(shadow != null)
		{
			SpriteText shadowTxt = shadow.GetComponent<SpriteText>();
			shadowTxt.Text = text;
		}
	}

	protected void SetText(string text, Transform obj)
	{
		SpriteText txt = obj.GetComponent<SpriteText>();
		txt.Text = text;
		
		Transform shadow = txt.transform.FindChild("shadow");
		if(shadow != null)
		{
			SpriteText shadowTxt = shadow.GetComponent<SpriteText>();
			shadowTxt.Text = text;
		}
	}

	/// <summary>
	/// Converts 0 to 255 channel values to Unity's 0 to 1 range with full alpha: (255, 128, 0)
	/// gives about (1, 0.502, 0, 1).
	/// </summary>
	protected Color GetColor(float _r, float _g, float _b) {
		float R = _r / 255.0f;
		float G = _g / 255.0f;
		float B = _b / 255.0f;

		Color color = new Color(R, G, B, 1);

		return color;
	}
	
	public void AddChildButtonInputDelegate(UIButton button, EZInputDelegate del)
	{
		if(button != null)
		{
			button.SetInputDelegate(del);
		}
		else
		{
			Debug.Log("Button is null");
		}
	}
	
	/// <summary>
	/// The lookup goes through Transform.FindChild, so name may be a slash-separated path below
	/// this object.
	/// </summary>
	public void AddChildButtonInputDelegate(string name, EZInputDelegate del)
	{
		GameObject objButton = transform.FindChild(name).gameObject;
		if(objButton != null)
		{
			AddChildButtonInputDelegate(objButton.GetComponent<UIButton>(), del);
		}
		else
		{
			Debug.Log("Child is null");
		}
	}

	//통 컨트롤 해줄 수 있어용.
	public GameObject GetChild(string name)
	{
		return transform.FindChild(name).gameObject;
	}

	static Dictionary<string, int> Length;

	/// <summary>
	/// Only TAP events act. The action runs before Destroy, and Destroy leads to OnDestroy, which
	/// deregisters the page from GUIControlMgr.
	/// </summary>
	private void ConfirmBTBDeleagte(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {

			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			if(Confirm_BTB_Action != null) {
				Confirm_BTB_Action();
			}
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Same sequence as the confirm handler, invoking Exit_Action.
	/// </summary>
	private void ExitBTBDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			if(Exit_Action != null) {
				Exit_Action();
			}
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Same sequence again, invoking Cancel_Action.
	/// </summary>
	private void CancelBTBDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			if(Cancel_Action != null) {
				Cancel_Action();
			}
			
			Destroy(this.gameObject);
		}
	}
}
