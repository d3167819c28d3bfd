/*
 * Builds a popup about a friend in stages. SetObject must run first: it stores the host object,
 * friend index, building index and name, fetches the friend's record, writes fixed labels and
 * wires the exit and two action buttons. Each of those buttons re-enables picking, unfreezes the
 * camera outside the Login scene, fires its optional callback and destroys the popup. Chainable
 * setters then adjust the buttons and background, SetType removes the widgets the chosen status
 * does not use, and the SetReward family fills reward and time texts. The explanation helpers look
 * up children of the stored host object by name, so they depend on SetObject having set it.
 */
using System;
using UnityEngine;

public class PopupTypeAlba_Renew : GUIControllerBase
{
	/// <summary>
	/// Only State_Req and State_Response have layouts in ChangeType; the other values leave the
	/// popup as it is.
	/// </summary>
	public enum AlbaPopup_Status
	{
		State_Req = 0, // 명예 아르바이트 요청창
		State_ReqToMe,
		State_Response, //명예 아르바이트 요청 옴
		State_Accept,   //승낙
		State_AcceptToMe,
		State_Reject,   //거절
		State_RejectMe,
		State_Complete, // 명예 아르비아트 보상창
	}

	private GameObject obj;
	private long fidx;
	private string fname;
	private int both;
	private long bldgIdx;

	public System.Action button1Click;
	public System.Action button2Click;
	public System.Action exitClick;
	public System.Action SavedAlbaInfo;

	public BTButton exitButton;
	public BTButton button1 = null;
	public BTButton button2 = null;
	public BTButton button3 = null;
	
	public SimpleSprite picture;
	public GameObject mFriendBase;

	public SpriteText RewardSymbol;
	public SpriteText mFriendName;
	public SpriteText mFriendLevel;
	public SpriteText mMyRapport;
	public SpriteText mFriendRapport;

	public SpriteText mTitle;

	/// <summary>
	/// Five clover toggles per side. SetFriendShipGrade indexes them from 0 to 4, so each array
	/// needs five assigned entries.
	/// </summary>
	public UIStateToggleBtn[] mMyClovers = new UIStateToggleBtn[5];
	public UIStateToggleBtn[] mFriendClovers = new UIStateToggleBtn[5];

	public SpriteText CoinReward;
	public SpriteText ExpReward;
	public SpriteText TimeReward;
	public SpriteText HeartReward;

	private PlayerTooltipPage m_PlayerTooltip;

	public Transform mTransBuildingPos;


	private Vector3 tempPos = Vector3.one;

	private UserInfo.FriendInfo friendInfo;

	/// <summary>
	/// Read by ChangeType; set it through SetType so the matching layout is applied.
	/// </summary>
	public AlbaPopup_Status CurrentStatus;
	
	public PopupTypeAlba_Renew SetObject( GameObject _obj, long _fidx, long _bldgIdx, string _name )
	{
		obj = _obj;
		fidx = _fidx;
		fname = _name;
		bldgIdx = _bldgIdx;
		
		// The fetched record is kept for later steps: the level is shown below and the
		// State_Response layout reads its name.
		friendInfo = Singleton<UserInfo>.instance.GetFollowingByIdx( fidx );

		mFriendName.Text = fname;
		// A level below 1 blanks both the number and its "LV" caption rather than showing a value.
		if( friendInfo.level < 1 ) {
			mFriendLevel.Text = string.Empty;
			mFriendLevel.transform.FindChild( "LV" ).GetComponent< SpriteText >().Text = string.Empty;
		}
		else {
			mFriendLevel.Text = friendInfo.level.ToString();
			mFriendLevel.transform.FindChild( "LV" ).GetComponent< SpriteText >().Text = Singleton< LanguageMgr >.instance.GetEtc( 50434 ).explanation;
		}

		button1.Text = Singleton< LanguageMgr >.instance.GetEtc( 50326 ).explanation;
		button2.Text = Singleton< LanguageMgr >.instance.GetEtc( EtcData.EtcIdx.cancel ).explanation;
		RewardSymbol.Text = Singleton< LanguageMgr >.instance.GetEtc( 50250 ).explanation;

		// Captured once here, so the handlers below unfreeze whichever camera was main when the
		// popup was set up.
		Camera mainCam = Camera.main;

		exitButton.SetInputDelegate( delegate( ref POINTER_INFO ptr ) {
												if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
													SoundMgr.instance.StopClip();
													SoundMgr.instance.PlayClip( SoundMgr.instance.soundName.select );
													// Picking is re-enabled only if it had been
													// disabled. The camera is unfrozen only when it has
													// a CameraController and the current scene is not
													// Login.
													if( !ManagerBase<PickController>.instance.enabled ) {
														ManagerBase<PickController>.instance.enabled = true;
														if( mainCam.GetComponent< CameraController >() != null && GlobalSceneController.instance.currentScene != SceneType.Login )
															mainCam.GetComponent< CameraController >().isFreezed = false;
													}

													if( exitClick != null )
														exitClick();

													// The popup destroys itself after the callback, so
													// callbacks run while it still exists.
													Destroy( this.gameObject );
												}
		} );

