/*
 * Confirmation popup for a recipe's product. Start runs Init, which reads the recipe stored by
 * SetInfo to fill the name, explanation and price texts. SetButtonType lays out zero, one or two
 * buttons. Each tap plays a sound, and Exit then re-enables picking and the camera, runs the
 * matching callback and destroys the popup.
 */
using UnityEngine;
using System;

public class PopupTypeMakeWarning : GUIControllerBase
{
	public SpriteText titleText;
	
	public SpriteText titlebaseText;
	
	public SpriteText explainText;
	
	public SpriteText pearlExplain;
	
	public SpriteText highllghtexplainText;
	public SimpleSprite image;
	
	
	
	public BTButton exitButton;
	public BTButton button1;
	public BTButton button2;
	public BTButton background;

	public System.Action exitClick;
	public System.Action button2Click;
	/// <summary>
	/// Called as (true, IsBuild, info), so the first argument is always true.
	/// </summary>
	public System.Action<bool,bool, TableInfo.ProductRecipeInfo> button1Click;

	public bool IsBuild = false;

	TableInfo.ProductRecipeInfo info;
	
	Camera mainCam;
	void Start()
	{
		if(Camera.main != null )
		{
			mainCam = Camera.main;
		}
		else
		{
			mainCam = null;	
		}
		
		// Init reads info, so SetInfo must be called after the popup is created and before Start
		// runs.
		Init();
		
		exitButton.SetInputDelegate(ClickExit);
		button1.SetInputDelegate(ClickButton1);
		button2.SetInputDelegate(ClickButton2);
	}
	
	void ClickButton1(ref POINTER_INFO ptr)
	{
	 	if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	    {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Exit(button1Click);
		}
	}
	
	void ClickButton2(ref POINTER_INFO ptr)
	{
	 	if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	    {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Exit(button2Click);
		}
	}
	
	void ClickExit(ref POINTER_INFO ptr)
	{
	 	if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	    {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Exit(exitClick);
		}
	}
	
	void Exit(System.Action clickevent)
	{
		SetCamera();
		
		if (clickevent != null)
		{
			clickevent();
			clickevent = null;
		}
		Destroy(this.gameObject);
	}
	
	void Exit (System.Action<bool, bool, TableInfo.ProductRecipeInfo> clickevent)
	{
		SetCamera();
		
		if (clickevent != null)
		{
			clickevent(true, IsBuild, info);
			clickevent = null;
		}
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// 닫힐때 PickController를 다시 활성화하고,
	/// 카메라를 조종 할수 있는 상태이면 고정을 해제합니다.
	/// </summary>
	void SetCamera()
	{
		// Picking is re-enabled and the camera unfrozen only when picking was disabled. If picking
		// is already on, the camera's freeze state is left alone, and the Login scene never
		// unfreezes it.
		if(ManagerBase<PickController>.instance.enabled == false)
		{
			ManagerBase<PickController>.instance.enabled = true;
			
			if(mainCam != null && mainCam.GetComponent<CameraController>() != null 
				&& GlobalSceneController.instance.currentScene != SceneType.Login )
			{
				mainCam.GetComponent<CameraController>().isFreezed = false;
			}
		}
	}
		
	void Init()
	{
		//이름
		titleText.Text = Singleton<LanguageMgr>.instance.GetItem(info.productItemIndex).name;
		titlebaseText.Text = Singleton<LanguageMgr>.instance.GetItem(info.productItemIndex).name;
		
		//설명
		explainText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50444).explanation, Singleton<LanguageMgr>.instance.GetItem(info.productItemIndex).name);
		
		highllghtexplainText.Text = Singleton<LanguageMgr>.instance.GetItem(info.productItemIndex).name;
		
		//펄 가격
		pearlExplain.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50148).explanation, info.cash.ToString());
	}
	
	public void SetInfo(TableInfo.ProductRecipeInfo recipeinfo, bool Isbuild)
	{
		info = recipeinfo;
		IsBuild = Isbuild;
		
		if(IsBuild)
		{
			// In build mode the flat sprite is hidden, and GameInfo creates the build object under
			// the image's transform with 0.7f as the last argument.
			image.renderer.enabled = false;
			Singleton<GameInfo>.instance.CreateBuild(image.transform, info.keyString, 0.7f);
		}
		else
		{
			image.renderer.enabled = true;
			// Otherwise the sprite is shown, and its atlas position comes from the table for the
			// product item.
			image.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetEquipmentImageSize(image.transform, info.productItemIndex));
		}
	}
	
	public void SetButtonType(params ButtonType[] types)
	{
		int i = 0;
		UIButton btn = null;
		if (types != null)
		{
			foreach (var item in types)
			{
				// The first type goes to button1 and every later one to button2. A third type
				// relabels button2 and makes the count 3, which no case in SetButtonNumber
				// matches. Types other than okay and cancel keep the button's text but still
				// count.
				if(i == 0){ btn = button1;}
				else{btn = button2;}
				
				switch(item)
				{
				case ButtonType.okay:
					btn.Text  = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
					break;
				case ButtonType.cancel:
					btn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
					break;
				}
				i++;
			}
		}
		
		// Null or empty input gives 0, which destroys both buttons.
		SetButtonNumber(i);
	}
	
	void SetButtonNumber(int number)
	{
		switch(number)
		{
		case 0:
			Destroy(button1.gameObject);
			Destroy(button2.gameObject);
			break;
			
		
		case 1:
			// One button is centred at x 0, and two are placed at x -110 and 110, all at y -218
			// and z -3.
			button1.transform.localPosition = Getposition(button1.transform.localPosition, 0, -218, -3);
			Destroy(button2.gameObject);
			break;
			
			
		case 2:
			button1.transform.localPosition = Getposition(button1.transform.localPosition, -110, -218, -3);
			button2.transform.localPosition = Getposition(button2.transform.localPosition, 110, -218, -3);
			break;
		}
	}
	
	public void SetUseImageBackground(bool used)
	{
		background.Hide(used);
	}
	
	Vector3 Getposition(Vector3 currentpos, float x,float y, float z)
	{
		Vector3 pos = currentpos;
		pos.x = x;
		pos.y = y;
		pos.z = z;
		
		return pos;
	}
}
