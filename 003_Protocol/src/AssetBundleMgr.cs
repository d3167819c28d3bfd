/*
 * Loads audio clips and materials by path through AssetManager and caches each loaded object in a
 * dictionary keyed by the full path, so a later Load of the same path returns the cached object
 * until RemoveAll clears it.
 */
using System;
using System.Collections.Generic;
using ClientFrameWork;
using ClientFrameWork.Asset;
using UnityEngine;

public class AssetBundleMgr : Singleton<AssetBundleMgr>
{
	private Dictionary<string, UnityEngine.Object> ObjectMap = new Dictionary<string, UnityEngine.Object>();

    public T Load<T>(string name) where T : UnityEngine.Object
    {
        UnityEngine.Object obj = null;

        if (name == null || name == string.Empty)
            return default(T);

        if (ObjectMap.ContainsKey(name))
        {
            obj = ObjectMap[name];
        }
        else
        {
            // Only the text after the last '/' reaches AssetManager, e.g. "Sound/UI/click" becomes
            // "click"; other types of T load nothing and are not cached.
            string fileName = name.Substring(name.LastIndexOf('/') + 1);

            string assetType = typeof(T).Name;
            if (assetType.Equals("AudioClip"))
                obj = AssetManager.instance.LoadSoundClip(fileName);
			else if (assetType.Equals("Material"))
				obj = AssetManager.instance.LoadMaterial(fileName);

            if( obj )
                ObjectMap.Add(name, obj);
        }

        if (obj == null)
            return null;
        else
            return obj as T;
    }

	public void RemoveAll()
	{
		if (ObjectMap != null)
			ObjectMap.Clear();
	}
}
