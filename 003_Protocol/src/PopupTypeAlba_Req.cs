/*
 * Shows a single-action popup with a building preview and reward texts. Start plays the popup
 * sound and freezes the main camera's CameraController if one is present. The caller uses
 * SetObject to write fixed labels and wire the exit and action buttons, then SetReward or
 * SetRewardRandom to fill the texts. Both buttons close the popup the same way: play the select
 * sound, re-enable picking and unfreeze the camera if picking was off, fire the optional callback,
 * then destroy the popup.
 */
using UnityEngine;
using System;

public class PopupTypeAlba_Req : GUIControllerBase
{
	private GameObject obj;
	private long fidx;
	private string fname;
	private int both;
	private long bldgIdx;

	public System.Action button1Click;
	public System.Action button2Click;
	public System.Action exitClick;
	public System.Action SavedAlbaInfo;

	public UIButton exitButton;
	public UIButton button1 = null;

	public Transform mBuildingPos;
	public SpriteText AlbaName;
	public SpriteText CoinReward;
	public SpriteText ExpReward;
	public SpriteText TimeReward;
	public SpriteText HeartReward;
	public SpriteText Title;
	public SpriteText explanation;
	public SpriteText RewardSymbol;

	private Vector3 tempPos = Vector3.one;

	void Start()
	{
		Setting();
	}

	void Setting()
	{
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip( SoundMgr.instance.soundName.popup );

		// Freezing is skipped when there is no main camera or it lacks a CameraController. The
		// close handlers unfreeze it only when picking had been disabled.
		if( Camera.main != null && Camera.main.GetComponent<CameraController>() != null )
			Camera.main.GetComponent<CameraController>().isFreezed = true;

	}

	public PopupTypeAlba_Req SetObject(GameObject _obj, long _fidx ,long _bldgIdx ,string _name)
	{

		button1.Text = Singleton< LanguageMgr >.instance.GetEtc( 50326 ).explanation;
		RewardSymbol.Text = Singleton< LanguageMgr >.instance.GetEtc( 50250 ).explanation;
		SetText_shadow(Title, Singleton< LanguageMgr >.instance.GetEtc( 50627 ).explanation);
		explanation.Text = Singleton< LanguageMgr >.instance.GetEtc( 50623 ).explanation;

		// The handlers close over the camera that is main at this call, not at the time of the
		// tap.
		Camera mainCam = Camera.main;
		
		exitButton.SetInputDelegate( delegate( ref POINTER_INFO ptr ) {
												if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
													SoundMgr.instance.StopClip();
													SoundMgr.instance.PlayClip( SoundMgr.instance.soundName.select );
													if( !ManagerBase<PickController>.instance.enabled ) {
														ManagerBase<PickController>.instance.enabled = true;
														if( mainCam.GetComponent< CameraController >() != null && GlobalSceneController.instance.currentScene != SceneType.Login )
															mainCam.GetComponent< CameraController >().isFreezed = false;
													}

													if( exitClick != null )
														exitClick();

													Destroy( this.gameObject );
												}
		} );

		// Non-tap events return at once, so only a tap runs the close sequence.
		button1.SetInputDelegate( delegate(ref POINTER_INFO ptr) { if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
			if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip( SoundMgr.instance.soundName.select );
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

		return this;
	}

	/// <summary>
	/// Creates the building model for keystring under mBuildingPos, passing 1.0f. Coin and exp are
	/// scaled by the account multipliers, and no time label is written here.
	/// </summary>
	public void SetReward(string albaName, string keystring, double _coin ,double _exp , double _heart = 0)
	{
		AlbaName.Text = albaName;
		Singleton<GameInfo>.instance.CreateBuild(mBuildingPos, keystring,1.0f);

		if(CoinReward != null)
		{
			CoinReward.Text = (_coin*Singleton<UserInfo>.instance.account.coinMultiple).ToString();
		}
		if(ExpReward != null)
		{
			ExpReward.Text = (_exp*Singleton<UserInfo>.instance.account.expMultiple).ToString();
		}

		if(HeartReward != null)
			HeartReward.Text = _heart.ToString();
	}

	public void SetRewardRandom(string _coin ,string _exp ,double _time, string _heart)
	{
		string _tempString = "0";
		if(_time>0)
		{
			_tempString = CustomTimer.GetStringTime((int)_time);
		}
		
		if(CoinReward != null)
		{
			// The literal "????" is shown as it is instead of being parsed; any other coin text
			// must be an integer string. Exp has no such case, so it must always parse.
			if(_coin == "????")
				CoinReward.Text = _coin;
			else
				CoinReward.Text = (int.Parse(_coin)*Singleton<UserInfo>.instance.account.coinMultiple).ToString();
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

}
