/*
 * Login scene state: on entry it clears popups, user info and the item list before the base entry
 * resets the loading flags, and after loading it may show an error box whose callback opens the
 * market URL.
 */
using UnityEngine;

public class LoginSceneState : SceneState
{
    public LoginSceneState ()
    {
        this.type = SceneType.Login;
        this.Initialize();
    }
    
    public override void OnEnter()
    {
        GUIControlMgr.instance.UIPopUpClear();
        UserInfo.instance.Initialize(); // 이전 플레이타이 정보... Clear;(웹서버에서 넘겨받는다)
        Debug.Log("UserInfo.instance.Initialize () before");
        InventoryMgr.instance.ItemListClear();

        base.OnEnter();
    }
    
    public override void CompleteLoading()
    {
        base.CompleteLoading ();

        // Only errorNo 9988 shows the box, using etc text 50612 as the message.
        if(UserInfo.instance.errorNo == 9988) {
            GUIPopupController.instance.CreateErrorMessageBox(string.Empty,
                                                              LanguageMgr.instance.GetEtc(50612).explanation,
                                                              ()=> {
                                                                  Application.OpenURL(PlatformMgr.instance.MarketUrl ());
                                                              });
        }
    }
}
