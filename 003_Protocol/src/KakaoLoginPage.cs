/*
 * Kakao login screen. Start first checks the network; if the status is negative it shows an error
 * box whose button clears the platform status and opens network settings. It then hooks the Kakao
 * button, sets its localized label and clears the current panel. A tap requests login and shows
 * the loading page.
 */
using UnityEngine;

public class KakaoLoginPage : MonoBehaviour {
	
	public BTButton startToKakaoBtn;
	
	void Start() {
		Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!NetWorkStatus = " + EtceteraBindingAndroid.NetworkStatus());
		if(EtceteraBindingAndroid.NetworkStatus() < 0){
			Debug.Log("NetWorkStatus = " + EtceteraBindingAndroid.NetworkStatus());
			// The error box does not stop setup: the button is still hooked and labelled below.
			GUIPopupController.instance.CreateErrorMessageBox(
				Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.networkCheck).explanation,
				Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.networkSetting).explanation,				
				() => {
					ManagerBase<AuthMgr>.instance.SetPlatfromStatusClear();

					EtceteraBindingAndroid.OpenNetworkManager();			
				},
				null,
				null
			);
		}
		startToKakaoBtn.SetInputDelegate(StartToKakao);

		gameObject.name = "KakakoLoginPage";
		startToKakaoBtn.Text = Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.kakaoLogin).explanation;
		EZGUIController.instance.DestoryPanel();
	}
	
	private void StartToKakao(ref POINTER_INFO ptr){
		if ((ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)) return;
		
		// The loading page turns on right after the login request is sent.
		ManagerBase<AuthMgr>.instance.ReqLogin1();
		EZGUIController.instance.LoadingPageSwitch(true);
	}
	
	/// <summary>
	/// Enables the Kakao button for true and disables it for false.
	/// </summary>
	public void AllButtonLocker(bool tf){
		if(tf)
			startToKakaoBtn.controlIsEnabled = true;
		else
			startToKakaoBtn.controlIsEnabled = false;
		return;
	}
}
