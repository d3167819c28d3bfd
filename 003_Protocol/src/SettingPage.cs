/*
 * Builds and runs a settings popup whose rows (push, graphics, music, effect sound, and optional
 * invite-code, coupon and drop-out rows) are prefab containers added to a scroll list in Start.
 * The platform checks and UserInfo flags in Start decide which optional rows are added and which
 * are destroyed. Start also labels every row from LanguageMgr text IDs and attaches tap delegates.
 * The handlers play the select sound, then open sub-popups, flip OptionMgr flags, or destroy this
 * page. LogOutAction picks exactly one logout sequence by platform; each sequence resets shared
 * user, worker and auth state and then loads a scene.
 */
using System;
using UnityEngine;

public class SettingPage : GUIControllerBase {
	
	/// <summary>
	/// Rows appear in the order they are added in Start: the four fixed rows first, then the invite
	/// and coupon rows, then the drop-out row last.
	/// </summary>
	public UIScrollList mScrolList;

	/// <summary>
	/// The button fields are found by the child name "Button" inside each container in Start, so
	/// they are null until Start has run.
	/// </summary>
	BTButton pushButton	;
	BTButton mGraphicButton;
	BTButton mDropOutBtn;
	BTButton mCoupon;
	BTButton mInviteButton;
	UIStateToggleBtn BGMButton;
	UIStateToggleBtn effectButton;

	public UIButton exitButton;

	/// <summary>
	/// Containers that Start does not add to the scroll list are destroyed, except the invite
	/// container outside Japan, which is neither added nor destroyed.
	/// </summary>
	public GameObject mContainer_Push;
	public GameObject mContainer_Graphic;
	public GameObject mContainer_BGM;
	public GameObject mContainer_EffectSound;
	public GameObject mContainer_DropOut;
	public GameObject mContainer_CouPon;
	public GameObject mContainer_InviteCode;

	public BTButton logoutButton;

	public SpriteText mTitle;


	Vector2 offPos;
	Vector2 onPos;
	Vector3 tempPos;

	bool mIsKakao = false;

	// Use this for initialization
	void Start () {

		// When certificationCode is 2, a GuestButton prefab is placed where the logout button
		// sits. The logout button keeps its x and y, and only its z changes to 10000.
		int cc = Singleton< UserInfo>.instance.certificationCode;
		Debug.Log("certificationCode : " + cc);

		if(cc == 2)
		{
			GameObject tempObj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/GuestButton")) as GameObject;
			tempObj.transform.parent = this.transform;
			tempObj.transform.localPosition = logoutButton.transform.localPosition;
			Debug.LogWarning(tempObj.transform.localPosition);

			logoutButton.transform.localPosition = new Vector3(logoutButton.transform.localPosition.x, logoutButton.transform.localPosition.y, 10000);
		}

        // The camera is frozen whenever a CameraController exists. None of the code in this class
        // sets isFreezed back to false.
        if (Camera.mainCamera.GetComponent<CameraController>() != null)
        {
            Camera.mainCamera.GetComponent<CameraController>().isFreezed = true;
        }

        this.exitButton.SetInputDelegate(this.exitClick);
		offPos = new Vector2(764, 430);
		onPos = new Vector2(719, 430);
		// SetText_shadow is inherited from GUIControllerBase. Its text, like every label in this
		// method, is looked up by number through LanguageMgr.GetEtc(...).explanation.
		SetText_shadow(mTitle, Singleton< LanguageMgr >.instance.GetEtc(50453).explanation);


		mScrolList.AddItem(mContainer_Push);
		mScrolList.AddItem(mContainer_Graphic);
		mScrolList.AddItem(mContainer_BGM);
		mScrolList.AddItem(mContainer_EffectSound);
		// In Japan both extra rows are gated by UserInfo flags. Elsewhere the coupon row is always
		// added.
		if(PlatformMgr.instance.isJapan())
		{
			if (Singleton<UserInfo>.instance.IsUseInviteCode) //Setting 에서 -- Invite Code 넣기.
			{
				mScrolList.AddItem(mContainer_InviteCode);
				(mContainer_InviteCode.transform.FindChild("Label").GetComponent< SpriteText >()as SpriteText).Text = Singleton<LanguageMgr>.instance.GetEtc(50936).explanation;
				mInviteButton = mContainer_InviteCode.transform.Find("Button").GetComponent< BTButton >();
				mInviteButton.SetInputDelegate(InviteButtonClick);
				mInviteButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50776).explanation;
				// Once GetInviteFriend returns true, the invite button stays visible but disabled.
				// Otherwise it is explicitly enabled.
				if(Singleton<OptionMgr>.instance.GetInviteFriend()) // 보상받았다면...버튼을 비활성화시킨다.
				{
					mInviteButton.controlIsEnabled = false;
				}
				else
				{
					mInviteButton.controlIsEnabled = true;
				}
			}
			else
			{
				GameObject.Destroy(mContainer_InviteCode);
			}
			if(Singleton<UserInfo>.instance.IsUsePromotionCoupon) // Setting 에서 - 쿠폰 넣기
			{
				mScrolList.AddItem(mContainer_CouPon);
				(mContainer_CouPon.transform.FindChild("Label").GetComponent< SpriteText >()as SpriteText).Text = Singleton< LanguageMgr >.instance.GetEtc(50775).explanation;
				mCoupon = mContainer_CouPon.transform.Find("Button").GetComponent< BTButton >();
				mCoupon.SetInputDelegate(CouponButtonClick);
				mCoupon.Text = Singleton< LanguageMgr >.instance.GetEtc(50776).explanation;
			}
			else
			{
				GameObject.Destroy(mContainer_CouPon);
			}
		}
		else
		{
			mScrolList.AddItem(mContainer_CouPon);
			(mContainer_CouPon.transform.FindChild("Label").GetComponent< SpriteText >()as SpriteText).Text = Singleton< LanguageMgr >.instance.GetEtc(50775).explanation;
			mCoupon = mContainer_CouPon.transform.Find("Button").GetComponent< BTButton >();
			mCoupon.SetInputDelegate(CouponButtonClick);
			mCoupon.Text = Singleton< LanguageMgr >.instance.GetEtc(50776).explanation;
		}

