using UnityEngine;
using System.Collections;

public class XmlUpdater : MonoBehaviour {
	public string serverPath;
	public string fileName;
	public bool doClearCache = false; 
	public bool isLocal = false;
	public bool isDone = false;
	// -1 not yet, 0 doing, 1 fail, 2 success
	public int state = -1;
	
	public System.Action prepareFunc;
	public System.Action completeFunc;

	public AssetBundle xmlBundle;
	public WWW www;
	
	private string cachePath;
	private string persistentPath;
	
	private string notReadyStr = "check Updating...";
	private string downloadingStr = "Downloading...";
	private string doneStr = "Done!";
	private string errorStr = "Network Error or Server Error";
	private bool canDelay = true;
	
	public void Init(){
		if( prepareFunc != null )
		{
			prepareFunc();
		}
		if(doClearCache)
		{
			Caching.CleanCache();
		}
		// Both paths are only logged here.
		cachePath = Application.temporaryCachePath;
		persistentPath = Application.persistentDataPath;
		Debug.Log("XmlUpdater.Init() : " + cachePath  + " : " + persistentPath );
		// For example, serverPath "srv" and fileName "t.bundle" give "srv/t.bundle". A path
		// containing "dropbox" gets "?dl=1" appended.
		string fullPath = serverPath + "/" + fileName;
		if(fullPath.Contains("dropbox"))
			fullPath += "?dl=1";
		// A local load ignores serverPath in the URL, but the check below still needs serverPath
		// to be non-empty.
		if( isLocal)
			fullPath = "file://" + fileName;
		
		if(serverPath.Length > 0 && fileName.Length > 0)
			StartCoroutine(DownloadBundle(fullPath));
		else 
			Debug.Log("XmlUpdater.Init() : path is Empty");
	}
	
	
	
	
	private IEnumerator DownloadBundle(string fullPath)
	{
		// The previously loaded tables are unloaded before the new bundle is requested.
		ParseXmlTable.Unload();

		Debug.Log("XmlUpdater.DownloadBundle() : " + fullPath);
		
		// Version 0 means that a bundle already cached for this URL is reused instead of
		// downloaded again.
		www = WWW.LoadFromCacheOrDownload(fullPath, 0);
		state = 0;
		
		while (!www.isDone) {
			Debug.Log(www.progress);
			yield return null;
		}
		
		if(www.error != null) {
			Debug.Log("XmlUpdater.DownloadBundle() Error : " + www.error);
			state = 1;
			// canDelay is never changed, so the result message always stays up for one second
			// before isDone is set.
			if(canDelay)
				yield return new WaitForSeconds(1.0f);
			isDone = true;
		}
		else {
			Debug.Log("XmlUpdater.DownloadBundle() Complete : " + www.assetBundle.name);
			xmlBundle = www.assetBundle;
			// ParseXmlTable reads from this bundle from now on.
			ParseXmlTable.xmlBundle = xmlBundle;

			state = 2;
			if(canDelay)
				yield return new WaitForSeconds(1.0f);
			isDone = true;
		}
		// completeFunc runs after both success and failure; it must check state to tell them
		// apart.
		if( completeFunc != null )
		{
			completeFunc();
		}
		// www is disposed after completeFunc, so the callback can still read it. DrawGUI reads www
		// only in state 0, before this point.
		www.Dispose();
		www = null;
	}
	
	public void DrawGUI() {
		GUILayout.BeginArea(new Rect(Screen.width/2-200, Screen.height/2-100, 400, 200) );
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		switch(state){
			case -1:
				GUILayout.TextArea(notReadyStr, GUILayout.Width(300));
				break;
			case 0:
				// Progress is truncated to a whole percent: 0.456 shows as 45 %.
				GUILayout.TextArea(downloadingStr + " [" + (int)(www.progress*100) + " %]", GUILayout.Width(300));
				break;
			case 1:
				GUILayout.TextArea(errorStr, GUILayout.Width(300));
				break;
			case 2:
				GUILayout.TextArea(doneStr, GUILayout.Width(300));
				break;
			default:
				break;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// This releases the request if the object is destroyed before DownloadBundle has disposed it.
	/// </summary>
	void OnDestroy() {
		if (www != null) {
			www.Dispose();
			www = null;	
		}
	}
}
