/*
 * Cancel page for redesign mode that hides the main HUD when it starts. Tapping close ends the
 * build with both flags false, clears the redesign flag and re-enables camera move input.
 */
using UnityEngine;

public class RedesignCancelPage : GUIControllerBase 
{
	public BTButton closeButton;
	public BTButton background;
	
	CameraController mCamCtlr;
	CameraController camCtlr { get {
			// The found controller is cached, and the search repeats on each access while none
			// exists.
			if(mCamCtlr == null) mCamCtlr = GameObject.FindObjectOfType(typeof(CameraController)) as CameraController;
			return mCamCtlr;
		}}
	
	void Start()
	{
		MainHud.instance.SetHide();
		closeButton.SetInputDelegate(CancelButtonClick);
		background.Text = LanguageMgr.instance.GetEtc(50414).explanation;
	}
	
	void CancelButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ManagerBase<LandMgr>.instance.EndBuild(false, false);
			ManagerBase<LandMgr>.instance.mRedesign = false;
			
			if(camCtlr != null){
				camCtlr.isMoveInput = true;
			}
		}
	}
}
