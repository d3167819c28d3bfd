/*
 * Builds and reconfigures a modal popup for the "alba" exchange with another player. SetObject
 * must run first. It stores the root object, the other player's index and name, and the building
 * index. It also wires the exit, button1 and button2 taps so that each one re-enables picking,
 * unfreezes the camera, runs its Action and destroys the popup. SetType then stores a status, and
 * ChangeType reshapes the prefab for that status. It destroys unused children, fills titles and
 * explanations from LanguageMgr, loads the player photo, and in some statuses replaces
 * button1Click with server and UserInfo updates. The reward, time and post setters check for null
 * because a status may already have destroyed the rows they write to.
 */
using UnityEngine;
using System;

/// <summary>
/// The named children looked up below ("Title", "explanation", "explanation1" to "explanation3",
/// "ImageBackground", "Background", "FriendShip", "PictureGroup/FriendMark") must exist under the
/// popup for these methods to work.
/// </summary>
public class PopupTypeAlba : GUIControllerBase {
	public enum AlbaPopup_Status {
		State_Req,
		State_ReqToMe,
		State_Response,
		State_Accept,
		State_AcceptToMe,
		State_Reject,
		State_RejectMe,
		State_Complete,
	}

    /// <summary>
    /// Root transform searched by child name in the title and explanation setters; it is null until
    /// SetObject runs, so those setters must come after it.
    /// </summary>
    GameObject obj;
    /// <summary>
    /// The tap delegates installed in SetObject read these Actions only when a tap happens, so a
    /// handler assigned later, including the ones ChangeType assigns, is still the one that runs.
    /// </summary>
    public Action button1Click = null;
    public Action button2Click = null;
    [HideInInspector]
    public Action exitClick = null;
    [HideInInspector]
    public Action SavedAlbaInfo = null;
    /// <summary>
    /// Scratch vector reused by Getposition; Vector3 is a struct, so callers receive a copy. In the
    /// State_Accept case a local variable with the same name hides this field.
    /// </summary>
    Vector3 tempPos = Vector3.one;

    [HideInInspector]
    public UIButton exitButton;
    [HideInInspector]
    public UIButton button1;
    [HideInInspector]
    public UIButton button2;
    [HideInInspector]
    public UIButton button3;

    public UIButton CoinReward;
    public UIButton ExpReward;
    public UIButton TimeReward;
    public UIButton HeartReward;
    public UIButton RewardBase;

    public SimpleSprite IconImage;
    public SimpleSprite RewardImage;

    public SimpleSprite picture;
    public GameObject pictureGroup;
    public GameObject PostWriteBase;
    public SpriteText RewardSymbol;
    // explaination 을 표기하고 아바타의 이름을 표시하기 위한 설정
    public SpriteText myText;
    public SpriteText yourText;

    /// <summary>
    /// Slots 0 to 4 hold the local player's clovers and slots 5 to 9 hold the other player's, as
    /// SetFriendShipGrade indexes them.
    /// </summary>
    public UIButton[] clovers = new UIButton[10];

    /// <summary>
    /// Index of the other player, used for the friend lookup, photo loading and the inactive-user
    /// check.
    /// </summary>
    long fidx;
    string fname;
    int both = 0;
    /// <summary>
    /// Building index; the handlers in ChangeType send it as an int to ReqAlbaRead and match it
    /// against AlbaResponseList entries' No.
    /// </summary>
    long bldgIdx = 0L;

    /// <summary>
    /// Only stored by SetPlayerTooltip; nothing else in this class reads it.
    /// </summary>
    PlayerTooltipPage m_PlayerTooltip;

    public PopupTypeAlba() : base()
    {

    }

