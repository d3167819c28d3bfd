/*
 * Shows a profile popup for one friend. SetObject stores the target object, friend index and name,
 * labels and wires the exit button and three action buttons, and picks the photo. Start then reads
 * that friend's record to draw the two clover grade rows and the two favorite toggles. Setters
 * return this so callers can chain them after SetObject. Exit, button1 and button3 each end by
 * destroying the popup, with button1 also recording the friend as the visit target, while button2
 * opens a letter page and leaves the popup open.
 */
using UnityEngine;

public class PopupTypeInfo : GUIControllerBase
{
	/// <summary>
	/// Ten clover buttons: SetFriendShipGrade treats indices 0–4 as the local grade row and 5–9 as
	/// the friend's row.
	/// </summary>
	public UIButton[] clovers = new UIButton[10];
	private GameObject obj;
	private long fidx = 0;
	private string objName;
	private int both = 0;

	/// <summary>
	/// Of these callbacks, only button1Click and exitClick are invoked, each after a null check, by
	/// the tap handlers built in SetObject.
	/// </summary>
	public System.Action button1Click;
	public System.Action button2Click;
	public System.Action button3Click;
	public System.Action exitClick;
	
	public UIButton exitButton;
	public UIButton button1;
	public UIButton button2;
	public UIButton button3;
	
	public SimpleSprite photoImage;
	public SimpleSprite buttonName1;
	public SimpleSprite buttonName2;


	public UIStateToggleBtn FriendMark1;
	public UIStateToggleBtn FriendMark2;
	
	public SimpleSprite Check1;
	public SimpleSprite Check2;

	public bool ShowFavoriteMarK = false;
			
	/// <summary>
	/// Both are set by SetObject. button2Action runs after the letter page opens, and button3Action
	/// runs just before the popup is destroyed.
	/// </summary>
	System.Action button2Action;
	System.Action button3Action;
	
	private Vector3 tempPos = Vector3.one;
	
	// Use this for initialization
	void Start()
	{
		// 등급 받아오기
		UserInfo.FriendInfo fInfo = Singleton<UserInfo>.instance.GetFollowingByIdx(fidx);
		// Start reads fidx, so SetObject must run first or the lookup uses index 0. A record whose
		// fIdx is not positive is drawn as grade 0 on both rows.
		if (fInfo.fIdx > 0)
			SetFriendShipGrade(fInfo.i_grade, fInfo.u_grade);
		else
			SetFriendShipGrade(0, 0);

		// The stored favorite value decides which marks start toggled on; see CheckFavorite.
		SetFriendMarkText(fInfo.favorite);
	}

	private void SetFriendMarkText(int state)
	{
		// Labels come from the language table. Both marks then share FriendMarkClick and start
		// with their check sprites hidden, before the stored favorite state is applied.
		FriendMark1.GetComponentInChildren<SpriteText>().Text		= Singleton<LanguageMgr>.instance.GetEtc(50385).explanation;
		FriendMark2.GetComponentInChildren<SpriteText>().Text		= Singleton<LanguageMgr>.instance.GetEtc(50386).explanation;
		FriendMark1.SetValueChangedDelegate(FriendMarkClick);
		FriendMark2.SetValueChangedDelegate(FriendMarkClick);
		SetCheck(FriendMark1.gameObject.GetComponentInChildren<SimpleSprite>(), true);
		SetCheck(FriendMark2.gameObject.GetComponentInChildren<SimpleSprite>(), true);
		CheckFavorite(FriendMark1, FriendMark2, state);
	}

	private void CheckFavorite(UIStateToggleBtn btn1, UIStateToggleBtn btn2, int type)
	{
		// Treats the value as two flags: 1 toggles the first mark, 2 the second, and 3 both. A
		// value of 0, or any other value, leaves both marks as they are.
		switch (type)
		{
			case 0:break;
			case 1:
				btn1.ToggleState();
			break;
			
			case 2:
				btn2.ToggleState();
			break;
			
			case 3:
				btn1.ToggleState();
				btn2.ToggleState();
			break;
		}
	}

	private void SetCheck(SimpleSprite pic, bool tf)
	{
		// Hide(true) hides the sprite, so passing true means unchecked.
		pic.Hide(tf);
	}

