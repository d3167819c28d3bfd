/*
 * Test component. LoadAssetBundle waits one frame and, on iPhone only, loads a bundle file beside
 * the app's data folder and logs the paths. If the bundle holds ui_button_inven_active, it logs
 * the LoadAll result. On other platforms the coroutine ends after that one frame.
 */
using UnityEngine;
using System.Collections;

public class TestAssetBundle : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	public IEnumerator LoadAssetBundle()
	{
		WWW www;
		yield return null;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string url = "file://" + Application.dataPath + "/../AssetBundles/textureTest.assetbundle";

			Debug.Log("dataPath : " + Application.dataPath);
			Debug.Log("persistentDataPath : " + Application.persistentDataPath);
			Debug.Log("temporaryCachePath : " + Application.temporaryCachePath);
			Debug.Log("BundlePath : " + url);

			www = new WWW(url);
			 
			yield return www;

			Debug.Log("BundlePath : " + www.size + " : " + www.bytes.Length);

			if (www.error != null)
				Debug.Log("Error : " + www.error);
			else
			{
				AssetBundle bundle = www.assetBundle;


				if(bundle.Contains("ui_button_inven_active"))
				{
					Debug.Log("AssetBundle.Contains : " + bundle.LoadAll() + " : " + bundle.LoadAll().Length);					
				}

			}
		}
		
	}
}