    /// <summary>
    /// Returns this so calls can be chained. The field assignments must come before SetExplanation,
    /// because it resolves its child through obj; fname becomes the initial explanation text.
    /// </summary>
    public PopupTypeAlba SetObject(GameObject _obj, long _fidx, long _bldgIdx, string _name) {
        obj = _obj;
        fidx = _fidx;
        fname = _name;
        bldgIdx = _bldgIdx;
        SetExplanation(fname);

		// Default labels for the two buttons; SetButtonType or ChangeType may overwrite them
		// later.
		button1.Text = LanguageMgr.instance.GetEtc(50326).explanation;
		button2.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
		RewardSymbol.Text=LanguageMgr.instance.GetEtc(50250).explanation;

        Camera main = Camera.main;
        // All three tap handlers follow the same order: restore picking, run the Action while the
        // popup still exists, then destroy the popup. Events other than TAP are ignored.
        exitButton.SetInputDelegate(delegate(ref POINTER_INFO ptr){
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
                // X 버튼을 눌러도 초기의 ManagerBase<PickController>.instance.enabled = true; 값이 설정되지 않는 문제 수정
                if (!ManagerBase<PickController>.instance.enabled)
                {
                    ManagerBase<PickController>.instance.enabled = true;
                    // The camera is unfrozen only when the main camera has a CameraController and
                    // the current scene is not Login; otherwise only picking is re-enabled.
                    if (Camera.main.GetComponent<CameraController>() != null
                        && GlobalSceneController.instance.currentScene != SceneType.Login)
                    {
                        Camera.main.GetComponent<CameraController>().isFreezed = false;
                    }
                }
                if (exitClick != null)	exitClick();
                Destroy(gameObject);
            }
        });
        button1.SetInputDelegate(delegate(ref POINTER_INFO ptr){
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
                // X 버튼을 눌러도 초기의 ManagerBase<PickController>.instance.enabled = true; 값이 설정되지 않는 문제 수정
                if (!ManagerBase<PickController>.instance.enabled)
                {
                    ManagerBase<PickController>.instance.enabled = true;
                    if (Camera.main.GetComponent<CameraController>() != null
                        && GlobalSceneController.instance.currentScene != SceneType.Login)
                    {
                        Camera.main.GetComponent<CameraController>().isFreezed = false;
                    }
                }
                if (button1Click != null)	button1Click();
                Destroy(gameObject);
            }
        });
        button2.SetInputDelegate(delegate(ref POINTER_INFO ptr){
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
                // X 버튼을 눌러도 초기의 ManagerBase<PickController>.instance.enabled = true; 값이 설정되지 않는 문제 수정
                if (!ManagerBase<PickController>.instance.enabled)
                {
                    ManagerBase<PickController>.instance.enabled = true;
                    if (Camera.main.GetComponent<CameraController>() != null
                        && GlobalSceneController.instance.currentScene != SceneType.Login)
                    {
                        Camera.main.GetComponent<CameraController>().isFreezed = false;
                    }
                }
                if (button2Click != null)	button2Click();
                Destroy(gameObject);
            }
        });

		return this;
	}

	/// <summary>
	/// Chaining overload that uses a black title.
	/// </summary>
	public PopupTypeAlba SetTitle(string title)
	{
		SetTitle(title, Color.black);
		return this;
	}

	public PopupTypeAlba SetTitle(string title, Color color)
	{
		// The title lives under obj, not under this component's transform, so this needs SetObject
		// to have run.
		SpriteText titleText = obj.transform.FindChild("Title").gameObject.GetComponent<SpriteText>();
		titleText.Text = title;
        titleText.Color = color;
        return this;
    }

    public PopupTypeAlba SetExplanation1(string explanation)
    {
        SetExplanation1(explanation, Color.black);
        return this;
    }

    /// <summary>
    /// The color parameter is accepted for symmetry with SetTitle but is not applied to the text.
    /// </summary>
    public PopupTypeAlba SetExplanation1(string explanation, Color color)
    {
        SpriteText titleText = obj.transform.FindChild("explanation1").gameObject.GetComponent<SpriteText>();
        titleText.Text = explanation;
        return this;
    }

    /// <summary>
    /// Removes the child outright. After the destroy takes effect, SetExplanation1 and
    /// SetRewardTime can no longer find it.
    /// </summary>
    public void NotUseExplanation1()
    {
        SpriteText titleText = obj.transform.FindChild("explanation1").gameObject.GetComponent<SpriteText>();
        UnityEngine.Object.Destroy(titleText.gameObject);
    }
    public PopupTypeAlba SetExplanation2(string explanation)
    {
        SetExplanation2(explanation, Color.black);
        return this;
    }

    public PopupTypeAlba SetExplanation2(string explanation, Color color)
    {
        SpriteText titleText = obj.transform.FindChild("explanation2").gameObject.GetComponent<SpriteText>();
        titleText.Text = explanation;
        return this;
    }

    public void NotUseExplanation2()
    {
        SpriteText titleText = obj.transform.FindChild("explanation2").gameObject.GetComponent<SpriteText>();
        UnityEngine.Object.Destroy(titleText.gameObject);
    }

    public void NotUseExplanation3()
    {
        SpriteText titleText = obj.transform.FindChild("explanation3").gameObject.GetComponent<SpriteText>();
        UnityEngine.Object.Destroy(titleText.gameObject);
    }

    /// <summary>
    /// Unlike explanations 1 and 2, this one has no color overload; State_Reject uses it for a
    /// formatted line that contains the player name.
    /// </summary>
    public PopupTypeAlba SetExplanation3(string explanation)
    {
        SpriteText titleText = obj.transform.FindChild("explanation3").gameObject.GetComponent<SpriteText>();
        titleText.Text = explanation;
        return this;
    }
    
	public PopupTypeAlba SetExplanation(string explanation)
	{
		SetExplanation(explanation, Color.black);
		return this;
	}

	public PopupTypeAlba SetExplanation(string explanation, Color color)
	{
		SpriteText titleText = obj.transform.FindChild("explanation").gameObject.GetComponent<SpriteText>();
		titleText.Text=explanation;
		return this;
	}
	
	/// <summary>
	/// Moves only the main "explanation" child, in obj's local space.
	/// </summary>
	public PopupTypeAlba SetExplanationRePosition(Vector3 pos) {
		obj.transform.FindChild("explanation").gameObject.transform.localPosition = pos;
		return this;
	}

    /// <summary>
    /// Expects at least one element because type[0] is read without a length check. type[0] sets
    /// button1's role and type[1], if present, sets button2's role. Except for visit, each role
    /// removes button3. visit in the first slot removes button1 and labels button3 instead.
    /// </summary>
    public PopupTypeAlba SetButtonType(params ButtonType[] type)
    {
		Debug.Log("type = "+type[0]);
		// immediately skips all relabeling; only the okay check below can still apply.
		if (type[0] != ButtonType.immediately){
			if(type[0] == ButtonType.cancel){
				button1.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
				Destroy(button3.gameObject);
			}
            if (type[0] == ButtonType.add)
            {
				button1.Text = LanguageMgr.instance.GetEtc(50165).explanation;
				Destroy(button3.gameObject);
			}
            if (type[0] == ButtonType.visit)
            {
				Destroy(button1.gameObject);
				button3.Text =LanguageMgr.instance.GetEtc(50166).explanation;
			}
			// The second entry labels button2. visit there also destroys button1, so a pair such
			// as (add, visit) leaves button2 and button3.
			if(type.Length > 1){
                if (type[1] == ButtonType.cancel)
                {
					button2.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
					Destroy(button3.gameObject);
				}
                if (type[1] == ButtonType.add)
                {
					button2.Text = LanguageMgr.instance.GetEtc(50165).explanation;
					Destroy(button3.gameObject);
				}
                if (type[1] == ButtonType.visit)
                {
					button2.Text = LanguageMgr.instance.GetEtc(50166).explanation;
					Destroy(button1.gameObject);
				}
			}
		}

        // okay replaces button1Click. When EZGUIController is visible, it re-enables picking and
        // unfreezes the "Main Camera" object's MainCameraController before destroying the popup.
        // button1's tap delegate then also calls Destroy on the same object.
        if (type[0] == ButtonType.okay)
        {
            button1Click = delegate()
            {
                if (EZGUIController.instance.isVisible)
                {
                    ManagerBase<PickController>.instance.enabled = true;
                    GameObject mainCamera = GameObject.Find("Main Camera");
                    mainCamera.GetComponent<MainCameraController>().isFreezed = false;
                }
                UnityEngine.Object.Destroy(this.gameObject);
            };
			Destroy(button3.gameObject);
		}
		return this;
	}

	/// <summary>
	/// Values other than 0, 1 and 2 change nothing. 1 centers button1 at x 0 and y -129. 2 splits
	/// the buttons to x -89 and x 96 on the same row.
	/// </summary>
	public PopupTypeAlba SetButtonNumber(int number){
		switch(number){
		case 0:
			button1.Hide(true);
			button2.Hide(true);
			break;
		case 1:
			button1.Hide(false);
			button1.transform.localPosition = new Vector3(0.0f, -129.0f, -3.0f);
			button2.Hide(true);
			break;
		case 2:
			button1.Hide(false);
			button2.Hide(false);
			button1.transform.localPosition = new Vector3(-89.0f, -129.0f, -3.0f);
			button2.transform.localPosition = new Vector3(96.0f, -129.0f, -3.0f);
			break;
		}
		return this;
	}

	/// <summary>
	/// Passing true keeps the background; only false removes it.
	/// </summary>
	public PopupTypeAlba SetUseImageBackground(bool used)
	{
		if(!used) {
			Destroy(obj.transform.FindChild("ImageBackground").gameObject);
		}
		return this;
	}

	public AlbaPopup_Status CurrentStatus;
	/// <summary>
	/// Runs ChangeType immediately, so SetObject must already have set obj, fidx, fname and
	/// bldgIdx. Calling this again would try to destroy children a previous status already removed.
	/// </summary>
	public void SetType(AlbaPopup_Status iStatus){
		CurrentStatus = iStatus;
		ChangeType();
	}

	/// <summary>
	/// Returns a copy of the shared scratch vector, so successive calls do not alias each other's
	/// results.
	/// </summary>
	Vector3 Getposition(float x,float y,float z){
		tempPos.x = x;
		tempPos.y = y;
		tempPos.z = z;
		return tempPos;
	}
	
	/******************************************************************
	 * 알바 상태 변환
	 * ***************************************************************/
	public void ChangeType()
	{
		// Each case destroys the parts its status does not use. Unity defers Object.Destroy until
		// the end of the frame, so later lookups in the same case, such as CheckGread's
		// "PictureGroup/FriendMark" after pictureGroup is destroyed, still find their targets.
		switch(CurrentStatus){
		// Request layout: no photo, and button1 and button2 sit at y -169. Three reward rows (exp,
		// coin, heart) are stacked at y 40, 0 and -40 with width 270, and the time row is removed.
		// The reward base is lowered 20 units and the background is lengthened to fit.
		case AlbaPopup_Status.State_Req:
			Destroy(pictureGroup);
			CheckGread(fidx);
			button1.transform.localPosition = new Vector3(- 100 ,button1.transform.localPosition.y , button1.transform.localPosition.z);
			button1.transform.localPosition = new Vector3(-89.0f, -169.0f, -3.0f);
			button2.transform.localPosition = new Vector3(96.0f, -169.0f, -3.0f);
			Destroy(button3.gameObject);
			button1.Text=LanguageMgr.instance.GetEtc(50326).explanation;
			button2.Text=LanguageMgr.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
			SetTitle(LanguageMgr.instance.GetEtc(50627).explanation);
			SetExplanation(LanguageMgr.instance.GetEtc(50623).explanation);
			NotUseExplanation1();
            NotUseExplanation2();
            NotUseExplanation3();
			RewardBase.height = 150f;
			Vector3 temp = RewardBase.transform.localPosition;
			RewardBase.transform.localPosition = new Vector3(temp.x, temp.y - 20f, temp.z);
			Destroy(TimeReward.gameObject);
			ExpReward.transform.localPosition = new Vector3(0f,40f,-2f);
			ExpReward.width = 270f;
			CoinReward.transform.localPosition = new Vector3(0f,0f,-2f);
			CoinReward.width = 270f;
			HeartReward.transform.localPosition = new Vector3(0f,-40f,-2f);
			HeartReward.width = 270f;
			SetBackGroundLong();
			Destroy(PostWriteBase.gameObject);
			Destroy(transform.Find("FriendShip").gameObject);
			break;
		// Notice-only layout: a centered OK button with no exit, rewards or post area.
		// button1Click is left as the caller set it.
		case AlbaPopup_Status.State_AcceptToMe:
			Destroy(IconImage);
			CheckGread(fidx);
			pictureGroup.transform.FindChild("Picture")
				.GetComponent<SimpleSprite>().Hide(false);
			pictureGroup.transform.FindChild("PictureBack")
				.GetComponent<UIButton>().Hide(false);
			NetworkBase.getInstance().LoadImage(fidx, picture.transform, false);
			button1.transform.localPosition = new Vector3(0.0f, button1.transform.localPosition.y , button1.transform.localPosition.z);
			button1.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
			Destroy(RewardImage.gameObject);
			Destroy(button2.gameObject);
			Destroy(button3.gameObject);
			SetTitle(LanguageMgr.instance.GetEtc(50627).explanation);
			SetExplanation(fname + LanguageMgr.instance.GetEtc(50624).explanation);
			NotUseExplanation1();
			NotUseExplanation2();
            NotUseExplanation3();
			Destroy(exitButton.gameObject);
			Destroy(RewardBase.gameObject);
			Destroy(PostWriteBase.gameObject);
			break;
		// For an inactive user, the shared photo texture from GetPhotoTex(0L, 4) replaces the
		// download, and fname is overwritten with a localized label before it is shown. That new
		// name is what SetExplanation and any later code in this object see.
		case AlbaPopup_Status.State_Response:
			if (PictureManager.instance.IsInactiveUser(fidx))
			{
				picture.renderer.material = PictureManager.instance.GetPhotoTex(0L, 4);
				picture.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
				fname = LanguageMgr.instance.GetEtc(50388).explanation;
			}
			else
			{
				NetworkBase.getInstance().LoadImage(fidx, picture.transform, false);
			}
			Destroy(IconImage);
			CheckGread(fidx);
			button1.transform.localPosition = new Vector3(- 100 ,button1.transform.localPosition.y , button1.transform.localPosition.z);
			button1.Text = LanguageMgr.instance.GetEtc(50253).explanation;
			button2.Text = LanguageMgr.instance.GetEtc(50328).explanation;
			SetTitle(LanguageMgr.instance.GetEtc(50627).explanation);
			SetExplanation(fname + LanguageMgr.instance.GetEtc(50624).explanation);
			NotUseExplanation1();
			NotUseExplanation2();
            NotUseExplanation3();
			Destroy(button3.gameObject);
			// Only the time row remains, centered with width 210 on a 50-high base; the post base
			// stays but loses its PostText child, so SetPostText finds nothing for this status.
			RewardBase.height = 50f;
			Destroy(ExpReward.gameObject);
			Destroy(CoinReward.gameObject);
			Destroy(HeartReward.gameObject);
			TimeReward.transform.localPosition = new Vector3(0f,0f,-2f);
			TimeReward.width = 210f;
			GameObject explanation = obj.transform.FindChild("explanation").gameObject;
			explanation.transform.localPosition = new Vector3(explanation.transform.localPosition.x , -9.0f , explanation.transform.localPosition.z);
			pictureGroup.transform.localPosition = new Vector3(-127f,73f,pictureGroup.transform.localPosition.z);
			pictureGroup.transform.FindChild("Picture")
				.GetComponent<SimpleSprite>().Hide(false);
			pictureGroup.transform.FindChild("PictureBack")
				.GetComponent<UIButton>().Hide(false);
			Destroy(PostWriteBase.transform.FindChild("PostText").gameObject);
			break;
		// Any button1Click the caller set earlier is discarded here. The new handler asks the
		// server to mark the note for bldgIdx as read and drops matching entries from the local
		// AlbaResponseList; button1's tap delegate still destroys the popup afterwards.
		case AlbaPopup_Status.State_Reject:
			Destroy(IconImage);
			CheckGread(fidx);
			pictureGroup.transform.FindChild("Picture")
				.GetComponent<SimpleSprite>().Hide(false);
			pictureGroup.transform.FindChild("PictureBack")
				.GetComponent<UIButton>().Hide(false);
			NetworkBase.getInstance().LoadImage(fidx, picture.transform, false);
			button1.transform.localPosition = new Vector3(0 ,button1.transform.localPosition.y , button1.transform.localPosition.z);
			button1Click = delegate ()
            {
				// 쪽지를 읽도록 요청
				ProtocolMgr.instance.userProtocol.ReqAlbaRead((int)bldgIdx);
				for (int i = 0; i < Singleton<UserInfo>.instance.AlbaResponseList.Count; i++)
				{
					if (Singleton<UserInfo>.instance.AlbaResponseList[i].No == bldgIdx)
					{
						Singleton<UserInfo>.instance.AlbaResponseList.RemoveAt(i);
					}
                }
            };
			button1.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
			Destroy(RewardImage.gameObject);
			Destroy(button2.gameObject);
			Destroy(button3.gameObject);
			SetTitle(LanguageMgr.instance.GetEtc(50630).explanation);
			SetExplanation(LanguageMgr.instance.GetEtc(50631).explanation);
			// Vector3 is a value type, so the position is copied, edited and written back;
			// changing temp1 alone would not move the child.
			Vector3 temp1 = obj.transform.FindChild("explanation").localPosition;
			temp1.y = -25;
			obj.transform.FindChild("explanation").localPosition = temp1;
            NotUseExplanation1();
            NotUseExplanation2();
            Debug.Log(LanguageMgr.instance.GetEtc(50335).explanation);
			// The localized format string receives fname as its single argument; explanation3 is
			// kept here while 1 and 2 are removed.
			SetExplanation3(string.Format(LanguageMgr.instance.GetEtc(50335).explanation, fname));
			Destroy(exitButton.gameObject);
			Destroy(RewardBase.gameObject);
			Destroy(PostWriteBase.gameObject);
			break;
		// The only status that removes none of the three extra explanations, which leaves
		// SetRewardTime usable afterwards.
		case AlbaPopup_Status.State_RejectMe:
			Destroy(IconImage);
			CheckGread(fidx);
			pictureGroup.transform.FindChild("Picture")
				.GetComponent<SimpleSprite>().Hide(false);
			pictureGroup.transform.FindChild("PictureBack")
				.GetComponent<UIButton>().Hide(false);
			NetworkBase.getInstance().LoadImage(fidx, picture.transform, false);
			button1.transform.localPosition = new Vector3(0 ,button1.transform.localPosition.y , button1.transform.localPosition.z);
			button1.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
			Destroy(button2.gameObject);
			Destroy(RewardImage.gameObject);
			Destroy(button3.gameObject);
			SetTitle(LanguageMgr.instance.GetEtc(50630).explanation);
			SetExplanation(fname+LanguageMgr.instance.GetEtc(50636).explanation);
			Destroy(exitButton.gameObject);
			Destroy(RewardBase.gameObject);
			Destroy(PostWriteBase.gameObject);
			break;
		/*****************************************
		 * 수락하여 진행 중 일때 
		 ***************************************/
		case AlbaPopup_Status.State_Accept:
			Destroy(IconImage);
			CheckGread(fidx);
			pictureGroup.transform.FindChild("Picture")
				.GetComponent<SimpleSprite>().Hide(false);
			pictureGroup.transform.FindChild("PictureBack")
				.GetComponent<UIButton>().Hide(false);
			NetworkBase.getInstance().LoadImage(fidx, picture.transform, false);
			button1.transform.localPosition = new Vector3(0, -169.0f , button1.transform.localPosition.z);
			button1Click = delegate ()
            {
				// 쪽지를 읽도록 요청
				ProtocolMgr.instance.userProtocol.ReqAlbaRead((int)bldgIdx);
				for (int i = 0; i < Singleton<UserInfo>.instance.AlbaResponseList.Count; i++)
				{
					if (Singleton<UserInfo>.instance.AlbaResponseList[i].No == bldgIdx)
					{
						Singleton<UserInfo>.instance.AlbaResponseList.RemoveAt(i);
					}
                }
            };
			button1.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
			Destroy(button2.gameObject);
			Destroy(RewardImage.gameObject);
			Destroy(button3.gameObject);
			SetTitle(LanguageMgr.instance.GetEtc(50628).explanation);
			// This lookup passes the id as a string, while the other cases pass integers.
			SetExplanation(fname+LanguageMgr.instance.GetEtc("50625").explanation);
			NotUseExplanation1();
			NotUseExplanation2();
            NotUseExplanation3();
			Destroy(exitButton.gameObject);
			Destroy(TimeReward.gameObject);
			RewardBase.height = 150f;
			Vector3 tempPos = RewardBase.transform.localPosition;
			RewardBase.transform.localPosition = new Vector3(tempPos.x, tempPos.y - 20f, tempPos.z);
			ExpReward.transform.localPosition = new Vector3(0f,40f,-2f);
			ExpReward.width = 270f;
			CoinReward.transform.localPosition = new Vector3(0f,0f,-2f);
			CoinReward.width = 270f;
			HeartReward.transform.localPosition = new Vector3(0f,-40f,-2f);
			HeartReward.width = 270f;
			SetBackGroundLong();
			Destroy(PostWriteBase.gameObject);			
			break;
		// Here button1Click records the pairing through UserInfo.AddAlbaInfo with the local
		// account's uidx and bldgIdx, instead of sending a read request.
		case AlbaPopup_Status.State_ReqToMe:
			Destroy(IconImage);
			CheckGread(fidx);
			pictureGroup.transform.FindChild("Picture")
				.GetComponent<SimpleSprite>().Hide(false);
			pictureGroup.transform.FindChild("PictureBack")
				.GetComponent<UIButton>().Hide(false);
			NetworkBase.getInstance().LoadImage(fidx, picture.transform, false);
			button1.transform.localPosition = new Vector3(0 ,button1.transform.localPosition.y , button1.transform.localPosition.z);
			button1.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
			Destroy(RewardImage.gameObject);
			Destroy(button2.gameObject);
			Destroy(button3.gameObject);
			SetTitle(LanguageMgr.instance.GetEtc(50627).explanation);
			SetExplanation(fname + LanguageMgr.instance.GetEtc(50624).explanation);
			Vector3 temp2 = obj.transform.FindChild("explanation").localPosition;
			obj.transform.FindChild("explanation").localPosition = new Vector3(temp2.x, -10f, temp2.z);
			NotUseExplanation1();
			NotUseExplanation2();
            NotUseExplanation3();
			Destroy(exitButton.gameObject);
			Destroy(RewardBase.gameObject);
            button1Click = delegate ()
            {
                UserInfo.AddAlbaInfo(Singleton<UserInfo>.instance.account.uidx, bldgIdx);
            };
            Destroy(PostWriteBase.gameObject);			
			break;
		// Completion layout: keeps RewardImage, which State_Accept removes, and reuses the
		// three-row reward layout with the mark-as-read OK handler.
		case AlbaPopup_Status.State_Complete:
			Destroy(IconImage);
			CheckGread(fidx);
			pictureGroup.transform.FindChild("Picture")
				.GetComponent<SimpleSprite>().Hide(false);
			pictureGroup.transform.FindChild("PictureBack")
				.GetComponent<UIButton>().Hide(false);
			NetworkBase.getInstance().LoadImage(fidx, picture.transform, false);
			button1.transform.localPosition = new Vector3(0 , -169.0f , button1.transform.localPosition.z);
            button1Click = delegate()
            {
				// 쪽지를 읽도록 요청
				ProtocolMgr.instance.userProtocol.ReqAlbaRead((int)bldgIdx);
				for(int i =0 ;i<Singleton<UserInfo>.instance.AlbaResponseList.Count;i++)
				{
					if(Singleton<UserInfo>.instance.AlbaResponseList[i].No == bldgIdx)
					{
						Singleton<UserInfo>.instance.AlbaResponseList.RemoveAt(i);
					}
				}
            };
			button1.Text = LanguageMgr.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
			Destroy(button2.gameObject);
			Destroy(button3.gameObject);
			SetTitle(LanguageMgr.instance.GetEtc(50632).explanation);
			SetExplanation(fname+LanguageMgr.instance.GetEtc(50633).explanation);
			NotUseExplanation1();
			NotUseExplanation2();
            NotUseExplanation3();
			Destroy(exitButton.gameObject);
			Destroy(TimeReward.gameObject);
			RewardBase.height = 150f;
			Vector3 tempLastPos = RewardBase.transform.localPosition;
			RewardBase.transform.localPosition = new Vector3(tempLastPos.x, tempLastPos.y - 20f, tempLastPos.z);
			ExpReward.transform.localPosition = new Vector3(0f,40f,-2f);
			ExpReward.width = 270f;
			CoinReward.transform.localPosition = new Vector3(0f,0f,-2f);
			CoinReward.width = 270f;
			HeartReward.transform.localPosition = new Vector3(0f,-40f,-2f);
			HeartReward.width = 270f;
			SetBackGroundLong();
			Destroy(PostWriteBase.gameObject);
			break;
		}
	}

	/// <summary>
	/// A following entry with fIdx above zero counts as found and supplies both grades; otherwise
	/// both sides show zero clovers.
	/// </summary>
	void CheckGread(long fidx)
	{
		UserInfo.FriendInfo info = Singleton<UserInfo>.instance.GetFollowingByIdx(fidx);
		if (info.fIdx > 0L)
		{
			SetFriendShipGrade(info.i_grade, info.u_grade);
		}
		else
		{
			SetFriendShipGrade(0, 0);
		}
		if (!Singleton<UserInfo>.instance.IsBothFriend(fidx))
		{
			// For a friend who is not mutual, the mark is shrunk to zero size rather than
			// destroyed.
			transform.Find("PictureGroup/FriendMark").GetComponent<UIButton>().SetSize(0f, 0f);
		}
	}

	/// <summary>
	/// Lengthens the shared background to 420 and shifts it down 20. It is used by the three
	/// statuses that show three reward rows.
	/// </summary>
	public void SetBackGroundLong() {
		BTButton background = transform.FindChild("Background").GetComponent<BTButton>();
		background.height = 420.0f;
		background.transform.localPosition = new Vector3(0,-20,0);
	}

	/// <summary>
	/// Unity's overloaded null check treats a destroyed IconImage as null. Most statuses destroy
	/// it, so this and SetUV do nothing after them.
	/// </summary>
	public void SetIconMaterial(Material mtrl)
	{
		if (null == IconImage)
		{
			return;
		}
		IconImage.SetMaterial(mtrl);
	}

	/// <summary>
	/// pageNum 2 selects the IndustryMtrl1 atlas and any other value selects IndustryMtrl.
	/// Instantiate gives the icon its own material copy, so changing it leaves the loaded asset
	/// untouched. UV is truncated to whole pixels.
	/// </summary>
	public void SetUV(Vector2 UV, int pageNum)
	{
		
		if(null == IconImage)
			return;
		if (pageNum == 2) {
			SetIconMaterial((UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("Material/Main/IndustryMtrl1")) as Material));
		} else {
			SetIconMaterial((UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("Material/Main/IndustryMtrl")) as Material));
		}
		IconImage.SetLowerLeftPixel((int)UV.x, (int)UV.y);
	}

	/// <summary>
	/// The null checks let this run after a status has destroyed some reward rows. TimeReward is
	/// also checked before it is widened when _time exceeds 86400.
	/// </summary>
	public void SetReward(double _coin, double _exp, double _time, double _heart = 0)
	{
		SpriteText _Text ;
		string sec = "0";
		// Zero or negative time keeps the text "0"; positive time is truncated to whole seconds
		// before formatting.
		if (_time > 0)
        {
			sec = CustomTimer.GetStringTime((int)_time);
		}

		if (_time > 86400 && TimeReward != null)
        {
			TimeReward.width =270;
			TimeReward.transform.FindChild("text").transform.localPosition = new Vector3(123f,-9f,-5f);
			TimeReward.transform.FindChild("text").GetComponent<SpriteText>().SetCharacterSize(17f);
        }

        // Amounts use double.ToString, so 1500.0 shows as "1500" and the heart default of 0 shows
        // as "0".
        if (CoinReward != null)
        {
            _Text = CoinReward.transform.FindChild("text").gameObject.GetComponent<SpriteText>();
            _Text.Text=_coin.ToString();
		}
		if(ExpReward != null)
        {
			_Text = ExpReward.transform.FindChild("text").gameObject.GetComponent<SpriteText>();
			_Text.Text=_exp.ToString();
		}
		if(TimeReward != null)
        {
			_Text = TimeReward.transform.FindChild("text").gameObject.GetComponent<SpriteText>();
			_Text.Text=sec;
		}
		if(HeartReward != null)
        {
			_Text = HeartReward.transform.FindChild("text").gameObject.GetComponent<SpriteText>();
			_Text.Text=_heart.ToString();
		}

	}

	/// <summary>
	/// Same flow and null checks as SetReward, but coin, exp and heart are shown exactly as given,
	/// so the caller supplies the finished text.
	/// </summary>
	public void SetRewardRandom(string _coin, string _exp, double _time, string _heart)
	{
		SpriteText _Text ;
		string timestr = "0";
		if (_time > 0)
        {
			timestr = CustomTimer.GetStringTime((int)_time);
		}

		// 86400 is the number of seconds in a day. A duration longer than that gets the wider 270
		// row and 17-size text, for example 90000 seconds.
		if (_time > 86400 && TimeReward != null)
        {
			TimeReward.width =270;
			TimeReward.transform.FindChild("text").transform.localPosition = new Vector3(123f,-9f,-5f);
			TimeReward.transform.FindChild("text").GetComponent<SpriteText>().SetCharacterSize(17f);
        }

        if (CoinReward != null)
        {
            _Text = CoinReward.transform.FindChild("text").gameObject.GetComponent<SpriteText>();
            _Text.Text = _coin;
        }
        if (ExpReward != null)
        {
            _Text = ExpReward.transform.FindChild("text").gameObject.GetComponent<SpriteText>();
            _Text.Text = _exp;
        }
        if (TimeReward != null)
        {
            _Text = TimeReward.transform.FindChild("text").gameObject.GetComponent<SpriteText>();
            _Text.Text = timestr;
        }
        if (HeartReward != null)
        {
            _Text = HeartReward.transform.FindChild("text").gameObject.GetComponent<SpriteText>();
			_Text.Text=_heart;
        }

	}

	/// <summary>
	/// Needs the explanation1 and explanation2 children. Every status except State_RejectMe
	/// destroys them in ChangeType, so after such a status this must not run once the destroys have
	/// taken effect.
	/// </summary>
	public void SetRewardTime(double _ProductTime, double _AlbaTime)
	{
		string Sec = "0";
		string AlbaSec = "0";
		if (_ProductTime > 0)
		{
			Sec = CustomTimer.GetStringTime((int)_ProductTime);
		}
		if (_AlbaTime > 0)
		{
			AlbaSec = CustomTimer.GetStringTime((int)_AlbaTime);
		}

		// Each line is a localized label followed by the formatted duration, or "0" when the
		// duration is zero or negative.
		SetExplanation1(LanguageMgr.instance.GetEtc(50634).explanation+Sec);
		SetExplanation2(LanguageMgr.instance.GetEtc(50635).explanation+AlbaSec);
	}
	

	/// <summary>
	/// A destroyed PostWriteBase compares equal to null in Unity, so statuses that removed it make
	/// this a no-op. State_Response keeps the base but removes PostText.
	/// </summary>
	public void SetPostText(string text){
		if(null == PostWriteBase)
			return;
		PostWriteBase.transform.FindChild("PostText").GetComponent<SpriteText>().Text = text;
		// An empty message is replaced by localized placeholder text, so the post area never shows
		// blank.
		if(PostWriteBase.transform.FindChild("PostText").GetComponent<SpriteText>().Text == string.Empty)
			PostWriteBase.transform.FindChild("PostText").GetComponent<SpriteText>().Text = LanguageMgr.instance.GetEtc(50083).explanation;

	}

    public void SetPlayerTooltip(PlayerTooltipPage playerTooltip)
    {
        m_PlayerTooltip = playerTooltip;
    }

    /// <summary>
    /// Each clover is worth two grade points. For example, grade 7 gives 3 full clovers and a half,
    /// so slots 3 and 4 are disabled and a half clover is placed over slot 3. The friend's grade
    /// maps the same way onto slots 5 to 9.
    /// </summary>
    void SetFriendShipGrade(int myGrade, int friendGrade)
    {
        Debug.Log(myGrade + " // " + friendGrade);
        int myClover = myGrade / 2;
        int myHalf = myGrade % 2;
        int friendClover = friendGrade / 2;
        int friendHalf = friendGrade % 2;
        // Grade 10 gives myClover 5, so nothing is disabled and no half is added.
        for (int index = myClover; index < 5; ++index)
            clovers[index].controlIsEnabled = false;
        if (myHalf > 0)
        {
            // The half clover is drawn one unit closer on z than the slot it covers, so it renders
            // in front. It copies the popup's active state so it does not appear while the popup
            // is hidden.
            GameObject myHalfClover = Instantiate(ResourceMgr.instance.Load("Prefab_UI/Common/clover1_half")) as GameObject;
            myHalfClover.transform.parent = clovers[0].transform.parent;
            myHalfClover.transform.localScale = Vector3.one;
            Vector3 myCloverPos = clovers[myClover].transform.localPosition;
            myHalfClover.transform.localPosition = new Vector3(myCloverPos.x, myCloverPos.y, myCloverPos.z - 1f);
            myHalfClover.SetActiveRecursively(this.gameObject.active);
        }
        for (int index = friendClover; index < 5; ++index)
            clovers[index + 5].controlIsEnabled = false;
        // An even friend grade needs no half clover, so the method stops here.
        if (friendHalf <= 0)
            return;
        GameObject friendHalfClover = Instantiate(ResourceMgr.instance.Load("Prefab_UI/Common/clover1_half")) as GameObject;
        // Parenting to the same transform as the friend's clovers keeps the half clover's local
        // position in the same space as clovers[friendClover + 5].
        friendHalfClover.transform.parent = clovers[6].transform.parent;
        friendHalfClover.transform.localScale = Vector3.one;
        Vector3 friendCloverPos = clovers[friendClover + 5].transform.localPosition;
        friendHalfClover.transform.localPosition = new Vector3(friendCloverPos.x, friendCloverPos.y, friendCloverPos.z - 1f);
        friendHalfClover.SetActiveRecursively(this.gameObject.active);
    }
}
