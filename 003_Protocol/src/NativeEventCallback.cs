/*
 * Receives string messages on a Unity component and turns them into game actions. Some handlers
 * forward to ProtocolMgr requests or NetworkBase image calls, and others store device facts in the
 * UserInfo singleton or set SoundMgr flags. Every public handler takes one string, the signature
 * Unity's UnitySendMessage can call from native code, and several of them ignore it.
 */
using UnityEngine;
using System;
using VK;

public class NativeEventCallback : MonoBehaviour
{
	public NativeEventCallback()
	{}

	public void ReqUserInfoCallback(string param)
	{
		ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Asset);
	}

	public void DidloginFacebookForFriendlistCallback( string facebookAccount )
	{}

	public void DidloginFacebookEmailCallback( string facebookAccount )
	{}

	public void RegistFacebookEmailCallback( string param )
	{}

	public void AddAppFriendFacebookCallback( string param )
	{
		// param must be a decimal integer, or long.Parse throws before any request is sent; the
		// empty lambda means nothing follows completion.
		ProtocolMgr.instance.friendProtocol.ReqSetFriendAddBySNS(long.Parse(param) , 1 , () =>
		{
			
		});
	}

	public void SaveMyPhotoCallback( string param )
	{
		Debug.Log("Save My Photo");
		string savePath = Application.dataPath.Substring(0, Application.dataPath.Length -5);
		savePath = savePath.Substring(0, savePath.LastIndexOf("/"));
		// The documents path, the account's uidx and ".png" are joined with no separator added,
		// e.g. uidx 42 gives <documents path>42.png.
		NetworkBase.getInstance().SendImage(Singleton<UserInfo>.instance.GetiPhoneDocumentsPath() + Singleton<UserInfo>.instance.account.uidx+".png");
	}

	public void DeleteMyPhotoCallback( string param )
	{
		Debug.Log("Delete My Photo");
		NetworkBase.getInstance().DelMyImage();
	}	

	public void SendMyUuidCallback( string param )
	{
		Debug.Log(param);
		Singleton<UserInfo>.instance.SetUuid(param);
	}

	public void SendMyDeviceCallback( string param )
	{
		Debug.Log(param);
		Singleton<UserInfo>.instance.SetDevice(param);	
	}

	public void SendMyVersionCallback( string param )
	{
		Debug.Log(param);
		Singleton<UserInfo>.instance.SetOSVersion( param );	
	}

	public void SendMySettingCallback( string param )
	{
		// param is two slash-separated parts, e.g. "on/off" turns background music on and effects
		// off; any part other than exactly "on" counts as off, and fewer than two parts throws
		// IndexOutOfRangeException.
		string[] array = param.Split('/');		
		SoundMgr.instance.playBGM = array[0]=="on"? true :false;
		SoundMgr.instance.playEffect = array[1]=="on"? true :false;
		Debug.Log(array[0] + "!!!!"  + array[1] );
		Debug.Log(SoundMgr.instance.playBGM + "!!!!" + SoundMgr.instance.playEffect );
	}

	public void SendMyMacAddressCallback( string param )
	{
		Debug.Log(param);
		Singleton<UserInfo>.instance.SetMacAddress( param );	
	}

	public void dismissingViewControllerCallback( string param )
	{
		SoundMgr.instance.ResumeBGM();
	}

	public void SendInitCallback( string param )
	{
		ProtocolMgr.instance.userProtocol.ReqInit(null);
	}

	UnityEngine.WWW www;
	Texture2D tex;

	static System.Action pendingAction;
}
