/*
 * Runs the asset-bundle patch once while the process lives and shows its progress in a tip text.
 * It then hands off to the Cyronex SDK start, or to the server-text and connection checks when the
 * SDK step is not taken. The static msPatchComplete flag is set by AssetManager's completion
 * callback. That flag ends the polling loop and lets a later Awake skip straight to the SDK step.
 * The SDK callbacks decide whether the connection checks run: success runs them unless maintenance
 * is reported, and failure always runs them.
 */
using System.Collections;
using ClientFrameWork.Asset;
using UnityEngine;

public class CyronexStartup :  MonoBehaviour {
	
	private TipText mTipText;
	
	private string mTipTextString = string.Empty;
	
	void Awake ()
	{
		if( !msPatchComplete )
		{
			StartPatchProcess();
		}
		else
		{
			if( !StartCyronexSDK() )
			{
				// fallback to use old check version process
				NetworkBase.getInstance ().CheckGameServerText ();
				NetworkBase.getInstance ().CheckConnection ();
			}
			else
			{
				// do nothing and wait the callback
			}
		}
	}
	
	private static bool msPatchComplete = false;
	
	/// <summary>
	/// Starts the patch process.
	/// </summary>
	private void StartPatchProcess()
	{
		mTipTextString = Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.LoadingGameData).explanation;
        // The tip text is optional: when creation or the component lookup fails, the patch still
        // runs, just without progress display.
        GameObject tip = ManagerBase<UIFullController>.instance.CreateTipText( mTipTextString, true );
		if( tip!=null)
		{
			mTipText = tip.GetComponent<TipText>();
			if( mTipText == null )
			{
				Debug.Log(" CyronexStartup tip text is null !");
			}
		}
		StartCoroutine(DoPatchProcess());
	}
	
	private IEnumerator DoPatchProcess()
	{	
		yield return new WaitForEndOfFrame();
		
		string AssetPath = string.Empty;
		
		Debug.Log(" Patch Process Start...............");
		
		AssetPath = "http://patch.example/AssetBundles/AOS";
		
		
		// Only this completion delegate sets the flag, so the loop below keeps yielding each frame
		// until AssetManager reports it is done.
		AssetManager.instance.Init( this, AssetPath, 
			new AssetManager._CompleteFunc (delegate()
			{
				msPatchComplete = true;
			}
		));
		
		yield return new WaitForEndOfFrame();
		
		float patchPercent = 0f;
		while(!msPatchComplete)
		{
			yield return new WaitForEndOfFrame();
			if( mTipText!=null)
			{
				// The progress is treated as a 0 to 1 fraction, so 0.437 becomes 43.7 and shows as
				// 43 after the int cast, while the bar gets the raw fraction.
				patchPercent = 100f * AssetManager.instance.GetProgress();
				mTipText.SetText(string.Format("{0}[{1} %]",mTipTextString,(int)patchPercent));
				mTipText.SetProgressValue( AssetManager.instance.GetProgress() );
			}
			Debug.Log( " ClientFrameWork.Pet.AssetManager.instance.GetProgress() = " + patchPercent);
		}
		
		if( mTipText!=null)
		{
			// The tip is destroyed before the SDK or connection step starts.
			DestroyObject(mTipText.gameObject);
		}
		
		// False means not Cyronex or already started, in which case the old version and
		// connection checks run here.
		if( !StartCyronexSDK() )
		{
			// fallback to use old check version process
			NetworkBase.getInstance ().CheckGameServerText ();
			NetworkBase.getInstance ().CheckConnection ();
		}
		else
		{
			// do nothing and wait the callback
		}
	}
	
	private bool StartCyronexSDK()
	{
		// Friends are cleared on every call, before either early return.
		Singleton<UserInfo>.instance.ClearAllFriends ();
		
		if ( !PlatformMgr.instance.isCyronex () )
			return false;
		
		// An SDK that has already started also returns false, so the caller runs the server-text
		// and connection checks itself.
		if( PlatformMgr.instance.isCyronexStart() )
			return false;
		
		PlatformMgr.instance.StartCyronexSDK( CyronexGateNotificationCallBack, CyronexSDKStartSuccessCallBack, CyronexSDKStartFailedCallBack );
		return true;
	}
	
	private void CyronexGateNotificationCallBack( string jsonResult )
	{
		string log = "CyronexSdk GateNotification  : " + jsonResult;
		Debug.Log (log);
		GlobalSceneController.instance.UpdateGateNoticInfo (jsonResult);
		// After the gate notice is stored, the server URLs are synced.
		NetworkBase.getInstance ().ServerUrlsSync ();
	}
	
	private void CyronexSDKStartSuccessCallBack( string jsonResult )
	{
		Debug.Log (" CyronexSdk StartSuccess  : " + jsonResult);
		
		// Connection checks are skipped while maintenance is reported.
		if( !GlobalSceneController.instance.CheckMaintenanceStatus() )
		{
			NetworkBase.getInstance ().CheckGameServerText ();
			NetworkBase.getInstance ().CheckConnection ();
		}
	}
	
	private void CyronexSDKStartFailedCallBack( string jsonResult )
	{
		Debug.Log (" CyronexSDK StartFailed : " + jsonResult);
		// fallback to use old check version process
		NetworkBase.getInstance ().CheckGameServerText ();
		NetworkBase.getInstance ().CheckConnection ();
	}
}
