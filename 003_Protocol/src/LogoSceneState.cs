/*
 * Drives the logo scene. Loading counts as done only when both the data and scene flags are set,
 * and isFirstLogo on the global controller tracks whether the logo has already been passed once.
 */
using UnityEngine;

public class LogoSceneState : SceneState
{	
	public LogoSceneState()
	{
		type = SceneType.Logo;
		Initialize();
	}	

    /// <summary>
    /// 로고에서 강제로 imgChg을 해버렸다가 되돌아감.	
    /// </summary>
    public override void ForceImgChg()
    {
        Debug.Log("#### Logo.OnLeave333");
        // The first call only sets isFirstLogo; later calls hide the logo and bring ValvotoObject
        // forward.
        if (GlobalSceneController.instance.isFirstLogo)
        {
            if (GameObject.Find("LogoObject") != null)
            {
                Debug.Log("#### Logo.OnLeave");
                GameObject.Find("LogoObject").GetComponent<SimpleSprite>().Hide(true);
                GameObject.Find("LogoObject").transform.FindChild("ValvotoObject").transform.localPosition = new Vector3(0, 0, -1);
            
            }
           
        }
        else
        {
            GlobalSceneController.instance.isFirstLogo = true;
        }
    }

	override public void OnEnter()
	{
		ManagerBase<GUIControlMgr>.instance.UIPopUpClear();
		
		isDataLoading = false;
		isSceneLoading = false;
		isCompleteLoading = false;
	}
	
	override public bool CheckLoading()
	{
		// OnEnter clears both flags, so this stays false until both are set again.
		return (isDataLoading && isSceneLoading);
	}
	
	override public void OnLeave()
	{
        // Leaving also sets the flag, so a later ForceImgChg hides the logo instead of only
        // setting the flag.
        GlobalSceneController.instance.isFirstLogo = true;
	}
}
