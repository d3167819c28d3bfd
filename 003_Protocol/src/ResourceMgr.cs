/*
 * Loads Unity resources by path through a cache and resolves table key strings to resource paths.
 * Load and Load<T> keep every successfully loaded object in ObjectMap, so a path is loaded from
 * Resources only once. LoadResource reads Resources.xml from the folder given to Init into
 * ResourceMap, which maps key strings to path plus name. Every table lookup calls LoadData first,
 * which rereads the file whenever the map is empty, so Init must have set the folder before any
 * lookup. Also builds GUI font styles and runs an asset-unloading routine that refreshes the UI
 * afterwards.
 */
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;
using System;

public class ResourceMgr : Singleton<ResourceMgr>
{
    
    /// <summary>
    /// Path prefixes are relative to a Resources folder, since Load passes paths to Resources.Load.
    /// </summary>
    public static string CommonPath = "UI/_Sept/_Common/";
    public static string SocialPath = "UI/_Sept/_Social/";
    public static string EtcPath = "UI/_Sept/_Etc/";
    public static string ItemPath = "UI/_Sept/_Item/";
    public static string TemplePath = "UI/_Sept/_Temple/";
    public static string BuildPath = "UI/_Sept/_Build/";
    public static string BattlePath = "UI/_Sept/_Battle/";
    public static string PopupPath = "UI/_Sept/_Popup/";
    public static string PopupPath2 = "UI/_Sept/_Popup2/";
    public static string TreasurePath = "UI/_Sept/_Treasurebox/";
    public static string QuestPath = "UI/_Sept/_Quest/";
    public static string LoadingPath = "UI/_Sept/_Loading/";
    public static string TempPath = "UI/_Sept/_Temp/";
    public static string PicPath = "UI/_Sept/_Temp/_FriendPic/";
    public static string CheckPath = "UI/_Sept/_Check/";

    public static string uiBattlePath = "UI_Prefab/";
    public static string uiQuestPath = "Prefab_UI/Quest/";
    public static string uiCommonPath = "Prefab_UI/Common/";
    public static string uiSpotPath = "UI_Prefab/";


    public List<IUIListObject> mProductItemList;
    public Dictionary<string, GameObject> mBuildingList;

    /// <summary>
    /// Keyed by the exact path string and shared by the typed and untyped loaders. Nothing here
    /// removes entries, so cached objects stay referenced.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> ObjectMap = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Maps a key string to a boxed ResourceInfo. Filled only by LoadResource.
    /// </summary>
    public Hashtable ResourceMap = new Hashtable();

    /// <summary>
    /// Lookups use only path and name, joined without a separator, so path must end in "/".
    /// </summary>
    private struct ResourceInfo
    {
        public int index;
        public string keyString;
        public string path;
        public string name;

        public ResourceInfo(int _index, string _keyString, string _path, string _name)
        {
            this.index = _index;
            this.keyString = _keyString;
            this.path = _path;
            this.name = _name;
        }
    }

    string xmlpath = string.Empty;

    private ResourceMgr()
    {
        mProductItemList = new List<IUIListObject>();
        mBuildingList = new Dictionary<string, GameObject>();
    }




