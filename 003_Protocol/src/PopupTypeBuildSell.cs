/*
 * Shows a build/sell confirmation popup with up to two buttons and an exit button. SetObject must
 * run before any tap: it stores the object that Exit destroys, caches the main camera and binds
 * the three handlers. Callers supply actions through the setter methods. Each tap runs its action
 * once, clears it, unfreezes the camera and destroys the stored object. SetButtonType labels the
 * buttons in argument order.
 */
using UnityEngine;

public class PopupTypeBuildSell : GUIControllerBase
{
	public UIButton button1;
	public UIButton button2;
	public UIButton exitButton;
	
	public SpriteText Title;
	public SpriteText explanation;
	public SpriteText buildSell;
	public SpriteText BuildGold;
	
	public System.Action  exitClick;
	
	public System.Action button1Click;
	
	public System.Action button2Click;
	
	/// <summary>
	/// This is the object Exit destroys, which need not be the popup's own GameObject.
	/// </summary>
	private GameObject obj;
	private Camera mainCam;

	public PopupTypeBuildSell SetObject( GameObject _obj )
	{
		obj = _obj;
		if(Camera.main != null )
		{
			mainCam = Camera.main;
		}
		else
		{
			mainCam = null;
		}
		exitButton.SetInputDelegate (exitClick1);
		
		button1.SetInputDelegate (Button1);
		button2.SetInputDelegate (Button2);
		
		return this;
	}
	
	private void Exit ()
	{
		// Unfreezes the camera in any scene. The other popups skip this in the Login scene.
		if(null != mainCam && mainCam.GetComponent<CameraController>()!=null )
		{
			mainCam.GetComponent<CameraController>().isFreezed = false;
		}
		// If SetObject received null or a different object, this popup itself is not destroyed
		// here.
		Object.Destroy(obj);
	}
	
	public void exitClickInputDelegate( System.Action funtion )
	{
		exitClick = funtion;
	}
	
	public void SetButton2InputDelegate( System.Action funtion )
	{
		button2Click = funtion;
	}
	
	public void SetButton1InputDelegate( System.Action funtion )
	{
		button1Click = funtion;
	}
	
	public void SetBuildGold( string text )
	{
		BuildGold.Text = text;
	}
	
	public void SetTitle( string text )
	{
		SetText_shadow(Title, text);
	}
	
	public void SetExplanation( string text )
	{
		explanation.Text = text;
	}
	
	public void SetbuildSell( string text )
	{
		buildSell.Text = text;
	}

	public void SetButtonType(params ButtonType[] types)
	{
		UIButton button = null;
		int buttonCount = 0;
		
		if(types != null)
		{
			foreach(ButtonType type in types)
			{
				// The first type labels button1 and every later type labels button2. For example,
				// (sell, okay, cancel) leaves button2 showing the cancel label.
				switch(buttonCount)
				{
				case 0:
					button = button1;
					break;
				case 1:
					button = button2;
					break;
				}
				
				switch(type)
				{
				case ButtonType.sell:
					button.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
					break;
				case ButtonType.cancel:
					button.Text = Singleton<LanguageMgr>.instance.GetEtc(50163).explanation;
					break;
				case ButtonType.okay:
					button.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
					break;
				}
				
				buttonCount ++;
			}
		}
	}
	
	private void SetButtonNumber (int number)
	{
		switch(number)
		{
		// Both buttons share y -218. One button sits at x 0, and two buttons sit at x -110 and x
		// 110.
		case 0:
			button1.Hide(true);
			
			button2.Hide(true);
			break;
		case 1:
			
			button1.Hide(false);
			button1.transform.localPosition = new Vector3(0.0f,-218.0f,-3.0f);
			
			button2.Hide(true);
			break;
		case 2:
			
			button1.Hide(false);
			
			button2.Hide(false);
			
			button1.transform.localPosition = new Vector3(-110.0f,-218.0f,-3.0f);
			button2.transform.localPosition = new Vector3(110.0f,-218.0f,-3.0f);
			break;
		}
	}

	private void exitClick1(ref POINTER_INFO ptr)
	{
		// Only a tap runs the action and closes the popup. Other pointer events are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{			
			if( exitClick != null)
			{
				exitClick();
				exitClick = null;
			}
			Exit();
		}
		
	}
	
	void Button1(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{			
			if( button1Click != null)
			{
				button1Click();
				button1Click = null;
			}
			
			Exit();
		}
		
	}
	
	void Button2(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{			
			if( button2Click != null)
			{
				button2Click();
				button2Click = null;
			}
			
			Exit();
		}
		
	}
}
