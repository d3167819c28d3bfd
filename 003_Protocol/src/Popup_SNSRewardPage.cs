/*
 * Shows a reward popup for an SNS invite. SetData stores the SNS type and item count and builds
 * the form at once, so the serialized UI fields must already be assigned when it is called.
 * makeForm points both buttons at one tap handler that destroys the popup, writes the count, picks
 * a localized title for the SNS type, and sets the description and OK label.
 */
using UnityEngine;

public class Popup_SNSRewardPage : GUIControllerBase 
{

    public UIButton ok_button;
    public UIButton exit_button;
    public SpriteText popup_title;
    public SpriteText popup_description;
    public SpriteText item_count_text;
    public SimpleSprite itemSprite;

    private SNSInvitePage.SNSInviteType m_pagePupupType;
    private int m_itemType;
    private int m_itemCount;

    /// <summary>
    /// Closes the popup on tap.
    /// </summary>
    /// <param name="ptr">Ptr.</param>
	private void okClick (ref POINTER_INFO ptr )
	{
        // Any pointer event other than a tap, such as a press, drag or release, is ignored, so the
        // popup closes only on a completed tap.
        if (ptr.evt !=  POINTER_INFO.INPUT_EVENT.TAP) return;
        Destroy(gameObject);

	}

    /// <summary>
    /// 팝업에서 보여줄 데이터 정보
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="itemType">Item type.</param>
    /// <param name="itemCount">Item count.</param>
    public void SetData(SNSInvitePage.SNSInviteType type,int itemType, int itemCount)
    {
        m_pagePupupType = type;
        m_itemType = itemType;
        m_itemCount = itemCount;
		makeForm ();
    }


    /// <summary>
    /// 데이터 기반으로 팝업 오픈
    /// </summary>
    private void makeForm()
    {
        
        ok_button.SetInputDelegate(okClick);
        exit_button.SetInputDelegate(okClick);

        // Writes the count into the label and its optional shadow child; for an itemCount of 3,
        // both show "3".
        SetText(m_itemCount.ToString(), item_count_text.gameObject);
        // An SNS type outside these three cases leaves the title text as it was in the prefab.
        switch (m_pagePupupType)
        {
            case SNSInvitePage.SNSInviteType.FaceBook:
                popup_title.Text = Singleton<LanguageMgr>.instance.GetEtc(51007).explanation; //set SNS
                break;

            case SNSInvitePage.SNSInviteType.Twitter:
                popup_title.Text = Singleton<LanguageMgr>.instance.GetEtc(51008).explanation;
                break;
            case SNSInvitePage.SNSInviteType.Line:
                popup_title.Text = Singleton<LanguageMgr>.instance.GetEtc(51010).explanation;
                break;
        }

        popup_description.Text = Singleton<LanguageMgr>.instance.GetEtc(51009).explanation;

        item_count_text.Text =  m_itemCount.ToString();

        // Expects the OK button to have a child named ButtonName with a SpriteText, which receives
        // the localized OK label.
        ok_button.transform.Find("ButtonName").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;  //!! ok

    
    }

    /// <summary>
    /// Keeps a drop-shadow copy in sync: the text goes on obj's SpriteText and, if obj has a direct
    /// child named shadow, on that child's SpriteText as well.
    /// </summary>
    void SetText(string text, GameObject obj)
    {
        SpriteText textObj = obj.GetComponent<SpriteText>();
        textObj.Text = text;
        Transform shadowObj = textObj.transform.FindChild("shadow");
        if (shadowObj != null)
        {
            SpriteText txtShadowObj = shadowObj.GetComponent<SpriteText>();
            txtShadowObj.Text = text;
        }
    }
}
