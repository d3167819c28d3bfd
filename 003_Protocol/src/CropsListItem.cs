/*
 * Fills the first seven rows of a scroll list from PLANTINFO records. Each row gets an icon,
 * experience, sell price, a cost shown in red when the account's gold is short, production time as
 * hours/minutes/seconds, and a name. Rows also get a locked or unlocked look from the account
 * level. Start runs base setup once and then ResetObjects, which rescans each item's children
 * before SetItem edits them and the camera is refreshed. Lock widgets are removed through
 * DestroyObj, which first takes each sprite or text out of the item's uiObjs or textObjs lists and
 * then destroys the GameObject.
 */
using UnityEngine;
using System.Text;

public class CropsListItem : UIScrollList
{
    protected override void Start()
    {
        // The m_started guard keeps a second Start call from repeating base setup and rebuilding
        // the rows.
        if (m_started)
        {
            return;
        }

        base.Start();
        // Runs after base.Start so the list's items exist before they are filled.
        ResetObjects();
    }

    public GameObject Mover
    {
        get { return mover; }
    }

    public void ResetObjects()
    {
        // Rescanning first makes each item's uiObjs/textObjs match its current children before
        // SetItem removes entries from them.
        for (int i = 0; i < items.Count; i++)
            items[i].ScanChildren();

        // Fills exactly indices 0 to 6, so the list must hold at least seven items.
        for (int i = 0; i < 7; i++)
            SetItem(i);
        UpdateCamera();
    }

    string resSec;
    string resMin;
    string resHour;

    /// <summary>
    /// Shared scratch field; each SetItem call replaces it with the current row's record, so the
    /// initial instance is discarded.
    /// </summary>
    PLANTINFO dataInfo = new PLANTINFO();
    void SetItem(int i)
    {
        items[i].gameObject.name = "Item_" + items[i].Index.ToString();
        // The item's Data must be a PLANTINFO, or the cast throws.
        dataInfo = (PLANTINFO)items[i].Data;
        SimpleSprite icon = items[i].transform.Find("Icon").GetComponent<SimpleSprite>();
        // TableInfo maps imageIndex to the icon's sprite-sheet corner, and UpdateUVs applies it.
        icon.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(icon.transform, dataInfo.imageIndex));
        icon.UpdateUVs();
        icon.Unclip();
        Transform title = items[i].transform.Find("Title");

        GameObject levelTxt = items[i].transform.FindChild("LevelTxt").gameObject;
        GameObject levelNum = items[i].transform.FindChild("LevelNumber").gameObject;

        BTButton btnFram = items[i].transform.FindChild("Background").GetComponent<BTButton>();

        SetText(dataInfo.exp, items[i].transform.Find("expNumber"));

        SetText(dataInfo.sellprice, items[i].transform.Find("addCoinNumber"));

        // price is a string parsed here, so a non-numeric price throws FormatException.
        if (Singleton<UserInfo>.instance.account.gold < int.Parse(dataInfo.price))
            SetText(dataInfo.price, items[i].transform.Find("moneyNum"), Color.red);
        else
            SetText(dataInfo.price, items[i].transform.Find("moneyNum"));

        SetText(GetTimeInfo(dataInfo.productTime).ToString(), items[i].transform.Find("timeNum"));

