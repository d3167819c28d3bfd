/*
 * Starts asset bundle downloads from one persistent manager object and reports each result through
 * the returned Bundle, whose state moves from None to Success or Failure when its coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BundleMgr
	: MonoBehaviour
{
	public string downloadURL;
	public string dataPath;
	public string cachingPath;

	/// <summary>
	/// Adding the component runs Awake at once, so the paths are set before instance is first used.
	/// </summary>
	public static readonly BundleMgr instance = new GameObject(typeof(BundleMgr).Name).AddComponent<BundleMgr>();
	#region MonoBehaviour
	private void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		dataPath = Application.persistentDataPath;
		cachingPath = Application.temporaryCachePath;
	}
	#endregion

	/// <summary>
	/// Returns before the download finishes; callers poll the bundle's state.
	/// </summary>
	public Bundle Download(string url)
	{
		Bundle bundle = new Bundle(url);
		StartCoroutine(DownloadBundle(bundle));
		return bundle;
	}

	private bool HandleDownload(Bundle _bundle, WWW www)
	{
		if (www.error == null)
		{
			_bundle.asset = www.assetBundle;
			if (www.error != null)
			{
				_bundle.error = www.error;
				return false;
			}
			else if (_bundle.asset == null)
			{
				_bundle.error = "Failed to load asset bundle";
				return false;
			}
		}
		else
		{
			_bundle.error = www.error;
			return false;
		}
		return true;
	}

	private IEnumerator DownloadBundle(Bundle _bundle)
	{
		WWW www = new WWW(_bundle.url);

		yield return www;

		_bundle.state = HandleDownload(_bundle, www) ? BundleDownloadState.Success : BundleDownloadState.Failure;

		// Version is read only after the download ends, so a value set on the returned Bundle
		// right after Download still counts; left unset it is -1 from Init.
		if (Caching.IsVersionCached(_bundle.url, _bundle.version))
		{
			_bundle.fromCache = true;
		}
	}
}
