/*
 * Runs a stamp drum structure with eight stamp slots. A tap can do one of three things: send a
 * stamp straight away, open a page of slot buttons showing each stamper's photo, or, in
 * Immediately mode on the main land, show a countdown popup instead. ClickEvent chooses the path,
 * and CheckMode decides between the page and the popup. CreateOldDrum builds the page and fills
 * the parallel buttons, images, friendMark and mLocks arrays, which StampButtonClick and AddSign
 * later index by slot. While the popup is up, LateUpdate ticks the shared timer through the
 * lateUpdateMode delegate.
 */
using UnityEngine;

public class DrumController : SignBase
{
    public enum ToggleMode
    {
        Open,
        Immediately,
    }
    /// <summary>
    /// Set from outside through SetToggleMode. Open lets the drum collect and open stamps.
    /// Immediately sends a main-land tap to the countdown popup and is checked again when the
    /// immediate confirmation fires.
    /// </summary>
    public DrumController.ToggleMode toggleMode { get; private set; }

    /// <summary>
    /// Slot arrays are filled by CreateOldDrum, each eight long and indexed in step with
    /// signInfoList, so slot i of every array belongs to the same stamp entry.
    /// </summary>
    private UIButton[] buttons;
    private SimpleSprite[] images;
    private SimpleSprite[] friendMark;
    private SimpleSprite[] mLocks;
    private SpriteText timeText;

    /// <summary>
    /// Count of signInfoList entries with fIdx above zero. It is counted only when the page opens
    /// on the main land, and it bounds the main-land loop in StampButtonClick.
    /// </summary>
    private int signCount;

    /// <summary>
    /// Countdown read by the popup and by the pearl price; it advances only through
    /// _lateUpdateMode.
    /// </summary>
    public CustomTimer timer;

    /// <summary>
    /// Per-frame work for LateUpdate. It is set to _lateUpdateMode when CheckMode shows the
    /// countdown popup and cleared in Open mode, so the timer advances only while that popup is in
    /// use.
    /// </summary>
    private System.Action lateUpdateMode;
    private UIProgressBar progressBar;
    private OldDrumControllPage mDrumPage;
    private PopupTypeProgress_Renew popup;
    /// <summary>
    /// Reused buffer for the stamp position, written to GameInfo before a stamp is sent.
    /// </summary>
    private Vector3 tempPos = Vector3.zero;

    protected override void InitUI()
    {
        base.InitUI();

        timer = new CustomTimer(86400);
    }