		pushButton			= mContainer_Push.transform.Find("Button").GetComponent< BTButton >();
		mGraphicButton      = mContainer_Graphic.transform.Find("Button").GetComponent< BTButton >();
		BGMButton			= mContainer_BGM.transform.Find("Button").GetComponent< UIStateToggleBtn >();
		effectButton		= mContainer_EffectSound.transform.Find("Button").GetComponent< UIStateToggleBtn >();

        pushButton.SetInputDelegate(this.PushButtonClick);

		// Below BEST performance the graphics button is set to DISABLED and gets no delegate, so
		// tapping it does nothing.
		if(StructureController.GetSystemPerformance() != SystemPerformance.BEST)
		{
			mGraphicButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			mGraphicButton.SetInputDelegate(this.GraphicButtonClick);
		}
		
		BGMButton.SetInputDelegate(this.BGMButtonClick);
		effectButton.SetInputDelegate(this.EffectButtonClick);

                // The drop-out row exists only for the Kakao auth platform. Its button starts the
                // two-step confirmation in DropOutKaKaoClick.
                if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
                {
                    mScrolList.AddItem(mContainer_DropOut);


                    mDropOutBtn = mContainer_DropOut.transform.Find("Button").GetComponent< BTButton >();
                    mDropOutBtn.SetInputDelegate(DropOutKaKaoClick);
                    mDropOutBtn.Text = Singleton< LanguageMgr >.instance.GetEtc(50428).explanation;
                    (mContainer_DropOut.transform.FindChild("Label").GetComponent< SpriteText >()as SpriteText).Text = Singleton< LanguageMgr >.instance.GetEtc(50431).explanation;
		
                }
                else
                {
                    GameObject.Destroy(mContainer_DropOut);
                }
		logoutButton.SetInputDelegate(this.LogoutButtonClick);

		(mContainer_Push.transform.Find("Text").GetComponent< SpriteText >()as SpriteText).Text			= Singleton< LanguageMgr >.instance.GetEtc(50169).explanation;
		(mContainer_Push.transform.FindChild("Label").GetComponent< SpriteText >()as SpriteText).Text		= Singleton< LanguageMgr >.instance.GetEtc(50170).explanation;
		(mContainer_Graphic.transform.FindChild("Label").GetComponent< SpriteText >()as SpriteText).Text	= Singleton< LanguageMgr >.instance.GetEtc(50457).explanation;
		(mContainer_BGM.transform.FindChild("Label").GetComponent< SpriteText >()as SpriteText).Text		= Singleton< LanguageMgr >.instance.GetEtc(50171).explanation;
		(mContainer_EffectSound.transform.FindChild("Label").GetComponent< SpriteText >()as SpriteText).Text= Singleton< LanguageMgr >.instance.GetEtc(50172).explanation;

