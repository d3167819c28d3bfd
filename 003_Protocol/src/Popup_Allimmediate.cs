/*
 * Asks the player to confirm finishing one item or all items at once for a pearl price. Callers
 * fill the popup through Set and assign the Action fields. Each button runs its Action at most
 * once, then unfreezes the camera if the conditions in exitDefault hold, and destroys the popup.
 * The cancel button and the exit button both run exitClick.
 */
using UnityEngine;
using System;

public class Popup_Allimmediate : GUIControllerBase {

	public Transform mBuildingBase;
	//미리만들어놓은 버튼들
	public BTButton exitButton;
	public BTButton button1;
	public BTButton button2;

	//버튼을 눌렸을 때 작동시킬 메소드들
	public Action button1Click;
	public Action button2Click;
	public Action exitClick;

	/// <summary>
	/// Write-only alias that assigns button1Click.
	/// </summary>
	public Action OneImediatelyAction
	{
		set { button1Click = value; }
	}
	

	public SpriteText titleName;
	public SpriteText explantion;
	public SpriteText pearlText;
	public SimpleSprite image;

	GameObject tempObj;
	Camera mainCam;
	private void Start() {
		// A pending GameInfo.tempObject takes priority over the picked object and is cleared so it
		// is used only once.
		tempObj = ManagerBase<PickController>.instance.GetClickObj();
		if(Singleton<GameInfo>.instance.tempObject != null) {
			tempObj = Singleton<GameInfo>.instance.tempObject;
			Singleton<GameInfo>.instance.tempObject = null;
		}
		if(Camera.main != null) {
			mainCam = Camera.main;
		}
		else {
			mainCam = null;
		}
	}

	//기본적인 텍스트와, 펄당가격을 표시 시키는 메소드
	public void Set(string cropName, int pearlCount, int itemIndex, bool isAll = false) {
		SetText_shadow(button1.spriteText, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation);
		SetText_shadow(button2.spriteText, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation);
		image.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(image.transform, itemIndex));
		// The localized price string is a format string that receives the pearl count as its
		// argument.
		pearlText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.coinshop_common).explanation, pearlCount.ToString());
		
		string str;
		if(isAll) {
			SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.allimmediate).explanation);
			str = cropName + Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.allimmediateexplain).explanation;

			explantion.Text = str;
		}
		else {
			SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.immediate).explanation);
				

			str = cropName+Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.immediateexplain).explanation;

			explantion.Text = str;
		}
		exitButton.SetInputDelegate(Exit);
		button1.SetInputDelegate(Button1);
		button2.SetInputDelegate(Button2);
	}

	private void exitDefault()
	{
		// The camera is unfrozen only when picking is disabled, a CameraController exists on the
		// cached main camera, and the scene is not Login.
		if(!ManagerBase<PickController>.instance.enabled && mainCam != null && mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
				mainCam.GetComponent<CameraController>().isFreezed = false;
	}

	//유니티상에 있는 오브젝트를 팝업창에서 3d로 보여주기위한 처리
	public void Set3DStructure(string keyString) {
		Singleton<GameInfo>.instance.CreateBuild(mBuildingBase.transform.FindChild("BuildingPos").transform,keyString,1f);
		// The flat item image is removed because the built 3D structure replaces it.
		Destroy(image.gameObject);
	}

	void Exit(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			exitDefault();
			if(exitClick != null)
			{
				exitClick();
				// The callback is cleared after it runs, so a repeated tap before destruction
				// cannot run it twice.
				exitClick = null;
			}
			Destroy(this.gameObject);
		}
	}
	void Button1(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			exitDefault();
			if(button1Click != null)
			{
				button1Click();
				button1Click = null;
			}
			Destroy(this.gameObject);
		}
	}
	void Button2(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			exitDefault();
			if(exitClick != null)
			{
				exitClick();
				exitClick = null;
			}
			Destroy(this.gameObject);
		}
	}
}
