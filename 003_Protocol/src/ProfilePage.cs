/*
 * Drives a profile popup that shows either the player's own profile or another user's profile as a
 * friend, a followed user, a follower or a blocked user. A caller sets the mode with
 * SetProfileType, after SetBoardMember if a post-delete button is wanted. SetProfileType removes
 * the widgets that mode does not use, fills up to four action buttons and writes the title.
 * Unity's Start then reads the same mode and idx to fill the clovers or the alba count and to load
 * photos. SetInfoData(ProfileInfo) renders the data and keeps it in mInfo, which the memo, modify
 * and Refresh paths reuse. When another user's page closes, the block and favorite toggles are
 * compared with UserInfo and any change is sent to the server before the object is destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ProfilePage : GUIControllerBase
{
	/// <summary>
	/// Horizontal gap between the name and its suffix text in SetTitle. CheckAge also divides by
	/// this constant, so changing it changes the age buckets as well.
	/// </summary>
	private const int mTextSpace = 10;
	/// <summary>
	/// Distance that SetProFileMove shifts the info group down on the player's own profile.
	/// </summary>
	private const int mUserProFilePos = 5;

	public enum ProfileType { UserProfile = 0, FriendProfile, FollowingFriend, FollowerFriend, BlockFriend }

	/// <summary>
	/// Data rendered by SetInfoData. The default constructor gives an empty memo, zeroed numbers
	/// and a ProfileModifyInfo whose fields are all unset.
	/// </summary>
	public class ProfileInfo
	{
		public string memo;
		public int level;
		public ProfileModifyInfo modifyInfo;
		public int last_login;
		public int hero_Type;
		public int calcHp;
		public int calcAtk;
		public int calcDef;

		public ProfileInfo()
		{
			memo = string.Empty;
			level = 0;
			modifyInfo = new ProfileModifyInfo();
			last_login = 0;
			hero_Type = 0;
			calcHp = 0;
			calcAtk = 0;
			calcDef = 0;
		}
	}

	/// <summary>
	/// Personal fields a user can edit. The default constructor marks every int as unset with -1
	/// and leaves IsShow false, so another user's personal fields stay hidden unless IsShow is set;
	/// SetInfoData shows them only on the own profile or when IsShow is true.
	/// </summary>
	public class ProfileModifyInfo
	{
		public int gender;
		public int birth_y;
		public int birth_m;
		public int birth_d;
		public int location;
		public int hobby;
		public int age;
		public bool IsShow;

		public ProfileModifyInfo()
		{
			gender = -1;
			birth_y = -1;
			birth_m = -1;
			birth_d = -1;
			location = -1;
			hobby = -1;
			age = -1;
		}

		public ProfileModifyInfo( int _gender, int _birth_y, int _birth_m, int _birth_d, int _location, int _hobby, int _age, bool _IsShow )
		{
			gender = _gender;
			birth_y = _birth_y;
			birth_m = _birth_m;
			birth_d = _birth_d;
			location = _location;
			hobby = _hobby;
			age = _age;
			IsShow = _IsShow;
		}

		/// <summary>
		/// Copies every field, all value types, so the new instance can be edited without touching
		/// the source object.
		/// </summary>
		public ProfileModifyInfo( ProfileModifyInfo info )
		{
			gender = info.gender;
			birth_y = info.birth_y;
			birth_m = info.birth_m;
			birth_d = info.birth_d;
			location = info.location;
			hobby = info.hobby;
			age = info.age;
			IsShow = info.IsShow;
		}
	}

	/// <summary>
	/// Lower-left pixel of each hero class icon on the sprite sheet, indexed by hero_Type in
	/// SetHeroSimbol. A hero type outside 0 to 5 throws IndexOutOfRangeException.
	/// </summary>
	Vector2[] classImagePos = new Vector2[6]{ new Vector2(156, 156), new Vector2(0, 78), new Vector2(156, 78), new Vector2(78, 156), new Vector2(0, 156), new Vector2(78, 78) };

	public GameObject mProfileInfo;//프로필 정보. 나이.지역. 취미

	public GameObject mFamiliarity;
	public GameObject mFriendCategory;//친구 카테고리
	public GameObject mAlbaInfo;//알바
	public GameObject mUserIdxInfo;//유저 고유번호
	public UIStateToggleBtn[] mMyClovers;//내가 받은거
	public UIStateToggleBtn[] mFriendClovers;//상대방이 받은거

	/// <summary>
	/// Index of the profile owner. It is compared with the player's uidx and passed to every
	/// friend, block and photo request.
	/// </summary>
	private long midx;
	private ProfileType mCurrentType;
	/// <summary>
	/// Letter page chosen in SetButtonType when a letter button is built, then passed to
	/// CreateLatterBox by WriteMailClick.
	/// </summary>
	private LatterPageType mNoteType;
	/// <summary>
	/// Invoked only by DeleteClick, after the user confirms deleting the post.
	/// </summary>
	private Action mCompletAction;

	/// <summary>
	/// Bit flags matching UserInfo.FriendInfo.favorite: 1 is the first favorite toggle, 2 the
	/// second, so 3 means both are on.
	/// </summary>
	public enum FavoriteState { none = 0, favorite1Add = 1, favorite2Add = 2, both = 3 };
	/// <summary>
	/// Set by SetInfoData(ProfileInfo). SetInfoData(ProfileModifyInfo), SetMemoData,
	/// ProfileModifyClick and Refresh all dereference it, so they require that call first.
	/// </summary>
	private ProfileInfo mInfo;
	string mProfileName;

	public UIStateToggleBtn mFavoriteBtn1;//단짝친구로 등록 토글
	public UIStateToggleBtn mFavoriteBtn2;//단짝 친구 2로 등록 토글

	public UIStateToggleBtn mBlockBtn;//접근제한 설정

	public UIButton mBtn1;
	public UIButton mBtn2;
	public UIButton mBtn3;
	public UIButton mBtn4;

	public UIButton mExitBtn;
	/// <summary>
	/// Also reassigned by SetButtonType to whichever slot gets the visit button, so CheckMarkClick
	/// can disable that slot while the block toggle is checked.
	/// </summary>
	public UIButton mVisitBtn;//찾아가기

	/// <summary>
	/// Index 0 holds the main photo set by SetMainPhoto. Each entry's GameObject name carries its
	/// photo index after the text "Photo", and each entry needs a child UIButton.
	/// </summary>
	public SimpleSprite[] mPhoto;

	public BTButton mProfileModifyBtn;
	public BTButton mMemoModifyBtn;

	/// <summary>
	/// Read only in ProfileSettingObj, so SetBoardMember must run before SetProfileType for the
	/// deletePost button to be added.
	/// </summary>
	private bool mIsDeleteBoardMessage = false;//방명록 삭제 추가

	/// <summary>
	/// Time of the last accepted letter or buy tap. A tap is accepted only when Time.time is
	/// greater than this; because Time.time holds one value per frame, a second tap in the same
	/// frame is dropped.
	/// </summary>
	float mBtnClickedTime;

	/// <summary>
	/// Values of ProfileModifyInfo.gender as read by CheckSex.
	/// </summary>
	public enum SexType { notChoice = 0, male, female, secret }//0 : 미선택 , 1 : 남자 ,2 : 여자, 3 : 비공개

	/// <summary>
	/// Order matters here. SetButtonType reads mCurrentType through Getposition and midx in the
	/// letter check, and SetTitle reads mProfileName, so all fields are stored before either runs.
	/// </summary>
	public void SetProfileType( ProfileType type, long idx, string name, Material photo, Action completeAction )
	{
		SetMainPhoto( photo );
		midx = idx;
		mCurrentType = type;
		mProfileName = name;
		mCompletAction = completeAction;

		ProfileSettingObj();
		SetTitle();
	}

	public void SetBoardMember( bool deleteBoardMessage )
	{
		mIsDeleteBoardMessage = deleteBoardMessage;
	}

	public void SetMainPhoto( Material photo )
	{
		// Assigns the shared material rather than an instanced copy, then applies the UV rect held
		// by GUIControlMgr.
		mPhoto[0].renderer.sharedMaterial = photo;
		mPhoto[0].SetUVs( GUIControlMgr.instance.mUVRect );
	}

	void SetTitle()
	{
		// Finds the Name and NameAttach texts under the Background child and places the suffix
		// directly after the rendered name.
		Transform mBackTr = gameObject.transform.FindChild( "Background" );
		SpriteText mName = mBackTr.FindChild( "Name" ).GetComponent<SpriteText>();
		SpriteText mNameAttach = mBackTr.FindChild( "NameAttach" ).GetComponent<SpriteText>();

		if( name != null )
		{
			SetText_shadow( mName, mProfileName );
			SetText_shadow( mNameAttach, LanguageMgr.instance.GetEtc( 50818 ).explanation );

			Vector3 pos = mNameAttach.transform.localPosition;

			// The suffix x is the name's x plus its rendered width plus 10. For example, a name at
			// x = -100 that renders 80 wide moves NameAttach to x = -10.
			pos.x = mName.transform.localPosition.x + mName.GetWidth( mName.Text ) + mTextSpace;

			mNameAttach.transform.localPosition = pos;
		}

	}

	/// <summary>
	/// Builds the layout for the current mode. It removes widgets the mode does not show, enables
	/// or disables the favorite toggles, and picks the action buttons from the friendship state in
	/// UserInfo.
	/// </summary>
	private void ProfileSettingObj()
	{
		switch( mCurrentType )
		{
			// Own profile: the familiarity clovers and friend category are removed and both edit
			// buttons get handlers. SetFamiliarity in Start relies on this by touching only
			// mAlbaInfo in this mode.
			case ProfileType.UserProfile:
				SetProFileMove();
				Destroy( mFamiliarity );
				Destroy( mFriendCategory );
				SetButtonType( ButtonType.buyMiniProfile, ButtonType.letter );
				mProfileModifyBtn.SetInputDelegate( ProfileModifyClick );
				mMemoModifyBtn.SetInputDelegate( EditMemoButton );
				break;
			case ProfileType.FriendProfile:
				Destroy( mUserIdxInfo );
				Destroy( mAlbaInfo );
				SetToggleBtn( true );

				if( mIsDeleteBoardMessage )
				{
					// Each CheckFriendShipGrade call also redraws the clovers. both == 2 is the
					// case that adds a letter button; in the branch without post deletion, both ==
					// 0 gives an add-friend button instead of delete.
					if( CheckFriendShipGrade().both == 2 )
					{
						SetButtonType( ButtonType.letter, ButtonType.FriendOfFriend, ButtonType.deleteFriend, ButtonType.deletePost );
					}
					else
					{
						SetButtonType( ButtonType.FriendOfFriend, ButtonType.deleteFriend, ButtonType.deletePost );
					}
				}
				else
				{		
					if( CheckFriendShipGrade().both == 2 )
					{
						SetButtonType( ButtonType.letter, ButtonType.FriendOfFriend, ButtonType.deleteFriend );
					}
					else if( CheckFriendShipGrade().both == 0 )
					{
						SetButtonType( ButtonType.FriendOfFriend, ButtonType.addFriend );
					}
					else
					{
						SetButtonType( ButtonType.FriendOfFriend, ButtonType.deleteFriend );
					}
				}
				break;
			case ProfileType.FollowingFriend:
				Destroy( mUserIdxInfo );
				Destroy( mAlbaInfo );
				SetToggleBtn( true );

				// The code treats fIdx > 0 as meaning the user is in the following list. The
				// letter button needs that plus both == 2.
				UserInfo.FriendInfo mFollowing = Singleton<UserInfo>.instance.GetFollowingByIdx( midx );

				if( mIsDeleteBoardMessage )
				{
					if( mFollowing.fIdx > 0 && mFollowing.both == 2 )
					{
						SetButtonType( ButtonType.visit, ButtonType.letter, ButtonType.deleteFriend, ButtonType.deletePost );
					}
					else
					{
						SetButtonType( ButtonType.visit, ButtonType.deleteFriend, ButtonType.deletePost );
					}
				}
				else
				{		
					if( mFollowing.fIdx > 0 && mFollowing.both == 2 )
					{
						SetButtonType( ButtonType.visit, ButtonType.letter, ButtonType.deleteFriend );
					}
					else
					{
						SetButtonType( ButtonType.visit, ButtonType.deleteFriend );
					}
				}
				break;
			case ProfileType.FollowerFriend:
				Destroy( mUserIdxInfo );
				Destroy( mAlbaInfo );
				// Followers get disabled favorite toggles, which SetCheckMark draws with the
				// disabled look and CheckFavorite treats as having nothing to save.
				SetToggleBtn( false );

				if( mIsDeleteBoardMessage )
				{
					SetButtonType( ButtonType.visit, ButtonType.addFriend, ButtonType.deletePost );
				}
				else
				{
					SetButtonType( ButtonType.visit, ButtonType.addFriend );
				}

				break;
			case ProfileType.BlockFriend:
				Destroy( mUserIdxInfo );
				Destroy( mAlbaInfo );

				// A blocked user who is still followed keeps the favorite toggles and a
				// delete-friend button. Otherwise only the block clean-up button is shown.
				if( Singleton<UserInfo>.instance.GetFollowingByIdx( midx ).fIdx > 0 )
				{
					SetToggleBtn( true );
					SetButtonType( ButtonType.blockUserDateDelete, ButtonType.deleteFriend );
				}
				else
				{
					SetToggleBtn( false );
					SetButtonType( ButtonType.blockUserDateDelete );
				}
				break;
		}
	}

	/// <summary>
	/// This enabled state decides, in SetCheckMark, whether the toggles get a click handler and, in
	/// CheckFavorite, whether their state is sent on exit.
	/// </summary>
	private void SetToggleBtn( bool tf )
	{
		mFavoriteBtn1.controlIsEnabled = tf;
		mFavoriteBtn2.controlIsEnabled = tf;
	}

	/// <summary>
	/// Assigns the given types to mBtn1 through mBtn4 in order and sets each button's text and tap
	/// handler. It then shows and positions as many buttons as types were given. Every call in this
	/// file passes one to four types.
	/// </summary>
	private void SetButtonType( params ButtonType[] types )
	{
		int count = 0;
		UIButton btn = null;

		if( types != null )
		{
			foreach( ButtonType type in types )
			{
				if( count == 0 )
				{
					btn = mBtn1;
				}
				else if( count == 1 )
				{
					btn = mBtn2;
				}
				else if( count == 2 )
				{
					btn = mBtn3;
				}
				else if( count == 3 )
				{
					btn = mBtn4;
				}

				switch( type )
				{
					case ButtonType.letter:

						// On the player's own idx the letter button opens the group letter page;
						// on anyone else it opens a talk letter page. The choice is stored for
						// WriteMailClick.
						if( midx == Singleton<UserInfo>.instance.account.uidx )
						{
							btn.Text = LanguageMgr.instance.GetEtc( 50220 ).explanation;
							mNoteType = LatterPageType.GroupLatterPage;
						}
						else
						{
							btn.Text = LanguageMgr.instance.GetEtc( 50274 ).explanation;
							mNoteType = LatterPageType.TalkLatterPage;
						}
						btn.SetInputDelegate( WriteMailClick );
						break;

					case ButtonType.FriendOfFriend:

						btn.Text = LanguageMgr.instance.GetEtc( 50043 ).explanation;
						btn.SetInputDelegate( FriendOfFriendClick );
						break;

					case ButtonType.deleteFriend:

						btn.Text = LanguageMgr.instance.GetEtc( 50320 ).explanation;
						btn.SetInputDelegate( FriendDeleteClick );
						break;

					case ButtonType.addFriend:

						btn.Text = LanguageMgr.instance.GetEtc( 50239 ).explanation;
						btn.SetInputDelegate( FriendAddClick );
						break;

					case ButtonType.visit:

						btn.Text = LanguageMgr.instance.GetEtc( 50038 ).explanation;
						btn.SetInputDelegate( FriendVisitClick );
						mVisitBtn = btn;
						break;

					case ButtonType.blockUserDateDelete:

						btn.Text = LanguageMgr.instance.GetEtc( 50903 ).explanation;
						btn.SetInputDelegate( BlockDeleteClick );
						break;

					case ButtonType.buyMiniProfile:
						btn.Text = LanguageMgr.instance.GetEtc( 50904 ).explanation;
						btn.SetInputDelegate( BuyProfileClick );
						break;

					case ButtonType.deletePost:
						btn.Text = LanguageMgr.instance.GetEtc( 50283 ).explanation;
						btn.SetInputDelegate( DeletePost );
						break;
				}
				count += 1;
			}
		}

		SetButtonNumber( count );
	}

	/// <summary>
	/// Shows the first number buttons and hides the rest, centring them on x = 0 at y = -287, or y
	/// = -267 on the own profile via Getposition. Three buttons sit at x = -236, 0 and 236; four
	/// sit at -360, -120, 120 and 360. A number outside 0 to 4 matches no case and leaves the
	/// buttons unchanged.
	/// </summary>
	private void SetButtonNumber( int number )
	{
		switch( number )
		{
			case 0:
				mBtn1.gameObject.SetActiveRecursively( false );
				mBtn2.gameObject.SetActiveRecursively( false );
				mBtn3.gameObject.SetActiveRecursively( false );
				mBtn4.gameObject.SetActiveRecursively( false );
				break;
			case 1:
				mBtn1.gameObject.SetActiveRecursively( true );
				mBtn1.transform.localPosition = Getposition( 0, -287, 15 );

				mBtn2.gameObject.SetActiveRecursively( false );
				mBtn3.gameObject.SetActiveRecursively( false );
				mBtn4.gameObject.SetActiveRecursively( false );
				break;

			case 2:
				mBtn1.gameObject.SetActiveRecursively( true );
				mBtn2.gameObject.SetActiveRecursively( true );

				mBtn1.transform.localPosition = Getposition( -150, -287, 15 );
				mBtn2.transform.localPosition = Getposition( 150, -287, 15 );

				mBtn3.gameObject.SetActiveRecursively( false );
				mBtn4.gameObject.SetActiveRecursively( false );
				break;

			case 3:
				mBtn1.gameObject.SetActiveRecursively( true );
				mBtn2.gameObject.SetActiveRecursively( true );
				mBtn3.gameObject.SetActiveRecursively( true );

				mBtn1.transform.localPosition = Getposition( -236, -287, 15 );
				mBtn2.transform.localPosition = Getposition( 0, -287, 15 );
				mBtn3.transform.localPosition = Getposition( 236, -287, 15 );

				mBtn4.gameObject.SetActiveRecursively( false );
				break;

			case 4:
				mBtn1.gameObject.SetActiveRecursively( true );
				mBtn2.gameObject.SetActiveRecursively( true );
				mBtn3.gameObject.SetActiveRecursively( true );
				mBtn4.gameObject.SetActiveRecursively( true );

				mBtn1.transform.localPosition = Getposition( -360, -287, 15 );
				mBtn2.transform.localPosition = Getposition( -120, -287, 15 );
				mBtn3.transform.localPosition = Getposition( 120, -287, 15 );
				mBtn4.transform.localPosition = Getposition( 360, -287, 15 );
				break;
		}
	}

	/// <summary>
	/// Reads the following entry for midx and redraws both clover rows from its grades, or empties
	/// them when fIdx is not positive. It returns the entry so callers can test both.
	/// </summary>
	private UserInfo.FriendInfo CheckFriendShipGrade()
	{
		UserInfo.FriendInfo mfriendInfo = Singleton<UserInfo>.instance.GetFollowingByIdx( midx );

		if( mfriendInfo.fIdx > 0 )
		{
			SetFriendShipGrade( mfriendInfo.i_grade, mfriendInfo.u_grade );
		}
		else
		{
			SetFriendShipGrade( 0, 0 );
		}

		return mfriendInfo;
	}

	/// <summary>
	/// Lifts every action button by 20 units on the player's own profile. Getposition(0, -287, 15)
	/// returns (0, -267, 15) there and (0, -287, 15) in every other mode.
	/// </summary>
	private Vector3 Getposition( float x, float y, float z )
	{
		Vector3 vec;
		int temp = 0;
		if( mCurrentType == ProfileType.UserProfile )
		{
			temp = 20;
		}

		vec.x = x;
		vec.y = y + temp;
		vec.z = z;

		return vec;
	}

	/// <summary>
	/// Reads mCurrentType and midx through SetFamiliarity and the photo loading, so SetProfileType
	/// must have been called before Unity runs Start.
	/// </summary>
	void Start()
	{
		SetFamiliarity();

		mExitBtn.SetInputDelegate( ExitClick );

		SetPictureLoadPicture();
	}

	//사진 불러오기
	private void SetPictureLoadPicture()
	{
		// Each photo's index comes from its sprite name. "Photo2" splits to "2" and loads photo 2
		// of midx into that sprite; a name of exactly "Photo" yields no index and nothing is
		// loaded, while a non-numeric suffix makes int.Parse throw.
		foreach( SimpleSprite pic in mPhoto )
		{
			UIButton btn = pic.GetComponentInChildren<UIButton>();

			string index = PotoBtnClick( pic.gameObject );

			if( index != string.Empty )
			{
				NetworkBase.getInstance().LoadImage( midx, pic.transform, true, int.Parse( index ) );
			}

			btn.SetInputDelegate( PhotoClick );
		}
	}

	public void SetUserPhoto( int index )
	{
		// Reads the texture for the player's own uidx rather than midx.
		mPhoto[index].renderer.sharedMaterial = PictureManager.instance.GetPhotoTex( Singleton<UserInfo>.instance.account.uidx, index );
	}

	/// <summary>
	/// On the own profile, a tap opens the Android photo picker with a JSON payload of type
	/// "profile", the photo index and the player's uidx. The index falls back to "0" when the
	/// sprite name has no suffix. On other profiles, a tap opens an enlarged view of the tapped
	/// photo's material.
	/// </summary>
	private void PhotoClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if( mCurrentType == ProfileType.UserProfile )
			{
				string index = PotoBtnClick( ptr.targetObj.transform.parent.gameObject );

				string strIndex = "0";

				if( index != string.Empty )
				{
					strIndex = index;
				}

				VK.JSONObject obj = new VK.JSONObject();
				obj.AddField( "type", "profile" );
				obj.AddField( "index", strIndex );
				obj.AddField( "uidx", Singleton<UserInfo>.instance.account.uidx.ToString() );

				EtceteraBindingAndroid.OpenPhotoPicker( obj.ToString() , LanguageMgr.instance.GetEtc( 50816 ).explanation , LanguageMgr.instance.GetEtc( 50817 ).explanation , LanguageMgr.instance.GetEtc( EtcData.EtcIdx.cancel ).explanation );
			}
			else
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
				GUIPopupController.instance.CreateDetailPhotoPopup(ptr.targetObj.transform.parent.renderer.material);
			}
		}
	}

	/// <summary>
	/// Splits the object name on "Photo" and returns the first non-empty piece, or an empty string
	/// when nothing remains. For example, "Photo3" gives "3".
	/// </summary>
	private string  PotoBtnClick( GameObject obj )
	{
		string[] spiteName = new string[1];
		spiteName[ 0 ] = "Photo";

		string[] result = obj.name.Split( spiteName, StringSplitOptions.RemoveEmptyEntries );

		if( result != null && result.Length > 0 )
		{
			Debug.Log( "index Number : " + result[ 0 ] );

			return result[ 0 ];
		}

		return string.Empty ;
	}

    /// <summary>
    /// 프로필 정보 수정 (내 정보 변경시 사용)
    /// </summary>
    /// <param name="modifyInfo"></param>
	public void SetInfoData( ProfileModifyInfo modifyInfo )
	{
		// Needs mInfo from an earlier SetInfoData(ProfileInfo). It swaps in the new personal
		// fields and re-renders the whole panel.
		mInfo.modifyInfo = modifyInfo;
		SetInfoData( mInfo );
	}

	/// <summary>
	/// 메모 정보 수정(내 메모 변경시 사용)
	/// </summary>
	/// <param name="memo"></param>
	public void SetMemoData( string memo )
	{
		// Stores the memo so a later re-render keeps it, then writes it into info2/Memo.
		mInfo.memo = memo;

		Transform mInfo2 = mProfileInfo.transform.FindChild( "info2" );
		SetExplain( mInfo2.FindChild( "Memo" ), memo );
	}

	/// <summary>
	/// Fills the info and info2 groups and keeps the data in mInfo. Personal fields show on the own
	/// profile or when IsShow is set. Otherwise sex uses the secret frame, age is blank, and
	/// birthday, area and hobby show text 50845. The mode then decides whether the last-login row
	/// or the user index row is kept, destroying the other.
	/// </summary>
	public void SetInfoData( ProfileInfo info ){
		mInfo = info;

		Transform mInfo1 = mProfileInfo.transform.FindChild( "info" );
		Transform mInfo2 = mProfileInfo.transform.FindChild( "info2" );

		if( mCurrentType == ProfileType.UserProfile || info.modifyInfo.IsShow )
		{
			CheckSex( mInfo2, info.modifyInfo.gender );
			// Age is shown as a bucket. CheckAge turns the birth year into an index for GetAge,
			// and an unset year of -1 passes through as -1.
			mInfo2.FindChild( "Age" ).GetComponent<SpriteText>().Text = LanguageMgr.instance.GetAge( CheckAge( info.modifyInfo.birth_y ) );
			// A month of 0 or the unset -1 shows the fallback text 50845 instead of a month and
			// day.
			if( mInfo.modifyInfo.birth_m > 0 )
			{
				SetInfoObj( mInfo1.FindChild( "Birthday" ), LanguageMgr.instance.GetEtc( 50822 ).explanation, 
				           string.Format( LanguageMgr.instance.GetEtc(50821).explanation, mInfo.modifyInfo.birth_m, mInfo.modifyInfo.birth_d ) );

			}
			else
			{
				SetInfoObj( mInfo1.FindChild( "Birthday" ), LanguageMgr.instance.GetEtc( 50822 ).explanation, LanguageMgr.instance.GetEtc( 50845 ).explanation );	
			}
			SetInfoObj( mInfo1.FindChild( "Area" ), LanguageMgr.instance.GetEtc( 50823 ).explanation, LanguageMgr.instance.GetLocation( mInfo.modifyInfo.location ) );
			SetInfoObj( mInfo1.FindChild( "Hobby" ), LanguageMgr.instance.GetEtc( 50824 ).explanation, LanguageMgr.instance.GetHobby( mInfo.modifyInfo.hobby ) );
		}
		else
		{
			CheckSex( mInfo2, 3 );
			mInfo2.FindChild( "Age" ).GetComponent<SpriteText>().Text = string.Empty;
			SetInfoObj( mInfo1.FindChild( "Birthday" ), LanguageMgr.instance.GetEtc( 50822 ).explanation, LanguageMgr.instance.GetEtc( 50845 ).explanation );
			SetInfoObj( mInfo1.FindChild( "Area" ), LanguageMgr.instance.GetEtc( 50823 ).explanation, LanguageMgr.instance.GetEtc( 50845 ).explanation );
			SetInfoObj( mInfo1.FindChild( "Hobby" ), LanguageMgr.instance.GetEtc( 50824 ).explanation, LanguageMgr.instance.GetEtc( 50845 ).explanation );
		}

		// Level text appears only above level 1; levels 0 and 1 leave the field empty.
		if( info.level > 1 )
		{
			mInfo2.FindChild( "LV" ).GetComponent<SpriteText>().Text = string.Format( LanguageMgr.instance.GetEtc( 50813 ).explanation, info.level );
		}
		else
		{
			mInfo2.FindChild( "LV" ).GetComponent<SpriteText>().Text = string.Empty;	
		}

		
		SetMemoData( info.memo );

		CheckFriendMark( mInfo2 );

		SetInfoObj( mInfo1.FindChild( "HP" ), LanguageMgr.instance.GetEtc( 50351 ).explanation, mInfo.calcHp.ToString() );
		SetInfoObj( mInfo1.FindChild( "ATK" ), LanguageMgr.instance.GetEtc( 50349 ).explanation, mInfo.calcAtk.ToString() );
		SetInfoObj( mInfo1.FindChild( "DEF" ), LanguageMgr.instance.GetEtc( 50350 ).explanation, mInfo.calcDef.ToString() );

		SetHeroSimbol( mInfo.hero_Type, mInfo1 );

		// The null checks let Refresh run this again after an earlier pass destroyed the row.
		if (mCurrentType != ProfileType.UserProfile)
		{
			SetInfoObj(mInfo1.FindChild("FinalAccess"), LanguageMgr.instance.GetEtc(50678).explanation, CustomTimer.CompareTime(mInfo.last_login));
			Transform mUidxInfo = mInfo1.FindChild("UidxInfo");
			if (mUidxInfo != null)
			{
				Destroy(mUidxInfo.gameObject);
			}
		}
		else
		{
			SetInfoObj(mInfo1.FindChild("UidxInfo"), LanguageMgr.instance.GetEtc(50936).explanation, Singleton<UserInfo>.instance.account.uidx.ToString());
			Transform mFinalAccess = mInfo1.FindChild("FinalAccess");
			if (mFinalAccess != null)
			{
				Destroy(mFinalAccess.gameObject);
			}
		}
	}

	/// <summary>
	/// Shows the friend mark only for a followed user with both == 2, then sets up the favorite and
	/// block toggles.
	/// </summary>
	void CheckFriendMark( Transform tr )
	{
		UserInfo.FriendInfo mfriendInfo = Singleton<UserInfo>.instance.GetFollowingByIdx( midx );

		Transform mInfo2 = tr.FindChild( "FriendMark" );

		if( mInfo2 != null )
		{
			SimpleSprite mFriendMark = mInfo2.GetComponent<SimpleSprite>();

			if( mfriendInfo.fIdx > 0 && mfriendInfo.both == 2 )
			{
				mFriendMark.Hide( false );
			}
			else
			{
				mFriendMark.Hide( true );
			}
		}

		SetCheckMark( mfriendInfo );

		SetBlockCheckMark();
	}

	/// <summary>
	/// Hides the block check sprite, then gives an already blocked user the checked look. If the
	/// toggle is in state 1, the handler is called directly to show the check; otherwise
	/// ToggleState changes its state.
	/// </summary>
	void SetBlockCheckMark()
	{
		if( mBlockBtn == null )
		{
			return;
		}

		mBlockBtn.Text = LanguageMgr.instance.GetEtc( 50488 ).explanation;

		mBlockBtn.SetValueChangedDelegate( CheckMarkClick );

		CheckSpriteHide( mBlockBtn.transform.FindChild( "Check" ).GetComponent<SimpleSprite>(), true );

		if( Singleton<UserInfo>.instance.IsBlockUser( midx ) )
		{
			if( mBlockBtn.StateNum == 1 )
			{
				CheckMarkClick( mBlockBtn );
			}
			else
			{
				mBlockBtn.ToggleState();
			}
		}
	}

	/// <summary>
	/// Disabled toggles, set by SetToggleBtn(false), get no click handler and show their disable
	/// overlay. Enabled toggles get CheckMarkClick, have their check sprites hidden, and are then
	/// flipped from the stored favorite bits.
	/// </summary>
	void SetCheckMark( UserInfo.FriendInfo info )
	{
		if( mFavoriteBtn1 == null && mFavoriteBtn2 == null )
		{
			return;
		}

		mFavoriteBtn1.Text = LanguageMgr.instance.GetEtc( 50385 ).explanation;
		mFavoriteBtn2.Text = LanguageMgr.instance.GetEtc( 50386 ).explanation;

		if( mFavoriteBtn1.controlIsEnabled == false || mFavoriteBtn2.controlIsEnabled == false )
		{
			CheckSpriteHide( mFavoriteBtn1.transform.FindChild( "Check" ).GetComponent<SimpleSprite>(), true );
			CheckSpriteHide( mFavoriteBtn2.transform.FindChild( "Check" ).GetComponent<SimpleSprite>(), true );
			
			CheckSpriteHide( mFavoriteBtn1.transform.FindChild( "disable" ).GetComponent<SimpleSprite>(), false );
			CheckSpriteHide( mFavoriteBtn2.transform.FindChild( "disable" ).GetComponent<SimpleSprite>(), false );
		}
		else
		{
			mFavoriteBtn1.SetValueChangedDelegate( CheckMarkClick );
			mFavoriteBtn2.SetValueChangedDelegate( CheckMarkClick );
			
			CheckSpriteHide( mFavoriteBtn1.transform.FindChild( "Check" ).GetComponent<SimpleSprite>(), true );
			CheckSpriteHide( mFavoriteBtn2.transform.FindChild( "Check" ).GetComponent<SimpleSprite>(), true );
			
			CheckSpriteHide( mFavoriteBtn1.transform.FindChild( "disable" ).GetComponent<SimpleSprite>(), true );
			CheckSpriteHide( mFavoriteBtn2.transform.FindChild( "disable" ).GetComponent<SimpleSprite>(), true );
			
			CheckFavorite( info );
		}
	}

	/// <summary>
	/// Shared by the block toggle and both favorite toggles. State 1 shows the check and, if the
	/// block toggle is also in state 1, disables the visit button. Any other state hides the check
	/// and re-enables the visit button.
	/// </summary>
	private void CheckMarkClick( IUIObject obj )
	{
		UIStateToggleBtn btn = (UIStateToggleBtn)obj;

		if( btn.StateNum == 1 )
		{
			if( mBlockBtn.StateNum == 1 && mVisitBtn != null )
			{
				mVisitBtn.controlIsEnabled = false;
			}

			CheckSpriteHide( obj.transform.FindChild( "Check" ).GetComponent<SimpleSprite>(), false );
		}
		else
		{
			if( mVisitBtn != null )
			{
				mVisitBtn.controlIsEnabled = true;
			}

			CheckSpriteHide( obj.transform.FindChild( "Check" ).GetComponent<SimpleSprite>(), true );
		}
	}

	/// <summary>
	/// Flips the toggles according to the stored bits: favorite 3 flips both, and a value outside 0
	/// to 3 flips none. Each call flips rather than sets, so the result depends on the toggles'
	/// current state.
	/// </summary>
	void CheckFavorite( UserInfo.FriendInfo info )
	{
		switch( ( FavoriteState )info.favorite )
		{
			case FavoriteState.none:

				break;
			case FavoriteState.favorite1Add:
				mFavoriteBtn1.ToggleState();
				break;
			case FavoriteState.favorite2Add:
				mFavoriteBtn2.ToggleState();
				break;
			case FavoriteState.both:
				mFavoriteBtn1.ToggleState();
				mFavoriteBtn2.ToggleState();
				break;
		}
	}

	void CheckSpriteHide( SimpleSprite pic, bool tf )
	{
		pic.Hide( tf );
	}

	void SetHeroSimbol( int heroIndex, Transform tr )
	{
		SimpleSprite mSimbol = tr.FindChild( "Simbol" ).GetComponent<SimpleSprite>();
		mSimbol.SetLowerLeftPixel( classImagePos[heroIndex] );
		SpriteText mJobName = mSimbol.GetComponentInChildren<SpriteText>();
		mJobName.Text = GameInfo.instance.ChangeJobName( heroIndex );
	}

	/// <summary>
	/// Turns a birth year into a decade bucket: age is the current year minus the year, divided by
	/// 10 with integer division. An age of 27 gives 2. An age under 10 gives 0, which is raised to
	/// 1. A bucket above GetAgeCount is clamped to it, and negative years are returned unchanged.
	/// </summary>
	private int CheckAge( int year )
	{
		if( year < 0 )
			return year;

		DateTime now = DateTime.Now;

		int age = now.Year - year;

		int idx = age / mTextSpace;

		if( idx == 0 )
			idx = 1;
		else if( idx > LanguageMgr.instance.GetAgeCount() )
			idx = LanguageMgr.instance.GetAgeCount();

		return idx;
	}

	/// <summary>
	/// Picks the sex icon frame from the atlas. notChoice and secret share one frame, and any other
	/// value, such as the unset -1, hides the icon.
	/// </summary>
	void CheckSex( Transform tr, int sex )
	{
		SimpleSprite mSexSprite = tr.FindChild( "Sex" ).GetComponent<SimpleSprite>();

		mSexSprite.Hide( false );
			
		switch( ( SexType )sex )
		{
			case SexType.female:
				mSexSprite.SetLowerLeftPixel( 47, -71 );
				mSexSprite.SetPixelDimensions( 43, 57 );
				mSexSprite.SetSize( 43, 57 );
				mSexSprite.UpdateUVs();
				break;
			
			case SexType.male:
				mSexSprite.SetLowerLeftPixel( 91, -71 );
				mSexSprite.SetPixelDimensions( 52, 57 );
				mSexSprite.SetSize( 52, 57 );
				mSexSprite.UpdateUVs();
				break;
			
			case SexType.notChoice:
			case SexType.secret:
				mSexSprite.SetLowerLeftPixel( 0, -71 );
				mSexSprite.SetPixelDimensions( 46, 58 );
				mSexSprite.SetSize( 46, 58 );
				mSexSprite.UpdateUVs();
				break;

			default:
				mSexSprite.Hide( true );
				break;
		}
	}

	/// <summary>
	/// Writes the row's Label child, then its Explain child.
	/// </summary>
	void SetInfoObj( Transform tr, string label, string explain )
	{
		SpriteText mlabel = tr.FindChild( "Label" ).GetComponent<SpriteText>();
		mlabel.Text = label;

		SetExplain( tr, explain );
	}

	void SetInfoObj(Transform tr, string label, params int[] index )
	{
		SpriteText mlabel = tr.FindChild( "Label" ).GetComponent<SpriteText>();
		mlabel.Text = label;

		SetExplain(tr, index);
	}

	void SetExplain( Transform tr, params int[] index )
	{
		SpriteText mExplain = tr.FindChild( "Explain" ).GetComponent<SpriteText>();
		mExplain.Text = string.Empty;
	}

	void SetExplain(Transform tr, string explain)
	{
		SpriteText mExplain = tr.FindChild( "Explain" ).GetComponent<SpriteText>();
		mExplain.Text = explain;
	}

	/// <summary>
	/// Fills the widget that ProfileSettingObj kept for this mode: the alba count on the own
	/// profile, the clover rows otherwise.
	/// </summary>
	void SetFamiliarity()
	{
		switch( mCurrentType )
		{
			case ProfileType.UserProfile:
				SetAlbaInfo();
				break;
			case ProfileType.FriendProfile:
			case ProfileType.FollowingFriend:
			case ProfileType.FollowerFriend:
			case ProfileType.BlockFriend:
				CheckFriendShip();
				break;
		}
	}

	void SetAlbaInfo()
	{
		BTButton mInfoBtn = mAlbaInfo.GetComponent<BTButton>();
		mInfoBtn.Text = Singleton<UserInfo>.instance.GetExAlbaCount().ToString();
	}

	/// <summary>
	/// Moves the info group down by 5 units; it is called from ProfileSettingObj on the own
	/// profile.
	/// </summary>
	void SetProFileMove()
	{
		Transform mInfo1 = mProfileInfo.transform.FindChild( "info" );

		mInfo1.localPosition += (Vector3.down * mUserProFilePos);
	}

	/// <summary>
	/// Labels both clover rows, then draws them from the following entry's grades, or empties them
	/// when the user is not followed.
	/// </summary>
	void CheckFriendShip()
	{

		SetText<BTButton>( mFamiliarity, "friendClover",  LanguageMgr.instance.GetEtc( 50319 ).explanation );
		SetText<BTButton>( mFamiliarity, "myClover",  LanguageMgr.instance.GetEtc( 50318 ).explanation );

		UserInfo.FriendInfo mfriendInfo = Singleton<UserInfo>.instance.GetFollowingByIdx( midx );

		if( mfriendInfo.fIdx > 0 )
		{
			SetFriendShipGrade( mfriendInfo.i_grade, mfriendInfo.u_grade );
		}
		else
		{
			SetFriendShipGrade( 0, 0 );
		}
	}
	
	/// <summary>
	/// Callers pass i_grade for the player's row and u_grade for the other user's row.
	/// </summary>
	private void SetFriendShipGrade( int myGrade, int friendGrade )
	{
		int myCount = myGrade / 2;
		int friendCount = friendGrade / 2;

		// Clovers are filled from grade / 2 upward. For grade 5, count is 2: clover 2 gets state 1
		// and clovers 3 and 4 get state 2 (for grade 4 clover 2 gets state 2 too). Clovers 0 and 1
		// are not touched here. A grade of 0 sets all five to state 2.
		for( int i = myCount; i < 5; i++ )
		{
			if( myCount == i && myGrade % 2 > 0 )
				mMyClovers[i].SetToggleState( 1 );
			else
				mMyClovers[i].SetToggleState( 2 );

		}

		for( int i = friendCount; i < 5; i++ )
		{
			if( friendCount == i && friendGrade % 2 > 0 )
				mFriendClovers[i].SetToggleState( 1 );
			else
				mFriendClovers[i].SetToggleState( 2 );

		}
	}
	
	//자신의 프로필 수정
	private void ProfileModifyClick( ref POINTER_INFO ptr ){
		
		// Opens the modify popup with the stored modifyInfo, so mInfo must already be set.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
			ManagerBase<UIFullController>.instance.CreateModifyProfile( PopupTypeModify.ModifyState.ProfileInfo, mInfo.modifyInfo, PopupTypeModify.CompleteActionState.Save, null );

		}
	}

	/// <summary>
	/// Opens the letter box for midx with the page type chosen in SetButtonType. It then closes
	/// through ExitAction, so toggle changes on another user's page are saved first.
	/// </summary>
	private void WriteMailClick( ref POINTER_INFO ptr ){

		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if( Time.time > mBtnClickedTime)
			{
				mBtnClickedTime = Time.time;
				Debug.Log( "WriteMailClick Time : " + Time.time );
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
				ManagerBase<UIFullController>.instance.CreateLatterBox( mNoteType, midx, mProfileName );

				ExitAction();
			}
		}
	}

	private void FriendOfFriendClick( ref POINTER_INFO ptr ){
		
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
			ManagerBase<UIFullController>.instance.CreateFriendOfFriends();
		}
	}

	/// <summary>
	/// 방명록에보고 친구 추가
	/// </summary>
	/// <param name="ptr">Ptr.</param>
	private void FriendAddClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
			EZGUIController.instance.IsIndiCator( true );
			BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();
			// The loading indicator stays on until the reply. The callback then reports success,
			// rebuilds this page as a following profile and refreshes an open friend list.
			ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd( midx, delegate {
				EZGUIController.instance.IsIndiCator( false );
				PopupTypeWarning pType = GUIPopupController.instance.CreateMessageBox( LanguageMgr.instance.GetEtc( 50239 ).explanation, LanguageMgr.instance.GetEtc( 50561 ).explanation );
				pType.SetButtonType( ButtonType.okay );
				Refresh( ProfileType.FollowingFriend );
				CheckFriendListPage();

			} );
		}
	}

	private void FriendDeleteClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
			PopupTypeWarning pt = GUIPopupController.instance.CreateMessageBox( LanguageMgr.instance.GetEtc( 50586 ).explanation, LanguageMgr.instance.GetEtc( 50902 ).explanation );
			pt.SetButtonType( ButtonType.okay, ButtonType.cancel );
			BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();

			// The request runs only after the okay button is pressed. On success the user is
			// removed from the local following list and the page is rebuilt as a follower profile,
			// which swaps the delete button for add-friend.
			pt.button1Click = delegate {
				EZGUIController.instance.IsIndiCator( true );
				ProtocolMgr.instance.friendProtocol.ReqSetFriendDel( midx, delegate {
					EZGUIController.instance.IsIndiCator( false );
					pt = GUIPopupController.instance.CreateMessageBox( LanguageMgr.instance.GetEtc( 50586 ).explanation, LanguageMgr.instance.GetEtc( 50562 ).explanation );
					pt.SetButtonType( ButtonType.okay );
					Singleton<UserInfo>.instance.RemoveFollowing( midx );
					CheckFriendListPage();
					Refresh( ProfileType.FollowerFriend );
				} );
			};
		}
	}

	/// <summary>
	/// Turns the indicator off and refreshes the friend list page if GetPage finds one; a null
	/// result skips the refresh.
	/// </summary>
	void CheckFriendListPage()
	{
		EZGUIController.instance.IsIndiCator( false );
		FriendListPage mFriendListPage = ManagerBase<UIFullController>.instance.GetPage<FriendListPage>( "UI_Prefab/FriendListPage" );

		if( mFriendListPage != null )
		{
			mFriendListPage.Refresh();
		}
	}

	/// <summary>
	/// Records midx as the friend to visit and calls MakeBoardNewMark; the page itself stays open.
	/// </summary>
	private void FriendVisitClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
			ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx( midx );
			LoadMgr.instance.MakeBoardNewMark();
		}
	}

	private void BlockDeleteClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
			PopupTypeWarning pt = GUIPopupController.instance.CreateMessageBox( LanguageMgr.instance.GetEtc( 50482 ).explanation, LanguageMgr.instance.GetEtc( 50900 ).explanation );
			pt.SetButtonType( ButtonType.okay, ButtonType.cancel );

			// After confirmation, sends ReqBlockUserGuestBookDelete for midx. On reply it sets the
			// local new-board count to 0 and redraws the new mark.
			pt.button1Click = delegate {
				EZGUIController.instance.IsIndiCator( true );
				ProtocolMgr.instance.userProtocol.ReqBlockUserGuestBookDelete( midx, delegate {
					EZGUIController.instance.IsIndiCator( false );
					pt = GUIPopupController.instance.CreateMessageBox( LanguageMgr.instance.GetEtc( 50482 ).explanation, LanguageMgr.instance.GetEtc( 50901 ).explanation );
					pt.SetButtonType( ButtonType.okay );
					Singleton<UserInfo>.instance.newBoardCount = 0;
					LoadMgr.instance.MakeBoardNewMark();
				} );
			};
		}
	}

	/// <summary>
	/// Uses the same per-frame guard as WriteMailClick, then requests the mini profile list; the
	/// reply goes to CreateMiniProfile.
	/// </summary>
	private void BuyProfileClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if( Time.time > mBtnClickedTime)
			{

				mBtnClickedTime = Time.time;
                UnityEngine.Debug.Log("BuyProfileClick Time : " + mBtnClickedTime + " / " + Time.time);
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );

				ProtocolMgr.instance.userProtocol.ReqBuyMiniProfileList( CreateMiniProfile );
			}
		}
	}

	private void CreateMiniProfile( List<int> buyMiniProfileList )
	{
		// Opens the mini profile screen with the list and the main photo's texture, then destroys
		// this page directly rather than through ExitAction.
		ManagerBase<UIFullController>.instance.CreateMiniProfile( buyMiniProfileList, mPhoto[ 0 ].renderer.material.mainTexture );

		Destroy( gameObject );
	}

	// 내 메모 변경 (Change Memo )
	private void EditMemoButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			// Opens the ChangeMemo popup prefab.
			GUIControlMgr.instance.AddPopUpObj("UI_Prefab/ChangeMemo");

		}
	}

	private void DeletePost( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
			PopupTypeWarning pt = GUIPopupController.instance.CreateMessageBox( LanguageMgr.instance.GetEtc( 50273 ).explanation, LanguageMgr.instance.GetEtc( 50658 ).explanation);
			// Shows a confirmation with deletePost and cancel buttons and registers DeleteClick as
			// the popup's click handler.
			pt.SetButtonType( ButtonType.deletePost, ButtonType.cancel );
			pt.SetButtonClick( DeleteClick );
		}
	}

	/// <summary>
	/// Runs the caller's completion action if one was given, then closes the page through
	/// ExitAction.
	/// </summary>
	void DeleteClick()
	{
		if( mCompletAction != null )
		{
			mCompletAction();
		}

		ExitAction();
	}

	private void ExitClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );

			ExitAction();
		}
	}

	void ExitAction()
	{
		// Another user's page saves block and favorite changes before closing; the own profile
		// just closes.
		if( mCurrentType != ProfileType.UserProfile )
		{
			CheckFavorite();

			Exit();
		}
		else
		{
			Exit();
		}
	}

	/// <summary>
	/// Runs CheckBlock first, so block changes are sent even when the favorite toggles are
	/// disabled. Favorite bits come from the toggle state names: the first "True" adds 1, the
	/// second adds 2. With both checked the count is 3; if the stored favorite is 1, the entry is
	/// set to 3 and a request is sent. An equal value or an fIdx below 0 sends nothing.
	/// </summary>
	void CheckFavorite()
	{
		int favoriteCount = 0;
		// This local shadows the mInfo field and holds the following entry, not the profile data.
		UserInfo.FriendInfo mInfo = Singleton<UserInfo>.instance.GetFollowingByIdx( midx );

		CheckBlock( midx );

		if( mFavoriteBtn1.controlIsEnabled == false || mFavoriteBtn2.controlIsEnabled == false )
		{
			return;
		}

		if( mFavoriteBtn1.StateName.Equals( "True" ) == true )
		{
			favoriteCount += 1;
		}
		if( mFavoriteBtn2.StateName.Equals( "True" ) == true )
		{
			favoriteCount += 2;
		}

		if( mInfo.fIdx < 0 || favoriteCount == mInfo.favorite )
		{
			return;
		}
		mInfo.favorite = favoriteCount;

		EZGUIController.instance.IsIndiCator( true );
		ProtocolMgr.instance.friendProtocol.ReqFriendFavorite( mInfo.fIdx, mInfo.favorite, delegate {
			
			EZGUIController.instance.IsIndiCator( false );
			// On reply the changed entry is written back to UserInfo and any open friend list is
			// refreshed.
			Singleton<UserInfo>.instance.FollowingFriendInfoChange( mInfo );

			CheckFriendListPage();
		} );
	}

	/// <summary>
	/// Sends a block request only when the toggle disagrees with UserInfo, meaning "True" on an
	/// unblocked user or "False" on a blocked one. The toggle's StateNum is sent as the new state.
	/// On a block, the user's info is fetched and added to the local block list; on an unblock, the
	/// user is removed from it. The indicator stays on until the last reply.
	/// </summary>
	void CheckBlock( long fidx )
	{
		if( mBlockBtn == null )
		{
			return;
		}

		if( mBlockBtn.StateName.Equals( "True" ) == true && Singleton<UserInfo>.instance.IsBlockUser( fidx ) )
		{
			return;
		}
		else if( mBlockBtn.StateName.Equals( "False" ) == true && Singleton<UserInfo>.instance.IsBlockUser( fidx ) == false )
		{
			return;
		}

		EZGUIController.instance.IsIndiCator( true );
		ProtocolMgr.instance.friendProtocol.ReqUserBlock( fidx, mBlockBtn.StateNum, delegate {

			if( mBlockBtn.StateName.Equals( "True" ) == true )
			{
				ProtocolMgr.instance.friendProtocol.ReqFriendInfo( fidx, delegate {
					EZGUIController.instance.IsIndiCator( false );
					Singleton<UserInfo>.instance.AddBlockUser( ProtocolMgr.instance.friendProtocol.recievedFriendInfo );
					CheckFriendListPage();
				} );
			}
			else
			{
				EZGUIController.instance.IsIndiCator( false );
				Singleton<UserInfo>.instance.RemoveBlockUser( fidx );

				CheckFriendListPage();
			}
		} );

	}

	/// <summary>
	/// Switches the mode, rebuilds the buttons and toggles for it, and re-renders from the stored
	/// data. The title and photos are left as they are.
	/// </summary>
	private void Refresh( ProfileType type )
	{
		mCurrentType = type;
		ProfileSettingObj();
		SetInfoData( mInfo.modifyInfo );
	}

	void Exit()
	{
		Destroy( gameObject );
	}
}
