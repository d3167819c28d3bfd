/*
 * Works out screen scale factors for the login UI and the main UI from the current screen size.
 * Awake fills a list of reference login sizes ordered by aspect ratio and picks the login type
 * whose ratio is the largest not above the screen's, which also sets resolutionLoginFactor. It
 * then looks for an exact width and height match to set resolutionType and, for NewIPad or no
 * match, computes resolutionFactor against a reference size. ReverseResolutionSize and the
 * platform-string methods depend on Awake having run.
 */
using System.Collections.Generic;
using UnityEngine;



public class ResolutionMgr : ManagerBase<ResolutionMgr>
{
    /// <summary>
    /// The list index is cast straight to ResolutionType, so the order of the AddResolutionList
    /// calls defines the mapping.
    /// </summary>
    private List<KeyValuePair<int, int>> resolutionList = new List<KeyValuePair<int, int>>();
    public Vector2 resolutionFactor = Vector2.one;

    /// <summary>
    /// Entries must stay in increasing width/height ratio (1.333, 1.5, 1.778), because
    /// SetresolutionType scans for the first ratio above the screen's.
    /// </summary>
    private List<KeyValuePair<float, float>> LoginList = new List<KeyValuePair<float, float>>();
    public Vector2 resolutionLoginFactor = Vector2.one;

    public ResolutionType resolutionType { get; private set; }
    public LoginType loginType { get; private set; }

    public ResolutionMgr()
    {

    }

    public void Awake()
    {
        loginType = LoginType.None;
        AddLoginList(1024, 768);
        AddLoginList(960, 640);
        AddLoginList(1280, 720);


        resolutionType = ResolutionType.None;
        AddResolutionList(960, 640);
        AddResolutionList(1024, 768);
        AddResolutionList(1280, 720);
        AddResolutionList(2048, 1536);

        // The last index always returns true, so the loop always sets loginType. For a 1136x640
        // screen (ratio 1.775), index 2 is the first with a larger ratio, and index 1 is chosen.
        for (int i = 0; i < resolutionList.Count; ++i)
        {
            if (CheckScreen(i))
            {
                break;
            }
        }


        // The match needs the exact width and height in landscape order, so 1024x768 matches index
        // 1 while a portrait 768x1024 matches nothing and stays None.
        for (int i = 0; i < resolutionList.Count; ++i)
        {
            if (resolutionList[i].Key == Screen.width)
            {
                if (resolutionList[i].Value == Screen.height)
                {
                    resolutionType = (ResolutionType)i;
                    break;
                }

            }
        }

        // The longer screen side is always scaled into x. Other matched types keep the factor at
        // (1,1).
        if (resolutionType == ResolutionType.NewIPad)
        {
            if (Screen.height > Screen.width)
            {
                resolutionFactor.x = Screen.height / 1024.0f;
                resolutionFactor.y = Screen.width / 768.0f;
            }
            else
            {
                resolutionFactor.x = Screen.width / 1024.0f;
                resolutionFactor.y = Screen.height / 768.0f;
            }
        }
        else if (resolutionType == ResolutionType.None)
        {
            // Unmatched screens are measured against 960x640: a 1136x640 landscape screen gives x
            // = 1.183 and y = 1.0.
            if (Screen.height > Screen.width)
            {
                resolutionFactor.x = Screen.height / 960.0f;
                resolutionFactor.y = Screen.width / 640.0f;
            }
            else
            {
                resolutionFactor.x = Screen.width / 960.0f;
                resolutionFactor.y = Screen.height / 640.0f;
            }
        }
    }

    /// <summary>
    /// KeyValuePair compares by value, so a repeated size is not added twice, and the return value
    /// says whether it was.
    /// </summary>
    bool AddLoginList(float width, float height)
    {
        KeyValuePair<float, float> _input = new KeyValuePair<float, float>(width, height);
        if (LoginList.Contains(_input) == false)
        {
            LoginList.Add(_input);
            return true;
        }
        return false;
    }
    bool AddResolutionList(int width, int height)
    {
        KeyValuePair<int, int> _input = new KeyValuePair<int, int>(width, height);
        if (resolutionList.Contains(_input) == false)
        {
            resolutionList.Add(_input);
            return true;
        }
        return false;
    }


