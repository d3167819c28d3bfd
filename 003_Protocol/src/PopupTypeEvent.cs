/*
 * Shows an OK/cancel event popup that is set up by one SetObject call. The title and explanation
 * are found by child name under the passed object. Each button re-enables picking, unfreezes the
 * camera outside the Login scene, runs its optional callback and destroys this popup's GameObject.
 * Unlike the board popups, the callbacks are not cleared after they run.
 */
using UnityEngine;

public class PopupTypeEvent : GUIControllerBase
{
    GameObject obj;
    public UIButton okayButton;
    public UIButton cancelButton;

	public PopupTypeEvent SetObject( GameObject _obj, string _title, string _explanatioin, System.Action okayEvent, System.Action failEvent )
	{
		// Must be stored before SetId and SetExplanation run, because both search its children.
		obj = _obj;
		
		SetId (_title);
		SetExplanation (_explanatioin);
		
		okayButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		
		cancelButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
		
		// Camera.main is read once here. The button lambdas later use this captured camera, even
		// if the main camera changes.
		Camera mainCam = Camera.main;
		
		okayButton.SetInputDelegate(
			(ref POINTER_INFO ptr) =>
		{
			if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
			
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				if (!PickController.instance.enabled)
				{
					PickController.instance.enabled = true;
					if (mainCam.GetComponent<CameraController>()!=null && GlobalSceneController.instance.currentScene != SceneType.Login)
					{
						mainCam.GetComponent<CameraController>().isFreezed=false;
					}
				}
				
				if (okayEvent != null)
				{
					okayEvent();
				}
				
				// Destroys this component's GameObject, which is not necessarily the obj used for
				// the text lookups.
				GameObject.Destroy(this.gameObject);
			}
		});
		
		cancelButton.SetInputDelegate( 
			(ref POINTER_INFO ptr) =>
		{
			if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
			
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				if (!PickController.instance.enabled)
				{
					PickController.instance.enabled=true;
					if (mainCam.GetComponent<CameraController>()!=null && GlobalSceneController.instance.currentScene != SceneType.Login)
					{
						mainCam.GetComponent<CameraController>().isFreezed=false;
					}
				}
				
				if (failEvent != null)
				{
					failEvent();
				}
				
				GameObject.Destroy(this.gameObject);
			}
		});
		return this;
	}

    public PopupTypeEvent SetId(string _id)
    {
        // Looks up the child named "Title" under obj. This call also resets both button labels.
        SpriteText Title = obj.transform.FindChild("Title").gameObject.GetComponent<SpriteText>();
        
		okayButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		
		cancelButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
		
        Title.Text = _id;

        return this;
    }

	public PopupTypeEvent SetExplanation(string explanation)
	{
		SpriteText ex = obj.transform.FindChild("explanation").gameObject.GetComponent<SpriteText>();
		ex.Text = explanation;

		return this;
	}


}
