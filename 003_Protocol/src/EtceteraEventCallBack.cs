using UnityEngine;
using System;

internal class EtceteraEventCallBack : MonoBehaviour
{
	private bool bStop = false;

	//카카오에서 플랫폼 로그인이 완료 됬을 때 전달 되어 지는 콜백
	public void OnLoginCallback(string param)
    {
        // Status is stored before branching so AuthMgr sees failures as well.
        ManagerBase<AuthMgr>.instance.SetPlatformLoginStatus(param);

        if( param == "0" )
		{
			Debug.Log("Platform login success");
            
			//로그인 하면 플랫폼 정보 호출
			EtceteraBindingAndroid.PlatformRefreshInfo();
		}
		else
		{        
			Debug.Log("Platform login failure : " + param);
		}
	}

	//카카오에서 플랫폼 정보를 겟어 왔을 때 전달 되어 지는 콜백
	public void OnInfoCallback(string param)
    {
        ManagerBase<AuthMgr>.instance.SetPlatformInfoStatus(param);
        
        if( param == "0" )
		{
			Debug.Log("Got platform info");
            TempUtil.Wlog("EtceteraEventCallBack - OnInfoCallback()");
            ProtocolMgr.instance.userProtocol.ReqLoginWithUUID(String.Empty, String.Empty, 8);
        }
		else
		{
            //Error 처리.
            ManagerBase<GUIControlMgr>.instance.SetUICameraOn();
			GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
			Debug.Log("Can't get Platform info : " + param);
        }
	}
    
	//카카오에서 플랫폼 친구 리스트를 가져 왔을 때 전달 되어 지는 콜백
	public void OnFriendListCallback(string param )
    {
        ManagerBase<AuthMgr>.instance.SetPlatformFriendListStatus(param);

        if( param == "0" )
		{
			Debug.Log("Got platform FriendList");
		}
		else
		{
			Debug.Log("Can't get Platform FriendList : " + param);
		}
	}
	
	//자동 로그인 상태 (로그인 성공 여부에 따른 param)
	//최초실행시 로그인, 로컬저장소삭제 등의 이유로 자동 로그인 실패시에는 LOGIN 버튼을 통해 로그인.
	public void AutoLoginResultCallback(string param )
	{
	}
	
	//로그아웃 성공유무 (로그아웃 성공 여부에 따른 param)
	public void OnLogoutCallback(string param )
    {
        if ( param == "0" )
		{
            Debug.Log("OnLogoutCallback 1");
            Singleton<UserInfo>.instance.ClearAllFriends();
            Debug.Log("OnLogoutCallback 2");
            EZGUIController.instance.IsIndiCator(true);
            Debug.Log("OnLogoutCallback 3");
            ProtocolMgr.instance.userProtocol.ReqLogout(1, () =>
            {
                Debug.Log("OnLogoutCallback 4");
                EZGUIController.instance.IsIndiCator(false);
                Debug.Log("OnLogoutCallback 5");

                ManagerBase<GUIControlMgr>.instance.SetUICameraOn();
                Debug.Log("OnLogoutCallback 6");
                GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
                Debug.Log("OnLogoutCallback 7");
            });
		}
		else
		{
			Debug.Log("Logout failed");
		}
    }
    
    public void OnCloseNetworkStatusCallback(string param)
    {
        Debug.Log("OnCloseNetworkStatusCallback");

        GlobalSceneController.instance.LoadLevel(SceneType.Logo, true, false);
    }

    public void OnRequestPurchaseTStoreCallback(string param)
    {
        Debug.Log("OnRequestPurchaseTStoreCallback");

        ProtocolMgr.instance.userProtocol.ReqItemPayment(param, (json) =>
        {
            Protocol.Errno errno = (Protocol.Errno)(int)json["errno"].ln; //에러 코드
            if (Protocol.Errno.not_error == errno)
            {
                Debug.Log("u_pl_i = " + json["u_pl_i"].ln); //구매 후 재화. ex) "u_pl_i":3
				ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Asset);
            }

            // 유저의 cash 값 갱신
            if(json.HasField("u_pl_i"))
            {
                // u_pl_i is logged through ln above but parsed here from str; int.Parse throws if
                // the text is not an integer.
                Singleton<UserInfo>.instance.account.cash = int.Parse(json["u_pl_i"].str);

                ManagerBase<UIFullController>.instance.SetCoin();

                // 구매 완료시 call back이 존재할경우 호출, 
                // shop 요청시 try catch 실행시 shop event에 delegate 할당해줌.
                if ( InAppBilling.ShopEvent != null ) 
                {
                    InAppBilling.ShopEvent();
                    // ShopEvent is cleared after one call so it fires once per purchase.
                    InAppBilling.ShopEvent = null;
                }
            }
        });
    }

	System.Collections.IEnumerator TimeOver()
	{
		yield return null;
    }

	public void StartTimeOver()
	{
	}

	/// <summary>
	/// Sets the stop flag and stops a coroutine started by name; StopCoroutine by name only affects
	/// coroutines started by name.
	/// </summary>
	public void StopTimeOver()
	{
		bStop = true;
		StopCoroutine("TimeOver");	
	}
    
    public void OnClickBackButton(string param)
    {
        GUIPopupController.instance.CreateErrorMessageBox("Back", "button clicked", null, null, null);
    }
    
    public void OnClickMenuButton(string param)
    {
        GUIPopupController.instance.CreateErrorMessageBox("Menu", "button clicked", null, null, null);
    }

	//이미지 저장 완료시 핸들러
	public void OnSaveFinishPhotoCallback(string param)
    {
        NetworkBase.getInstance().SendImage(param);
    }

    //뷰콘트롤에서 돌아 올경우 핸들러
    public void OnFinishedViewControllerCallback(string param)
    {
    }
    
    //위소셜 플러그인에서 위소셜 접속후 돌아올경우 핸들러
    public void OnWesocailPluginJoinReceiveCallback(string param)
    {
        // no use
    }

	/// <summary>
	/// Only the exact string "Successed" triggers server-side account deletion; other messages are
	/// just logged.
	/// </summary>
	public void KakaoUnregister(string message)
    {
        Debug.Log("KakaoUnregister message = " + message);
        if (message == "Successed")
        {
            ProtocolMgr.instance.userProtocol.ReqKakaoDelAccount(() =>
            {
                EZGUIController.instance.IsIndiCator(false);
                UnRegisterAction();
            });
        }
    }  

    /// <summary>
    /// Only Elnedor logs out and resets worker counts before returning to Login; Kakao goes
    /// straight to the Logo scene.
    /// </summary>
    void UnRegisterAction()
    {
        EZGUIController.instance.IsIndiCator(true);      
        if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial)
        {
            ProtocolMgr.instance.userProtocol.ReqLogout(1, () =>
                {
                    Singleton<UserInfo>.instance.WorkerCount = 0;
                    Singleton<UserInfo>.instance.totalWorkerCount = 0;
                    ManagerBase<LandMgr>.instance.workingWorkerCount = 0;
                    Singleton<UserInfo>.instance.certificationCode = 3;
                    ManagerBase<AuthMgr>.instance.SetPlatfromStatusClear();
                    ManagerBase<GUIControlMgr>.instance.SetUICameraOn();
	                GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
                });
        }
        else if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
        {
            GlobalSceneController.instance.LoadLevel(SceneType.Logo, true, false);
        }
        // This runs right after the logout request is sent, not when its callback fires.
        EZGUIController.instance.IsIndiCator(false);
    }
}
