/*
 * Shows an upgrade confirmation popup that callers configure through chained setters that return
 * the popup. SetObject localizes the confirm label and wires two tap handlers. Each handler
 * re-enables picking, unfreezes the main camera outside Login, and then destroys the popup; the
 * confirm handler also runs buttonClick first. The level and coin setters each have a plain
 * overload and a coloured, chainable one. Set3DStructure places a building model under a numbered
 * child.
 */
using UnityEngine;

public class PopupTypeUpgrade : GUIControllerBase 
{
	GameObject obj;
	/// <summary>
	/// Read at tap time, so it can be assigned after SetObject.
	/// </summary>
	public System.Action buttonClick;
	
	public UIButton 		exitButton;
	public UIButton 		button;
	public SpriteText 		mTitle;
	public SpriteText 		mExplanation;
	public SpriteText		mCoinText;
	public SpriteText 		mLevelText;
	public SimpleSprite		mClosePic;
	public BTButton			mBase;


	public PopupTypeUpgrade SetObject(GameObject _obj)
	{
		obj = _obj;
		// Captured once here; both handlers use this camera even if Camera.main changes later.
		Camera mainCam = Camera.main;
		
		button.Text = Singleton<LanguageMgr>.instance.GetEtc(50164).explanation;
		
		exitButton.SetInputDelegate(delegate(ref POINTER_INFO ptr)
		{	
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{	
				// The camera is unfrozen only when picking was disabled; if picking is already
				// enabled, the freeze state is left alone.
				if( !ManagerBase<PickController>.instance.enabled ) 
				{
					ManagerBase<PickController>.instance.enabled = true;

					if( mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login )
					{
						mainCam.GetComponent<CameraController>().isFreezed = false;
					}
				}

				Destroy( gameObject );
			}
		});
		button.SetInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				if( !ManagerBase<PickController>.instance.enabled ) 
				{
					ManagerBase<PickController>.instance.enabled = true;

					if( mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login )
					{
						mainCam.GetComponent<CameraController>().isFreezed = false;
					}
				}

				// Runs before the popup is destroyed, and only if it is set.
				if(buttonClick != null)	buttonClick();
				Destroy( gameObject );
			}
		});
		
		return this;
	}

	public PopupTypeUpgrade SetTitle(string title)
	{
		SetText_shadow(mTitle, title);
		return this;
	}

	public PopupTypeUpgrade SetExplanation(string explanation)
	{
		SetText_shadow(mExplanation, explanation);
		return this;
	}
	
	public PopupTypeUpgrade SetExplanationRePosition( Vector3 pos )
	{
		mExplanation.gameObject.transform.localPosition = pos;
		return this;
	}

	/// <summary>
	/// Does not return the popup, so it cannot be chained, and it keeps the current text colour.
	/// </summary>
	public void SetLevelText(string level)
	{
		mLevelText.Text = level;
	}

	public PopupTypeUpgrade SetLevelText(string level, Color color)
	{
		mLevelText.Color = color;
		mLevelText.Text = level;
		return this;
	}
	
	public void SetCoinText(string coin)
	{
		mCoinText.Text = coin;
	}
	
	public PopupTypeUpgrade SetCoinText(string coin, Color color)
	{
		mCoinText.Color = color;
		mCoinText.Text = coin;
		return this;
	}
	
	public void Set3DStructure(int i, string keyString)
	{
		// The child name is built from i; for example, i = 2 looks up "BuildingPos2".
		Singleton<GameInfo>.instance.CreateBuild(transform.FindChild("BuildingPos"+i).transform, keyString, 1.7f);
	}
}
