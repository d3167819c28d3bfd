/*
 * Fills the player's status strip with name, level, experience bar and text, visit counts, picture
 * and new-message icon. Start must run SetMiniProfile first because its mTextColor tints the
 * labels set after it. SetStatus, SetVisitCount, SetUserPicture and SetNicon are public so the
 * strip can be refreshed later. Labels are found by child name under the given objects, so each
 * named child must exist.
 */
using UnityEngine;

public class StatusInfo : GUIControllerBase
{
    public SimpleSprite picture;
    public SimpleSprite NIcon;
    public UIButton statusButton;
    public UIProgressBar expProgress;
    public SimpleSprite mBackground;
    public GameObject LvObj;

    public GameObject TodayVistObj;
    public GameObject TotalVistObj;

    public GameObject StstusInfo;

    /// <summary>
    /// Row of the mini-profile table chosen by the player's miniProfilePicIndex; its font color and
    /// background come from here.
    /// </summary>
    private TableInfo.MiniProfileInfo mMiniProfileInfo;
    private Color mTextColor;

    // Use this for initialization
    public void Start()
    {
        SetMiniProfile();
        SetTextAndColor(StstusInfo, "ExpLabel", Singleton<LanguageMgr>.instance.GetEtc(50435).explanation, mTextColor);
        SetText<SpriteText>(LvObj, "LevelLabel", Singleton<LanguageMgr>.instance.GetEtc(50434).explanation);
        SetText<SpriteText>(TodayVistObj, "todayText", Singleton<LanguageMgr>.instance.GetEtc(50246).explanation);
        SetText<SpriteText>(TotalVistObj, "accumulateText", Singleton<LanguageMgr>.instance.GetEtc(50247).explanation);

        statusButton.SetInputDelegate(StatusButtonClick);

        SetStatus();
        SetUserPicture();

        SetNicon();
    }

    void SetMiniProfile()
    {
        // Font components are stored as 0 to 255 and scaled to 0 to 1; for example 255, 128, 0
        // gives a color of 1, about 0.502 and 0.
        mMiniProfileInfo = Singleton<TableInfo>.instance.GetMiniProfileInfo(Singleton<UserInfo>.instance.account.miniProfilePicIndex);
        mTextColor = new Color(mMiniProfileInfo.fontR / 255f, mMiniProfileInfo.fontG / 255f, mMiniProfileInfo.fontB / 255f);
        Singleton<GameInfo>.instance.SetMiniProfile(mMiniProfileInfo.index, mMiniProfileInfo.keyString, mBackground.transform);
    }

    /// <summary>
    /// 정보갱신
    /// </summary>
    public void SetStatus()
    {
        // Adds 1 to nextExp so a nextExp of 0 does not divide by zero; exp 50 with nextExp 99
        // gives 50/100 = 0.5, and the result is clamped into 0 to 1.
        expProgress.Value = Mathf.Clamp01((float)Singleton<UserInfo>.instance.account.exp / (Singleton<UserInfo>.instance.config.nextExp + 1));

        SetTextAndColor(StstusInfo, "NameText", Singleton<UserInfo>.instance.account.nickname, mTextColor);
        // The localized format string takes the current exp as {0} and nextExp as {1}.
        SetTextAndColor(StstusInfo, "ExpText", string.Format(Singleton<LanguageMgr>.instance.GetEtc(50436).explanation, Singleton<UserInfo>.instance.account.exp.ToString(), Singleton<UserInfo>.instance.config.nextExp.ToString()), mTextColor);
        SetText<SpriteText>(LvObj, "LevelText", Singleton<UserInfo>.instance.account.level.ToString());
    }

    public void SetVisitCount(int totalCount, int todayCount)
    {
        // Arguments are total then today, while the labels are filled today first.
        SetText<SpriteText>(TodayVistObj, "TodayCount", todayCount.ToString());
        SetText<SpriteText>(TotalVistObj, "TotalCount", totalCount.ToString());
    }

    /// <summary>
    /// 유저 사진 설정
    /// </summary>
    public void SetUserPicture()
    {
        // Asks NetworkBase to load the player's own image onto the picture transform.
        NetworkBase.getInstance().LoadImage(Singleton<UserInfo>.instance.account.uidx, picture.transform,false);
    }

    void SetTextAndColor(GameObject obj, string objName, string str, Color color)
    {
        // FindChild returns null for a missing child name, so the GetComponent call would throw.
        SpriteText tmp = obj.transform.FindChild(objName).GetComponent<SpriteText>();
        tmp.Text = str;
        tmp.SetColor(color);
    }

	/// <summary>
	/// Applies a loaded texture only if the picture and its renderer are present and ID matches the
	/// current player's uidx, so images for other users are ignored.
	/// </summary>
	void _SetPicture(double ID, Texture2D tex)
    {
        if (picture == null)
        {
            return;
        }
        if (picture.transform == null)
        {
            return;
        }
        if (picture.transform.renderer == null)
        {
            return;
        }
        if (Singleton<UserInfo>.instance.account.uidx != ID)
        {
            return;
        }

        picture.transform.renderer.material.SetTexture("_MainTex", tex);
    }

    public void MessageIcon(bool IsOn)
    {
        // Activates or deactivates the whole icon object, whereas SetNicon only hides or shows it.
        NIcon.gameObject.SetActiveRecursively(IsOn);
    }
    public void SetNicon()
    {
        if (Singleton<UserInfo>.instance.newMessageCount == 0)
            NIcon.Hide(true);
        else
            NIcon.Hide(false);
    }
    void StatusButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        // Hands over the picture's shared material so the profile page shows the same loaded
        // image.
        ManagerBase<UIFullController>.instance.CreateProfilePage(Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname, picture.transform.renderer.sharedMaterial);
    }
}
