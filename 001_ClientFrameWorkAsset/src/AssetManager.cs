/*
 * Downloads a manifest and the bundle files it lists from the server domain into a local cache,
 * then serves prefabs, sounds and materials from those cached bundles. Init must be called first:
 * it sets up the cache path, creates the caches and starts the LoadAsset coroutine on the given
 * MonoBehaviour. LoadAsset reads or fetches the manifest and compares its revision with the server
 * patch file. It downloads each queued entry and writes it to disk, and saves the manifest only if
 * every download succeeded. GetProgress reads the counters LoadAsset updates, and the completion
 * callback runs once at the end.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace ClientFrameWork.Asset
{
	public class AssetManager
	{
		/// <summary>
		/// Callback that LoadAsset invokes once, after downloading finishes.
		/// </summary>
		public delegate void _CompleteFunc();
		/// <summary>
		/// Bundle caches keyed by the exact name passed to the load methods, so each file is opened
		/// only once; nothing here unloads them.
		/// </summary>
		private Dictionary<string, AssetBundle> mBundleList;
		private Dictionary<string, AssetBundle> mSoundBundleList;
		private Dictionary<string, AssetBundle> mMaterialList;
		
		private static AssetManager s_Instance = null; 
		private string mDomain;
		private LorvoVioXml AssetList;
		private QUAREVANAssetPatchXml PatchList;
		/// <summary>
		/// Entries queued for download; assetDownPos counts how many have been processed and drives
		/// GetProgress.
		/// </summary>
		private List<QUAREVANAsset> downList;
		private int assetDownPos = 0;

		_CompleteFunc mCompleteFunc;

		QUAREVANAsset	_CurrentAsset;

		public QUAREVANAsset CurrentAsset {
			get {
				return _CurrentAsset;
			}
		}

		MonoBehaviour m_Game;
		/// <summary>
		/// Created on first access; Init must still run before any Load call, because the caches
		/// are created there.
		/// </summary>
		public static AssetManager instance{
			get
			{
				if(s_Instance == null)
				{
					s_Instance = new AssetManager();
				}
				return s_Instance;
			}
		}

		/// <summary>
		/// PathUtil.Init runs before the coroutine starts, because every file path depends on the
		/// cache directory it sets.
		/// </summary>
		public void Init(MonoBehaviour _Game, string Domain, _CompleteFunc CompleteFunc)
		{
			m_Game = _Game;
			PathUtil.Init ();
			mBundleList = new Dictionary<string, AssetBundle> ();
			mSoundBundleList = new Dictionary<string, AssetBundle> ();
			mMaterialList = new Dictionary<string, AssetBundle> ();
			mDomain = Domain;
			downList = new List<QUAREVANAsset> ();
			mCompleteFunc = CompleteFunc;
			IsStart = false;
			m_Game.StartCoroutine (LoadAsset ());
		}

		/// <summary>
		/// The bundle is opened on the first request and reused; mainAsset is instantiated on every
		/// call, so each call returns a new object.
		/// </summary>
		public GameObject Load(string prefabName)
		{
			if (!mBundleList.ContainsKey (prefabName)) {
				AssetBundle bundle = AssetBundle.CreateFromFile (PathUtil.GetAssetFilePath (prefabName));
				mBundleList.Add (prefabName, bundle);
			} 
			return UnityEngine.Object.Instantiate (mBundleList [prefabName].mainAsset) as GameObject; 
		}

		public GameObject Load(string prefabName, Vector3 position, Quaternion rotation)
		{
			if (!mBundleList.ContainsKey (prefabName)) {
				AssetBundle bundle = AssetBundle.CreateFromFile (PathUtil.GetAssetFilePath (prefabName));
				mBundleList.Add (prefabName, bundle);
			} 
			return UnityEngine.Object.Instantiate (mBundleList [prefabName].mainAsset, position, rotation) as GameObject; 
		}

		/// <summary>
		/// Returns null without caching when the file is absent, so a later call after a download
		/// can still succeed.
		/// </summary>
		public AudioClip LoadSoundClip(string name)
		{
			if (!mSoundBundleList.ContainsKey (name)) {
				if(!File.Exists (PathUtil.GetAssetFilePath (name))){
					return null;
				}
				AssetBundle bundle = AssetBundle.CreateFromFile (PathUtil.GetAssetFilePath(name));
				mSoundBundleList.Add (name, bundle);
			}
			return mSoundBundleList [name].mainAsset as AudioClip;
		}

		public Material LoadMaterial(string name)
		{
			if (!mMaterialList.ContainsKey (name)) {
				// The name is tried first as a direct file path and only then relative to the
				// cache directory.
				if (!File.Exists (name)) {
					if (!File.Exists (PathUtil.GetAssetFilePath (name))) {
						return null;
					}
					AssetBundle bundle = AssetBundle.CreateFromFile (PathUtil.GetAssetFilePath (name));
					mMaterialList.Add (name, bundle);
				} else {
					mMaterialList.Add (name, AssetBundle.CreateFromFile (name));
				}
			}
			return mMaterialList [name].mainAsset as Material;
		}

		bool IsStart = false;

		/// <summary>
		/// For example, 0 before downloading starts, 0.25 after 1 of 4 queued entries is processed,
		/// and 1 when nothing is counted yet or nothing is queued.
		/// </summary>
		public float GetProgress()
		{
			if (!IsStart) {
				return 0.0f;
			} 
			if(assetDownPos == 0 || downList.Count == 0)
				return 1.0f;
			return (float)assetDownPos / (float)downList.Count;
		}

		IEnumerator LoadAsset()
		{
			yield return new WaitForEndOfFrame ();
			UnityEngine.Debug.Log(PathUtil.GetAssetFilePath("QUAREVANAsset.xml"));
			// With no local manifest, the server manifest is fetched and every entry is queued, so
			// a first run downloads everything.
			if (!File.Exists (PathUtil.GetAssetFilePath("QUAREVANAsset.xml"))) {
				WWW assetXml = new WWW (string.Format("{0}/QUAREVANAsset.xml", mDomain));
				yield return assetXml;
				if(!Directory.Exists(PathUtil.GetAssetPath()))
				{
					Directory.CreateDirectory(PathUtil.GetAssetPath());
				}
				AssetList = XMLUtil.ImportTextAssetText<LorvoVioXml> (assetXml.text);
				for(int i = 0; i < AssetList.List.Length; i++)
				{
					downList.Add(AssetList.List[i]);
				}
			} else {
				AssetList = XMLUtil.ImportTextAssetText<LorvoVioXml> (File.ReadAllText(PathUtil.GetAssetFilePath("QUAREVANAsset.xml")));
			} 

			WWW patchXML = new WWW (string.Format("{0}/QUAREVANPatch.xml", mDomain));
			yield return patchXML;
			PatchList = XMLUtil.ImportTextAssetText<QUAREVANAssetPatchXml> (patchXML.text);

			// A newer server patch revision causes the full manifest to be fetched again, with all
			// of its entries queued. The manifest then adopts that revision, so the saved copy
			// stops triggering this branch.
			if (PatchList.QUAREVANAssetPatchRev > AssetList.Rev) {
				WWW assetXml = new WWW (string.Format("{0}/QUAREVANAsset.xml", mDomain));
				yield return assetXml;
				if(!Directory.Exists(PathUtil.GetAssetPath()))
				{
					Directory.CreateDirectory(PathUtil.GetAssetPath());
				}
				AssetList = XMLUtil.ImportTextAssetText<LorvoVioXml> (assetXml.text);
				for(int i = 0; i < AssetList.List.Length; i++)
				{
					downList.Add(AssetList.List[i]);
				}
				AssetList.Rev = PatchList.QUAREVANAssetPatchRev;
			}

			assetDownPos = 0;
			IsStart = true;
			bool downloadFailed = false;

			for (int i = 0; i < downList.Count; i++) {
				_CurrentAsset = downList [i];
				// Incremented before the download, so progress counts the entry currently in
				// progress.
				assetDownPos++;
				// Names that resolve outside the cache directory are skipped and never written.
				if (!IsInsideAssetPath (downList [i].AssetName)) {
					UnityEngine.Debug.Log ("invalid asset name = " + downList [i].AssetName);
					continue;
				}
				WWW assets = new WWW (string.Format ("{0}/{1}.unity3d", mDomain, downList [i].AssetName));
				UnityEngine.Debug.Log ("downloadUrl = " + string.Format ("{0}/{1}.unity3d", mDomain, downList [i].AssetName));
				yield return assets;
				// A failed entry is neither written nor recorded. The flag keeps the manifest
				// unsaved, so its stored revision stays old and a later run queues the entries
				// again.
				if (!string.IsNullOrEmpty (assets.error) || assets.bytes == null || assets.bytes.Length == 0) {
					UnityEngine.Debug.Log ("download failed = " + downList [i].AssetName);
					downloadFailed = true;
					continue;
				}
			
				string AssetFilePath = PathUtil.GetAssetFilePath (downList [i].AssetName);

				// FileMode.Create overwrites any older copy of the bundle.
				Stream stream = new FileStream (AssetFilePath, FileMode.Create);
				BinaryWriter writer = new BinaryWriter (stream);
				writer.Write (assets.bytes);
				writer.Flush ();
				writer.Close (); 
				// Records the entry in the manifest, replacing any entry with the same name.
				AssetList.AddAsset (downList [i]);
			}

			// Forces progress to 1 once the loop ends, including when entries were skipped.
			assetDownPos = downList.Count;

			if (!downloadFailed) {
				XMLUtil.ExportTextAssetText<LorvoVioXml>(PathUtil.GetAssetFilePath("QUAREVANAsset.xml"), AssetList);
			}

			yield return new WaitForEndOfFrame ();

			// Cleared after the call so the callback cannot fire twice.
			if (mCompleteFunc != null) {
				mCompleteFunc ();
				mCompleteFunc = null;
			}
		}

		/// <summary>
		/// Resolves the name against the cache directory. For example, with base "/cache/", "a/b"
		/// becomes "/cache/a/b" and passes, while "../x" becomes "/x" and fails. A result equal to
		/// the base itself fails the length check, and any path exception returns false.
		/// </summary>
		private static bool IsInsideAssetPath(string name)
		{
			if (string.IsNullOrEmpty (name)) {
				return false;
			}
			try {
				string basePath = PathUtil.GetAssetPath ();
				basePath = string.IsNullOrEmpty (basePath) ? Directory.GetCurrentDirectory () : Path.GetFullPath (basePath);
				if (!basePath.EndsWith (Path.DirectorySeparatorChar.ToString ()) && !basePath.EndsWith (Path.AltDirectorySeparatorChar.ToString ())) {
					basePath += Path.DirectorySeparatorChar;
				}
				string fullPath = Path.GetFullPath (PathUtil.GetAssetFilePath (name));
				return fullPath.Length > basePath.Length && fullPath.StartsWith (basePath, StringComparison.Ordinal);
			} catch (Exception) {
				return false;
			}
		}
	}
}