    /// <summary>
    /// The rate is always long side over short side. tf is true only for a strictly wider screen,
    /// so a square screen counts as portrait.
    /// </summary>
    bool CheckScreen(int index)
    {
        bool tf;
        float screenRate;

        if (Screen.width > Screen.height)
        {
            screenRate = (float)Screen.width / Screen.height;
            tf = true;
        }
        else
        {
            screenRate = (float)Screen.height / Screen.width;
            tf = false;
        }

        return SetresolutionType(index, screenRate, tf);
    }

    /// <summary>
    /// A ratio below the entry's picks the previous entry, or entry 0 at index 0. A ratio not below
    /// it chooses nothing unless this is the last entry. Returns whether loginType was set.
    /// </summary>
    bool SetresolutionType(int index, float rate, bool tf)
    {
        int setvalue = -1;
        if (rate < LoginList[index].Key / LoginList[index].Value)
        {
            if (index == 0)
                setvalue = index;
            else
                setvalue = index - 1;
        }
        else
        {
            if (LoginList.Count - 1 == index)
            {
                setvalue = index;
            }
        }
        if (setvalue > -1)
        {
            loginType = (LoginType)setvalue;

            SetResolutionLoginGactor(tf, setvalue);

            return true;
        }
        return false;
    }

    /// <summary>
    /// In portrait the screen height is divided by the entry's width, so x always follows the long
    /// side: 640x1136 against 960x640 gives x = 1.183 and y = 1.0.
    /// </summary>
    void SetResolutionLoginGactor(bool tf, int index)
    {
        if (!tf)
        {
            resolutionLoginFactor.x = Screen.height / LoginList[index].Key;
            resolutionLoginFactor.y = Screen.width / LoginList[index].Value;
        }
        else
        {
            resolutionLoginFactor.x = Screen.width / LoginList[index].Key;
            resolutionLoginFactor.y = Screen.height / LoginList[index].Value;
        }
    }



    /// <summary>
    /// Undoes resolutionFactor on a UI object, scaling both axes uniformly by the inverse y factor.
    /// A position above 500 is treated as measured down from 1000. With a y factor of 2, y = 900
    /// becomes 950 and y = 200 becomes 100.
    /// </summary>
    public void ReverseResolutionSize(GameObject obj)
    {
        if (obj != null)
        {
            Vector3 factor = new Vector3(1 / resolutionFactor.x, 1 / resolutionFactor.y, 1);
            obj.transform.localScale = new Vector3(factor.y, factor.y, factor.z);
            if (obj.transform.position.y > 500)
            {
                obj.transform.position = new Vector3(obj.transform.position.x * factor.x, 1000 - ((1000 - obj.transform.position.y) * factor.y), obj.transform.position.z);
            }
            else
            {
                obj.transform.position = new Vector3(obj.transform.position.x * factor.x, obj.transform.position.y * factor.y, obj.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Any login type other than IPad or HD, including None, yields "iPhone".
    /// </summary>
    public string GetLoginPlatformString()
    {
        string strPlatform = string.Empty;
        switch (loginType)
        {
            case LoginType.IPhone:
                strPlatform = "iPhone";
                break;
            case LoginType.IPad:
                strPlatform = "iPad";
                break;
			case LoginType.HD:
		        strPlatform = "HD";
		        break;
            default:
                strPlatform = "iPhone";
                break;
        }
        return strPlatform;
    }

    /// <summary>
    /// IPad and NewIPad share the "iPad" suffix that LoadForPlatform appends. Any unlisted type,
    /// including None, yields "iPhone".
    /// </summary>
    public string GetPlatformString()
    {
        string strPlatform = string.Empty;
        switch (resolutionType)
        {
            case ResolutionType.IPhone:
                strPlatform = "iPhone";
                break;
            case ResolutionType.IPad:
            case ResolutionType.NewIPad:
                strPlatform = "iPad";
                break;
            case ResolutionType.HD:
                strPlatform = "HD";
                break;
            default:
                strPlatform = "iPhone";
                break;
        }
        return strPlatform;
    }
}