    private void CloseButtonClick(ref POINTER_INFO ptr)
    {//웃는 아이콘 버튼
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            GameObject.Destroy(mDrumPage);
        }
    }

    /// <summary>
    /// Open button handler. On the main land with more than seven stamps, meaning all eight slots,
    /// it asks LandMgr to open the drum; the page is destroyed on every tap, even when nothing is
    /// sent.
    /// </summary>
    private void OpenButtonClick(ref POINTER_INFO ptr)
    {//입벌린 아이콘 버튼
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if( GlobalSceneController.instance.currentScene == SceneType.Main )
            {
                if( Singleton<UserInfo>.instance.stamp.Count > 7 )
                {                    
                    ManagerBase<LandMgr>.instance.SendOpenOldDrum( this );            
                }
            }
            
            GameObject.Destroy(mDrumPage);
        }
    }

    /// <summary>
    /// Immediate button of the countdown popup. It closes the page and asks for confirmation,
    /// priced with TempUtil.GetPerlCount on the timer's totalTime.
    /// </summary>
    private void ImmediatelyButtonClick()
    {
        GameObject.Destroy(mDrumPage);

        Popup_Allimmediate Popup_Allimmediatepage = GUIPopupController.instance.CreatePopup_Allimmediate( Singleton<LanguageMgr>.instance.GetEtc( 50237 ).explanation,
        TempUtil.GetPerlCount( timer.totalTime ),
        30003, 
        false );

        // The mode is checked again at confirmation time, so nothing is sent if it is no longer
        // Immediately. On the main land the structure is finished at once; elsewhere the
        // friend-build cash request is used.
        Popup_Allimmediatepage.OneImediatelyAction = () =>
        {            
            if (toggleMode == ToggleMode.Immediately)
            {
                if (GlobalSceneController.instance.currentScene == SceneType.Main)
                {
                    ManagerBase<LandMgr>.instance.SendFastBuildStructure(gameObject);
                }
                else
                {
                    ManagerBase<LandMgr>.instance.SendFriendBuildUseCash(gameObject);
                }
            }
        };
    }

    /// <summary>
    /// On a friend's land, a tap on a slot holding someone else's stamp opens that user's profile.
    /// Any other tap lets a visitor who has not stamped add a stamp, provided the count is not
    /// eight and the mode is Open. On the main land a tap opens the profile of the slot's stamper.
    /// </summary>
    private void StampButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
            {
                if (ptr.targetObj is UIButton)
                {
                    UIButton baseBut = ptr.targetObj as UIButton;

                    for (int i = 0; i < signInfoList.Length; ++i)
                    {
                        if (buttons[i] == baseBut)
                        {
                            // fIdx above -1 marks a used slot; the visitor's own slot is excluded,
                            // so tapping it opens no profile and falls through to the stamp check,
                            // which HasSign then rejects.
                            if (signInfoList[i].fIdx > -1 && signInfoList[i].fIdx != Singleton<UserInfo>.instance.account.uidx)
                            {
                                //탈퇴한 유저 체크.
                                if (Singleton<PictureManager>.instance.IsInactiveUser(signInfoList[i].fIdx))
                                    return;

                                ManagerBase<UIFullController>.instance.CreateProfilePage(signInfoList[i].fIdx, signInfoList[i].name, images[i].renderer.sharedMaterial);
                                return;
                            }
                        }
                    }


                    if (!HasSign(Singleton<UserInfo>.instance.account.uidx) && GetSignCount() != 8 && toggleMode == ToggleMode.Open)
                    {
                        // The x offset is multiplied by the drum page's scale so it lines up with
                        // the page as drawn.
                        tempPos.x = ptr.targetObj.transform.localPosition.x * ManagerBase<GUIControlMgr>.instance.GetDrumPage().gameObject.transform.localScale.x;

                        float halfButtonHeight = ptr.targetObj.gameObject.GetComponent<UIButton>().height/2;

                        // The net result is y = 2·localY − height/2 − 40. For a button at y 50
                        // with height 80, halfButtonHeight becomes 40 − 50 = −10, and tempPos.y =
                        // 50 + 10 − 40 = 20.
                        halfButtonHeight -=  ptr.targetObj.transform.localPosition.y;

                        tempPos.y = ptr.targetObj.transform.localPosition.y - halfButtonHeight - 40;

                        tempPos.z = -4.0f;

                        // SendStamp is passed only this drum, so the stamp position travels
                        // through GameInfo.stampPos.
                        Singleton<GameInfo>.instance.stampPos = tempPos;

                        ManagerBase<LandMgr>.instance.SendStamp(this);
                    }
                }
            }
            else if (GlobalSceneController.instance.currentScene == SceneType.Main)
            {
                if (ptr.targetObj is UIButton)
                {
                    UIButton baseBut = ptr.targetObj as UIButton;

                    // Only the first signCount slots are matched against the tapped button here.
                    for (int i = 0; i < signCount; ++i)
                    {
                        if (buttons[i] == baseBut)
                        {
                            if (images[i] != null)
                            {
                                //탈퇴한 유저 체크.
                                if (Singleton<PictureManager>.instance.IsInactiveUser(signInfoList[i].fIdx))
                                    continue;

                                // An inactive stamper gets no profile page; the continue above
                                // skips straight past this call.
                                ManagerBase<UIFullController>.instance.CreateProfilePage(signInfoList[i].fIdx, signInfoList[i].name, images[i].renderer.sharedMaterial);                                
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the sign through SignBase and, if the page is open, fills the slot whose fIdx matches
    /// the new sign. The slot gets its photo or the sign-out picture, a friend mark for mutual
    /// friends, a hidden lock and an enabled button. Returns true only when that slot was found, so
    /// a sign accepted while the page is closed still returns false.
    /// </summary>
    public override bool AddSign(SignInfo sign)
    {
        if (base.AddSign(sign))
        {
            if (mDrumPage != null)
            {
                for (int j = 0; j < signInfoList.Length; j++)
                {
                    if (signInfoList[j].fIdx == sign.fIdx)
                    {
                        //탈퇴한 유저 체크.
                        if (Singleton<PictureManager>.instance.IsInactiveUser(signInfoList[j].fIdx))
                        {
                            // Stampers whose account is gone get the sign-out placeholder texture,
                            // cropped with the shared UV rect, instead of a downloaded photo.
                            images[j].renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0,
                                (int)PictureManager.NotPhoto.SignOut);
                            images[j].SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                            

                        }
                        else
                        {
                            // A default texture is set first; LoadImage then fills in the
                            // stamper's photo on the same transform.
                            images[j].transform.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0);

                            NetworkBase.getInstance().LoadImage(sign.fIdx, images[j].transform);
                            if (Singleton<UserInfo>.instance.IsBothFriend(sign.fIdx))
                                friendMark[j].gameObject.SetActiveRecursively(true);
                        }


                        mLocks[j].gameObject.SetActiveRecursively(false);
                        buttons[j].controlIsEnabled = true;

                        return true;
                    }
                }
            }
        }

        return false;
    }

    public override void ClearSign()
    {
        base.ClearSign();
    }

    protected override void ClickEvent()
    {
         // The literal "nothing" marks a structure with no click sound.
         if (structureInfo.soundPath != "nothing")
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(structureInfo.soundPath);
        }            
        // On a friend's land in Open mode, a visitor who has not stamped and finds fewer than
        // eight stamps stamps directly instead of opening the page.
        if(!HasSign( Singleton<UserInfo>.instance.account.uidx)&& GetSignCount() != 8
            && toggleMode == ToggleMode.Open
            && GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
        {
            ManagerBase<LandMgr>.instance.SendStamp( this );
        }
        else
        {
            // CheckMode returns false only after it has shown the countdown popup; in that case no
            // page is built and the click ends here.
            if( CheckMode() == true )
                CreateOldDrum();
            else
                return;

            // On the main land the Open button is enabled once GetSignCount() reaches the number
            // of slot buttons; in any other scene it stays inactive.
            if (GlobalSceneController.instance.currentScene == SceneType.Main)
            {
                if( GetSignCount() >= buttons.Length )
                       mDrumPage.OpenBut.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
                   else
                       mDrumPage.OpenBut.SetControlState( UIButton.CONTROL_STATE.INACTIVE );
            }
            else
            {
               ( mDrumPage.OpenBut.GetComponent<UIButton>() ).SetControlState( UIButton.CONTROL_STATE.INACTIVE );
            }

            base.ClickEvent();
        }
    }

    /// <summary>
    /// Builds a page only when GUIControlMgr has none open. It then binds the eight slot buttons by
    /// their child names Button1 to Button8, together with each button's Photo, Lock and FriendMark
    /// children, with friend marks hidden until a mutual friend is found.
    /// </summary>
    private void CreateOldDrum()
    {
        if( ManagerBase<GUIControlMgr>.instance.oldDrumControllPage == null )
        {
            mDrumPage = ManagerBase<GUIControlMgr>.instance.CreateOldDrumPage();
            if (mDrumPage != null)
            {
                mDrumPage.OpenBut.AddInputDelegate(OpenButtonClick);


                buttons = new UIButton[8];
                images = new SimpleSprite[8];
                friendMark = new SimpleSprite[8];
                mLocks = new SimpleSprite[8];

                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i] = mDrumPage.transform.FindChild("Button" + (i + 1).ToString()).GetComponent<UIButton>();
                    buttons[i].SetInputDelegate(StampButtonClick);
                    images[i] = buttons[i].transform.FindChild("Photo").GetComponent<SimpleSprite>();
                    mLocks[i] = buttons[i].transform.FindChild("Lock").GetComponent<SimpleSprite>();
                    friendMark[i] = buttons[i].transform.FindChild("FriendMark").GetComponent<SimpleSprite>();
                    friendMark[i].gameObject.SetActiveRecursively(false);
                }

                if (GlobalSceneController.instance.currentScene == SceneType.Main)
                {
                    signCount = 0;
                    for (int i = 0; i < signInfoList.Length; ++i)
                    {
                        if (signInfoList[i].fIdx > 0)
                            ++signCount;
                    }                    
                    
                    // Eight or more used slots enable the Open button, the same threshold that
                    // OpenButtonClick and ClickEvent apply.
                    if (signCount >= 8)
                           mDrumPage.OpenBut.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
                    else
                        mDrumPage.OpenBut.SetControlState( UIButton.CONTROL_STATE.INACTIVE );
                }
                else
                {
                    mDrumPage.OpenBut.SetControlState( UIButton.CONTROL_STATE.INACTIVE );
                }

                // signInfoList positions are used as indexes into the eight-slot arrays, so
                // signInfoList must not hold more than eight entries.
                for (int i = 0; i < signInfoList.Length; i++)
                {
                    SignInfo sign = signInfoList[i];

                    //탈퇴한 유저 체크.
                    if (Singleton<PictureManager>.instance.IsInactiveUser(signInfoList[i].fIdx))
                    {
                        images[i].renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0,
                            (int)PictureManager.NotPhoto.SignOut);
                        images[i].SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                    }
                    else
                    {
                        images[i].transform.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0);

                        NetworkBase.getInstance().LoadImage(sign.fIdx, images[i].transform);
                        if (Singleton<UserInfo>.instance.IsBothFriend(sign.fIdx))
                            friendMark[i].gameObject.SetActiveRecursively(true);
                    }

                    // A slot with fIdx zero or more has its lock hidden; a slot below zero keeps
                    // the lock but its button is enabled.
                    if (signInfoList[i].fIdx >= 0)
                    {
                        mLocks[i].gameObject.SetActiveRecursively(false);
                    }
                    else
                    {
                        buttons[i].controlIsEnabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls the mode delegate once a frame; outside the countdown it is null and nothing runs.
    /// </summary>
    void LateUpdate()
    {
        if (lateUpdateMode != null)
            lateUpdateMode();
    }

    /// <summary>
    /// Advances the countdown by the frame time. While the popup exists, it refreshes the time
    /// text, sets the bar to one minus fProgress, and recomputes the pearl price from totalTime.
    /// </summary>
    private void _lateUpdateMode()
    {
        timer.CalcTime(Time.deltaTime);

        if (popup != null)
        {
            popup.SetTimeText(timer.GetStringTime());
            if (progressBar != null)
                progressBar.Value = 1.0f - timer.fProgress;

            popup.SetPearlNumber(TempUtil.GetPerlCount(timer.totalTime));
        }
    }

    /// <summary>
    /// Stores the new mode and, if the page is open, applies it at once through CheckMode. In
    /// Immediately mode on the main land, that opens the countdown popup.
    /// </summary>
    public void SetToggleMode(ToggleMode _toggleMode)
    {
        toggleMode = _toggleMode;

        if (mDrumPage == null)
            return;
        CheckMode();
    }

    /// <summary>
    /// Open mode hides any countdown bar, stops ticking and returns true. Immediately mode on the
    /// main land builds the countdown popup, starts ticking and returns false. Immediately mode
    /// elsewhere breaks to the final return true, so the caller opens the page just as in Open
    /// mode.
    /// </summary>
    private bool CheckMode()
    {
        switch (toggleMode)
        {
            case ToggleMode.Open:
                {
                    if (progressBar != null)
                        progressBar.Hide(true);

                    lateUpdateMode = null;
                }
                return true;

            case ToggleMode.Immediately:
                //즉시완료
                {
                    if ( GlobalSceneController.instance.currentScene == SceneType.Main )
                    {
                        popup = GUIPopupController.instance.CreateProgressPopup_Renew( ProgressType_R.progress2D );
                        popup.SetTitle( Singleton<LanguageMgr>.instance.GetEtc( 50237 ).explanation );
                        popup.SetProductType( ProductType.etc );
                        popup.SetTimeText( timer.GetStringTime() );
                        popup.SetExplanation( Singleton<LanguageMgr>.instance.GetEtc( 50372 ).explanation );

                        popup.progressBar.Value = ( float )( timer.totalTime / timer.maxTime );

                        progressBar = popup.progressBar;

                        popup.SetOnlyImmediate( true );

                        popup.SetButtonType( ButtonType.immediately );
                        popup.SetImmediateClick( ImmediatelyButtonClick );                        

                        popup.SetImageLowleftSize( 30003 );

                        popup.SetPearlNumber( TempUtil.GetPerlCount( timer.totalTime ) );


                        //메인 영지일 때에만 보이도록 변경
                        if ( ManagerBase<LandMgr>.instance.IsMainScene() == true )
                        {
                            popup.immediatelyButton.SetControlState( UIButton.CONTROL_STATE.ACTIVE );
                        }
                        else
                        {
                            popup.immediatelyButton.SetControlState(UIButton.CONTROL_STATE.INACTIVE);
                        }

                        progressBar = popup.progressBar;
                        // From here LateUpdate ticks the timer and keeps this popup's text, bar
                        // and price current.
                        lateUpdateMode = _lateUpdateMode;
                        return false;
                    }
                }
                break;
        }

        return true;
    }
}
