/*
 * A friend-search menu: SetData wires six buttons to tap handlers and fills the title and button
 * labels with localized text looked up by numeric ids. The ID, random, rank and Kakao handlers
 * stop the sound clip that is playing, play a selection sound and instantiate a separate page
 * prefab loaded for the current platform. The page inherits the shared popup behaviour of
 * GUIControllerBase.
 */
using UnityEngine;

public class SearchFriendPage : GUIControllerBase
{
	public BTButton idSearchButton;
	public BTButton randomSearchButton;
	public BTButton ranksearchButton;
	public BTButton facebookSearchButton;
	public BTButton twitterSearchButton;
	public BTButton kakaoButton;
	
	public SpriteText titleLabel;

	// Use this for initialization
	void Start () {

	}
	
	/// <summary>
	/// The labels come from LanguageMgr entries 50300 to 50306, in the same order as the buttons
	/// wired above.
	/// </summary>
	void SetData() {
		idSearchButton.SetInputDelegate(IdSearchButtonClick);
		randomSearchButton.SetInputDelegate(RandomSearchButtonClick);
		ranksearchButton.SetInputDelegate(RankSearchButtonClick);
		facebookSearchButton.SetInputDelegate(FacebookSearchButtonClick);
		twitterSearchButton.SetInputDelegate(TwitterSearchButtonClick);
		kakaoButton.SetInputDelegate(KakaoButtonClick);

		titleLabel.Text = LanguageMgr.instance.GetEtc(50300).explanation;
		idSearchButton.Text = LanguageMgr.instance.GetEtc(50301).explanation;
		randomSearchButton.Text = LanguageMgr.instance.GetEtc(50302).explanation;
		ranksearchButton.Text = LanguageMgr.instance.GetEtc(50303).explanation;
		facebookSearchButton.Text = LanguageMgr.instance.GetEtc(50304).explanation;
		twitterSearchButton.Text = LanguageMgr.instance.GetEtc(50305).explanation;
		kakaoButton.Text = LanguageMgr.instance.GetEtc(50306).explanation;
	}

	/// <summary>
	/// Each tap instantiates a new copy of the search page, and nothing here checks for one that is
	/// already open.
	/// </summary>
	void IdSearchButtonClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip ();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			Object.Instantiate(ResourceMgr.instance.LoadForPlatform("Prefab_UI/Social/SearchFriendForId"));
		}
	}

	void RandomSearchButtonClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip ();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			Object.Instantiate(ResourceMgr.instance.LoadForPlatform("Prefab_UI/Social/SearchFriendForRandom"));
		}
	}

	/// <summary>
	/// Plays the select sound by its resource path rather than through soundName, as the Kakao
	/// handler does too.
	/// </summary>
	void RankSearchButtonClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip ();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Object.Instantiate(ResourceMgr.instance.LoadForPlatform("Prefab_UI/Social/SearchFriendForRank"));
		}
	}

	void FacebookSearchButtonClick(ref POINTER_INFO ptr) {

	}

	void TwitterSearchButtonClick(ref POINTER_INFO ptr) {

	}

	void KakaoButtonClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip ();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Object.Instantiate(ResourceMgr.instance.LoadForPlatform("Prefab_UI/Social/FriendListKakao"));
		}
	}
}
