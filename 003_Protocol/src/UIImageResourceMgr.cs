/*
 * Keeps UI textures in three layers: decoded textures in memory, PNG files under the uiCache save
 * folder, and a list of cached names that Save writes as a JSON array and Init reads back.
 * LoadResource tries memory, then disk. LoadUIResourceCore downloads from the network, writes the
 * PNG, records the name and applies the texture to the transform's renderer material. A per-name
 * request table fed by AddNewResource staggers repeated downloads of one name and reports whether
 * it was first requested within ten seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Text;
using System.IO;
using VK;

public class UIImageResourceMgr : Singleton<UIImageResourceMgr>
{

    /// <summary>
    /// Textures already decoded this session, keyed by resource name; LoadResource checks here
    /// before reading disk.
    /// </summary>
    private Dictionary<string, Texture2D> mUIResourceList = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Names written to disk by Cache plus those read by Init; Cache appends without checking, so a
    /// name can appear more than once.
    /// </summary>
    private List<string> mUIResourceNameList = new List<string>();


    /// <summary>
    /// Per-name request count and the Time.time of the first request; nothing in this class removes
    /// entries.
    /// </summary>
    public Dictionary<string, ResourceAddInfo> NewResources_AddedTimeList = new Dictionary<string, ResourceAddInfo>();
    public struct ResourceAddInfo
    {
        public int count;
        public float firstAddTime;

        public ResourceAddInfo(int _count, float _firstAddTime)
        {
            count = _count;
            firstAddTime = _firstAddTime;
        }
    }
    private float AddedResourceWaitTime = 0.1f;
    public void Init()
    {

        if (!System.IO.Directory.Exists(PictureManager.SavePath("uiCache")))
        {
            System.IO.Directory.CreateDirectory(PictureManager.SavePath("uiCache"));
        }

        string infosFile = GetDataInfosFile();

        if (System.IO.File.Exists(infosFile))
        {
            byte[] data = System.IO.File.ReadAllBytes(infosFile);

            if (data != null)
            {
                try
                {
                    string str = System.Text.Encoding.UTF8.GetString(data);
                    JSONObject obj = new JSONObject(str);
                    for (int i = 0; i < obj.list.Count; ++i)
                    {
                        mUIResourceNameList.Add(obj[i]["name"].str);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.Message);
                    // A file that fails to parse is deleted and Init runs again through the
                    // singleton, which then finds no file and keeps any names already added.
                    System.IO.File.Delete(infosFile);
                    Singleton<UIImageResourceMgr>.instance.Init();
                }

            }
        }
    }

    public void Save()
    {
        // Writes the shape Init reads: an array of objects each holding a name field.
        JSONObject jarr = JSONObject.arr;
        foreach (string name in mUIResourceNameList)
        {
            JSONObject each = new JSONObject();
            each.AddField("name", name);
            jarr.Add(each);
        }
        string infos_file = GetDataInfosFile();
        if (File.Exists(infos_file))
        {
            File.Delete(infos_file);
        }
        byte[] _byte = System.Text.Encoding.UTF8.GetBytes(jarr.ToString());
        File.WriteAllBytes(infos_file, _byte);
    }

    string GetDataInfosFile()
    {
        return string.Format("{0}/{1}", GetDataPath(), "resoureceInfo");
    }
    string GetDataPath()
    {
        return PictureManager.SavePath("uiCache");
    }

    public void LoadResource(string resourceName, Transform trans)
    {
        if (mUIResourceList.ContainsKey(resourceName))
        {
            SetUITexture(mUIResourceList[resourceName], trans);
        }
        else
        {
            string path = string.Format("{0}/{1}", GetDataPath(), resourceName);
            if (File.Exists(path))
            {
                // A read or decode failure is swallowed, so the transform keeps its current
                // texture.
                try
                {

                    byte[] b = File.ReadAllBytes(path);
                    // The 512x256 size is only initial; LoadImage resizes the texture to the
                    // decoded image.
                    Texture2D UItexture = new Texture2D(512, 256, TextureFormat.ATF_RGBA_JPG, false);
                    UItexture.LoadImage(b);
                    mUIResourceList.Add(resourceName, UItexture);

                    SetUITexture(mUIResourceList[resourceName], trans);


                }
                catch
                {
                }
            }
        }
    }

    void AddUIResourceName(string name, Texture2D UItexture, Transform trans)
    {
        // Caching runs on every call, so the PNG is rewritten and the name appended even when
        // memory already holds the texture.
        Cache(name, UItexture);
        if (!mUIResourceList.ContainsKey(name))
        {
            mUIResourceList.Add(name, UItexture);
        }
        SetUITexture(UItexture, trans);
    }


    void Cache(string name, Texture2D texture)
    {
        string path = string.Format("{0}/{1}", GetDataPath(), name);
        byte[] b = texture.EncodeToPNG();
        File.WriteAllBytes(path, b);
        mUIResourceNameList.Add(name);
    }

    void SetUITexture(Texture2D UItexture, Transform trans)
    {
        trans.renderer.material.mainTexture = UItexture;
    }

    /// <summary>
    /// Checks the persisted name list, not memory, so files cached in earlier sessions count once
    /// Init has run.
    /// </summary>
    public bool HasResource(string resouceName)
    {
        return mUIResourceNameList.Contains(resouceName);
    }

    /// <summary>
    /// 从URL中加载贴图
    /// </summary>
    public IEnumerator LoadUIResourceCore(string name, string folderName, Transform trans)
    {
        string url = string.Format("{0}{1}/{2}.png", NetworkBase.getInstance().GetUIResourceUrl(), folderName, name);
        // A name requested three times waits 0.1 * (3 - 1) = 0.2 seconds before downloading.
        yield return new WaitForSeconds(returnWaitSecond_AddedResource(name));
        WWW www = new WWW(url);
        yield return www;
        try
        {
            if (www.isDone && www.error == null && trans != null && trans.renderer != null)
            {
                Texture2D downloaded = www.texture;
                // Textures with width or height 8 are neither cached nor applied, but the UV step
                // below still runs.
                if (downloaded.width != 8 && downloaded.height != 8 && trans != null)
                {
                    AddUIResourceName(name, downloaded, trans);
                }
                if (trans.GetComponent<SpriteRoot>() != null && trans != null)
                {
                    trans.GetComponent<SpriteRoot>().SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                }

            }

        }
        catch (System.Exception e)
        {
            Debug.Log("LoadImageCore Exception !! : " + e.ToString());
        }
        // Exceptions inside the try are caught, so disposal still runs when caching or UV setup
        // throws.
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// 最近是否已请求过该贴图  空间维持10秒
    /// </summary>
    public bool isResourceAdd_Recently(string name)
    {
        if (!NewResources_AddedTimeList.ContainsKey(name)) return false;
        // Recency counts from the first request only; later AddNewResource calls do not extend the
        // ten-second window.
        if (NewResources_AddedTimeList[name].firstAddTime + 10f > Time.time) return true;
        return false;
    }
    /// <summary>
    /// 返回该贴图请求时，等待时间
    /// </summary>
    public float returnWaitSecond_AddedResource(string name)
    {
        if (!NewResources_AddedTimeList.ContainsKey(name)) return 0;
        float returnWait = 0f;
        if (NewResources_AddedTimeList[name].count > 1)
        {
            returnWait = AddedResourceWaitTime * (NewResources_AddedTimeList[name].count - 1);

        }
        return returnWait;
    }
    /// <summary>
    /// 添加新贴图的请求计数
    /// </summary>
    public void AddNewResource(string name)
    {
        if (!NewResources_AddedTimeList.ContainsKey(name))
        {
            NewResources_AddedTimeList.Add(name, new ResourceAddInfo(1, Time.time));
        }
        else
        {
            // ResourceAddInfo is a struct, so the incremented copy must be stored back or the
            // count would not change.
            ResourceAddInfo _info = NewResources_AddedTimeList[name];
            _info.count++;
            NewResources_AddedTimeList[name] = _info;
        }
    }




}
