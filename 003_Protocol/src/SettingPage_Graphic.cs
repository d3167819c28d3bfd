/*
 * Builds the graphics settings page: three quality radio buttons and two on/off toggles, for
 * structure effects and structure animation. Each value is read from and written straight to
 * OptionMgr. PushItem bundles a toggle's container, its Button and Label children and the string
 * index for its label; Start fills these in and stores each PushItem on its button's Data. Taps
 * play the select sound, flip or set the OptionMgr value and relabel the button, and the exit
 * button destroys the page.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One on/off row. Start finds its button and label later, among the container's children.
/// </summary>
public class PushItem
{
	public string mName;
	public GameObject mContainer;
	public UIStateToggleBtn mButton;
	public SpriteText mLabel;
	public int mLabelNum; // 라벨 string의 int index

	public PushItem(string name, GameObject container, int labelNum)
	{
		this.mName = name;
		this.mContainer = container;
		this.mLabelNum = labelNum;
	}
}

/// <summary>
/// Same layout as PushItem, with mSetter holding the action that applies the bool.
/// </summary>
public class OptionInfo
{
    public GameObject mContainer;
    public UIStateToggleBtn mButton;
    public SpriteText mLabel;
    public int mLabelNum;
    public System.Action<bool> mSetter;

    public OptionInfo(System.Action<bool> setter, GameObject container, int labelNum)
    {
        mSetter = setter;
        mContainer = container;
        mLabelNum = labelNum;
    }
}

public class SettingPage_Graphic : GUIControllerBase
{

	public GameObject mQuality;
    public GameObject mStructureEffect;
    public GameObject mStructureAni;
    public UIButton exitButton;

	public SpriteText mTitle;
    public UIRadioBtn[] mQualityBtns;

	/// <summary>
	/// Rows in build order: Start treats index 0 as structure effect and index 1 as structure
	/// animation.
	/// </summary>
	List<PushItem> mItemList = new List<PushItem>();

	public System.Action<int, bool> mBtnAction;
	
	/// <summary>
	/// Quality index as held by OptionMgr, also used to index mQualityBtns.
	/// </summary>
	private int mQualityNum;

    void Start()
    {
        //총설정페이지에서 카메라 사용 중단
        if (Camera.mainCamera.GetComponent<CameraController>() != null)
        {
            Camera.mainCamera.GetComponent<CameraController>().isFreezed = true;
        }

        exitButton.SetInputDelegate(exitClick);
        SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50457).explanation);

		mQualityNum = (int)Singleton<OptionMgr>.instance.GetGraphic();
        // A value outside 0-2 leaves every quality button unselected.
        if (mQualityNum >= 0 && mQualityNum <= 2)
        {
            mQualityBtns[mQualityNum].Value = true;
        }

        int num = 0;
        foreach (UIRadioBtn btn in mQualityBtns)
        {
            // String ids count down by button position: buttons 0, 1 and 2 get 50463, 50462 and
            // 50461.
            btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50463-num).explanation;
            btn.SetInputDelegate(QualityBtnClick);
            num++;
        }

        mQuality.transform.FindChild("Label").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50458).explanation;

        mItemList.Add(new PushItem("graphic_StructEffect", mStructureEffect, 50459));
        mItemList.Add(new PushItem("graphic_StructureAni", mStructureAni, 50460));

        for (int i = 0; i < mItemList.Count; i++)
        {
            PushItem info = mItemList[i];
            info.mButton = info.mContainer.transform.Find("Button").GetComponent<UIStateToggleBtn>();
            info.mLabel = info.mContainer.transform.Find("Label").GetComponent<SpriteText>();
			info.mLabel.Text = Singleton<LanguageMgr>.instance.GetEtc(info.mLabelNum).explanation;

            // On is shown as toggle state 0 with text 50173, off as state 1 with text 50330; the
            // click handlers reuse the same two text ids.
            if (i == 1)//structureAni 
            {
                if (Singleton<OptionMgr>.instance.GetAnimation())
                {
                    info.mButton.SetToggleState(0);
                    info.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    info.mButton.SetToggleState(1);
                    info.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }
                info.mButton.SetInputDelegate(ButtonClick_ani);
            }
            else if (i == 0)//structEffect 
            {
                if (Singleton<OptionMgr>.instance.GetEffect())
                {
                    info.mButton.SetToggleState(0);
                    info.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    info.mButton.SetToggleState(1);
                    info.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }
                info.mButton.SetInputDelegate(ButtonClick_effect);
            }

            // 버튼 info를 쓰기위해 data에 넣어둠.
            info.mButton.Data = info;
        }
        
    }
	
	void QualityBtnClick(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            // The tapped button's GameObject name must be its index, "0" to "2", because it serves
            // both as the quality value and as the index into mQualityBtns. Re-tapping the current
            // quality does nothing.
            if (mQualityNum != int.Parse(ptr.targetObj.name))
            {
                mQualityNum = int.Parse(ptr.targetObj.name);
				Singleton<OptionMgr>.instance.SetGraphic((SystemPerformance) mQualityNum);
                mQualityBtns[mQualityNum].Value = true;
            }
        }
	}
    void ButtonClick_ani(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            UIStateToggleBtn btn = (UIStateToggleBtn)ptr.targetObj;

            // The current value comes from OptionMgr, not from the button; the opposite value is
            // stored and the button gets the matching on or off text.
            if (Singleton<OptionMgr>.instance.GetAnimation())
            {
                Singleton<OptionMgr>.instance.SetAnimation(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                Singleton<OptionMgr>.instance.SetAnimation(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }
        }
    }
    void ButtonClick_effect(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            UIStateToggleBtn btn = (UIStateToggleBtn)ptr.targetObj;

            // Same flip as ButtonClick_ani, applied to the effect option.
            if (Singleton<OptionMgr>.instance.GetEffect())
            {
                Singleton<OptionMgr>.instance.SetEffect(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                Singleton<OptionMgr>.instance.SetEffect(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }
        }
    }

    void exitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            // Removes the page without any further option handling.
            Destroy(this.gameObject);

        }
    }

}
