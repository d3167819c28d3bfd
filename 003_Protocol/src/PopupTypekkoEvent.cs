/*
 * Shows an event popup in one of two layouts chosen by type. SetObject localizes the OK and cancel
 * labels, applies the layout through SetType, and wires OK, cancel and exit. Every handler
 * re-enables picking and unfreezes the main camera outside Login when picking was disabled, then
 * destroys the popup. OK additionally invokes the supplied callback first.
 */
using UnityEngine;

public class PopupTypekkoEvent : GUIControllerBase
{
	GameObject obj;
	public GameObject noInstallMent;
	public GameObject eventOkayMent;
	public GameObject explanation;
	
	public UIButton 		okayButton;
	public UIButton 		cancelButton;
	public UIButton 		exitButton;

	public PopupTypekkoEvent SetObject(GameObject _obj, int type, System.Action okayEvent)
	{
		obj = _obj;
		okayButton.Text = Singleton<LanguageMgr>.instance.GetEtc( EtcData.EtcIdx.ok ).explanation;
		cancelButton.Text = Singleton<LanguageMgr>.instance.GetEtc( EtcData.EtcIdx.cancel ).explanation;
		
		// SetType only hides elements, so calling it again with the other type leaves both message
		// sets hidden.
		SetType(type);
		// Captured once, so the handlers use this camera even if Camera.main changes.
		Camera mainCam = Camera.main;
		
		okayButton.SetInputDelegate(delegate(ref POINTER_INFO ptr)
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
				// A null callback is skipped and the popup still closes.
				if(okayEvent != null)
					okayEvent();
				Destroy( gameObject );
			}
		});
		// Cancel and exit behave identically; neither invokes okayEvent.
		cancelButton.SetInputDelegate(delegate(ref POINTER_INFO ptr)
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
				Destroy( gameObject );
			}
		});
		exitButton.SetInputDelegate(delegate(ref POINTER_INFO ptr)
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

				Destroy( gameObject );
			}
		});
		
		return this;
	}
	
	public PopupTypekkoEvent SetType(int type)
	{
		// Type 0 keeps the no-install message and a single OK button; any other value keeps the
		// event messages and both buttons.
		if(type == 0)
		{
			eventOkayMent.GetComponent<SpriteText>().Hide(true);
			eventOkayMent.transform.FindChild("ok1").GetComponent<SpriteText>().Hide(true);
			eventOkayMent.transform.FindChild("ok2").GetComponent<SpriteText>().Hide(true);
			explanation.GetComponent<SpriteText>().Hide(true);
			explanation.transform.FindChild("explanation2").GetComponent<SpriteText>().Hide(true);
			// With cancel hidden, OK moves to x 0 and y −129, and its label is reset to the
			// button's origin.
			okayButton.transform.localPosition = new Vector3(0f, -129f, -3f);
			okayButton.transform.FindChild("ButtonName").GetComponent<SimpleSprite>().transform.localPosition = new Vector3(0f, 0f, -7f);
			cancelButton.Hide(true);
			cancelButton.transform.FindChild("ButtonName2").GetComponent<SimpleSprite>().Hide(true);
		}else
		{
			noInstallMent.GetComponent<SpriteText>().Hide(true);
			noInstallMent.transform.FindChild("noInstall1").GetComponent<SpriteText>().Hide(true);
			noInstallMent.transform.FindChild("noInstall2").GetComponent<SpriteText>().Hide(true);
		}
		return this;
	}
}
