/*
 * Shows a friend's profile page with stats, class symbol, photo, memo and two rows of friendship
 * clovers. Start localizes the labels, wires every button and draws the clovers from the grades
 * stored for the friend in the last visit result. SetData fills the status panel and decides
 * whether mail can be written. The mail, friends-of-friends, exit and back taps all play the
 * select sound and end in Exit, which hands this page to ResourceMgr.UnloadUnusedAssets.
 * WriteMailClick reads globalFriendInfo, so SetData must have run before a mail tap.
 */
using UnityEngine;

public class FriendInfoPage : GUIControllerBase
{
	public GameObject status;
	public SpriteText titleText;
	public SpriteText memoContent;
	public SpriteText myRapport;
	public SpriteText friendRapport;
	
	public BTButton writeMailBtn;
	public BTButton FOFButton;
	public BTButton exitbtn;
	public BTButton backbtn;
	
	public CameraController cameraController;
	/// <summary>
	/// Set only in SetData; WriteMailClick uses its fIdx and name to address the letter box.
	/// </summary>
	private UserInfo.FriendInfo globalFriendInfo;
	private long uidx;
	
	/// <summary>
	/// Lower-left pixel offsets into the class symbol sheet, indexed directly by friendInfo.type in
	/// SetData, so only types 0 to 5 are valid and any other value throws IndexOutOfRangeException.
	/// </summary>
	private Vector2[] classImagePos = new Vector2[ 6 ] { new Vector2( 156f, 156f ),   // 전체
															new Vector2(   0f,  78f ),  // 전사
															new Vector2( 156f,  78f ),    // 마법사
															new Vector2(  78f, 156f ),    // 도적
															new Vector2(   0f, 156f ),
															new Vector2(  78f,  78f ) };  // 서큐버스

	/// <summary>
	/// Five clovers per row; SetFriendShipGrade writes into these by index, so both arrays need all
	/// five entries assigned.
	/// </summary>
	public UIStateToggleBtn[] m_MyClovers = new UIStateToggleBtn[5];
	public UIStateToggleBtn[] m_FriendClovers = new UIStateToggleBtn[5];

	void Start()
	{
		writeMailBtn.SetInputDelegate(WriteMailClick);
		FOFButton.SetInputDelegate(FOFButtonClick);
		exitbtn.SetInputDelegate(ExitClick);
		backbtn.SetInputDelegate(ExitClick);
		writeMailBtn.SetInputDelegate(WriteMailClick);
		SetText_shadow(writeMailBtn.spriteText, Singleton<LanguageMgr>.instance.GetEtc(50274).explanation);
		SetText_shadow(FOFButton.spriteText, Singleton<LanguageMgr>.instance.GetEtc(50043).explanation);
		SetText_shadow(myRapport, Singleton<LanguageMgr>.instance.GetEtc(50318).explanation);
		SetText_shadow(friendRapport, Singleton<LanguageMgr>.instance.GetEtc(50319).explanation);
		
		cameraController = Camera.main.GetComponent<CameraController>();
		titleText.Text = Singleton<LanguageMgr>.instance.GetEtc(50278).explanation;
		titleText.transform.FindChild("shadow").GetComponent<SpriteText>().Text = titleText.Text;
		
		// The friend shown is taken from the friend protocol's most recent visit result, not from
		// SetData's argument.
		UserInfo.FriendInfo friendInfo = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info;
		
		UserInfo.FriendInfo t = Singleton<UserInfo>.instance.GetFollowingByIdx( friendInfo.fIdx );
		// A following entry whose fIdx is zero or less is treated as not followed, and both clover
		// rows are then drawn for grade 0.
		if( t.fIdx > 0 )
		{
			SetFriendShipGrade( t.i_grade, t.u_grade );
		}
		else
		{
			SetFriendShipGrade( 0, 0 );
		}
	}
	
