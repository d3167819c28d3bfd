/*
 * Builds a settings page of eight push-notification toggles and keeps each toggle, its label and
 * OptionMgr in step. Start freezes the camera controller and fills mPushList with one OptionInfo
 * per option. It then creates one scroll-list item per entry. By list index, it reads the option's
 * current value, sets the toggle state and text, and attaches the matching click handler. Each
 * handler flips its option through the setter stored in the button's Data, rewrites the button
 * text and calls ReqPushOption on ProtocolMgr. exitClick destroys the whole page.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingPage_Push : GUIControllerBase
{
    /// <summary>
    /// Receives one item per mPushList entry; Start reads item i back by index, assuming it is the
    /// one created in pass i.
    /// </summary>
    public UIScrollList mScrolList;
    /// <summary>
    /// One container per option, handed to the scroll list when its item is created.
    /// </summary>
    public GameObject mContainerFarm;
    public GameObject mContainerPasture;
    public GameObject mContainerProduct;
    public GameObject mContainerGold;
    public GameObject mContainerAlba;
    public GameObject mContainerGuestBook;
    public GameObject mContainerMail;
    public GameObject mContainerEtc;
    public UIButton exitButton;
    public SpriteText mTitle;

    /// <summary>
    /// Entries in display order. The order of the Add calls in Start must match the index checks in
    /// its loop, since index 0 is wired to the plant farm getter and handler, 1 to the ranch farm,
    /// and so on.
    /// </summary>
    List<OptionInfo> mPushList = new List<OptionInfo>();

    void Start()
    {
        // When the main camera has no CameraController this step is skipped instead of throwing.
        if (Camera.mainCamera.GetComponent<CameraController>() != null) {
            Camera.mainCamera.GetComponent<CameraController>().isFreezed = true;
        }
        exitButton.SetInputDelegate( exitClick );
        SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50452).explanation);

        // Each entry pairs an OptionMgr setter, passed as a method group, with a container and the
        // key of its label text. The handlers later call that setter through mSetter.
        mPushList.Add(new OptionInfo(Singleton<OptionMgr>.instance.SetPlantFarm, mContainerFarm, 50464));
        mPushList.Add(new OptionInfo(Singleton<OptionMgr>.instance.SetRanchFarm, mContainerPasture, 50465));
        mPushList.Add(new OptionInfo(Singleton<OptionMgr>.instance.SetProductFactory, mContainerProduct, 50466));
        mPushList.Add(new OptionInfo(Singleton<OptionMgr>.instance.SetGoldFactory, mContainerGold, 50467));
        mPushList.Add(new OptionInfo(Singleton<OptionMgr>.instance.SetAlba, mContainerAlba, 50468));
        mPushList.Add(new OptionInfo(Singleton<OptionMgr>.instance.SetGuestBoard, mContainerGuestBook, 50450));
        mPushList.Add(new OptionInfo(Singleton<OptionMgr>.instance.SetLetter, mContainerMail, 50451));
        mPushList.Add(new OptionInfo(Singleton<OptionMgr>.instance.SetPresent, mContainerEtc, 50213));

        // One pass per entry: create the scroll item, rebind the entry to it, fill its label, then
        // seed the toggle from the stored option.
        for (int i = 0; i < mPushList.Count; i++)
        {
            // The container passed here is the entry's own; two lines below, the entry is
            // repointed at the scroll list's item i.
            mScrolList.CreateItem(mPushList[i].mContainer);

            var optionInfo = mPushList[i];
            optionInfo.mContainer = mScrolList.GetItem(i).gameObject;
            // transform.Find returns null when a child is missing, and calling GetComponent on
            // that null throws, so every created item needs children named Button and Label.
            optionInfo.mButton = optionInfo.mContainer.transform.Find("Button").GetComponent<UIStateToggleBtn>();
            optionInfo.mLabel = optionInfo.mContainer.transform.Find("Label").GetComponent<SpriteText>();
            optionInfo.mLabel.Text = Singleton<LanguageMgr>.instance.GetEtc(optionInfo.mLabelNum).explanation;

            // Every index branch follows one rule. Option on gives toggle state 0 with text key
            // 50173; option off gives state 1 with text key 50330.
            if (i == 0)
            {
                // For example, if GetPlantFarm() returns false, the first item shows toggle state
                // 1 with text key 50330 and gets ButtonClick_plant.
                if (Singleton<OptionMgr>.instance.GetPlantFarm())
                {
                    optionInfo.mButton.SetToggleState(0);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    optionInfo.mButton.SetToggleState(1);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }

                optionInfo.mButton.SetInputDelegate( ButtonClick_plant);
            }

            // Indexes 1 to 7 repeat the same pattern with their own getter and handler. An entry
            // at index 8 or later would match no branch, keeping its default toggle and receiving
            // no handler.
            if(i == 1)
            {
                if (Singleton<OptionMgr>.instance.GetRanchFarm())
                {
                    optionInfo.mButton.SetToggleState(0);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    optionInfo.mButton.SetToggleState(1);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }

                optionInfo.mButton.SetInputDelegate( ButtonClick_RanchFarm);
            }

            if (i == 2)
            {
                if (Singleton<OptionMgr>.instance.GetProductFactory())
                {
                    optionInfo.mButton.SetToggleState(0);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    optionInfo.mButton.SetToggleState(1);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }

                optionInfo.mButton.SetInputDelegate( ButtonClick_ProductFactory);
            }

            if (i == 3)
            {
                if (Singleton<OptionMgr>.instance.GetGoldFactory())
                {
                    optionInfo.mButton.SetToggleState(0);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    optionInfo.mButton.SetToggleState(1);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }

                optionInfo.mButton.SetInputDelegate( ButtonClick_GoldFactory);
            }

            if (i == 4)
            {
                if (Singleton<OptionMgr>.instance.GetAlba())
                {
                    optionInfo.mButton.SetToggleState(0);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    optionInfo.mButton.SetToggleState(1);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }

                optionInfo.mButton.SetInputDelegate( ButtonClick_Alba);
            }

            if (i == 5)
            {
                if (Singleton<OptionMgr>.instance.GetGuestBoard())
                {
                    optionInfo.mButton.SetToggleState(0);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    optionInfo.mButton.SetToggleState(1);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }

                optionInfo.mButton.SetInputDelegate( ButtonClick_GuestBoard);
            }

            if (i == 6)
            {
                if (Singleton<OptionMgr>.instance.GetLetter())
                {
                    optionInfo.mButton.SetToggleState(0);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    optionInfo.mButton.SetToggleState(1);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }

                optionInfo.mButton.SetInputDelegate( ButtonClick_Letter);
            }

            if (i == 7 )
            {
                if (Singleton<OptionMgr>.instance.GetPresent())
                {
                    optionInfo.mButton.SetToggleState(0);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
                }
                else
                {
                    optionInfo.mButton.SetToggleState(1);
                    optionInfo.mButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
                }

                optionInfo.mButton.SetInputDelegate(ButtonClick_Present);
            }

            // Storing the entry on the button lets a handler reach its option's setter from
            // ptr.targetObj alone; this runs for every entry, even one outside the indexed
            // branches.
            optionInfo.mButton.Data = optionInfo;
        }
    }

    /// <summary>
    /// Reacts only to TAP events; every other pointer event passes through without effect.
    /// </summary>
    void ButtonClick_plant(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            // The casts expect a UIStateToggleBtn whose Data was set in Start. A target of another
            // type makes the cast throw InvalidCastException.
            var btn = (UIStateToggleBtn)ptr.targetObj;
            var info = (OptionInfo)btn.Data;
            // The decision reads OptionMgr, not the button's toggle state. When GetPlantFarm() is
            // true, the setter gets false and the text becomes key 50330, the same off text Start
            // uses. Otherwise the reverse happens.
            if (Singleton<OptionMgr>.instance.GetPlantFarm())
            {
                info.mSetter(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                info.mSetter(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }

            // Called on every tap, after the local option has already changed; nothing here checks
            // the outcome of the request.
            ProtocolMgr.instance.userProtocol.ReqPushOption();
        }
    }

    /// <summary>
    /// Same steps as ButtonClick_plant, but it reads GetRanchFarm() and calls the setter stored for
    /// entry 1.
    /// </summary>
    void ButtonClick_RanchFarm(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            var btn = (UIStateToggleBtn)ptr.targetObj;
            var info = (OptionInfo)btn.Data;
            if (Singleton<OptionMgr>.instance.GetRanchFarm())
            {
                info.mSetter(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                info.mSetter(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }

            ProtocolMgr.instance.userProtocol.ReqPushOption();
        }
    }

    /// <summary>
    /// Same steps as ButtonClick_plant, but it reads GetProductFactory() and calls the setter
    /// stored for entry 2.
    /// </summary>
    void ButtonClick_ProductFactory(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            var btn = (UIStateToggleBtn)ptr.targetObj;
            var info = (OptionInfo)btn.Data;
            if (Singleton<OptionMgr>.instance.GetProductFactory())
            {
                info.mSetter(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                info.mSetter(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }

            ProtocolMgr.instance.userProtocol.ReqPushOption();
        }
    }

    /// <summary>
    /// Same steps as ButtonClick_plant, but it reads GetGoldFactory() and calls the setter stored
    /// for entry 3.
    /// </summary>
    void ButtonClick_GoldFactory(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            var btn = (UIStateToggleBtn)ptr.targetObj;
            var info = (OptionInfo)btn.Data;
            if (Singleton<OptionMgr>.instance.GetGoldFactory())
            {
                info.mSetter(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                info.mSetter(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }

            ProtocolMgr.instance.userProtocol.ReqPushOption();
        }
    }

    /// <summary>
    /// Same steps as ButtonClick_plant, but it reads GetAlba() and calls the setter stored for
    /// entry 4.
    /// </summary>
    void ButtonClick_Alba(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            var btn = (UIStateToggleBtn)ptr.targetObj;
            var info = (OptionInfo)btn.Data;
            if (Singleton<OptionMgr>.instance.GetAlba())
            {
                info.mSetter(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                info.mSetter(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }

            ProtocolMgr.instance.userProtocol.ReqPushOption();
        }
    }

    /// <summary>
    /// Same steps as ButtonClick_plant, but it reads GetGuestBoard() and calls the setter stored
    /// for entry 5.
    /// </summary>
    void ButtonClick_GuestBoard(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            var btn = (UIStateToggleBtn)ptr.targetObj;
            var info = (OptionInfo)btn.Data;
            if (Singleton<OptionMgr>.instance.GetGuestBoard())
            {
                info.mSetter(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                info.mSetter(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }

            ProtocolMgr.instance.userProtocol.ReqPushOption();
        }
    }

    /// <summary>
    /// Same steps as ButtonClick_plant, but it reads GetLetter() and calls the setter stored for
    /// entry 6.
    /// </summary>
    void ButtonClick_Letter(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            var btn = (UIStateToggleBtn)ptr.targetObj;
            var info = (OptionInfo)btn.Data;
            if (Singleton<OptionMgr>.instance.GetLetter())
            {
                info.mSetter(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                info.mSetter(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }

            ProtocolMgr.instance.userProtocol.ReqPushOption();
        }
    }

    /// <summary>
    /// Same steps as ButtonClick_plant, but it reads GetPresent() and calls the setter stored for
    /// entry 7.
    /// </summary>
    void ButtonClick_Present(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            var btn = (UIStateToggleBtn)ptr.targetObj;
            var info = (OptionInfo)btn.Data;
            if (Singleton<OptionMgr>.instance.GetPresent())
            {
                info.mSetter(false);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50330).explanation;
            }
            else
            {
                info.mSetter(true);
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50173).explanation;
            }

            ProtocolMgr.instance.userProtocol.ReqPushOption();
        }
    }

    /// <summary>
    /// On tap, destroys the page's GameObject. No save step runs here because each toggle already
    /// called ReqPushOption when it changed.
    /// </summary>
    void exitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            Destroy (this.gameObject);
        }
    }
}