		pushButton.Text				= Singleton< LanguageMgr >.instance.GetEtc(50235).explanation;
		mGraphicButton.Text			= Singleton< LanguageMgr >.instance.GetEtc(50235).explanation;
		
		// Toggle state 0 is paired with text 50173 when the flag is on, and state 1 with text
		// 50330 when it is off. The click handlers below use the same pairing.
		if(Singleton<OptionMgr>.instance.GetBGM())
		{
			BGMButton.SetToggleState(0);
			BGMButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50173).explanation;
		}
		else
		{
			BGMButton.SetToggleState(1);
			BGMButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50330).explanation;
		}	
		
		if(Singleton<OptionMgr>.instance.GetFxSound())
		{
			effectButton.SetToggleState(0);
			effectButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50173).explanation;
		}
		else
		{
			effectButton.SetToggleState(1);
			effectButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50330).explanation;
		}	

		logoutButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50152).explanation;
	}
    
	/// <summary>
	/// Every tap handler checks for a TAP event first, so other pointer events on the button are
	/// ignored.
	/// </summary>
	private void PushButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			// Push and graphics settings open as separate popup prefabs through GUIControlMgr, and
			// this page stays open behind them.
			ManagerBase< GUIControlMgr >.instance.AddPopUpObj("UI_Prefab/SettingPage_Push");
			
        }
    }
	
	
	private void GraphicButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			ManagerBase< GUIControlMgr >.instance.AddPopUpObj("UI_Prefab/SettingPage_Graphic");
			
		}
	}

	private void CouponButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			// The coupon popup is created before this page is destroyed, so the page does not come
			// back when the coupon popup closes.
			GUIPopupController.instance.CreateCoupon();
			Destroy(this.gameObject);
		}
	}


	/// <summary>
	/// The Android side receives all three current flags together. It is called after an OptionMgr
	/// flag has already been flipped, so it receives the new values.
	/// </summary>
	private void SetSound()
	{
		EtceteraBindingAndroid.SetSound(ManagerBase<PushMgr>.instance.isPush, Singleton<OptionMgr>.instance.GetBGM(), Singleton<OptionMgr>.instance.GetFxSound());
	}

    private void DropOutKaKaoClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			// Account deletion requires two confirmations. The first box offers dropOut/cancel and
			// the second okay/cancel. ReqKakaoDelAccount is sent only from the second box's click
			// delegate, and PlatformUnRegister runs only after the server reply.
			PopupTypeWarning box = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50428).explanation, Singleton<LanguageMgr>.instance.GetEtc(50398).explanation);
			box.SetButtonType(ButtonType.dropOut, ButtonType.cancel);
			box.SetButtonClick(()=>
			                   {

				PopupTypeWarning box2 = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50428).explanation, Singleton<LanguageMgr>.instance.GetEtc(50430).explanation);
				box2.SetButtonType(ButtonType.okay, ButtonType.cancel);
				box2.SetButtonClick(()=>
				                    {
					ProtocolMgr.instance.userProtocol.ReqKakaoDelAccount(()=>
					{
						EtceteraBindingAndroid.PlatformUnRegister();
					});
				});
			});
		}
    }

	private void BGMButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			// The stored BGM flag is inverted first. The text and playback branch below is then
			// chosen from the button's StateNum, not from the OptionMgr value.
			Singleton<OptionMgr>.instance.SetBGM(!Singleton<OptionMgr>.instance.GetBGM());
			
			if(BGMButton.StateNum == 0)
			{
				BGMButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50330).explanation;
				// StateNum 0 sets the 50330 text and stops the music, matching the pairing set up
				// in Start.
				SoundMgr.instance.StopBGM();
			}
			else
			{
				BGMButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50173).explanation;
				// Re-enabling music restarts the track for the current scene. Every Battle_ scene
				// shares one battle track, and scenes not listed start no music.
				switch(GlobalSceneController.instance.currentScene)
				{
				case SceneType.Login:            SoundMgr.instance.PlayBGM("Sound/sound_bgm_title"); break;
				case SceneType.Main:             SoundMgr.instance.PlayRandomBGM(true, "Sound/sound_bgm_field_01", "Sound/field_ambient"); break;
				case SceneType.CombatLobby:      SoundMgr.instance.PlayBGM("Sound/Battle/bgm_battlelight_001");break;
				case SceneType.Battle_Pig:
				case SceneType.Battle_Bear:
				case SceneType.Battle_Cow:
				case SceneType.Battle_Crab:
				case SceneType.Battle_Dragon:                  	SoundMgr.instance.PlayBGM("Sound/Battle/bgm_battle_001"); break;	
				case SceneType.AnotherLand:						SoundMgr.instance.PlayRandomBGM(true, "Sound/bgm_field_001", "Sound/field_ambient"); break;
				}
			}
			SetSound();
		}
	}
	
	private void EffectButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			// This follows the same pattern as BGMButtonClick, but the state-0 branch stops
			// nothing, because effects are played one clip at a time.
			Singleton<OptionMgr>.instance.SetFxSound(!Singleton<OptionMgr>.instance.GetFxSound());
			
			if(effectButton.StateNum == 0)
			{
				effectButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50330).explanation;
			}
			else
			{
				effectButton.Text = Singleton< LanguageMgr >.instance.GetEtc(50173).explanation;
				// The select clip is replayed in the enabled branch after the flag flip, so the
				// effect sound can be heard once it is turned back on.
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			}
			
			SetSound();
		}
	}
	
	void KakaoPlusButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			// The event is applied only when sendKakaoPlusFriend returns true and the user id is
			// not already in AuthMgr.plusList. A false return shows an error box with only an okay
			// button.
			if(EtceteraBindingAndroid.sendKakaoPlusFriend(ManagerBase< AuthMgr >.instance.kakaoUserinfo.kkoId))
            {
                if(ManagerBase< AuthMgr >.instance.plusList.Contains(ManagerBase< AuthMgr >.instance.kakaoUserinfo.kkoId) == false)
                {
                    // In the Main scene, the ReqEventApply callback shrinks the "StatusInfo/btn"
                    // UIButton to size 0,0. In other scenes the callback does nothing.
                    ProtocolMgr.instance.userProtocol.ReqEventApply( 1, ()=>{
						GameObject obj;
						switch(GlobalSceneController.instance.currentScene)
						{
						case SceneType.Main:
							obj = GameObject.Find("StatusInfo/btn");
							obj.GetComponent< UIButton >().SetSize(0,0);
							break;
						}
                    });
                }
            }
            else
            {
                PopupTypeWarning contamination = GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50642).explanation);
                contamination.SetButtonType(new ButtonType[]{ ButtonType.okay});
            }
		}
	}
	
	private void exitClick(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip();  
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            Destroy(this.gameObject);
        }
	}
	
	private void LogoutButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();  
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			// Logging out always goes through a confirmation box. LogOutAction runs only from that
			// box's click delegate.
			PopupTypeWarning dangerContainmentMessageBox = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50152).explanation, Singleton<LanguageMgr>.instance.GetEtc(50454).explanation);
			dangerContainmentMessageBox.SetButtonType( ButtonType.okay, ButtonType.cancel);
			dangerContainmentMessageBox.SetButtonClick( LogOutAction );
		}
	}

	private void LogOutAction()
	{
        // The indicator is switched on, and quest and watcher state is cleared, before any
        // platform branch is chosen. All of this happens whichever branch follows.
        EZGUIController.instance.IsIndiCator(true);

        EventSystem.instance.QuestSystemClear();
        EventSystem.instance.WatcherClear();

		// Cyronex is checked before targetAuthPlatform, and each branch returns, so only one logout
		// path runs. It runs the platform logout first and sends ReqLogout from its callback.
		if(PlatformMgr.instance.isCyronex()) 
		{
			PlatformMgr.instance.Logout((string param)=>
			                            {
				ProtocolMgr.instance.userProtocol.ReqLogout( 1, ()=>{
					
					Debug.Log("LogOut : receive ReqLogout");

					// The Cyronex path resets two popup PlayerPrefs keys and clears GameInfo. The
					// Wesocial path below does neither.
					PlayerPrefs.SetInt("is_show_question_popup", 0);
					PlayerPrefs.SetInt("is_show_warning_popup", 0);
					PlayerPrefs.Save();

					Singleton<GameInfo>.instance.Clear();


					EZGUIController.instance.IsIndiCator(false);
					Singleton<UserInfo>.instance.WorkerCount = 0;
					Singleton<UserInfo>.instance.totalWorkerCount = 0;
					ManagerBase< LandMgr >.instance.workingWorkerCount = 0;
					// Every server-logout path ends with certificationCode set to 3, worker counts
					// set to 0, auth status cleared and the UI camera turned on, in that order,
					// before the scene load.
					Singleton<UserInfo>.instance.certificationCode = 3;
					
					
					ManagerBase< AuthMgr >.instance.SetPlatfromStatusClear();
					
					ManagerBase< GUIControlMgr >.instance.SetUICameraOn();
					
					// Cyronex returns to the Logo scene; the Wesocial paths load Login.
					GlobalSceneController.instance.LoadLevel( SceneType.Logo, true, false);
				});
			});

			return;

		}

		if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial)
		{
			// Wesocial logs out with the server only, with no platform logout call, and then
			// reloads the Login scene.
			ProtocolMgr.instance.userProtocol.ReqLogout( 1, ()=>{
				
				EZGUIController.instance.IsIndiCator(false);
				Singleton<UserInfo>.instance.WorkerCount = 0;
				Singleton<UserInfo>.instance.totalWorkerCount = 0;
				ManagerBase< LandMgr >.instance.workingWorkerCount = 0;
				Singleton<UserInfo>.instance.certificationCode = 3;


				ManagerBase< AuthMgr >.instance.SetPlatfromStatusClear();
				
				ManagerBase< GUIControlMgr >.instance.SetUICameraOn();

				GlobalSceneController.instance.LoadLevel( SceneType.Login, true, false);
			});
			return;
		}

		// Kakao sends no ReqLogout. It clears GameInfo and hands off to the Android platform
		// logout, and this method neither loads a scene nor switches the indicator off on this
		// path.
		if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
		{
			Singleton<GameInfo>.instance.Clear();
			EtceteraBindingAndroid.PlatformLogout();
			return;
		}
        if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial) {
            ProtocolMgr.instance.userProtocol.ReqLogout(1, () => {
                EZGUIController.instance.IsIndiCator(false);
                // Any active Facebook or Twitter session is closed before the local state is
                // reset.
                if (FacebookAndroid.isSessionValid()) {
                    FacebookAndroid.logout();
                }
                if (TwitterAndroid.isLoggedIn()) {
                    TwitterAndroid.logout();
                }
                if (FacebookAndroid.isSessionValid()) {
                    FacebookAndroid.logout();
                }
                if (TwitterAndroid.isLoggedIn()) {
                    TwitterAndroid.logout();
                }

                // When the original auth platform is Facebook, childrenAuthPlatform is set back to
                // Facebook so the next login uses it.
                if (GlobalSceneController.instance.originalAuthPlatform == TargetAuthPlatform.Facebook) {
                    GlobalSceneController.instance.childrenAuthPlatform = TargetAuthPlatform.Facebook;
                }

                PlayerPrefs.SetInt("is_show_question_popup", 0);
                PlayerPrefs.SetInt("is_show_warning_popup", 0);
                // Besides the two popup keys, get_SNS_auto_login is also reset to 0. Save writes
                // all three keys at once.
                PlayerPrefs.SetInt("get_SNS_auto_login", 0);
                PlayerPrefs.Save();

                Singleton<GameInfo>.instance.Clear();
                Singleton<UserInfo>.instance.WorkerCount = 0;
                Singleton<UserInfo>.instance.totalWorkerCount = 0;
                ManagerBase<LandMgr>.instance.workingWorkerCount = 0;
                Singleton<UserInfo>.instance.certificationCode = 3;

                ManagerBase<AuthMgr>.instance.SetPlatfromStatusClear();

                ManagerBase<GUIControlMgr>.instance.SetUICameraOn();

                GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
            });
        }
	}

	private void InviteButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			// Like the coupon handler, this creates the invite popup first and then destroys this
			// settings page.
			GUIPopupController.instance.CreateInvite();
			Destroy(this.gameObject);
		}
	}

}
