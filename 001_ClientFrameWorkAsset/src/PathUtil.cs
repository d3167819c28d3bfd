/*
 * Holds the local cache directory and builds file paths under it; Init must run first, or every
 * path comes out relative to an empty base.
 */
using UnityEngine;
using System;
using System.IO;

namespace ClientFrameWork.Asset
{
	public class PathUtil
	{
		private static string AssetPath = string.Empty;
		public static void Init()
		{
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
				string DataPath = Application.dataPath;
				// Example: "/proj/Assets" becomes "/proj/Caches/"; Replace changes every "Assets"
				// occurrence in the path.
				DataPath = DataPath.Replace ("Assets", "Caches/");
				AssetPath = DataPath;
				if (!Directory.Exists (AssetPath)) {
					Directory.CreateDirectory (AssetPath);
				}
			} else if (Application.platform == RuntimePlatform.Android) {
				AssetPath = string.Format("{0}/", Application.temporaryCachePath);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				AssetPath = string.Format("{0}/", Application.temporaryCachePath);
			}
		}

		public static string GetAssetPath()
		{
			return AssetPath;
		}

		public static string GetAssetFilePath(string name)
		{
			// Plain concatenation with no separator added, so AssetPath must already end with "/".
			return string.Format ("{0}{1}", AssetPath, name);
		}
	}
}
