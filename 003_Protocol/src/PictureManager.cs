/*
 * Caches display materials for photos, keyed first by an id (fidx) and then by photo index. Key 0
 * of the outer map holds placeholder materials loaded from resources, indexed to match the
 * NotPhoto values, and GetPhotoTex falls back to the first of them when a photo is missing.
 * AddPhotoTex fills the cache, LoadPicture and GetPhotoTex read it, and PhotoClear empties it once
 * it passes 200 ids. A separate list tracks ids flagged as inactive, fed from server JSON or added
 * directly.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

// 2014-10-01 photomanager to add Picture List
public class PictureManager : Singleton<PictureManager>
{
    /// <summary>
    /// Values 0 to 4 match the placeholder material indexes that SetNoPhotoMeteral stores under key
    /// 0.
    /// </summary>
    public enum NotPhoto
    {
        NoImage = 0,
        Blog_Noprofile,
        NoBlogPhoto,
        BlogLockImage,
        SignOut,

    }

    /// <summary>
    /// Serializes to a seven-element JSON array in the fixed order uidx, timestamp, four size
    /// values, loadtime; SetJSONObject reads the same positions back, so both must change together.
    /// </summary>
    private class Picture
    {
        public long uidx = 0;
        public long timestamp = 0;
        public long loadtime = 0;
        public long[] size = new long[4] { 0, 0, 0, 0 };

        public Picture() { }
        public VK.JSONObject GetJSONObject()
        {
            VK.JSONObject jp = VK.JSONObject.arr;
            jp.AddField(uidx);
            jp.AddField(timestamp);
            jp.AddField(size[0]);
            jp.AddField(size[1]);
            jp.AddField(size[2]);
            jp.AddField(size[3]);
            jp.AddField(loadtime);
            return jp;
        }

        public void SetJSONObject(VK.JSONObject json)
        {
            uidx = json[0].ln;
            timestamp = json[1].ln;
            size[0] = json[2].ln;
            size[1] = json[3].ln;
            size[2] = json[4].ln;
            size[3] = json[5].ln;
            loadtime = json[6].ln;
        }
    }

    public Dictionary<long, Dictionary<int, Material>> photoTex = new Dictionary<long, Dictionary<int, Material>>();  //fidx, index, material
    /// <summary>
    /// Ids are only ever added, never removed, and Init leaves this list alone, so an id stays
    /// inactive for the life of this instance.
    /// </summary>
    List<long> mInActiveUserList = new List<long>();
    public void Init()
    {
        // Clearing drops the placeholders too, so they are rebuilt right after.
        photoTex.Clear();

        SetNoPhotoMeteral();
    }

    public static string SavePath(string folder)
    {
        return Path.Combine(Application.temporaryCachePath, folder);
    }

    public void LoadPicture(long fidx, Transform tran, int UserphotoIndex)
    {
        // Both keys must already be present; a missing id or index makes the dictionary indexer
        // throw KeyNotFoundException.
        tran.renderer.sharedMaterial = photoTex[fidx][UserphotoIndex];
    }

    #region Save junk
    public void Refresh(long fidx, long timeStamp, long size2, long size3, long size4)
    {
    }

    public void Refresh(VK.JSONObject jsonObject)
    {
        int cnt = jsonObject["user_photo_data"].list.Count;
        for (int i = 0; i < cnt; i++)
        {
            long uid = jsonObject["user_photo_data"][i][0].ln;
            // Element 0 of each entry is the id and element 3, when present, is the inactive
            // marker; entries of three or fewer elements count as active. E.g. [17, a, b, 1] adds
            // 17, while [17, a, b] adds nothing.
            long active = jsonObject["user_photo_data"][i].list.Count > 3 ? jsonObject["user_photo_data"][i][3].ln : 0;
            if (active > 0)
            {
                if (!mInActiveUserList.Contains(uid))  //non-active가 발생
                    mInActiveUserList.Add(uid);
            }
        }
    }

    #endregion

    public bool HasPhoto(long fidx, int UserphotoIndex)
    {
        if (photoTex.ContainsKey(fidx) == false) return false;
        Dictionary<int, Material> a = photoTex[fidx];
        if (a == null) return false;
        if (photoTex[fidx].ContainsKey(UserphotoIndex) == false) return false;
        Material m = photoTex[fidx][UserphotoIndex];
        if (m == null) return false;
        // A material whose texture is named imageFail counts as no photo.
        if (m.mainTexture.name == "imageFail") return false;
        return true;
    }

    public void PhotoClear()
    {
        // The whole cache, placeholders included, is dropped once more than 200 ids are held;
        // GetNoImage reloads the placeholders on demand.
        if (200 < photoTex.Count)
        {
            photoTex.Clear();
        }
    }

    public Material AddPhotoTex(long fidx, int index, Texture2D texture)
    {
        Material mtrl = null;

        if (photoTex.ContainsKey(fidx) == false)
            photoTex.Add(fidx, new Dictionary<int, Material>());

        // An existing material is reused and only its texture is swapped, so any renderer already
        // sharing it shows the new picture.
        if (photoTex[fidx].ContainsKey(index))
        {
            mtrl = photoTex[fidx][index];
            mtrl.mainTexture = texture;
        }
        else
        {
            // New materials use the Unlit/Texture shader.
            mtrl = new Material(Shader.Find("Unlit/Texture"));
            mtrl.mainTexture = texture;
            photoTex[fidx].Add(index, mtrl);
        }

        return mtrl;
    }

    public Material GetPhotoTex(long fidx, int index = 0)
    {
        if (photoTex.ContainsKey(fidx) && photoTex[fidx].ContainsKey(index))
            return photoTex[fidx][index];

        // An unknown id or index falls back to placeholder 0, which can be null if it was not
        // loaded.
        return GetNoImage();
    }

    private Material GetNoImage()
    {
        if (photoTex.ContainsKey(0))
        {
            if (photoTex[0].ContainsKey(0))
                return photoTex[0][0];
        }
        else
        {
            SetNoPhotoMeteral();
            if (photoTex.ContainsKey(0))
            {
                if (photoTex[0].ContainsKey(0))
                    return photoTex[0][0];
            }
        }
        return null;
    }

    public bool IsInactiveUser(long fidx)
    {
        return mInActiveUserList.Contains(fidx);
    }

    public void InActiveAddUser(long fidx)  //nongame 유저 체크시 로컬에 넣는 방식으로 변경을 위함.
    {
        if (!mInActiveUserList.Contains(fidx))
            mInActiveUserList.Add(fidx);
    }

    /// <summary>
    /// Loads the five placeholder materials into indexes 0 through 4 of key 0 in NotPhoto order;
    /// each Add requires that index to be unused.
    /// </summary>
    private void SetNoPhotoMeteral()
    {
        if (photoTex.ContainsKey(0))
        {
            photoTex[0].Add(0, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/UserMt") as Material);
            photoTex[0].Add(1, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/UserMt2") as Material);
            photoTex[0].Add(2, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/BlogPhotoMtrl") as Material);
            photoTex[0].Add(3, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/BlogPhotoMtrlLock") as Material);
            photoTex[0].Add(4, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/Signout") as Material);
        }
        else
        {
            photoTex.Add(0, new Dictionary<int, Material>());
            if (photoTex.ContainsKey(0))
            {
                photoTex[0].Add(0, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/UserMt") as Material);
                photoTex[0].Add(1, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/UserMt2") as Material);
                photoTex[0].Add(2, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/BlogPhotoMtrl") as Material);
                photoTex[0].Add(3, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/BlogPhotoMtrlLock") as Material);
                photoTex[0].Add(4, Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/Signout") as Material);
            }
        }
    }
}