	private void FriendMarkClick(IUIObject obj)
	{
		UIStateToggleBtn b		= (UIStateToggleBtn)obj;
		// State 1 shows the child check sprite; every other state hides it.
		if (b.StateNum == 1)		SetCheck(obj.gameObject.GetComponentInChildren<SimpleSprite>(), false);
		else						SetCheck(obj.gameObject.GetComponentInChildren<SimpleSprite>(), true);
	}
	
	public void SetFriendMarkActive(bool tf)
	{
		FriendMark1.gameObject.SetActiveRecursively(tf);
		FriendMark2.gameObject.SetActiveRecursively(tf);
	}

	public PopupTypeInfo SetObject(GameObject _obj, long _fidx, string _name, Transform photo, System.Action _Button2Action, System.Action _Button3Action)
	{
		// obj is stored first because SetExplanation, called below, looks up its text child under
		// obj.
		obj 					= _obj;
		fidx 					= _fidx;
		objName 				= _name;
		
		button1.Text 		= Singleton<LanguageMgr>.instance.GetEtc(50038).explanation;
		button2.Text		= Singleton<LanguageMgr>.instance.GetEtc(50274).explanation;
		button3.Text 		= Singleton<LanguageMgr>.instance.GetEtc(50320).explanation;
	
		button2Action 		= _Button2Action;
		button3Action 		= _Button3Action;
		// 친구는 친구 목록에 있어야지
		if (!Singleton<UserInfo>.instance.IsBothFriend(fidx))
		{
			// Letters need a mutual friend, so otherwise the letter button is disabled and the
			// favorite mark is shrunk to zero size so it no longer shows.
			button2.controlIsEnabled = false;
			base.transform.Find("PhotoFrame/FriendMark").GetComponent<UIButton>().SetSize(0, 0);
		}
		
		// 비활성 유저라면
		if (Singleton<PictureManager>.instance.IsInactiveUser(_fidx))
		{
			// Inactive users get the sign-out placeholder photo and a fixed explanation instead of
			// their name.
			photoImage.renderer.material 	= Singleton<PictureManager>.instance.GetPhotoTex(0, (int)PictureManager.NotPhoto.SignOut);
			photoImage.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
			SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50397).explanation);
		}
		else
		{
			if (photo == null) {
               // With no photo supplied, the image is loaded over the network into photoImage.
               // Otherwise the renderer takes the given photo's material.
               NetworkBase.getInstance().LoadImage(_fidx, photoImage.transform, false);
				SetExplanation(objName);
            }
			else
			{
				photoImage.transform.GetComponent<MeshRenderer>().material 	= photo.GetComponent<MeshRenderer>().material;
				SetExplanation(objName);
			}
		}
		
        // The camera is captured once here and reused by the exit and button3 handlers.
        Camera mainCam      = Camera.main;
		exitButton.SetInputDelegate((ref POINTER_INFO ptr) => {
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                // Picking and camera movement are restored only if picking had been disabled. The
                // camera stays frozen in the login scene.
                if (ManagerBase<PickController>.instance.enabled == false)
                {
				    ManagerBase<PickController>.instance.enabled = true;
                    if (mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
					    mainCam.GetComponent<CameraController>().isFreezed = false;
                }
				if (exitClick != null)
					exitClick();

				Destroy(gameObject);
			}
		});
		
		button1.SetInputDelegate((ref POINTER_INFO ptr) => {
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
                // Picking is re-enabled here without checking its state, and any open material
                // factory pages are destroyed before the callback runs.
                ManagerBase<PickController>.instance.enabled = true;
                // 구재료 공장 UI 제거
                if (GameObject.Find("OldDrumControllPage(Clone)") != null)
                    Destroy(GameObject.Find("OldDrumControllPage(Clone)"));
				// 신재료 공장 UI 제거
				if (GameObject.Find ("CloudFactoryPage(Clone)") != null)
					Destroy (GameObject.Find("CloudFactoryPage(Clone)"));
				
				if (button1Click != null)
					button1Click();
				
				// Records this friend as the visit target; the popup is destroyed right after.
				ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(fidx);
				Destroy(gameObject);
			}
		});
		
		// Unlike the other buttons, LetterClick does not destroy the popup.
		button2.SetInputDelegate(LetterClick);
		
		button3.SetInputDelegate((ref POINTER_INFO ptr) => {
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
                if (ManagerBase<PickController>.instance.enabled == false)
                {
				    ManagerBase<PickController>.instance.enabled = true;       
                    if (mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
					    mainCam.GetComponent<CameraController>().isFreezed = false;
                }
				if (button3Action != null)
					button3Action();
		
				Destroy(gameObject);
			}
		});
		
		return this;
	}
	
	public PopupTypeInfo SetTitle(string title)
	{
		SetTitle(title, Color.black);
		return this;
	}
	
	public PopupTypeInfo SetTitle(string title, Color color)
	{
		// Looks for a Title child under obj, not under this popup's own transform; the plain
		// overload uses black.
		SpriteText spriteText	= obj.transform.FindChild("Title").gameObject.GetComponent<SpriteText>();
		spriteText.Text = title;
		spriteText.Color = color;
		return this;
	}
	
	public PopupTypeInfo SetExplanation(string explanation)
	{
		SetExplanation(explanation, Color.black);
		return this;
	}
	
	public PopupTypeInfo SetExplanation(string explanation, Color color)
	{
		SpriteText spriteText	= obj.transform.FindChild("explanation").gameObject.GetComponent<SpriteText>();
		spriteText.Text			= explanation;	
		spriteText.Color 		= color;
		return this;
	}
	
	public PopupTypeInfo SetExplanationRePosition(Vector3 pos)
	{
		obj.transform.FindChild("explanation").gameObject.transform.localPosition = pos;
		return this;
	}
	
	public PopupTypeInfo SetButtonType(params ButtonType[] type)
	{
		// The first entry sizes buttonName1 and the second sizes buttonName2; further entries only
		// count toward the button total. At least one entry is needed, since type[0] is read
		// directly. An immediately first entry skips all resizing but still sets the button count.
		if (type[0]	!= ButtonType.immediately)
		{

			if (type[0] == ButtonType.cancel)
			{
                buttonName1.autoResize = true;
				// Label pixel sizes per type are cancel 60x26, add 46x24 and visit 47x24. Other
				// types keep the current size but still refresh UVs.
				buttonName1.SetPixelDimensions( new Vector2(60, 26) );
			}
		
			if (type[0] == ButtonType.add)
			{
                buttonName1.autoResize = true;
				buttonName1.SetPixelDimensions( new Vector2(46, 24) );
			}
		
			if (type[0] == ButtonType.visit)
			{
                buttonName1.autoResize = true;
				buttonName1.SetPixelDimensions( new Vector2(47, 24) );
			}

			buttonName1.UpdateUVs();
		
			if (type.Length > 1)
			{
				if (type[1] == ButtonType.cancel)
				{
                    buttonName2.autoResize = true;
					buttonName2.SetPixelDimensions( new Vector2(60, 26) );
				}
			
				if (type[1] == ButtonType.add)
				{
                    buttonName2.autoResize = true;
					buttonName2.SetPixelDimensions( new Vector2(46, 24) );
				}
			
				if (type[1] == ButtonType.visit)
				{
                    buttonName2.autoResize = true;
					buttonName2.SetPixelDimensions( new Vector2(47, 24) );
				}

                buttonName2.UpdateUVs();
			}
		}
		
		// Example: SetButtonType(visit, cancel) sizes the labels 47x24 and 60x26, then shows two
		// buttons.
		SetButtonNumber (type.Length);

		return this;
	}
	
	public PopupTypeInfo SetButtonNumber(int number)
	{
		// Only counts 0, 1 and 2 are handled; any other count leaves visibility and positions
		// unchanged. One button is centered at x 0, two sit at x -89 and 96. Labels use z -7 while
		// buttons use z -3.
		switch (number)
		{
		case 0:
			button1.Hide(true);
			buttonName1.Hide(true);
			button2.Hide(true);
			buttonName2.Hide(true);
			break;
			
		case 1:
			button1.Hide(false);
			buttonName1.Hide(false);
			button2.Hide(true);
			buttonName2.Hide(true);
			button1.transform.localPosition = new Vector3(0, -129, -3);
			buttonName1.transform.localPosition = new Vector3(0, -129, -7);
			break;
			
		case 2:
			button1.Hide(false);
			buttonName1.Hide(false);
			button2.Hide(false);
			buttonName2.Hide(false);
			button1.transform.localPosition = new Vector3(-89, -129, -3);
			button2.transform.localPosition = new Vector3(96, -129, -3);
			buttonName1.transform.localPosition = new Vector3(-89, -129, -7);
			buttonName2.transform.localPosition = new Vector3(96, -129, -7);
			break;
		}
		return this;
	}
	
	public PopupTypeInfo SetIconMaterial(Material mtrl)
	{
        photoImage.renderer.material = mtrl;
		return this;
	}
	
	public PopupTypeInfo SetIconImageSize(Vector2 sizes)
	{
		// Sets the sprite's lower-left pixel, which places its UV window on the texture, then
		// refreshes the UVs so the change takes effect.
		photoImage.SetLowerLeftPixel(sizes);
		photoImage.UpdateUVs();
		return this;
	}
	
	public PopupTypeInfo SetIconImagePixeldimensions(Vector2 pixels)
	{
		photoImage.SetPixelDimensions(pixels);
		photoImage.UpdateUVs();
		return this;
	}
	
	public PopupTypeInfo SetUseImageBackground(bool used)
	{
		if (!used)
		{
			// The child is destroyed, so a later call with true does not bring it back.
			Destroy(obj.transform.FindChild("ImageBackground").gameObject);
		}
		return this;
	}

    Vector3 Getposition(float x, float y, float z)
    {
        tempPos.x = x;
        tempPos.y = y;
        tempPos.z = z;

        return tempPos;
    }

    private void SetFriendShipGrade(int myGrade, int friendGrade)
    {
        Debug.Log(myGrade + " // " + friendGrade);
        // Each clover stands for two grade points. Example: grade 7 gives 3 full clovers with a
        // remainder of 1, so clovers 3 and 4 are disabled and a half clover is placed over clover
        // 3.
        int up_my   = myGrade / 2;
        int down_my = myGrade % 2;

        int up_friend   = friendGrade / 2;
        int down_friend = friendGrade % 2;

        for (int i = up_my; i < 5; i ++)
            clovers[i].controlIsEnabled = false;

        if (down_my > 0)
        {
            // A new half-clover instance goes under the row's parent, at the covered clover's
            // position with z reduced by 1.
            GameObject half_my  = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab_UI/Common/clover1_half")) as GameObject;
            half_my.transform.parent        = clovers[0].transform.parent;
            half_my.transform.localScale    = Vector3.one;
            Vector3 myCloverPos             = clovers[up_my].transform.localPosition;
            half_my.transform.localPosition = new Vector3(myCloverPos.x, myCloverPos.y, myCloverPos.z - 1);
        }

        for (int i = up_friend; i < 5; i ++)
            clovers[i + 5].controlIsEnabled = false;

        if (down_friend > 0)
        {
            GameObject half_friend = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab_UI/Common/clover1_half")) as GameObject;
            half_friend.transform.parent        = clovers[6].transform.parent;
            half_friend.transform.localScale    = Vector3.one;
            Vector3 friendCloverPos             = clovers[up_friend + 5].transform.localPosition;
            half_friend.transform.localPosition = new Vector3(friendCloverPos.x, friendCloverPos.y, friendCloverPos.z - 1);
        }
    }

	private void LetterClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();		// 테마 셋팅에서도 사운드가 재생되는 경우가 있음. 이럴경우 끊기네요.
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			// Opens the talk letter page addressed to fidx and objName, then runs button2Action.
			ManagerBase<UIFullController>.instance.CreateLatterBox(LatterPageType.TalkLatterPage, fidx, objName);
			if (button2Action != null)
				button2Action();
		}
	}
	
	private void VisitClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Records the friend index held in GameInfo, not fidx, as the visit target. It then
			// destroys the popup and unfreezes the main camera if one with a CameraController
			// exists.
			ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(Singleton<GameInfo>.instance.friendIdx);
			Destroy(gameObject);
			
			// 튜토리얼의 메인으로 가면서 카메라 freeze 마저 제거
			if (Camera.main != null && Camera.main.GetComponent<CameraController>() != null)
				Camera.main.GetComponent<CameraController>().isFreezed = false;
		}
	}
}