        SetText(dataInfo.name, title);
        // Locked when the account level is below the crop's level: the background button is
        // disabled and the required level is shown.
        if (Singleton<UserInfo>.instance.account.level < dataInfo.level)
        {
            btnFram.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            string _level = dataInfo.level.ToString();
            SetText(_level, levelNum.transform);
            Color color = icon.Color;
            // Halves only the alpha, so the locked icon keeps its color but shows at 50% opacity.
            color.a = 0.5f;
            icon.Color = color;
            icon.Unclip();
            icon.UpdateCamera();
            SpriteText text = title.GetComponent<SpriteText>();
            // GetColor(164, 119, 86) gives about (0.643, 0.467, 0.337, 1).
            text.Color = GetColor(164, 119, 86);
            text.Unclip();
            text.UpdateCamera();
            Transform shadow = title.transform.FindChild("shadow");
            if (shadow != null)
            {
                DestroyObj(shadow.gameObject, i);
            }
        }
        else
        {
            // Unlocked rows lose the level label, the level number and the lock overlay.
            DestroyObj(levelTxt, i);
            DestroyObj(levelNum, i);
            DestroyObj(items[i].transform.Find("LockObject").gameObject, i);
        }
        UpdateCamera();
    }

    Color GetColor(float _r, float _g, float _b)
    {
        // Converts 0–255 components to Unity's 0–1 range, for example 255 → 1.0 and 128 → about
        // 0.502.
        float r = _r / 255.0f;
        float g = _g / 255.0f;
        float b = _b / 255.0f;
        return new Color(r, g, b, 1.0f);
    }

    Color GetColor(float _r, float _g, float _b, float _a)
    {
        float r = _r / 255.0f;
        float g = _g / 255.0f;
        float b = _b / 255.0f;
        return new Color(r, g, b, _a);
    }

    /// <summary>
    /// Example: 3725 seconds gives seconds 5 and 62 minutes, which becomes hours 1 and minutes 2.
    /// The localized format string receives these as arguments 0, 1 and 2.
    /// </summary>
    string GetTimeInfo(int time)
    {
        StringBuilder sb = new StringBuilder();
        int hours, minutes;
        int seconds = time % 60;
        minutes = time / 60;
        hours = minutes / 60;
        minutes = minutes % 60;
        sb.AppendFormat(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.timeSetting_00).explanation, hours, minutes, seconds);
        return sb.ToString();
    }

    GameObject CreateObj(int index, Vector3 localPos, string objname)
    {
        // Loads the prefab by name, parents the copy to the item, then sets its local position.
        GameObject obj = Instantiate(Singleton<ResourceMgr>.instance.Load(objname)) as GameObject;
        items[index].MakeChild(obj);
        obj.transform.localPosition = localPos;
        return obj;
    }

    void SetText(string text, Transform obj)
    {
        SpriteText s = obj.GetComponent<SpriteText>();
        s.Text = text;

        // Copies the text into a child named "shadow" when there is one, so the drop shadow
        // matches the main text.
        Transform shadow = s.transform.FindChild("shadow");
        if (shadow != null)
        {
            SpriteText auto = shadow.GetComponent<SpriteText>();
            auto.Text = text;
        }
    }

    void SetText(string text, Transform obj, Color _color)
    {
        SpriteText s = obj.GetComponent<SpriteText>();
        s.Text = text;
        // Only the main text is recolored; the shadow keeps its own color.
        s.Color = _color;
        Transform shadow = s.transform.FindChild("shadow");
        if (shadow != null)
        {
            SpriteText auto = shadow.GetComponent<SpriteText>();
            auto.Text = text;
        }
    }

    void DestroyObjOne(GameObject obj, int i)
    {
        // SpriteRoot is checked first, so an object carrying both components only loses its uiObjs
        // entry.
        SpriteRoot sp = obj.GetComponent<SpriteRoot>();
        if (sp != null)
        {
            items[i].uiObjs.Remove(sp);
        }
        else
        {
            SpriteText s = obj.GetComponent<SpriteText>();
            if (s != null)
            {
                items[i].textObjs.Remove(s);
            }
        }
        // Reactivates the whole item and all its children after each removal.
        items[i].gameObject.SetActiveRecursively(true);
    }

    void DestroyObj(GameObject obj, int i)
    {
        DestroyObjOne(obj, i);
        // GetComponentsInChildren includes obj's own Transform, so obj passes through
        // DestroyObjOne twice.
        Transform[] children = obj.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            DestroyObjOne(child.gameObject, i);
        }
        // Unity's Destroy takes effect at the end of the frame, after the list entries are already
        // gone.
        Destroy(obj);
    }
}