		// Same close sequence as the exit button, but it plays a fixed select clip path and calls
		// button1Click.
		button1.SetInputDelegate( delegate( ref POINTER_INFO ptr ) {

			if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
				if( !ManagerBase<PickController>.instance.enabled ) {
					ManagerBase<PickController>.instance.enabled = true;
					if( mainCam.GetComponent< CameraController >() != null && GlobalSceneController.instance.currentScene != SceneType.Login )
						mainCam.GetComponent< CameraController >().isFreezed = false;
				}

				if( button1Click != null )
					button1Click();

				Destroy( this.gameObject );
			}
		} );

		button2.SetInputDelegate( delegate( ref POINTER_INFO ptr ) {
			if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
				if( !ManagerBase<PickController>.instance.enabled ) {
					ManagerBase<PickController>.instance.enabled = true;
					if( mainCam.GetComponent< CameraController >() != null && GlobalSceneController.instance.currentScene != SceneType.Login )
						mainCam.GetComponent< CameraController >().isFreezed = false;
				}

				if( button2Click != null )
					button2Click();

				Destroy( this.gameObject );
			}
		} );

		return this;
	}

	/// <summary>
	/// These helpers find a child by exact name under the host object from SetObject; the NotUse
	/// variants destroy that child's GameObject instead of writing to it.
	/// </summary>
	void SetExplanation(string explanation)
	{
		SpriteText text = obj.transform.FindChild("explanation").gameObject.GetComponent<SpriteText>();
		text.Text = explanation;
	}

	void SetExplanation1(string explanation)
	{
		obj.transform.FindChild("explanation1").gameObject.GetComponent<SpriteText>().Text = explanation;
	}

	public void NotUseExplanation1()
	{
		SpriteText text = obj.transform.FindChild("explanation1").gameObject.GetComponent<SpriteText>();
		Destroy(text.gameObject);
	}

	void SetExplanation2(string explanation)
	{
		SpriteText text = obj.transform.FindChild("explanation2").gameObject.GetComponent<SpriteText>();
		text.Text = explanation;
	}

	public void NotUseExplanation2()
	{
		SpriteText text = obj.transform.FindChild("explanation2").gameObject.GetComponent<SpriteText>();
		Destroy(text.gameObject);
	}

	public void NotUseExplanation3()
	{
		SpriteText text = obj.transform.FindChild("explanation3").gameObject.GetComponent<SpriteText>();
		Destroy(text.gameObject);
	}

	void SetExplanation3(string explanation)
	{
		SpriteText text = obj.transform.FindChild("explanation3").gameObject.GetComponent<SpriteText>();
		text.Text = explanation;
	}

	/// <summary>
	/// The first element labels or removes button1 and is read unconditionally, so an empty call
	/// throws. An optional second element labels button2. Passing immediately as the first element
	/// leaves every button untouched.
	/// </summary>
	public PopupTypeAlba_Renew SetButtonType(params ButtonType[] type)
	{
		Debug.Log("type = "+ type[0]);
		if ( type[0] != ButtonType.immediately )
		{
			if(type[0] == ButtonType.cancel)
			{
				button1.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
				Destroy(button3.gameObject);
			}

			if(type[0] == ButtonType.add)
			{
				button1.Text = Singleton<LanguageMgr>.instance.GetEtc(50165).explanation;
				Destroy(button3.gameObject);
			}

			// visit removes button1 and puts its label on button3 instead.
			if(type[0] == ButtonType.visit)
			{
				Destroy(button1.gameObject);
				button3.Text = Singleton<LanguageMgr>.instance.GetEtc(50166).explanation;

			}


			if(type.Length > 1)
			{
				if(type[1] == ButtonType.cancel)
				{
					button2.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
					Destroy(button3.gameObject);
				}
				
				if(type[1] == ButtonType.add)
				{
					button2.Text = Singleton<LanguageMgr>.instance.GetEtc(50165).explanation;
					Destroy(button3.gameObject);
				}
				
				// A visit second entry also removes button1, even when the first entry has just
				// labelled it.
				if(type[1] == ButtonType.visit)
				{
					button2.Text = Singleton<LanguageMgr>.instance.GetEtc(50166).explanation;
					Destroy(button1.gameObject);
				}
			}
		}


		
		// okay swaps in a button1Click that re-enables picking and unfreezes the object named
		// "Main Camera" while the EZGUIController is visible. The button's own handler still
		// destroys the popup after calling it.
		if(type[0] == ButtonType.okay)
		{
			button1Click = delegate ()
			{
				if (EZGUIController.instance.isVisible)
				{
					ManagerBase<PickController>.instance.enabled = true;
					GameObject mainCamera = GameObject.Find("Main Camera");
					mainCamera.GetComponent<MainCameraController>().isFreezed = false;
				}
				Destroy(this.gameObject);
			};
			Destroy(button3.gameObject);
		}
		
		return this;
	}
	
	/// <summary>
	/// 0 hides both buttons. 1 shows button1 centred at x 0. 2 places the two buttons symmetrically
	/// at x -110 and 110 on the same row. Any other number changes nothing.
	/// </summary>
	public PopupTypeAlba_Renew SetButtonNumber(int number)
	{
		switch (number)
		{
		case 0 :
			button1.Hide(true);
			button2.Hide(true);
			break;
		case 1 :
			button1.Hide(false);
			button1.transform.localPosition = new Vector3(0,-218,-3);
			button2.Hide(true);
			break;
		case 2 :
			button1.Hide(false);
			button2.Hide(false);
			button1.transform.localPosition = new Vector3(-110,-218,-3);
			button2.transform.localPosition = new Vector3(110,-218,-3);
			break;
		}
		
		return this;
	}
	
	/// <summary>
	/// Passing false destroys the host object's "ImageBackground" child; true keeps it.
	/// </summary>
	public PopupTypeAlba_Renew SetUseImageBackground(bool used)
	{
		if ( !used )
			Destroy( obj.transform.FindChild( "ImageBackground" ).gameObject );
		return this;
	}
	
	public void SetType(AlbaPopup_Status iStatus)
	{
		CurrentStatus = iStatus;
		ChangeType();
	}
	
	/// <summary>
	/// Layouts remove widgets with Destroy rather than hiding them, so a later status cannot bring
	/// them back.
	/// </summary>
	public void ChangeType()
	{
		switch(CurrentStatus)
		{
		// Request layout: it drops the photo, the friend block and the time reward, removes
		// button3, and gives the two remaining buttons their request and cancel labels.
		case AlbaPopup_Status.State_Req:
			{
				Destroy(picture);
				CheckGread(fidx);

				Destroy(button3.gameObject);
				button1.Text = Singleton<LanguageMgr>.instance.GetEtc(50326).explanation; 
				button2.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;

				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50627).explanation);
				
				
				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50623).explanation);
				
				
				Destroy(TimeReward.gameObject);
				
				Destroy(mFriendBase.gameObject);
				Destroy(TimeReward.transform.parent.gameObject);
				Destroy(mFriendBase);
				
				break;
				
			}
			
		// Response layout: it shows the friend's photo, the grades and one explanation line built
		// from the name. It drops the other explanation lines, button3 and the coin, exp and heart
		// rewards.
		case AlbaPopup_Status.State_Response:
			{

				if(Singleton<PictureManager>.instance.IsInactiveUser(fidx))//리스트에 없는 사람
				{
					picture.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 4);
					picture.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
					// In this branch the displayed name comes from the friend record with a
					// trailing space, ahead of the explanation text.
					fname = friendInfo.name + " ";
				}
				else	// 리스트에 있는 사람.. 사진을 저장시킨다.
				{
					NetworkBase.getInstance().LoadImage(fidx, picture.transform );
				}

				CheckGread(fidx);
				
				button1.Text = Singleton<LanguageMgr>.instance.GetEtc(50253).explanation; 
				button2.Text = Singleton<LanguageMgr>.instance.GetEtc(50328).explanation;

				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50627).explanation);
				SetExplanation(fname + Singleton<LanguageMgr>.instance.GetEtc(50624).explanation);
				NotUseExplanation1();
				NotUseExplanation2();
				NotUseExplanation3();
				Destroy(button3.gameObject);
				
				Destroy(ExpReward.gameObject);
				Destroy(CoinReward.gameObject);
				Destroy(HeartReward.gameObject);
				
				break;
			}
		}
	}

	/// <summary>
	/// Grades come from the friend record for fidx: i_grade drives the player's clovers and u_grade
	/// drives the friend's. A record with fIdx of 0 or less shows grade 0 on both sides, which sets
	/// all five clovers to state 2.
	/// </summary>
	void CheckGread( long fidx ) {
		UserInfo.FriendInfo friendInfo = Singleton< UserInfo >.instance.GetFollowingByIdx( fidx );

		this.SetText< BTButton >( mFriendBase, "friendClover", Singleton< LanguageMgr >.instance.GetEtc( 50319 ).explanation ); 
		this.SetText< BTButton >( mFriendBase, "myClover",     Singleton< LanguageMgr >.instance.GetEtc( 50318 ).explanation );

		if( friendInfo.fIdx > 0 )
			SetFriendShipGrade( friendInfo.i_grade, friendInfo.u_grade );
		else
			SetFriendShipGrade( 0, 0 );

		// - 상호친구가 아니면 상호친구 표시(하트모양)를 숨김.
		if( !Singleton< UserInfo >.instance.IsBothFriend( fidx ) )
			picture.transform.FindChild( "FriendMark" ).GetComponent< SimpleSprite >().SetSize( 0, 0 );
	}

	/// <summary>
	/// Coin and exp are multiplied by the account's multipliers; for example, coin 100 with
	/// coinMultiple 2 shows 200. Time gets a leading "-", and shows "- 0" when it is zero or
	/// negative. Each label is written only when it is assigned and not destroyed, since the status
	/// layouts remove some.
	/// </summary>
	public void SetReward(double _coin ,double _exp ,double _time, double _heart = 0 )
	{
		string _tempString = "- 0";

		if(_time>0)
		{
			// The int cast truncates fractional seconds before formatting.
			_tempString = "-" + CustomTimer.GetStringTime((int)_time);
		}
		
		if(CoinReward != null)
		{
			CoinReward.Text = (_coin*Singleton<UserInfo>.instance.account.coinMultiple).ToString();
		}
		if(ExpReward != null)
		{
			ExpReward.Text = (_exp*Singleton<UserInfo>.instance.account.expMultiple).ToString();
		}
		if(TimeReward != null)
			TimeReward.Text = _tempString;
		if(HeartReward != null)
			HeartReward.Text = _heart.ToString();
	}


	/// <summary>
	/// Unlike SetReward, coin and exp arrive as strings and go through int.Parse, which throws on
	/// non-numeric text. The time has no "-" prefix and defaults to "0", and heart is shown as
	/// given.
	/// </summary>
	public void SetRewardRandom(string _coin ,string _exp ,double _time, string _heart)
	{
		string _tempString = "0";
		if(_time>0)
		{
			_tempString = CustomTimer.GetStringTime((int)_time);
		}
		
		if(CoinReward != null)
		{
			CoinReward.Text = ((int.Parse(_coin))*Singleton<UserInfo>.instance.account.coinMultiple).ToString();
		}
		if(ExpReward != null)
		{
			ExpReward.Text = ((int.Parse(_exp))*Singleton<UserInfo>.instance.account.expMultiple).ToString();
		}
		if(TimeReward != null)
			TimeReward.Text = _tempString;
		if(HeartReward != null)
			HeartReward.Text = _heart;
	}

	/// <summary>
	/// Writes the second and third explanation lines as a localized caption followed by the
	/// formatted time, or "0" for a non-positive time. Those children must still exist, so this
	/// cannot follow NotUseExplanation1 or NotUseExplanation2.
	/// </summary>
	public void SetRewardTime( double _ProductTime, double _AlbaTime )
	{
		string _tempString1 = "0";
		string _tempString2 = "0";
		
		if(_ProductTime>0)
		{
			_tempString1 = CustomTimer.GetStringTime((int)_ProductTime);
		}
		
		if(_AlbaTime>0)
		{
			_tempString2 = CustomTimer.GetStringTime((int)_AlbaTime);
		}
		
		SetExplanation1(Singleton< LanguageMgr >.instance.GetEtc( 50634 ).explanation + _tempString1);
		SetExplanation2(Singleton< LanguageMgr >.instance.GetEtc( 50635 ).explanation + _tempString2);
	}

	public void SetPlayerTooltip(PlayerTooltipPage playerTooltip)
	{
		m_PlayerTooltip = playerTooltip;
	}

	/// <summary>
	/// Each clover covers two grade points. The index grade/2 is the first one changed: it gets
	/// state 1 when the grade is odd and state 2 otherwise, and every later index up to 4 gets
	/// state 2. Lower indices are left as they are. For example, grade 5 starts at index 2, sets
	/// clover 2 to state 1 and clovers 3 and 4 to state 2. A grade of 10 or more changes nothing.
	/// </summary>
	private void SetFriendShipGrade( int myGrade, int friendGrade ) {
		Debug.Log( myGrade +" // "+ friendGrade );
		int myGrade_ = myGrade/2;
		int friendGrade_ = friendGrade/2;

		for( int count = myGrade_; count < 5; count ++ ) {
			if( myGrade_ == count && myGrade % 2 > 0 ) {
				mMyClovers[count].SetToggleState( 1 );
			}
			else {
				mMyClovers[count].SetToggleState( 2 );
			}
		}

		for( int count = friendGrade_; count < 5; count ++ ) {
			if( friendGrade_ == count && friendGrade % 2 > 0 ) {
				mFriendClovers[count].SetToggleState( 1 );
			}
			else {
				mFriendClovers[count].SetToggleState( 2 );
			}
		}
	}
}