	void WriteMailClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			ManagerBase<UIFullController>.instance.CreateLatterBox(LatterPageType.TalkLatterPage, globalFriendInfo.fIdx, globalFriendInfo.name);
			Exit();
		}
	}

	void FOFButtonClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			ManagerBase<UIFullController>.instance.CreateFriendOfFriends();
			Exit();
		}

	}

	void ExitClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Exit();
		}
	}

	void Exit()
	{
		Singleton<ResourceMgr>.instance.UnloadUnusedAssets(gameObject, null);
	}
	
	/// <summary>
	/// Each clover stands for two grade points: grade / 2 gives the first clover not fully earned
	/// and grade % 2 tells whether it is half earned. Example: grade 5 gives clover 2 with
	/// remainder 1, so clovers 0 and 1 are left untouched, clover 2 gets state 1 and clovers 3 and
	/// 4 get state 2. A grade of 10 or more skips the loop, so no clover is changed.
	/// </summary>
	void SetFriendShipGrade( int myGrade, int friendGrade )
	{
		Debug.Log( myGrade + " // " + friendGrade );
	
		int myClover = myGrade / 2;
		int friendClover = friendGrade / 2;

		for(int i = myClover; i < 5; i++)
		{
			if(myClover == i && myGrade % 2 > 0 )
				m_MyClovers[i].SetToggleState(1);
			else
				m_MyClovers[i].SetToggleState(2);
		}

		for(int i = friendClover; i < 5; i++)
		{
			if(friendClover == i && friendGrade % 2 > 0)
				m_FriendClovers[i].SetToggleState(1);
			else
				m_FriendClovers[i].SetToggleState(2);
		}
	}
	
	public void SetData( UserInfo.FriendInfo friendInfo )
	{
		globalFriendInfo = friendInfo;
		
		int hp = 0;
		int atk = 0;
		int def = 0;
		
		// Hp depends on class and helmet, while attack and defense also add the friend's own atk
		// and def values before the weapon or armor type is applied.
		hp = Singleton< GameInfo >.instance.GetHeroHp( friendInfo.type, friendInfo.helmetType );
		atk = Singleton< GameInfo >.instance.GetHeroAtk( friendInfo.type, friendInfo.atk, friendInfo.weaponType );
		def = Singleton< GameInfo >.instance.GetHeroDef( friendInfo.type, friendInfo.def, friendInfo.armorType );

		status.transform.FindChild("HP").FindChild("Point").GetComponent< SpriteText >().Text = hp.ToString();
		status.transform.FindChild("ATK").FindChild("Point").GetComponent< SpriteText >().Text = atk.ToString();
		status.transform.FindChild("DEF").FindChild("Point").GetComponent< SpriteText >().Text = def.ToString();
		
		status.transform.FindChild("Name").GetComponent< SpriteText >().Text = friendInfo.name;
		status.transform.FindChild("Level").GetComponent< SpriteText >().Text = friendInfo.level.ToString();
		Debug.Log(friendInfo.type);
		status.transform.FindChild("Simbol").GetComponent< SimpleSprite >().SetLowerLeftPixel( classImagePos[ friendInfo.type ] );
	
		// Mail stays disabled unless the user's entry for this friend has both equal to 2, which
		// re-enables it further down.
		writeMailBtn.controlIsEnabled = false;
		
		// The friend's photo is loaded from the network only while the current scene is
		// AnotherLand; in other scenes the Photo sprite is left as it is.
		if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			SimpleSprite sprite = status.transform.Find("Photo").GetComponent<SimpleSprite>();
			NetworkBase.getInstance().LoadImage(friendInfo.fIdx, sprite.transform, false, 0);
		}

		memoContent.Text = friendInfo.memo;

		if(Singleton<UserInfo>.instance.GetByIdx(friendInfo.fIdx).both == 2)
		{
			writeMailBtn.controlIsEnabled = true;
		}

		uidx = friendInfo.fIdx;
	}
}
