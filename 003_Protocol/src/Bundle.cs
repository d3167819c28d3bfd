/*
 * Extends BundleInfo with what one download produced: source URL, loaded AssetBundle, download
 * state, error text and a cache flag.
 */
using UnityEngine;

public class Bundle : BundleInfo
{
	public string url;
	public bool fromCache;

	public AssetBundle asset;
	public BundleDownloadState state;
	public string error;

	public Bundle() : base()
	{
	}

	/// <summary>
	/// The implicit base constructor runs Init first, which sets url to "nonLoaded", so this
	/// assignment replaces that default.
	/// </summary>
	public Bundle(string _url)
	{
		this.url = _url;
	}

	public Bundle(string _name, int _version, long _size) : base(_name, _version, _size)
	{
	}

	protected override void Init()
	{
		base.Init();
		url = "nonLoaded";
		fromCache = false;
		state = BundleDownloadState.None;
		error = null;
	}

	public void UnUsedAssets(bool unloadAllLoadedObjects)
	{
		// Unloading is only attempted after a successful download; in every other state it just
		// logs a warning.
		if (state != BundleDownloadState.Success)
		{
			Debug.LogWarning("check AssetBundle loaded");
			return;
		}

		if (asset != null)
		{
			asset.Unload(unloadAllLoadedObjects);
		}
	}
}