    /// <summary>
    /// Returns null for a null or empty name. A failed load is not cached, so it is attempted again
    /// on every call.
    /// </summary>
    public UnityEngine.Object Load(string name)
    {
        if (string.IsNullOrEmpty(name) == false)
        {
            if (ObjectMap.ContainsKey(name))
            {
                return ObjectMap[name];
            }
            else
            {
                var result = Resources.Load(name);
                if (result)
                {
                    ObjectMap.Add(name, result);
                    return result;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// The cache is shared with the untyped Load, so a path first cached as a GameObject comes back
    /// null here, because "as" cannot turn it into a Component.
    /// </summary>
    public T Load<T>(string name) where T : Component
    {
        if (string.IsNullOrEmpty(name) == false)
        {
            if (ObjectMap.ContainsKey(name))
            {
                return ObjectMap[name] as T;
            }
            else
            {
                T result = Resources.Load(name, typeof(T)) as T;
                if (result)
                {
                    ObjectMap.Add(name, result);
                    return result;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// If the resource is missing, Instantiate receives null and throws.
    /// </summary>
    public UnityEngine.Object LoadAndIns(string name)
    {
        return UnityEngine.Object.Instantiate(Load(name));
    }

    /// <summary>
    /// Appends "_" and the platform suffix, e.g. "UI/Bg" becomes "UI/Bg_iPad" on an iPad-type
    /// screen.
    /// </summary>
    public UnityEngine.Object LoadForPlatform(string name)
    {
        string platformName = name + "_" + ManagerBase<ResolutionMgr>.instance.GetPlatformString();
        return Load(platformName);
    }

    public Texture2D LoadTexture2D(string name)
    {
        return Load(name) as Texture2D;
    }

    public Texture LoadTexture(string name)
    {
        return Load(name) as Texture;
    }

    public Material LoadMtrl(string name)
    {
        return Load(name) as Material;
    }


    public GUIStyle GetFontStyle()
    {
        return GetFontStyle(FontSize.Normal, FontColor.black);
    }

    public GUIStyle GetFontStyle(FontSize fontSize)
    {
        return GetFontStyle(fontSize, FontColor.black);
    }

    public GUIStyle GetFontStyle(FontColor fontColor)
    {
        return GetFontStyle(FontSize.Normal, fontColor);
    }

    /// <summary>
    /// Builds a new GUIStyle on every call. The font file name ends with the size enum's name, e.g.
    /// "_Big", and the colour comes from the switch.
    /// </summary>
    public GUIStyle GetFontStyle(FontSize fontSize, FontColor fontColor)
    {
        GUIStyle defaultFont = new GUIStyle();
        defaultFont.font = Load(string.Format("Font/_Sept/NanumGothicCodingBold_{0}", fontSize)) as Font;
        switch (fontColor)
        {
            case FontColor.white:
                defaultFont.normal.textColor = Color.white;
                break;
            case FontColor.black:
                defaultFont.normal.textColor = Color.black;
                break;
            case FontColor.brown:
                defaultFont.normal.textColor = new Color(0.35f, 0.2f, 0.15f);
                break;
            case FontColor.blue:
                defaultFont.normal.textColor = new Color(0.0f, 0.35f, 0.7f);
                break;
            case FontColor.red:
                defaultFont.normal.textColor = new Color(0.97f, 0.14f, 0.2f);
                break;
            case FontColor.deepblue:
                defaultFont.normal.textColor = new Color32(14, 121, 141, 255);

                break;
            case FontColor.cyan:
                defaultFont.normal.textColor = new Color32(4, 65, 76, 255);

                break;
        }
        return defaultFont;
    }

    public enum FontSize
    {
        Small,
        Normal,
        Big
    }

    public enum FontColor
    {
        white,
        brown,
        blue,
        black,
        red,
        deepblue,
        cyan
    }

    /// <summary>
    /// Returns null for an empty key, an empty table or an unknown key. A known key is resolved to
    /// path plus name and loaded through the shared cache.
    /// </summary>
    public T LoadFromTable<T>(string keyString) where T : Component
    {
        LoadData();
        if (keyString != string.Empty && ResourceMap.Count > 0)
        {
            if (ResourceMap.Contains(keyString))
            {
                ResourceInfo tempResourceInfo = (ResourceInfo)ResourceMap[keyString];
                string newPath = tempResourceInfo.path + tempResourceInfo.name;
                if (ObjectMap.ContainsKey(newPath))
                {
                    return ObjectMap[newPath] as T;
                }
                else
                {
                    return Load<T>(newPath);
                }
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same resolution as the generic version, but logs every miss.
    /// </summary>
    public UnityEngine.Object LoadFromTable(string keyString)
    {
        LoadData();
        if (keyString != string.Empty && ResourceMap.Count > 0 && ResourceMap.Contains(keyString))
        {
            ResourceInfo tempResourceInfo = (ResourceInfo)ResourceMap[keyString];
            string newPath = tempResourceInfo.path + tempResourceInfo.name;
            if (ObjectMap.ContainsKey(newPath))
            {
                return ObjectMap[newPath];
            }
            else
            {
                return Load(newPath);
            }
        }
        Debug.Log("ResourceMgr LoadFromTable() : KeyString is null " + keyString);
        return null;
    }

    /// <summary>
    /// A miss returns the literal text "null", not a null reference, so callers must compare
    /// against that string.
    /// </summary>
    public string GetPathWithKeyString(string keyString)
    {
        LoadData();
        if (keyString != string.Empty && ResourceMap.Count > 0 && ResourceMap.Contains(keyString))
        {
            ResourceInfo tempResourceInfo = (ResourceInfo)ResourceMap[keyString];
            return tempResourceInfo.path + tempResourceInfo.name;
        }
        Debug.Log("ResourceMgr LoadFromTable() : KeyString is null " + keyString);
        return "null";

    }

    /// <summary>
    /// Stores the folder holding Resources.xml and loads it at once. Calling it again rereads the
    /// file.
    /// </summary>
    public void Init(string path)
    {
        xmlpath = path;
        LoadResource();
    }

    /// <summary>
    /// Reloads only when the map is empty, so a file with no entries is read again on every lookup.
    /// </summary>
    private void LoadData()
    {
        if (ResourceMap.Count <= 0)
        {
            LoadResource();
        }
    }

    /// <summary>
    /// The callback runs before the object is destroyed, so it can still use it. The coin and
    /// status displays are refreshed and the indicator hidden after the unload request.
    /// </summary>
    public void UnloadUnusedAssets(GameObject obj, Action DestoryEvent = null)
    {
        if (DestoryEvent != null)
        {
            DestoryEvent();
        }

        if (obj != null)
        {
            UnityEngine.GameObject.Destroy(obj);
        }
        Resources.UnloadUnusedAssets();

        ManagerBase<UIFullController>.instance.SetCoin();
        ManagerBase<UIFullController>.instance.SetStatus();

        EZGUIController.instance.IsIndiCator(false);
    }
    bool isOnceLoad = false;


    #region Load Client Resource

    /// <summary>
    /// File.ReadAllText throws if the file is missing. A duplicate key string makes Hashtable.Add
    /// throw partway, leaving the map partly filled.
    /// </summary>
    private void LoadResource()
    {
        string xmlDataString = File.ReadAllText(xmlpath + "/Resources.xml");

        ResourceMap.Clear();

        var _dataList = XMLImporter.ImportTextAssetText<KoTableStructure.ResourceDataList>(xmlDataString);
        foreach (KoTableStructure.ResourceData item in _dataList.List)
        {
            ResourceInfo _resourceInfo = new ResourceInfo(item.Index, item.KeyString, item.path, item.Name);
            ResourceMap.Add(_resourceInfo.keyString, _resourceInfo);
        }

        if (ResourceMap.Count <= 0)
        {
            Debug.Log("ResourceMgr LoadResource() : ResourceMap is null");
        }
    }

    public void SweepMemory()
    {
        isOnceLoad = false;
    }

    #endregion
}
