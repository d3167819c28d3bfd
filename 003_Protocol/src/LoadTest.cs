/*
 * Provides buttons to load an asset bundle file from StreamingAssets, load every asset in it,
 * dispose the pending request, unload unused assets, run a garbage collection and clear Unity's
 * cache. Cache space is shown in kilobytes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadTest : MonoBehaviour
{
	string folderPath = null;
	public WWW www;
	public AssetBundle bundle;
	public string loadBundleName = "Resources.assetbundle";

	void Awake()
	{
		folderPath = Application.streamingAssetsPath;
	}

	void OnGUI()
	{
		if (bundle != null)
		{
			if (GUILayout.Button("LoadAll Bundle"))
			{
				bundle.LoadAll();
			}
		}

		if (GUILayout.Button("Load " + loadBundleName))
		{
			// Each click starts its own coroutine, so several loads can overlap.
			StartCoroutine(LoadBundle("file://" + folderPath + "/" + loadBundleName));
		}

		if (GUILayout.Button("Dispose WWW "))
		{			
			if (www != null)
			{
				www.Dispose();
				www = null;
			}
		}

		if (GUILayout.Button("UnUsedAssets"))
		{
			Resources.UnloadUnusedAssets();
		}

		if (GUILayout.Button("GC Collect"))
		{
			System.GC.Collect();
		}

		if (GUILayout.Button("Clear Cache!"))
		{
			Caching.CleanCache();
		}

		// Integer division by 1024 gives whole kilobytes, so 1536 bytes shows as 1.
		GUILayout.Box(string.Format("spaceOccupied : {0}, spaceFree : {1}, maximumAvailableDiskSpace : {2},  expirationDelay : {3}",
		                            Caching.spaceOccupied/1024
		                            , Caching.spaceFree/1024
		                            , Caching.maximumAvailableDiskSpace/1024
		                            , Caching.expirationDelay));
	}

	IEnumerator LoadBundle(string path)
	{
		float __startT = Time.time;
		Debug.Log("LoadBundle Start : " + __startT + " : " + path);
		WWW request = new WWW(path);
		// www always points to the most recently started request, which lets the dispose button
		// reach it while it is loading.
		www = request;
		yield return request;
		if (request.error != null)
		{
			Debug.Log(request.error);
		}
		else
		{
			bundle = request.assetBundle;
		}
		request.Dispose();
		// Clears the field only if no newer load replaced it and the dispose button has not
		// already nulled it.
		if (www == request)
		{
			www = null;
		}
		
		Debug.Log("LoadBundle End : " + (Time.time - __startT));
	}
}
