using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class NetworkBase
{
    private const int MAX_LOCAL_TOTAL_IMG = 500;
    private const int MAX_LOCAL_IMG = 400;
    private const int MAX_LOCAL_BLOG_IMG = 5;
    private static string m_szIv = "IV_PLHDR";

    private static string m_key = "KEY_PLACEHOLDER_24_BYTES";

    private static NetworkBase mNetwork = null;

    public Texture2D tempTex;





    public string m_szActionUrl;



    private string m_szImageUrl;


    







    public string m_szWebViewUrl;


    public string m_szWebProduceViewUrl;
    public string m_szImageLoadUrl;


    private string m_szBlogImageLoadUrl;


    private string m_szImageUploadUrl;


    private string m_szBlogImageUploadUrl;


    private string m_szUIResouceLoadUrl;


    private string m_szNotiImageLoadUrl;


    private string m_szActionUrlAlpha = "http://203.0.113.10:8777/protocolz.php";


    private string m_szActionUrlReal = "http://203.0.113.20/protocolz.php";


    private string m_szActionUrlBeta = "http://203.0.113.20/protocolz.php";


    private TargetServer debugServer = TargetServer.Real;


    private string m_szImageUrlAlpha = "http://203.0.113.10:8777/";


    private string m_szImageUrlReal = "http://image.game.example/";


    private string m_szImageUrlBeta = "http://203.0.113.20:8777/";


    private string m_szWebViewUrlReal = "http://m.platform.example/?";


    private string m_szWebViewUrlAlpha = "http://m.platformdev.example:8088/?";


    private string m_szWebViewUrlBeta = "http://m.platformtest.example/?";


    private string m_szNotiImageLoadUrlReal = "http://cdn.game.example/notice/notice.jpg";


    private string m_szNotiImageLoadUrlAlpha = "http://cdn.game.example/notice/notice.jpg";


    private string m_szNotiImageLoadUrlBeta = "http://cdn.game.example/notice/notice.jpg";


    private string m_szServerNoticeUrlReal = "http://check.platform.example/gameservice.asmx/wf_CheckGameService?gameCode=401&userip=";


    private string m_szServerNoticeUrlBeta = "http://check.platformtest.example/gameservice.asmx/wf_CheckGameService?gameCode=401&userip=";


    private string m_szServerNoticeUrlAlpha = "http://check.platformtest.example/gameservice.asmx/wf_CheckGameService?gameCode=401&userip=";


    private string m_szServerNoticeUrl = string.Empty;


    private string m_szMaketingDataUrl_KaKao = "http://cdn.game.example/Marketing/KaKao/Marketing.txt";


    private string m_szMaketingDataUrl_Wesocial = "http://cdn.game.example/Marketing/Wesocial/Marketing.txt";


    private string m_szMaketingDataUrl_NewWesocial = "http://cdn.game.example/Marketing/NewWesocial/Marketing.txt";


    private string m_szMaketingDataUrl = string.Empty;


    private string m_szMaketingHtmlUrl_Wesocail = "http://web.game.example/social/2012/event/viking/viking_notice.html";


    private string m_szMaketingHtmlUrl_KaKao = "http://web.game.example/social/2012/event/viking/viking_notice.html?market=kakao";


    private string m_szMaketingHtmlUrl_NewWesocial = "http://web.game.example/social/2012/event/viking/viking_notice.html?market=skt";


    private string m_szMaketingHtmlUrl = string.Empty;


    public List<long> PhotoData = new List<long>();


    private Dictionary<long, bool> mSendChecker = new Dictionary<long, bool>();


    public string path = Application.persistentDataPath + "/";


    private int mCount = 1;


    private string VERSION = string.Empty;


    private MonoBehaviour m_game;


    private Queue m_sendQ;


    private int m_nFailCnt;


    private ServerNoticeInfo m_ServerNoticeInfo = new ServerNoticeInfo();


    private bool mVersionCheck;


    private int mReSendCount;


    public static SortedList photoSortedList = new SortedList();


    private List<BlogPhotoData> blogPhotoDataList;


    private bool mIsConnection;


    private bool mConnectionFail;


    private int stringindex;


    private bool mbEnd;


    public Texture2D notiTexture;


    private static Action uc;


    private static Action ud;


    private NetworkBase()
    {
        Debug.Log("NetworkBase !!!" + Application.loadedLevelName);

        Debug.Log("SetCountryServer.........................................");
        m_szActionUrl = PlatformMgr.instance.ServerInfo.ActionURL;//os 서버..
        m_szImageUrl = PlatformMgr.instance.ServerInfo.ImageURL;//os 이미지서버
        m_szWebViewUrl = PlatformMgr.instance.ServerInfo.WebViewURL;//os 웹뷰서버
        m_szNotiImageLoadUrl = PlatformMgr.instance.ServerInfo.NotiImageLoadURL;//os 이미지로드....랜덤 이미지
        m_szServerNoticeUrl = PlatformMgr.instance.ServerInfo.ServerNoticeURL;//소셜 서버... 소셜점검....
        SetNotiImageLoadUrl(ref m_szNotiImageLoadUrl);


        m_szImageUploadUrl = m_szImageUrl + "imageUpload.php";
        m_szBlogImageUploadUrl = m_szImageUrl + "blogimageUpload.php";

        m_szMaketingDataUrl = PlatformMgr.instance.ServerInfo.MaketingDataURL_NewWesocial;
        m_szMaketingHtmlUrl = PlatformMgr.instance.ServerInfo.MaketingHtmlURL_NewWesocial;

        m_sendQ = new Queue();
        m_game = GlobalSceneController.instance;
    }

    public void ServerUrlsSync()
    {
        m_szActionUrl = GlobalSceneController.instance.mGameServer + "/protocolz.php";
    }

    private void SetNotiImageLoadUrl(ref string url)
    {
        switch (GlobalSceneController.instance.targetAuthPlatform)
        {
            case TargetAuthPlatform.Wesocial:
                url = url.Insert(url.IndexOf(".jpg"), "_IOS");
                break;
            case TargetAuthPlatform.NewWesocial:
                url = url.Insert(url.IndexOf(".jpg"), "_TSTORE");
                break;
            case TargetAuthPlatform.Kakao:
                url = url.Insert(url.IndexOf(".jpg"), "_AOS");
                break;
        }
    }
    public void SetImageUploadUrl(string url)
    {
        m_szImageUploadUrl = url + "imageUpload.php";
        m_szBlogImageUploadUrl = url + "blogimageUpload.php";
    }

    public void SetImageUrl(string url)
    {
        m_szImageLoadUrl = url;
    }

    public void SetBlogImageUrl(string url)
    {
        m_szBlogImageLoadUrl = url;
    }

    public void SetWebViewUrl(string url)
    {
        m_szWebViewUrl = url;
    }

    public void SetWebProduceViewUrl(string url)
    {
        m_szWebProduceViewUrl = url;
    }

    public void SetUIResourceUrl(string url)
    {
        m_szUIResouceLoadUrl = url;
    }

    public string GetWebProduceViewUrl()
    {
        return m_szWebProduceViewUrl;
    }

    public string GetUIResourceUrl()
    {
        return m_szUIResouceLoadUrl;
    }
    public static NetworkBase getInstance()
    {
        if (mNetwork == null)
        {
            mNetwork = new NetworkBase();
        }
        return mNetwork;
    }

    public void SendData(int cmd, string info)
    {
        StringBuilder Msg = new StringBuilder();
        Msg.AppendFormat("{{\"cmd\":{0}, \"info\":[{1}], \"rnd\":{2}, \"nkey\":{3}}}",
            cmd,
            info,
            Convert.ToUInt64(Singleton<UserInfo>.instance.timestamp),
            Singleton<UserInfo>.instance.nkey);
        SendData(Msg.ToString());
    }
    public void SendData(VK.JSONObject jsonObj)
    {
        jsonObj.AddField("rnd", (long)Convert.ToUInt64(Singleton<UserInfo>.instance.timestamp));
        jsonObj.AddField("nkey", (long)Singleton<UserInfo>.instance.nkey);
        SendData(jsonObj.print());
    }
    public void DelMyImage()
    {
        m_game.StartCoroutine(DelMyImageCore(string.Empty));
    }
    private IEnumerator DelMyImageCore(string filePath)
    {
        Debug.Log("delete my picture");
        WWWForm form = new WWWForm();
        form.AddField("enid", Security.Encrypt(Singleton<UserInfo>.instance.account.uidx.ToString()));
        form.AddField("sk", Security.Encrypt(Singleton<UserInfo>.instance.nkey.ToString()));
        form.AddField("m", Security.Encrypt("del"));
        WWW www = new WWW(m_szImageUploadUrl, form);
        yield return www;
        Debug.LogWarning(www.text);
        if (www.error != null)
        {
            Debug.LogWarning("error");
        }
        if (www.isDone)
        {
            Debug.LogWarning("Done");
        }
    }
    public void SendImage(string PictureData)
    {
        VK.JSONObject data = new VK.JSONObject(PictureData);
        if (data["type"].str == "profile")
        {
            m_game.StartCoroutine(SendToImageCore(data));
        }
        else
        {
            m_game.StartCoroutine(SendToBlogImageCore(data));
        }
    }
    private IEnumerator SendToImageCore(VK.JSONObject jsonObject)
    {
        byte[] imgs = Convert.FromBase64String(jsonObject["data"].str);
        int photoIndex = 0;
        Texture2D texture = new Texture2D(256, 256, TextureFormat.ATF_RGBA_JPG, false);
        texture.LoadImage(imgs);

        WWWForm form = new WWWForm();

        form.AddField("enid", Security.Encrypt(Singleton<UserInfo>.instance.account.uidx.ToString()));
        form.AddField("sk", Security.Encrypt(Singleton<UserInfo>.instance.nkey.ToString()));
        form.AddField("fn", Security.Encrypt(Singleton<UserInfo>.instance.account.uidx.ToString()));
        if (jsonObject["index"].str != "0")
            form.AddField("index", Security.Encrypt(jsonObject["index"].str));
        if (jsonObject["index"].str != "0")
            photoIndex = int.Parse(jsonObject["index"].str);
        Singleton<PictureManager>.instance.AddPhotoTex(Singleton<UserInfo>.instance.account.uidx, photoIndex, texture);
        JPGEncoder encoder = new JPGEncoder(texture, 90);
        form.AddBinaryData("file", encoder.GetBytes(), "image.jpg", "image/jpg");
        WWW www = new WWW(m_szImageUploadUrl, form);
        Debug.Log("? :" + www.url);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else if (www.isDone)
        {
            PopupTypeWarning pt = GUIPopupController.instance.CreateMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50593).explanation);
            pt.SetButtonType(ButtonType.okay);
            ProtocolMgr.instance.userProtocol.ReqProfile();
        }
    }
    private void PhotoCheck(int index)
    {
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            ProfilePage pp = ManagerBase<UIFullController>.instance.GetPage<ProfilePage>("UI_Prefab/PopupObject_Profile");
            if (pp != null)
            {
                pp.SetUserPhoto(index);
            }
        }
    }
    public IEnumerator SendToCopyBlogImage(string blogid, string blogindex, string copyblogindex)
    {
        WWWForm form = new WWWForm();

        EZGUIController.instance.IsIndiCator(true);
        form.AddField("m", Security.Encrypt("copy"));
        form.AddField("blogid", Security.Encrypt(blogindex));
        form.AddField("enid", Security.Encrypt(blogid));
        form.AddField("blogid_copy", Security.Encrypt(copyblogindex));
        form.AddField("enid_copy", Security.Encrypt(Singleton<UserInfo>.instance.account.uidx.ToString()));
        form.AddField("sk", Security.Encrypt(Singleton<UserInfo>.instance.nkey.ToString()));
        WWW www = new WWW(m_szBlogImageUploadUrl, form);
        yield return www;
        if (www.error != null)
        {
            EZGUIController.instance.IsIndiCator(false);
            Debug.Log("fail");
        }
        else if (www.isDone)
        {
            EZGUIController.instance.IsIndiCator(false);
            Debug.Log("Success");
        }
    }
    private IEnumerator SendToBlogImageCore(VK.JSONObject jsonObject)
    {
        WWWForm form = new WWWForm();

        form.AddField("blogid", Security.Encrypt(jsonObject["index"].str));
        form.AddField("blogimgidx", Security.Encrypt(jsonObject["CurrentPicCount"].str));
        form.AddField("enid", Security.Encrypt(Singleton<UserInfo>.instance.account.uidx.ToString()));
        form.AddField("sk", Security.Encrypt(Singleton<UserInfo>.instance.nkey.ToString()));
        EZGUIController.instance.IsIndiCator(true);

        byte[] imgs = Convert.FromBase64String(jsonObject["data"].str);
        Texture2D texture = new Texture2D(0, 0, TextureFormat.ATF_RGBA_JPG, false);
        texture.LoadImage(imgs);

        int blogimgidx = 0;
        int blogid = 0;
        if (jsonObject["CurrentPicCount"].str != "0")
            blogimgidx = int.Parse(jsonObject["CurrentPicCount"].str);
        if (jsonObject["index"].str != "0")
            blogid = int.Parse(jsonObject["index"].str);
        JPGEncoder encoder = new JPGEncoder(texture, 90);
        form.AddBinaryData("file", encoder.GetBytes(), "image.png", "image/jpg");
        Debug.Log(m_szBlogImageUploadUrl);
        WWW www = new WWW(m_szBlogImageUploadUrl, form);
        yield return www;
        if (www.error != null)
        {
            EZGUIController.instance.IsIndiCator(false);
            Debug.Log(www.error);
        }
        else if (www.isDone)
        {
            EZGUIController.instance.IsIndiCator(false);

            BlogWritePage blog = ManagerBase<UIFullController>.instance.GetPage<BlogWritePage>("UI_Prefab/BlogWritePage");
            if (blog != null)
            {
                EZGUIController.instance.IsIndiCator(false);

                blog.mPicCount++;
                blog.mPhoto.renderer.material.mainTexture = texture;
                blog.mPhoto.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                NetworkBase.BlogPhotoData blodata = new NetworkBase.BlogPhotoData(
                        blogid,
                        Singleton<UserInfo>.instance.account.uidx,
                        blogimgidx,
                        texture);
                SaveBlogPhotoToLacal(blodata);
            }
        }
    }

    public void SaveImage(double fidx)
    {
        m_game.StartCoroutine(SaveImageCore(fidx));
    }

    IEnumerator SaveImageCore(double fidx)
    {
        string url = m_szImageLoadUrl + fidx;
        WWW www = new WWW(url);
        yield return www;
        File.WriteAllBytes(Singleton<UserInfo>.instance.GetiPhoneDocumentsPath() + fidx + ".png", www.texture.EncodeToPNG());

        Debug.Log("save ok : " + fidx);
    }

    public void LoadUIResource(string name, string folderName, Transform trans)
    {
        bool isAdd = Singleton<UIImageResourceMgr>.instance.isResourceAdd_Recently(name);

        if (Singleton<UIImageResourceMgr>.instance.HasResource(name) && !isAdd)
        {
            Singleton<UIImageResourceMgr>.instance.LoadResource(name, trans);
        }
        else
        {
            Singleton<UIImageResourceMgr>.instance.AddNewResource(name);
            m_game.StartCoroutine(Singleton<UIImageResourceMgr>.instance.LoadUIResourceCore(name, folderName, trans));
        }
    }

    public void LoadImage(long fidx, Transform trans, bool IsChange = false, int UserphotoIndex = 0)
    {
        if (Singleton<PictureManager>.instance.IsInactiveUser(fidx))
            return;
        if (Singleton<PictureManager>.instance.HasPhoto(fidx, UserphotoIndex))
        {
            GetPhotoFromLocal(fidx, trans, IsChange, UserphotoIndex);
        }
        else
        {
            Texture2D texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
            texture.name = "imageloadinginprogress";
            Singleton<PictureManager>.instance.AddPhotoTex(fidx, UserphotoIndex, texture);
            m_game.StartCoroutine(LoadImageCore(fidx, trans, UserphotoIndex, IsChange));
        }
    }
    private IEnumerator LoadImageCore(long fidx, Transform trans, int index, bool IsChange)
    {
        Texture2D downloadTexture = Singleton<PictureManager>.instance.GetPhotoTex(fidx, index).GetTexture("_MainTex") as Texture2D;

        int folderNum = (int)(fidx / 5000) + 1;
        string url;
        if (index == 0)
        {
            url = string.Format("{0}{1}/{2}.png", m_szImageLoadUrl, folderNum, fidx);
        }

        else
        {
            url = string.Format("{0}{1}/{2}_{3}.png", m_szImageLoadUrl, folderNum, fidx, index);
        }

        WWW www = new WWW(url);
        yield return www;

        if (trans != null && trans.renderer != null)
        {
            try
            {
                if (www.isDone && www.error == null)
                {
                    www.LoadImageIntoTexture(downloadTexture);

                    if (downloadTexture.width == 8 && downloadTexture.height == 8)
                    {
                        trans.renderer.sharedMaterial = Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/UserMt") as Material;
                    }
                    else
                    {
                        downloadTexture.name = fidx.ToString() + index.ToString();
                        trans.renderer.sharedMaterial = Singleton<PictureManager>.instance.GetPhotoTex(fidx, index);
                    }

                    if (trans.GetComponent<SpriteRoot>() != null)
                    {
                        trans.GetComponent<SpriteRoot>().SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                    }
                }
                else
                {
                    Debug.Log("trans2 : " + trans);
                    trans.renderer.sharedMaterial = Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/UserMt") as Material;
                    downloadTexture.name = "imageFail";
                    if (trans.GetComponent<SpriteRoot>() != null)
                    {
                        trans.GetComponent<SpriteRoot>().SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("LoadImageCore Exception !! : " + e.ToString());
            }
        }
        else
        {
            if (downloadTexture != null)
            {
                downloadTexture.name = "imageFail";
            }
        }
        www.Dispose();
        www = null;
    }
    public void LoadPhotoImage(string url, Transform trans)
    {
        if ("null" != url)
        {
            m_game.StartCoroutine(LoadPhoto(url, trans));
        }
    }

    public void LoadBlogImage(double uidx, double BlogIndex, Transform trans, double count)
    {
        if (count == 0)
        {
            return;
        }
        BlogPhotoData PhotoData;
        PhotoData = new BlogPhotoData();
        string name = BlogIndex.ToString() + "_" + uidx.ToString();
        if (HasBlogPhotoData(BlogIndex, uidx, ref PhotoData))
        {
            trans.renderer.material.mainTexture = PhotoData.blogImage;
        }
        else
        {
            m_game.StartCoroutine(LoadBlogImageCore(BlogIndex, name, (int)count, trans));
        }
    }
    private IEnumerator LoadPhoto(string url, Transform trans)
    {
        WWW www2 = new WWW(url);
        yield return www2;
        try
        {
            if (www2.isDone && www2.error == null && trans != null && trans.renderer != null)
            {
                Texture2D photoTexture = www2.texture;
                if (photoTexture.width == 8 && photoTexture.height == 8)
                {
                    if (trans != null)
                    {
                        trans.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 0) as Material;
                    }
                    Debug.Log("PictureManager.NotPhoto.NoImage........................" + url);
                }
                else
                {
                    if (trans != null)
                    {
                        trans.renderer.material.mainTexture = photoTexture;
                    }
                }

                if (trans.GetComponent<SpriteRoot>() != null && trans != null)
                {
                    trans.GetComponent<SpriteRoot>().SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("LoadImageCore Exception !! : " + e.ToString());
        }

        www2.Dispose();
        www2 = null;
    }
    public void LoadNoticeImage(string url, Transform trans)
    {
        if ("null" != url)
        {
            m_game.StartCoroutine(LoadNotice(url, trans));
        }
    }
    private IEnumerator LoadNotice(string url, Transform trans)
    {
        WWW www2 = new WWW(url);
        yield return www2;
        try
        {
            if (www2.isDone && www2.error == null && trans != null && trans.renderer != null)
            {
                Texture2D photoTexture = www2.texture;
                if (photoTexture.width == 8 && photoTexture.height == 8)
                {
                    if (trans != null && trans.renderer != null)
                    {
                        trans.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 0) as Material;
                    }
                    Debug.Log("PictureManager.NotPhoto.NoImage........................" + url);
                }
                else
                {
                    trans.renderer.material.mainTexture = photoTexture;
                }

                if (trans.GetComponent<SpriteRoot>() != null)
                {
                    trans.GetComponent<SpriteRoot>().SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("LoadNoticeImage Exception !! : " + e.ToString());
        }

        www2.Dispose();
        www2 = null;
    }

    private IEnumerator LoadBlogImageCore(double index, string name, int count, Transform trans)
    {
        int folderNum = (int)(index / 1000) + 1;
        string url = m_szBlogImageLoadUrl + folderNum + "/" + name + ".png";
        WWW www2 = new WWW(url);
        yield return www2;
        try
        {
            if (www2.isDone && www2.error == null)
            {
                Texture2D photoTexture = www2.texture;
                if (photoTexture.width == 8 && photoTexture.height == 8)
                {
                    trans.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 2) as Material;
                }
                else
                {
                    trans.renderer.material.mainTexture = photoTexture;
                    string[] spritPath = name.Split('_');
                    double bidx = double.Parse(spritPath[0]);
                    double idx = double.Parse(spritPath[1]);
                    int version = count;

                    SaveBlogPhotoToLacal(new BlogPhotoData(
                        bidx,
                        idx,
                        version,
                        photoTexture));
                }
                if (trans != null && trans.GetComponent<SpriteRoot>() != null)
                {
                    trans.GetComponent<SpriteRoot>().SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                }
            }
        }
        catch (System.IO.IOException)
        {
            Debug.Log("BlogSaveError");
        }

        www2.Dispose();
        www2 = null;
    }
    public struct BlogPhotoData
    {
        public double blogIdx;
        public double userIdx;
        public int version;
        public Texture blogImage;

        public BlogPhotoData(double _blogIdx, double _userIdx, int _version, Texture image)
        {
            blogIdx = _blogIdx;
            userIdx = _userIdx;
            version = _version;
            blogImage = image;
        }
    }
    public void LoadKakaoImage(string address, Transform trans)
    {
        m_game.StartCoroutine(LoadKakaoImageCore(address, trans));
    }
    private IEnumerator LoadKakaoImageCore(string address, Transform trans)
    {
        WWW www = new WWW(address);
        yield return www;

        if (www.isDone && www.error == null && trans != null)
        {
            if (trans.GetComponent<SimpleSprite>() != null)
            {
                if (trans != null)
                    trans.GetComponent<MeshRenderer>().material.mainTexture = www.texture;
                if (trans != null)
                    trans.GetComponent<SimpleSprite>().SetPixelDimensions(72, 72);
                if (trans != null)
                    trans.GetComponent<SimpleSprite>().SetLowerLeftPixel(0, 0);
                if (trans != null)
                    trans.GetComponent<SimpleSprite>().UpdateUVs();
            }
            else if (trans.GetComponent<BTButton>() != null)
            {
                if (trans != null)
                    trans.GetComponent<MeshRenderer>().material.mainTexture = www.texture;
            }
            else if (trans.GetComponent<UIButton>() != null)
            {
                if (trans != null)
                    trans.GetComponent<MeshRenderer>().material.mainTexture = www.texture;
            }
        }
    }

    public void SendData(string jsonData)
    {

        m_game.StartCoroutine(SendTo(jsonData));

    }
    public void addSendData(string jsonData)
    {
        m_sendQ.Enqueue(jsonData);

    }
    private IEnumerator SendToData(string msg, long ID)
    {
        if (!mSendChecker[ID])
        {
            WWWForm form = new WWWForm();
            String jsonData = Security.Encrypt(msg);
            form.AddField("enc", jsonData);
            WWW www = new WWW(m_szActionUrl, form);
            yield return www;
            if (www.isDone && www.error == null)
            {
                if (!mSendChecker[ID])
                {
                    DoRecieve(msg, www.text);
                }
                mSendChecker[ID] = true;
                Debug.Log("DoRecieve : " + ID);
            }

        }
    }
    private IEnumerator SendTo(string msg)
    {
        yield return new WaitForEndOfFrame();


        if (GlobalSceneController.instance.targetServer == TargetServer.Alpha)
        {
            Debug.Log("NetWorkBase SendTo() SendData : " + msg + "\n");
        }
        WWWForm form = new WWWForm();
        form.AddField("enc", Security.Encrypt(msg));
        WWW www = new WWW(m_szActionUrl, form);
        yield return www;

        try
        {
            if (www.isDone && www.error == null)
            {
                DoRecieve(msg, www.text);
                mReSendCount = 0;
            }
            else
            {
                DoFail(msg);
                if (m_nFailCnt > 0)
                    m_game.StartCoroutine(SendTo(msg));
              
            }
        }
        catch
        {
        }
    }

    bool CheckWWWData(string wwwText)
    {

        string	packet =	Security.Decrypt(wwwText);

        int cmd = 0;
        VK.JSONObject ojb = new VK.JSONObject(packet);
        if( ojb != null && ojb["cmd"] != null )
        {
            cmd= (int)ojb["cmd"].ln;
        }
        Debug.Log("dev CheckWWWData : "+cmd);
        if( cmd== 0)
        {
            return false;
        }

        return true;
    }

    private void DoRecieve(string sendString, string recieveData)
    {
        m_nFailCnt = 0;
        recieveData = Security.Decrypt(recieveData);
        VK.JSONObject packet = new VK.JSONObject(recieveData);
        try
        {
            if (packet != null)
            {
                if (packet["cmd"] != null)
                {
                    ProtocolMgr.instance.RecieveProcess(packet);
                    EventSystem.instance.ProcessQuestInfo(ref packet);
                }
                else
                {
                    Debug.Log("cmd == null");
                    throw new System.Exception("cannot parsing");
                }
            }
            else
            {
                throw new System.Exception("cannot parsing");
            }
        }
        catch (System.Exception e)
        {
            if (GlobalSceneController.instance.targetServer != TargetServer.Real)
            {
                Debug.LogError(e.ToString());
                Debug.LogError(recieveData);
            }
            TempUtil.Wlog(e.ToString());
            TempUtil.Wlog(recieveData);
            EZGUIController.instance.IsIndiCator(false);
        }
    }
    private void DoFail(string data)
    {
        m_nFailCnt++;
        if (m_nFailCnt > 2)
        {
            if (GlobalSceneController.instance.currentScene == SceneType.Logo)
            {

            }
            else if(GlobalSceneController.instance.currentScene == SceneType.Login)
    	    {
        	    GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.networkCheck).explanation,
                                                                            Singleton<LanguageMgr>.instance.GetEtc(50075).explanation);//네트워크 연결 실패인 경우, 에러 타입에 상관없이 실행되는 함수 호출
            }
            else
            {
                GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.networkCheck).explanation,
                                                                        Singleton<LanguageMgr>.instance.GetEtc(50075).explanation);//네트워크 연결 실패인 경우, 에러 타입에 상관없이 실행되는 함수 호출
                 
            }
            m_sendQ.Clear();
            m_nFailCnt = 0;
            return;
        }
        Debug.Log("NetworkBase DoFail() : " + m_nFailCnt + "\n");

    }

    void DoSendTo()
    {
        if (m_sendQ.Count > 0)
        {
            int qCount = m_sendQ.Count;
            for (int i = 0; i < qCount; ++i)
            {
                string msg = m_sendQ.Dequeue() as string;
                m_game.StartCoroutine(SendTo(msg));
            }
        }
    }


    public static string NCRReplacedString(string stringWithNCR)
    {
        Hashtable ncrLookupTable = new Hashtable();
        MatchCollection ncrMatchCollection = new System.Text.RegularExpressions.Regex("&#(?<hex>x?)(?<value>[a-fA-F0-9]+);").Matches(stringWithNCR);

        foreach (Match ncrMatch in ncrMatchCollection)
        {
            int convertedValue;
            String rawNCRValue = ncrMatch.ToString();
            String numericalComponent = ncrMatch.Groups["value"].ToString();

            bool isHex = ((ncrMatch.Groups["hex"].ToString()) != null && !ncrMatch.Groups["hex"].ToString().Equals(String.Empty));

            if (isHex)
            {
                convertedValue = int.Parse(numericalComponent, System.Globalization.NumberStyles.HexNumber);
            }
            else
            {
                convertedValue = int.Parse(numericalComponent);
            }

            String convertedChar = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(new char[] { (char)convertedValue }));

            if (!ncrLookupTable.ContainsValue(rawNCRValue))
            {
                ncrLookupTable[rawNCRValue] = convertedChar;
            }
        }

        foreach (DictionaryEntry de in ncrLookupTable)
        {
            stringWithNCR = stringWithNCR.Replace((string)de.Key, (string)de.Value);
        }

        return stringWithNCR;
    }


    public void PhotoSortedListAdd(string tick, string idx)
    {
        photoSortedList.Add(tick, idx.ToString());
        if (photoSortedList.Count > MAX_LOCAL_TOTAL_IMG)
        {
            RemoveImage((string)photoSortedList.GetKey(0), (string)photoSortedList.GetByIndex(0));
            photoSortedList.RemoveAt(0);
        }
    }
    public string CheckDir(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path;
    }
    public void GetNameFromPhotoDir()
    {
        string[] fileses = Directory.GetFiles(CheckDir(this.path + "img/"));
        foreach (string str in fileses)
        {
            string[] strArray = str.Split(new char[] { '(' });
            if (strArray.Length > 2 && (!photoSortedList.ContainsKey(strArray[2])))
            {
                photoSortedList.Add(strArray[2], strArray[1]);
            }
        }
        int count = photoSortedList.Count;
        if (count > 400)
        {
            for (int i = 0; i < (count - 400); i++)
            {
                RemoveImage((string)photoSortedList.GetKey(0), (string)photoSortedList.GetByIndex(0));
                photoSortedList.RemoveAt(0);
            }
        }
    }
    public void RemoveImage(string timeStamp, string fidx)
    {
    }

    public void GetPhotoFromLocal(double idx, Transform tran, bool IsChange, int UserphotoIndex)
    {
        if (tran == null)
        {
            return;
        }
        if (tran.renderer == null)
        {
            return;
        }
        Singleton<PictureManager>.instance.LoadPicture((long)idx, tran, UserphotoIndex);
    }
    public void CheckNotice()
    {
        if (m_game == null)
        {
            Debug.Log("m_game is null");
        }
        m_game.StartCoroutine(cCheckNotice());
    }
    private IEnumerator cCheckNotice()
    {
        string path = URLMgr.NoticeURL();
        WWW www = new WWW(path);
        yield return www;
        if (www.isDone && www.error == null && www.text != null)
        {
            if (www.text.Contains(Singleton<LanguageMgr>.instance.GetEtc(50673).explanation))
            {
                EtceteraBindingAndroid.showWebView(path);
            }
        }
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
    }
    private void AddBlogPhotoDataList(BlogPhotoData data)
    {
        if (blogPhotoDataList == null)
        {
            blogPhotoDataList = new List<BlogPhotoData>();
        }
        blogPhotoDataList.Add(data);
    }
    private bool RemoveBlogPhotoDataList(BlogPhotoData data)
    {
        if (data.blogIdx > 0)
        {
            blogPhotoDataList.Remove(data);
            return true;
        }
        return false;
    }
    private bool HasBlogPhotoData(double _blogIdx, double _uidx, ref BlogPhotoData PhotoData)
    {
        if (blogPhotoDataList == null)
        {
            return false;
        }
        foreach (BlogPhotoData Data in blogPhotoDataList)
        {
            if (Data.blogIdx == _blogIdx && Data.userIdx == _uidx)
            {
                PhotoData = Data;
                return true;
            }
        }
        return false;
    }
    private string GetBlogPhotoFileName(BlogPhotoData PhotoData, int count)
    {
        if (PhotoData.blogIdx > 0 && count == PhotoData.version)
        {
            return "BlogImg/Blog_" +
                    PhotoData.blogIdx.ToString() + "_" +
                    PhotoData.userIdx.ToString() + "_" +
                    PhotoData.version.ToString() + ".png";
        }
        return string.Empty;
    }
    private IEnumerator cGetBlogPhotoFromLocal(string picName, Transform trans, BlogPhotoData PhotoData)
    {
        string key = PhotoData.blogIdx.ToString() + "_" + PhotoData.userIdx.ToString();
        if (!Directory.Exists(path + "BlogImg"))
        {
            Directory.CreateDirectory(path + "BlogImg");
        }
        WWW www = new WWW("file://" + path + picName);
        yield return www;
        if (www.error != null)
        {
            m_game.StartCoroutine(LoadBlogImageCore(PhotoData.blogIdx, key, PhotoData.version, trans));
            yield return 0;
        }
        else if (www.bytes.Length == 3937 || www.bytes.Length == 857 || www.bytes.Length == 1466)
        {
            m_game.StartCoroutine(LoadBlogImageCore(PhotoData.blogIdx, key, PhotoData.version, trans));
            yield return 0;
        }
        else
        {
            trans.renderer.material.mainTexture = www.texture;
            if (trans.GetComponent<SpriteRoot>() != null)
            {
                trans.GetComponent<SpriteRoot>().SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
            }
        }
    }
    public bool SaveBlogPhotoToLacal(BlogPhotoData data)
    {
        if (blogPhotoDataList == null)
        {
            blogPhotoDataList = new List<BlogPhotoData>();
        }
        foreach (BlogPhotoData Data in blogPhotoDataList)
        {
            if (Data.blogIdx == data.blogIdx && Data.userIdx == data.userIdx)
            {
                blogPhotoDataList.Remove(Data);
                blogPhotoDataList.Add(data);
                return false;
            }
        }
        blogPhotoDataList.Add(data);
        return false;
    }
    public bool IsNewVersion(BlogPhotoData PhotoData, int version)
    {
        return PhotoData.version < version ? true : false;
    }
    private bool RemoveBlogPhoto(BlogPhotoData photoData)
    {
        string FileName = "BlogImg/Blog_" +
            photoData.blogIdx.ToString() + "_" +
            photoData.userIdx.ToString() + "_" + photoData.version.ToString();

        if (File.Exists(path + FileName + ".png"))
        {
            try
            {
                File.Delete(path + FileName + ".png");
                blogPhotoDataList.Remove(photoData);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
        else
        {
            Debug.Log("No Photo!!");
            blogPhotoDataList.Remove(photoData);
            return false;
        }
    }


    public bool IsConnection()
    {
        return this.mIsConnection;
    }
    public void CheckConnection()
    {
        mIsConnection = false;
        stringindex = 50365;
        m_game.StartCoroutine(_CheckConnection());
    }
    string GetString()
    {
        return Singleton<LanguageMgr>.instance.GetEtc(stringindex).explanation;
    }
    IEnumerator CheckFindText(float delayTime)
    {
        while (delayTime > 0)
        {
            delayTime -= Time.deltaTime;
            yield return 0;
        }
        GameObject obj = GameObject.Find("ValvotoObject");
        if (obj != null)
        {
            SpriteText text = obj.GetComponentInChildren<SpriteText>();
            if (text != null)
            {
                if (!mbEnd)
                {
                    string commet = GetString();
                    text.Text = AddComma(ref commet, mCount);
                    mCount++;
                    if (mCount > 3)
                        mCount = 1;
                    m_game.StartCoroutine(CheckFindText(0.2f));
                    yield return 0;
                }
                else
                {
                    mCount = 1;
                }
            }
        }
    }
    private string AddComma(ref string text, int count)
    {
        if (count == 0)
        {
            return text;
        }
        text = text + ".";
        return AddComma(ref text, count - 1);
    }
    private IEnumerator _CheckVersion()
    {
        int maketCode = (int)GlobalSceneController.instance.purchaseType;
        string url = m_szActionUrl.Substring(0, m_szActionUrl.LastIndexOf('/'));
        string osCode = string.Empty;
        string country = string.Empty;
        string platform = Startup.msTargetAuthPlatform.ToString();
#if UNITY_ANDROID
        osCode = "20";
#endif

        VERSION = EtceteraBindingAndroid.GetBundleVersion();
        if (VERSION == string.Empty)
        {
            Debug.Log("VERION == ");
            GUIPopupController.instance.CreateErrorMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50612).explanation, delegate()
            {
                Application.OpenURL(URLMgr.StoreURL()); // 스토어로...
            });
        }

        if (GlobalSceneController.instance.countryType == CountryType.KOREA)
        {
            country = "ko";
        }
        else if (GlobalSceneController.instance.countryType == CountryType.JAPAN)
        {
            country = "jp";
        }
        else
        {
            country = "world";
        }
        string packet = url + "/version.php?osCode=" + osCode + "&version=" + VERSION + "&marketCode=" + maketCode.ToString() + "&lo=" + country + "&platform=" + platform;

        WWW www = new WWW(packet);
        yield return www;
        if (www.isDone && www.error == null)
        {
            string ret = www.text;
            if (ret.IndexOf("protocolz.php") != 0)
            {
                mIsConnection = true;

                VK.JSONObject obj = new VK.JSONObject(ret);
                if (obj["GameUrl"] != null)
                {
                    m_szActionUrl = WWW.UnEscapeURL(obj["GameUrl"].str);
                    GlobalSceneController.instance.PurchaseUrl = m_szActionUrl.Substring(0, m_szActionUrl.LastIndexOf('/')); // 인앱결제

                }
                else
                {
                    GlobalSceneController.instance.PurchaseUrl = string.Empty;
                }
                if (obj["ImageUrl"] != null)
                {
                    SetImageUploadUrl(WWW.UnEscapeURL(obj["ImageUrl"].str));
                }
                if (obj["WebViewUrl"] != null)
                {
                    SetWebViewUrl(WWW.UnEscapeURL(obj["WebViewUrl"].str));
                }
                if (obj["NotiImageUrl"] != null)
                {
                    m_szNotiImageLoadUrl = WWW.UnEscapeURL(obj["NotiImageUrl"].str);
                    SetNotiImageLoadUrl(ref m_szNotiImageLoadUrl);
                }
                if (obj["ServerNoticeUrl"] != null)
                {
                    m_szServerNoticeUrl = WWW.UnEscapeURL(obj["ServerNoticeUrl"].str);
                }
                if (obj["MarketingDataUrl"] != null)
                {
                    m_szMaketingDataUrl = WWW.UnEscapeURL(obj["MarketingDataUrl"].str);
                }
                if (obj["MarketingHtmlUrl"] != null)
                {
                    m_szMaketingHtmlUrl = WWW.UnEscapeURL(obj["MarketingHtmlUrl"].str);
                }
                m_game.StartCoroutine(SendToAuth());
            }
        }
        www.Dispose();
        www = null;
    }

    IEnumerator _CheckConnection()
    {
        mIsConnection = false;
        do
        {
            m_game.StartCoroutine(_CheckVersion());
            yield return new WaitForSeconds(1);
        }
        while (mIsConnection == false);
    }

    IEnumerator SendToAuth()
    {
        do
        {
            ManagerBase<AuthMgr>.instance.Auth();
            Auth();
            yield return null;
        } while (ManagerBase<AuthMgr>.instance.AuthStatus != AGENT_SEQ.kSEQ_AGENT_ERROR);
        yield return null;
    }
    void Auth()
    {
        if (ManagerBase<AuthMgr>.instance.AuthStatus == AGENT_SEQ.kSEQ_PLATFORM_LOGINED && PlatformMgr.instance.isCyronex())
        {
            ManagerBase<AuthMgr>.instance.AuthStatus = AGENT_SEQ.kSEQ_AGENT_ERROR; //런타임인 경우 다시 로그인을 하면 로그인이 풀리므로 여기에서도 로그인포인트 정리해줌....
            GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
        }
        else if (ManagerBase<AuthMgr>.instance.AuthStatus == AGENT_SEQ.kSEQ_PLATFORM_LOGINED)
        {
            if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial)
            {
                if (Singleton<UserInfo>.instance.isSetUUID && Singleton<UserInfo>.instance.isSetMAC)
                {
                    ManagerBase<AuthMgr>.instance.AuthStatus = AGENT_SEQ.kSEQ_AGENT_ERROR;
                    ProtocolMgr.instance.userProtocol.ReqInit(delegate()
                    {
                        GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
                    });
                }
            }
            else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
            {
                ManagerBase<AuthMgr>.instance.AuthStatus = AGENT_SEQ.kSEQ_AGENT_ERROR;
                GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
            }
            else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial && Singleton<UserInfo>.instance.isSetUUID && Singleton<UserInfo>.instance.isSetMAC)
            {
                ManagerBase<AuthMgr>.instance.AuthStatus = AGENT_SEQ.kSEQ_AGENT_ERROR;
                ProtocolMgr.instance.userProtocol.ReqInit(delegate()
                {
                    GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
                });
            }
        }
    }
    public void CheckGameServerText()
    {
        stringindex = 50364;
        m_game.StartCoroutine(CheckFindText(0));
    }

    private class ServerNoticeInfo
    {
        public bool m_IsServerNotice;

        public int m_nNum;

        public string m_szNotice = string.Empty;
    }

    public string GetServerNoticeUrl()
    {
        return m_szServerNoticeUrl;
    }
    public bool IsServerNotice()
    {
        return m_ServerNoticeInfo.m_IsServerNotice;
    }
    public void CheckServerNotice()
    {
        m_ServerNoticeInfo.m_IsServerNotice = false;
        m_game.StartCoroutine(SendServerNotice());
    }
    private IEnumerator SendServerNotice()
    {
        NetworkPlayer player = Network.player;
        string IpArddess = player.ipAddress;
        Debug.Log(GetServerNoticeUrl() + IpArddess);
        WWW www = new WWW(GetServerNoticeUrl() + IpArddess);
        yield return www;
        try
        {
            if (www.error != null)
            {
                Debug.Log("dev7 SendServerNotice Error : " + www.error);
                m_ServerNoticeInfo.m_IsServerNotice = true;
                CheckConnection();
            }
            else if (www.isDone)
            {
                ServerNoticeInfo info = GetServerNoticeParse(www.text);
                m_ServerNoticeInfo.m_nNum = info.m_nNum;
                m_ServerNoticeInfo.m_szNotice = info.m_szNotice;
                if (info.m_nNum == 1)
                {
                    GUIPopupController.instance.CreateInlineWebView("http://web.game.example/social/checknotice/viking_check.html", true);
                    m_ServerNoticeInfo.m_IsServerNotice = true;
                    Debug.Log("dev7 SendServerNotice : true ");
                }
                else
                {
                    m_ServerNoticeInfo.m_IsServerNotice = true;
                    CheckConnection();
                    Debug.Log("dev7 SendServerNotice : false ");
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("SendServerNotice Exception Error : " + e.ToString());
            m_ServerNoticeInfo.m_IsServerNotice = true;
            CheckConnection();
        }
        yield return null;
    }

    private ServerNoticeInfo GetServerNoticeParse(string xmlText)
    {
        ServerNoticeInfo ret = new ServerNoticeInfo();
        try
        {
            string data = xmlText;
            string[] noticePacket = data.Split(new char[] { ',' });

            string[] pidPacket = noticePacket[0].Split(new char[] { '>' });//숫자
            string[] noticeString = noticePacket[1].Split(new char[] { '<' });//스트링

            foreach (string pid in pidPacket)
            {
                if (pid.Length == 1)
                {
                    ret.m_nNum = int.Parse(pid);
                }
            }
            ret.m_szNotice = noticeString[0];
        }
        catch (Exception ee)
        {
            Debug.Log("GetServerNoticeParse Error !!!!!!!!!!! : " + ee.ToString());
        }
        return ret;
    }

    public void RecieveNotiTexture()
    {
        m_game.StartCoroutine(RecieveNotiTextureCore());
    }
    private IEnumerator RecieveNotiTextureCore()
    {
        WWW www = new WWW(URLMgr.GetNoticeURL());
        yield return www;
        string imageUrl = "null";

        try
        {
            if (www.error == null && www.isDone)
            {
                if (www.bytes.Length != 3937 && www.bytes.Length != 857 && www.bytes.Length != 1466)
                {
                    string text = www.text;
                    string[] platforms = text.Split(new char[] { ',' });
                    string myPlatform = URLMgr.GetPlatformName();
                    foreach (string platform in platforms)
                    {
                        if (!platform.Contains("END") && platform.Contains(myPlatform))
                        {
                            string[] list = platform.Split(new char[] { ':' });
                            imageUrl = list[1];
                        }
                    }
                }
                else
                {
                    Debug.Log("dev10 CheckMaketingPage www.error !!!!!! : " + www.error.ToString());
                }
            }
            else if (www.error != null)
            {
                Debug.Log("dev10 CheckMaketingPage www.error !!!!!! : " + www.error.ToString());
            }
        }
        catch (Exception e)
        {
            Debug.Log("dev10 CheckMaketingPage error !!!!!! : " + e.ToString());
        }

        if (imageUrl != "null")
        {
            WWW notiwww = new WWW(URLMgr.GetNoticeImageUrl(imageUrl));
            yield return notiwww;
            if (notiwww.error != null)
            {
                Debug.Log("noti error = " + notiwww.error);
            }
            else if (notiwww.isDone)
            {
                if (notiwww.bytes.Length != 1145)
                {
                    notiTexture = notiwww.texture;
                }
                Debug.Log("noti done : " + notiwww.bytes.Length);
            }
            else
            {
                Debug.Log("noti fail");
            }
            notiwww.Dispose();
            notiwww = null;
        }
        www.Dispose();
        www = null;
    }

    public void ShowMaketingPage()
    {
        m_game.StartCoroutine(CheckMaketingPage());
    }
    private IEnumerator CheckMaketingPage()
    {
        WWW www = new WWW(URLMgr.GetMarketingURL());
        yield return www;
        try
        {
            if (www.error == null && www.isDone)
            {
                if (www.bytes.Length != 3937 && www.bytes.Length != 857 && www.bytes.Length != 1466)
                {
                    string text = www.text;
                    string[] platforms = text.Split(new char[] { ',' });
                    string myPlatform = URLMgr.GetPlatformName();
                    foreach (string platform in platforms)
                    {
                        if (myPlatform == platform)
                        {
                            GUIPopupController.instance.CreateInlineWebView(m_szMaketingHtmlUrl, false);
                            break;
                        }
                    }
                }
                else
                {
                    Debug.Log("dev10 CheckMaketingPage www.error !!!!!! : " + www.error.ToString());
                }
            }
            else if (www.error != null)
            {
                Debug.Log("dev10 CheckMaketingPage www.error !!!!!! : " + www.error.ToString());
            }
        }
        catch (Exception e)
        {
            Debug.Log("dev10 CheckMaketingPage error !!!!!! : " + e.ToString());
        }
        www.Dispose();
        www = null;
    }

    public class DevLoginInfo
    {
        public string loginID;
        public TargetServer targetServer;
        public bool result;

        public DevLoginInfo()
        {
            loginID = string.Empty;
            targetServer = GlobalSceneController.instance.targetServer;
            result = false;
        }
    }

    public DevLoginInfo GetDevTargetServer(string LoginID)
    {
        DevLoginInfo DevLoginInfo = new DevLoginInfo();
        try
        {
            string[] data;
            if (LoginID.Contains("[beta_]"))
            {
                data = LoginID.Split(':');
                DevLoginInfo.loginID = data[1];
                DevLoginInfo.targetServer = TargetServer.Beta;
                DevLoginInfo.result = true;
                SetDevUrl(DevLoginInfo.targetServer);
            }
            else if (LoginID.Contains("[alpha_]"))
            {
                data = LoginID.Split(':');
                DevLoginInfo.loginID = data[1];
                DevLoginInfo.targetServer = TargetServer.Alpha;
                DevLoginInfo.result = true;
                SetDevUrl(DevLoginInfo.targetServer);
            }
        }
        catch (Exception)
        {
            return DevLoginInfo;
        }
        return DevLoginInfo;
    }
    private void SetDevUrl(TargetServer targetServer)
    {
        debugServer = targetServer;
        m_game.StartCoroutine(_DebugCheckVersion());
    }
    private IEnumerator _DebugCheckVersion()
    {
        if (debugServer == TargetServer.Alpha)
        {
            m_szActionUrl = m_szActionUrlAlpha;
            GlobalSceneController.instance.targetServer = TargetServer.Alpha;
        }
        else if (debugServer == TargetServer.Beta)
        {
            m_szActionUrl = m_szActionUrlBeta;
            GlobalSceneController.instance.targetServer = TargetServer.Beta;
        }
        else if (debugServer == TargetServer.Real)
        {
            yield break;
        }
        string url = m_szActionUrl.Substring(0, m_szActionUrl.LastIndexOf('/'));
        string osCode = string.Empty;
        string country = string.Empty;
        int maketCode = (int)GlobalSceneController.instance.purchaseType;

#if UNITY_ANDROID
        osCode = "20";
#elif UNITY_IPHONE
                osCode = "10";
#endif

        if (GlobalSceneController.instance.countryType == CountryType.KOREA)
        {
            country = "ko";
        }
        else if (GlobalSceneController.instance.countryType == CountryType.JAPAN)
        {
            country = "jp";
        }
        else
        {
            country = "world";
        }
        string packet = url + "/version.php?osCode=" + osCode + "&version=" + VERSION + "&marketCode=" + maketCode.ToString() + "&lo=" + country;
        WWW www = new WWW(packet);
        yield return www;
        if (www.isDone && www.error == null)
        {
            string ret = www.text;
            Debug.Log(ret);
            if (ret.IndexOf("protocolz.php") != 0)
            {
                mIsConnection = true;
                mbEnd = true;
                VK.JSONObject obj = new VK.JSONObject(ret);
                if (obj["GameUrl"] != null)
                {
                    m_szActionUrl = WWW.UnEscapeURL(obj["GameUrl"].str);
                    GlobalSceneController.instance.PurchaseUrl = m_szActionUrl.Substring(0, m_szActionUrl.LastIndexOf('/')); // 인앱결제

                }
                else
                {
                    GlobalSceneController.instance.PurchaseUrl = string.Empty;
                }
                if (obj["ImageUrl"] != null)
                {
                    SetImageUploadUrl(WWW.UnEscapeURL(obj["ImageUrl"].str));
                }
                if (obj["WebViewUrl"] != null)
                {
                    SetWebViewUrl(WWW.UnEscapeURL(obj["WebViewUrl"].str));
                }
            }
        }
        www.Dispose();
        www = null;
    }
    public void GetDevConf()
    {
        m_game.StartCoroutine(GetConfigData());
    }
    private IEnumerator GetConfigData()
    {
        string myActionUrl = m_szActionUrl;
        string url = myActionUrl.Substring(0, m_szActionUrl.LastIndexOf('/'));
        CountryType msCountryType = Startup.msCountryType;
        int maketCode = (int)Startup.msPurchaseType;
        string country;
        if (msCountryType == CountryType.KOREA)
        {
            country = "ko";
        }
        else if (msCountryType == CountryType.JAPAN)
        {
            country = "jp";
        }
        else
        {
            country = "world";
        }
        string osCode = "20";
        string Version = EtceteraBindingAndroid.GetBundleVersion();
        string packet = url + string.Format("/conf.php?osCode={0}:version={1}:markerCode={2}", osCode, Version, maketCode);

        WWW www = new WWW(packet);
        yield return www;

        if (www.isDone && www.error == null)
        {
            string ret = www.text;
            Debug.Log(ret);
            VK.JSONObject obj = new VK.JSONObject(ret);
            if (obj["PromotionCoupon"] != null)
            {
                Singleton<UserInfo>.instance.IsUsePromotionCoupon = (obj["PromotionCoupon"].ln == 1) ? true : false;
            }
            if (obj["GiftPearl"] != null)
            {
                Singleton<UserInfo>.instance.IsUseGiftPearl = (obj["GiftPearl"].ln == 1) ? true : false;
            }
            if (obj["InviteCode"] != null)
            {
                Singleton<UserInfo>.instance.IsUseInviteCode = (obj["InviteCode"].ln == 1) ? true : false;
            }
            if (obj["UseWorkFarmCon"] != null)
            {
                Singleton<UserInfo>.instance.IsUseWorkFarmCon = (obj["UseWorkFarmCon"].ln == 1) ? true : false;
            }
        }
        www.Dispose();
        www = null;
    }

    public class PhotoInfo
    {
        public double idx;
        public double timeStamp;
        public int size;
        public long status;

        public PhotoInfo(double _idx, double _timeStamp, int _size, long _status)
        {
            idx = _idx;
            timeStamp = _timeStamp;
            size = _size;
            status = _status;
        }
    }

    public class Security
    {
        public Security()
        {
        }
        public static string DNEncrypt(string Data)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_key);
            byte[] iv = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_szIv);
            byte[] ResultData = System.Text.Encoding.UTF8.GetBytes(Data);
            byte[] Encrypted = new byte[0];
            TripleDES TDES = TripleDES.Create();
            TDES.IV = iv;
            TDES.Key = key;
            TDES.Mode = CipherMode.CBC;
            TDES.Padding = PaddingMode.Zeros;
            ICryptoTransform Encryptor = TDES.CreateEncryptor();
            Encrypted = Encryptor.TransformFinalBlock(ResultData, 0, ResultData.Length);
            return ByteArrayToString(Encrypted);
        }
        public static string ByteArrayToString(byte[] ba)
        {
            string hex = BitConverter.ToString(ba);
            return hex.Replace("-", "");
        }
        public static byte[] StringToByteArray(string hex)
        {
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }
        public static string DNDecrypt(string Data)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_key);
            byte[] iv = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_szIv);
            byte[] ResultData = StringToByteArray(Data);
            byte[] Encrypted = new byte[0];
            TripleDES TDES = TripleDES.Create();
            TDES.IV = iv;
            TDES.Key = key;
            TDES.Mode = CipherMode.CBC;
            TDES.Padding = PaddingMode.Zeros;
            ICryptoTransform Decryptor = TDES.CreateDecryptor();
            Encrypted = Decryptor.TransformFinalBlock(ResultData, 0, ResultData.Length);
            return System.Text.Encoding.UTF8.GetString(Encrypted);
        }


        public static string Decrypt(string input)
        {
            TripleDES TDES = TripleDES.Create();
            TDES.IV = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_szIv);
            TDES.Key = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_key);
            TDES.Mode = CipherMode.CBC;
            TDES.Padding = PaddingMode.Zeros;
            ICryptoTransform Decryptor = TDES.CreateDecryptor();
            byte[] Decoded = Decoder(input);
            byte[] Decrypted = Decryptor.TransformFinalBlock(Decoded, 0, Decoded.Length);
            return System.Text.Encoding.ASCII.GetString(Decrypted);
        }
        public static byte[] Decoder(string input)
        {
            byte[] Datas = new byte[input.Length / 2];
            int TempCounter = 0;
            for (int Counter = 0; Counter < input.Length; Counter += 2)
            {
                string Hex = input.Substring(Counter, 2);
                Datas[TempCounter++] = byte.Parse(Hex, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            return Datas;
        }
        public static string Encoder(byte[] input)
        {
            string ret = string.Empty;
            ret = System.BitConverter.ToString(input).Replace("-", "").ToLower();

            return ret;
        }
        public static string Encrypt(string input)
        {
            TripleDES TDES = TripleDES.Create();
            TDES.IV = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_szIv);
            TDES.Key = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_key);
            TDES.Mode = CipherMode.CBC;
            TDES.Padding = PaddingMode.Zeros;
            ICryptoTransform Encryptor = TDES.CreateEncryptor();
            byte[] Decoded = System.Text.Encoding.UTF8.GetBytes(input);
            byte[] Encrypted = Encryptor.TransformFinalBlock(Decoded, 0, Decoded.Length);
            return Encoder(Encrypted);
        }
        public static byte[] Crypt(byte[] input)
        {
            TripleDES TDES = TripleDES.Create();
            TDES.IV = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_szIv);
            TDES.Key = System.Text.Encoding.ASCII.GetBytes(NetworkBase.m_key);
            TDES.Mode = CipherMode.CBC;
            TDES.Padding = PaddingMode.Zeros;

            ICryptoTransform Decryptor = TDES.CreateDecryptor();
            byte[] Decrypted = Decryptor.TransformFinalBlock(input, 0, input.Length);
            return Decrypted;
        }
    };
}
