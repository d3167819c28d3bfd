/*
 * Runs a profile-editing popup that either walks the user through gender, birth date, area and
 * hobby screens or opens straight on a summary, and writes every choice into its own
 * ProfileModifyInfo. SetPopupTypeModifyData must be called first. It stores the data and the
 * completion mode, then SetState activates the child object whose array index matches the
 * ModifyState ordinal, and SetData fills that screen. Each screen ends with SetButton, which binds
 * the orange and brown buttons to the Next, Previous, OK, Save or Find handler for that screen.
 * Save sends minfo to the server and refreshes an open ProfilePage, Find hands minfo to an open
 * FriendSearchPage, and both destroy the popup.
 */
using UnityEngine;
using System;
using System.Linq;

public class PopupTypeModify : GUIControllerBase {
    /// <summary>
    /// Layouts passed to SetButton; each one decides which buttons are shown and sets their text,
    /// size, position and tap handler.
    /// </summary>
    public enum ButtonState
    {
        heart,
        save,
        two,
        one,
        ok,
        find
    }
    /// <summary>
    /// Chooses the summary screen's final action: Heart and Save both end in SaveBtnClick, and Find
    /// ends in FindBtnClick.
    /// </summary>
    public enum CompleteActionState
    {
        Heart,
        Save,
        Find
    }

    /// <summary>
    /// Each member's ordinal is also its index into mModifyObjs, and Next and Previous move by
    /// adding or subtracting one. The order here is therefore the wizard order: explanation,
    /// gender, birth date, area, hobby, summary. Reordering the members changes both the screen
    /// shown and the step sequence.
    /// </summary>
    public enum ModifyState
    {
        ModifyExplain,
        GenderModify,
        BirthyModify,
        AreaModify,
        HobbyModify,
        ProfileInfo,
        AgeModify
    }

    /// <summary>
    /// Starts at 1 because each date scroll's GameObject name is parsed as a number and cast to
    /// this enum, so scrolls named "1", "2" and "3" become year, month and day.
    /// </summary>
    public enum ModifyDate
    {
        year = 1,
        month,
        day

    }

    /// <summary>
    /// Values match minfo.gender and the numeric names of the gender radio buttons; notChoice (0)
    /// counts as unset and is replaced with secret when the gender screen opens.
    /// </summary>
    public enum Gender
    {
        notChoice,
        male,
        female,
        secret
    }
    
    /// <summary>
    /// First year in the year scroll; the list runs from here to the current year.
    /// </summary>
    const int FirestYear = 1900;
    /// <summary>
    /// Screen object activated by the latest SetState; every screen method looks up its children
    /// under it.
    /// </summary>
    public GameObject mCurrentObj = null;
    /// <summary>
    /// One object per ModifyState, in enum order.
    /// </summary>
    public GameObject[] mModifyObjs = null;

    public SpriteText mTitle;
    public BTButton mOrangeBtn;
    public BTButton mBrownBtn;
    public BTButton mExitBtn;

    /// <summary>
         /// 데이터 세팅이 완료되었을때 이벤트 상태
    /// </summary>
    CompleteActionState mCompleteActionState;
    /// <summary>
    /// 정보 셋팅일때만 true 선택 상태
    /// </summary>
    bool mIsSetting = false;

    /// <summary>
    /// 설정창 유저 선택 데이터
    /// </summary>
    ModifyState mCurrentState;

    /// <summary>
    /// 설정창 유저 선택 데이터, 초기화 데이터 유저 데이터
    /// </summary>
    ProfilePage.ProfileModifyInfo minfo = null;

    /// <summary>
    /// Called only after a successful save, just before the popup destroys itself; the exit button
    /// path does not call it.
    /// </summary>
    System.Action mExitAction = null;

    /// <summary>
    /// The order matters because SetState reads mCompleteActionState and minfo while it builds the
    /// first screen. In Heart mode the exit button object is destroyed, so the orange save button
    /// is the only way out of the popup.
    /// </summary>
    public void SetPopupTypeModifyData(ModifyState state, ProfilePage.ProfileModifyInfo info, CompleteActionState completeActionState, System.Action exitAcation)
    {
        SetProfileModifyInfo(info);
        mCompleteActionState = completeActionState;
        if(mCompleteActionState != CompleteActionState.Heart)
            mExitBtn.SetInputDelegate(ExitClick);
        else
            Destroy(mExitBtn.gameObject);

        mExitAction = exitAcation;
        SetState(state);
    }

    void SetProfileModifyInfo(ProfilePage.ProfileModifyInfo info)
    {
        // The popup edits this new instance built from info, and Save and Find pass this instance
        // on rather than info.
        minfo = new ProfilePage.ProfileModifyInfo(info);
    }

    /// <summary>
    /// 상태에 따른 동장
    /// </summary>
    /// <param name="state"></param>
    void SetState(ModifyState state)
    {
        // i tracks the array position during the foreach so it can be compared with the state's
        // ordinal; for example, AreaModify (3) activates mModifyObjs[3] and deactivates all the
        // others.
        int i = 0;
        foreach(GameObject obj in mModifyObjs)
        {
            if(((int)state) == i)
            {
                obj.SetActiveRecursively(true);
                mCurrentObj = obj;
            }
            else
            {
                obj.SetActiveRecursively(false);
            }
            i++;
        }
        // Runs after mCurrentObj is set, because every screen method finds its children under
        // mCurrentObj. If no array slot matches the ordinal, mCurrentObj keeps the previous
        // screen.
        SetData(state);
    }

    /// <summary>
    /// 실제 정보 Setting
    /// </summary>
    /// <param name="state"></param>
    void SetData(ModifyState state)
    {
        // Re-enables the orange button on every screen change, because CheckDay or CheckFindBtn
        // may have disabled it on an earlier screen.
        mOrangeBtn.controlIsEnabled = true;
        switch(state)
        {
            case ModifyState.ModifyExplain:
                ModifyExplain();
                break;
            case ModifyState.GenderModify:
                GenderModify(); 
                break;
            case ModifyState.BirthyModify:
                BirthyModify();
                break;
            case ModifyState.AreaModify:
                // Area, hobby and age share one list builder; each passes a title text id, a first
                // value of 1 and the item count from LanguageMgr.
                SetLocationAndHobbyModify(50823, 1, Singleton<LanguageMgr>.instance.GetLocationCount(), state);
                break;
            case ModifyState.HobbyModify:
                SetLocationAndHobbyModify(50824, 1, Singleton<LanguageMgr>.instance.GetHobbyCount(), state);
                break;
            case ModifyState.ProfileInfo:
                SetProfileInfos();
                break;
            case ModifyState.AgeModify:
                SetLocationAndHobbyModify(50819, 1, Singleton<LanguageMgr>.instance.GetAgeCount(), state);
                break;
        }
        // Stored after the screen is built; NextBtnClick and PreviousClick step from this value.
        mCurrentState = state;
    }

    /// <summary>
    /// 설정창 설명
    /// </summary>
    void ModifyExplain()
    {
        // Clears the setting flag so that later screens show wizard buttons (Next, or Next and
        // Previous) instead of OK until the summary is reached.
        mIsSetting = false;
        SetText_shadow(mTitle,Singleton<LanguageMgr>.instance.GetEtc(50831).explanation);
        SpriteText line1 = mCurrentObj.transform.FindChild("Explain1").GetComponent<SpriteText>();
        line1.Text = Singleton<LanguageMgr>.instance.GetEtc(50898).explanation;
        SpriteText line2 = mCurrentObj.transform.FindChild("Explain2").GetComponent<SpriteText>();
        line2.Text = Singleton<LanguageMgr>.instance.GetEtc(50899).explanation;
        // A single Next button; NextBtnClick moves from ModifyExplain (0) to GenderModify (1).
        SetButton(ButtonState.one);
    }

    /// <summary>
    /// 성별 설정창
    /// </summary>
    void GenderModify()
    {
		 SetText_shadow(mTitle,Singleton<LanguageMgr>.instance.GetEtc(50820).explanation);
        UIRadioBtn[] btns = (UIRadioBtn[])mCurrentObj.GetComponentsInChildren<UIRadioBtn>();
        // An unset (-1) or notChoice (0) gender is replaced by secret, so one radio button is
        // preselected.
        if(minfo.gender == -1 || minfo.gender == 0)
        {
            minfo.gender = (int)Gender.secret;
        }
        foreach(UIRadioBtn btn in btns)
        {
            // Each radio button's name must parse as a Gender number, and int.Parse throws on any
            // other name. The same number is compared with minfo.gender to pick the preselected
            // button.
            btn.Text = SetGenderBtnName((Gender)int.Parse(btn.name));
            btn.SetValueChangedDelegate(GenderBtnAction);
            if(minfo.gender == int.Parse(btn.name))
            {
                btn.Value = true;
                BTButton button = btn.GetComponentInChildren<BTButton>();
                button.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
            }
        }

        // In the wizard this is a single Next button that leads to the birth date screen; once the
        // summary has been reached it is OK, which returns to the summary.
        if(!mIsSetting)
            SetButton(ButtonState.one);
        else
            SetButton(ButtonState.ok);
    }

    /// <summary>
    /// 성별 btn text 세팅
    /// </summary>
    /// <param name="gender"></param>
    string SetGenderBtnName(Gender gender)
    {
        // Any value other than male, female or secret, including notChoice and -1, falls through
        // to "-".
        switch(gender)
        {
            case Gender.female:
                return Singleton<LanguageMgr>.instance.GetEtc(50884).explanation;
            case Gender.male:
                return Singleton<LanguageMgr>.instance.GetEtc(50883).explanation;
            case Gender.secret:
                return Singleton<LanguageMgr>.instance.GetEtc(50885).explanation;
        }
        return "-";
    }

    /// <summary>
    /// 생년월일 세팅창
    /// </summary>
    void BirthyModify()
    {
		 SetText_shadow(mTitle,Singleton<LanguageMgr>.instance.GetEtc(50827).explanation);
        ModifyProfileScroll[] scrolls = (ModifyProfileScroll[])mCurrentObj.GetComponentsInChildren<ModifyProfileScroll>();
        foreach(ModifyProfileScroll scroll in scrolls)
        {
            // Scroll names must be "1", "2" or "3"; any other number matches no case in
            // SetDateScroll, and that scroll is left empty.
            SetDateScroll(scroll, (ModifyDate)int.Parse(scroll.name));
        }
        // The wizard shows two buttons (Next to area, Previous to gender). After the summary, Find
        // mode gets the Find button and every other mode gets OK.
        if(!mIsSetting)
            SetButton(ButtonState.two);
        else 
            if (mCompleteActionState == CompleteActionState.Find)
                SetButton(ButtonState.find);
            else
                SetButton(ButtonState.ok);
    }

    /// <summary>
    /// 생년월일 세팅
    /// </summary>
    /// <param name="scroll"></param>
    /// <param name="modifyDate"></param>
    void SetDateScroll(ModifyProfileScroll scroll, ModifyDate modifyDate)
    {
        SpriteText sText = scroll.GetComponentInChildren<SpriteText>();
        // Items and the selection callback are set up only while the scroll is empty, so a revisit
        // keeps the lists, the earlier scroll position and the callbacks from the first visit.
        if(scroll.Count < 1)
        {
            switch(modifyDate)
            {
                case ModifyDate.year:
                    sText.Text = Singleton<LanguageMgr>.instance.GetEtc(50793).explanation; 
                    
                    SetDateItem(scroll, FirestYear, DateTime.Now.Year, 
                        "UI_Prefab/YearItem", minfo.birth_y);
                    // The value given to the callback is stored directly as the birth year, and
                    // CheckDay then re-checks the whole date; month and day below work the same
                    // way.
                    scroll.mSelectItemAction = (index) =>
                    {
                        minfo.birth_y = index;
                        CheckDay();
                    };
					break;
                case ModifyDate.month:
                    sText.Text = Singleton<LanguageMgr>.instance.GetEtc(50829).explanation;
                    
                    SetDateItem(scroll, 1, 12, 
                        "UI_Prefab/MonthDayItem", minfo.birth_m);
                    scroll.mSelectItemAction = (index) =>
                    {
                        minfo.birth_m = index;
                        CheckDay();
                    };
                    break;
                case ModifyDate.day:
                    sText.Text = Singleton<LanguageMgr>.instance.GetEtc(50830).explanation;
                    
                    // The day list always offers 1 to 31, whatever the month; impossible
                    // combinations are caught by CheckDay rather than by trimming the list.
                    SetDateItem(scroll, 1, 31, 
                        "UI_Prefab/MonthDayItem", minfo.birth_d);
                    scroll.mSelectItemAction = (index) =>
                    {
                        minfo.birth_d = index;
                        CheckDay();
                    };
					break;
            }
        }
    }
	
    /// <summary>
    /// 시간 체크 연도, 수개월차 값 있을때 만 사용 가능
    /// </summary>
	void CheckDay()
    {
        // Until both year and month are above zero the date is incomplete, and the orange button
        // stays disabled.
        if(minfo.birth_y > 0 && minfo.birth_m > 0)
        {
            // Example: year 2001 with month 2 gives 28 days, so a day of 29 disables the button
            // and 28 enables it. A day of 0 or less also passes this test.
            if(DateTime.DaysInMonth(minfo.birth_y, minfo.birth_m) >= minfo.birth_d)
            {
                mOrangeBtn.controlIsEnabled = true;
            }
            else
            {
                mOrangeBtn.controlIsEnabled = false;
            }
        }
        else
        {
           mOrangeBtn.controlIsEnabled = false;
        }
    }
	
    /// <summary>
    /// 스크롤 아이템 생성 및 선택시 이벤트 삽입
    /// </summary>
    /// <param name="scroll"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="prefabName"></param>
    /// <param name="itemIndex"></param>
    void SetDateItem(ModifyProfileScroll scroll, int start, int end, string prefabName, int itemIndex)
    {
        GameObject item;
        UIListItemContainer uiContainer;
        int dataIndex =0;
        int moveIndex = 0;
        // An unset year (-1) scrolls to 2000 instead. The month and day lists never contain 2000,
        // so an unset or out-of-range value leaves moveIndex at 0, the first item.
        if(itemIndex == -1)
            itemIndex = 2000;
        for(int i=start; i<=end; i++)
        {
            // moveIndex is the 0-based list position of the stored value; in the year list
            // starting at 1900, a stored 1985 gives position 85.
            if(itemIndex == i)
                moveIndex = dataIndex;
            item = Instantiate(Singleton<ResourceMgr>.instance.Load(prefabName)) as GameObject;
            uiContainer = item.GetComponent<UIListItemContainer>();
            SpriteText text = item.GetComponentInChildren<SpriteText>();
            text.Text = i.ToString();            
            // Each item keeps its number in data, and dataIndex places the items one after another
            // from position 0.
            uiContainer.data = i;
            scroll.InsertItem(item.GetComponent<UIListItemContainer>(),dataIndex);
            dataIndex++;
        }
        // Scrolls once after all items exist, so the target position is valid.
        scroll.ScrollToItem(moveIndex, 0.0f);
    }

    /// <summary>
    /// 지역, 또는 취미 수정
    /// </summary>
    void SetLocationAndHobbyModify(int title, int start, int end, ModifyState state)
    {
        SetText_shadow(mTitle,Singleton<LanguageMgr>.instance.GetEtc(title).explanation);
        ModifyProfileScroll scroll = mCurrentObj.GetComponentInChildren<ModifyProfileScroll>();
        // The list is built only once per scroll; the callback and scroll position below are set
        // again on every visit.
        if(scroll.Count < 1)
        {
            GameObject item;
            UIListItemContainer uiContainer;
            for(int i=start ; i<=end ; i++)
            {
                item = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/LocationHobbyItem")) as GameObject;
                uiContainer = item.GetComponent<UIListItemContainer>();
                SpriteText text = item.GetComponentInChildren<SpriteText>();
                uiContainer.data = i;
                // All three lists use the same prefab; only the label lookup differs by state,
                // with i as the 1-based key.
                if(state == ModifyState.AreaModify)
                    text.Text = Singleton<LanguageMgr>.instance.GetLocation(i);
                else if(state == ModifyState.HobbyModify)
                    text.Text = Singleton<LanguageMgr>.instance.GetHobby(i);
                else if(state == ModifyState.AgeModify)
                    text.Text = Singleton<LanguageMgr>.instance.GetAge(i);
                scroll.AddItem(item);
            }
        }
        // Stays -1 for any other state, which skips the scroll below.
        int moveIndex = -1;
        if (state == ModifyState.AreaModify)
        {
            moveIndex = minfo.location;
            scroll.mSelectItemAction = (index) =>
            {
                minfo.location = index;
            };
        }
        else if (state == ModifyState.HobbyModify)
        {
            moveIndex = minfo.hobby;
            scroll.mSelectItemAction = (index) =>
            {
                minfo.hobby = index;
            };
        }
        else if (state == ModifyState.AgeModify)
        {
            moveIndex = minfo.age;
            scroll.mSelectItemAction = (index) =>
            {
                minfo.age = index;
            };
        }
        // Stored values are 1-based and list positions are 0-based, so hobby 3 scrolls to position
        // 2; 0 or -1 (unset) leaves the list where it is.
        if(moveIndex > 0)
            scroll.ScrollToItem(moveIndex-1, 0.0f);

        // In the wizard, Next goes from AreaModify to HobbyModify and from HobbyModify to
        // ProfileInfo. After the summary, OK returns to it.
        if(!mIsSetting)
            SetButton(ButtonState.two);
        else
            SetButton(ButtonState.ok);
    }
    /// <summary>
    /// 프로필 정보 설정창
    /// </summary>
    void SetProfileInfos()
    {        
        // From here on, every edit screen shows OK, which returns to this summary.
        mIsSetting = true;
        UIStateToggleBtn infoToggle = mCurrentObj.transform.FindChild("InfoToggle").GetComponent<UIStateToggleBtn>();
        EZInputDelegate d = null;
        // Outside Find mode, the age row is derived from the birth year and tapping it opens the
        // birth date screen. In Find mode, the visibility toggle is hidden, the rows are moved to
        // fixed positions, and tapping the age row opens the age list directly.
        if (mCompleteActionState != CompleteActionState.Find)
        {
            infoToggle.gameObject.SetActiveRecursively(true);
            SetInfoToggleBox(infoToggle);
            SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50831).explanation);
            // Overwrites any stored age with the bracket computed from birth_y, so the age is
            // recalculated each time the summary opens.
            minfo.age = CheckAge(minfo.birth_y);
            d = ProfileInfoBirthyClick;
        }
        else
        {
            infoToggle.gameObject.SetActiveRecursively(false);
            FindStateSetRePos();
            SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50841).explanation);
            d = ProfileInfoAgeClcik;
        }
        SetInfoObj(mCurrentObj.transform.FindChild("Age"), Singleton<LanguageMgr>.instance.GetEtc(50819).explanation
            , Singleton<LanguageMgr>.instance.GetAge(minfo.age), d);
        
        SetInfoObj(mCurrentObj.transform.FindChild("Area"), Singleton<LanguageMgr>.instance.GetEtc(50823).explanation
            , Singleton<LanguageMgr>.instance.GetLocation(minfo.location), ProfileInfoLocationClick);
        SetInfoObj(mCurrentObj.transform.FindChild("Hobby"), Singleton<LanguageMgr>.instance.GetEtc(50824).explanation
            , Singleton<LanguageMgr>.instance.GetHobby(minfo.hobby), ProfileInfoHobbyClcik);
        SetInfoObj(mCurrentObj.transform.FindChild("Sex"), Singleton<LanguageMgr>.instance.GetEtc(50820).explanation
            , SetGenderBtnName((Gender)minfo.gender), ProfileInfoGenderClick);

        // Find mode also checks that at least one condition is set before the Find button is
        // enabled.
        switch(mCompleteActionState)
        {
            case CompleteActionState.Save:
                SetButton(ButtonState.save);
                break;
            case CompleteActionState.Heart:
                SetButton(ButtonState.heart);
                break;
            case CompleteActionState.Find:
                SetButton(ButtonState.find);
                CheckFindBtn();
                break;
        }
    }

    void FindStateSetRePos()
    {
        // Fixed local positions for Find mode, with Sex at the top, followed by Age, Area and
        // Hobby further down.
        mCurrentObj.transform.FindChild("Age").transform.localPosition = new Vector3(42, 47, -3);
        mCurrentObj.transform.FindChild("Area").transform.localPosition = new Vector3(42, -59, -3);
        mCurrentObj.transform.FindChild("Hobby").transform.localPosition = new Vector3(42, -165, -3);
        mCurrentObj.transform.FindChild("Sex").transform.localPosition = new Vector3(42, 163, -3);
    }

    /// <summary>
    /// 프로필이 보여지게할건지 말건지 토글 박스 한 것입니다.
    /// </summary>
    /// <param name="infoToggle"></param>
    void SetInfoToggleBox(UIStateToggleBtn infoToggle)
    {
        infoToggle.SetInputDelegate(InfoToggleClickAction);
        SimpleSprite checkSprite = infoToggle.transform.FindChild("Check").GetComponent<SimpleSprite>();
        // When IsShow is already true, the toggle is advanced once so its state matches the stored
        // flag; the check sprite is hidden exactly while IsShow is true.
        if (minfo.IsShow)
        {
            InfoToggleClick(infoToggle);
        }
        checkSprite.Hide(minfo.IsShow);
        infoToggle.Text = Singleton<LanguageMgr>.instance.GetEtc(50968).explanation;
    }
    /// <summary>
    /// 클릭시 체크해제 글씨가 사라짐
    /// </summary>
    /// <param name="infoToggle"></param>
    void InfoToggleClick(UIStateToggleBtn infoToggle)
    {        
        // ToggleState advances the toggle's visual state. The check sprite is then matched to
        // minfo.IsShow, which the caller must have updated first.
        int value = infoToggle.ToggleState();
        SimpleSprite checkSprite = infoToggle.transform.FindChild("Check").GetComponent<SimpleSprite>();
        checkSprite.Hide(minfo.IsShow);
    }

    /// <summary>
    /// 토글 정보 프로필 보여주기 유무
    /// </summary>
    /// <param name="ptr"></param>
    void InfoToggleClickAction(ref POINTER_INFO ptr)
    {
        bool valueChange = true;
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // XOR with true flips IsShow before InfoToggleClick redraws, which keeps the flag and
            // the visuals in step.
            minfo.IsShow ^= valueChange;
            InfoToggleClick(ptr.targetObj.transform.GetComponent<UIStateToggleBtn>());
        }
    }

    /// <summary>
    /// 친구 찾기 조건 체크
    /// </summary>
    void CheckFindBtn()
    {
        // A condition counts as unset at 0 or below, so Find is enabled as soon as any one of age,
        // gender, hobby or area has a positive value.
        if (minfo.age > 0 || minfo.gender > 0 || minfo.hobby > 0 || minfo.location > 0)
            mOrangeBtn.controlIsEnabled = true;
        else
            mOrangeBtn.controlIsEnabled = false;
    }

    /// <summary>
    /// 프로필 정보 셋팅
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="label"></param>
    /// <param name="explain"></param>
    /// <param name="clickEvent"></param>
    void SetInfoObj(Transform tr, string label, string explain, EZInputDelegate clickEvent)
    {
        // The row itself is the button: tapping anywhere on it opens that field's edit screen
        // through clickEvent.
        BTButton b = tr.GetComponent<BTButton>();
        b.SetInputDelegate(clickEvent);
        SpriteText labelText = tr.FindChild("Label").GetComponent<SpriteText>();
        labelText.Text = label;
        SetExplain(tr, explain);
    }

    /// <summary>
    /// 설명 글씨
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="explain"></param>
    void SetExplain(Transform tr, string explain)
    {
        SpriteText explainText = tr.FindChild("Explain").GetComponent<SpriteText>();
        explainText.Text = explain;
    }

    /// <summary>
    /// 나이 체크 10단위로 끊어서 가져오고 10세 미만은 1로 처리.
    /// </summary>
    /// <param name="year"></param>
    /// <returns></returns>
    int CheckAge(int year)
    {
        // A year of 0 or less means the birth year is unset, and it is passed through unchanged as
        // the age value.
        if (year <= 0)
            return year;
        DateTime dt = DateTime.Now;
        
        // Only calendar years are compared, and integer division gives a decade bracket: a 35-year
        // difference gives 3. A difference under 10 gives 0, which is raised to 1, and a bracket
        // above the age list count is clamped to that count.
        int age = dt.Year - year;
        age = age / 10;

        if (age == 0)
        {
            age = 1;
        }
        else if (age > Singleton<LanguageMgr>.instance.GetAgeCount())
        {
            age = Singleton<LanguageMgr>.instance.GetAgeCount();
        }

        return age;
    }

    /// <summary>
    /// 생일 설정창
    /// </summary>
    /// <param name="ptr"></param>
    void ProfileInfoBirthyClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // While the profile is hidden (IsShow false), summary rows ignore taps outside Find
            // mode, and Find mode always allows editing. The other row handlers use the same
            // check.
            if (!minfo.IsShow && mCompleteActionState != CompleteActionState.Find)
                return;
            
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // Opens birth date editing; because mIsSetting is true, its button is OK (or Find in
            // Find mode) and leads back.
            SetState(ModifyState.BirthyModify);
        }
    }

    /// <summary>
    /// 성별 설정창
    /// </summary>
    /// <param name="ptr"></param>
    void ProfileInfoGenderClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!minfo.IsShow && mCompleteActionState != CompleteActionState.Find)
                return;

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            SetState(ModifyState.GenderModify);
        }
    }

    /// <summary>
    /// 지역 설정창
    /// </summary>
    /// <param name="ptr"></param>
    void ProfileInfoLocationClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!minfo.IsShow && mCompleteActionState != CompleteActionState.Find)
                return;

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            SetState(ModifyState.AreaModify);
        }
    }

    /// <summary>
    /// 종료
    /// </summary>
    void ExitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // Closes without sending anything, so the changes in minfo are dropped and mExitAction
            // is not called.
            Destroy(this.gameObject);
            
        }
    }
	
	/// <summary>
    /// 취미 설정창
    /// </summary>
    /// <param name="ptr"></param>
    void ProfileInfoHobbyClcik(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!minfo.IsShow && mCompleteActionState != CompleteActionState.Find)
                return;
            
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            SetState(ModifyState.HobbyModify);
        }
    }

    void ProfileInfoAgeClcik(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!minfo.IsShow && mCompleteActionState != CompleteActionState.Find)
                return;

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // The age list opens only from the Find-mode summary, where the age row is bound to
            // this handler.
            SetState(ModifyState.AgeModify);
        }
    }

    /// <summary>
    /// 다음 단계
    /// </summary>
    /// <param name="ptr"></param>
    void NextBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // Depends on the ModifyState order and moves one step forward, for example from
            // BirthyModify (2) to AreaModify (3).
            SetState((ModifyState)((int)mCurrentState + 1));
        }
    }

    /// <summary>
    /// 이전 단계
    /// </summary>
    /// <param name="ptr"></param>
    void PreviousClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // Moves one step back, for example from HobbyModify (4) to AreaModify (3).
            SetState((ModifyState)((int)mCurrentState - 1));
        }
    }

    /// <summary>
    /// 확인 버튼
    /// </summary>
    /// <param name="ptr"></param>
    void OkBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // The screen callbacks have already written each selection into minfo, so OK only
            // returns to the summary.
            SetState(ModifyState.ProfileInfo);
        }
    }

    /// <summary>
    /// 설정창에서 성별 선택시
    /// </summary>
    /// <param name="ptr"></param>
    void GenderClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!minfo.IsShow && mCompleteActionState != CompleteActionState.Find)
                return;

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            SetState(ModifyState.ProfileInfo);
        }
    }

    /// <summary>
    /// 설정 돌라오기, 정보 입력해주기, 버튼 바뀌기
    /// </summary>
    /// <param name="ptr"></param>
    void SaveBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            // The loading indicator stays up until the server reply. The callback then hides it,
            // pushes minfo into an open ProfilePage, runs mExitAction and destroys the popup, so
            // the popup stays open until the reply arrives.
            EZGUIController.instance.IsIndiCator(true);
            ProtocolMgr.instance.userProtocol.ReqSetProfile(minfo, () =>
                {
                    EZGUIController.instance.IsIndiCator(false);
                    ProfilePage page = ManagerBase<UIFullController>.instance.GetPage<ProfilePage>("UI_Prefab/PopupObject_Profile");
                    if (page != null)
                    {
                        page.SetInfoData(minfo);
                    }
                    if (mExitAction != null)
                    {
                        mExitAction();
                    }
                    Destroy(this.gameObject);
                });
        }
    }

    /// <summary>
    /// 친구 찾기 설정 정보를 넘겨줌.
    /// </summary>
    /// <param name="ptr"></param>
    void FindBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            // Makes no server request: the conditions go straight to an open FriendSearchPage, and
            // the popup closes even if no such page exists.
            FriendSearchPage page = ManagerBase<UIFullController>.instance.GetPage<FriendSearchPage>("UI_Prefab/FriendSearchPage");
            if (page != null)
            {
                page.ConditionSearch(minfo);
            }

            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 라디오버튼 상태에 따라 텍트트 색까지 변경하기
    /// </summary>
    /// <param name="obj"></param>
    void GenderBtnAction(IUIObject obj)
    {
        UIRadioBtn radio = (UIRadioBtn)obj;
        BTButton button = radio.GetComponentInChildren<BTButton>();
        // Runs when a button's value changes: the newly selected button stores its numeric name as
        // the gender and shows ACTIVE, and a deselected one returns to NORMAL.
        if (radio.Value)
        {
            button.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
            minfo.gender = int.Parse(obj.name);
        }
        else
            button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }

    /// <summary>
    /// 버튼 상태에 따른 세팅
    /// </summary>
    /// <param name="state"></param>
    void SetButton(ButtonState state)
    {
        // The sprite on the orange button is shown only in the heart layout and is hidden in every
        // other layout.
        SimpleSprite sprite = mOrangeBtn.GetComponentInChildren<SimpleSprite>();
        switch (state)
        {
            // Next sits on the right and Previous on the left, both 183 by 81, mirrored at x 162
            // and -162.
            case ButtonState.two:
                mBrownBtn.gameObject.SetActiveRecursively(true);
                mOrangeBtn.gameObject.SetActiveRecursively(true);
                mOrangeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50897).explanation;
                mBrownBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50498).explanation;
                sprite.Hide(true);
                mOrangeBtn.SetInputDelegate(NextBtnClick);
                mBrownBtn.SetInputDelegate(PreviousClick);
                mOrangeBtn.transform.localPosition = SetPos(162, -310, -3);
                mBrownBtn.transform.localPosition = SetPos(-162, -310, -3);
                mOrangeBtn.SetSize(183, 81);
                mBrownBtn.SetSize(183, 81);
                break;
            case ButtonState.one:
                mBrownBtn.gameObject.SetActiveRecursively(false);
                mOrangeBtn.gameObject.SetActiveRecursively(true);
                mOrangeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50897).explanation;
                sprite.Hide(true);
                mOrangeBtn.SetInputDelegate(NextBtnClick);
                mOrangeBtn.transform.localPosition = SetPos(0, -310, -3);
                mOrangeBtn.SetSize(183, 81);
                break;
            // The heart layout uses a wider 316 by 82 button bound to SaveBtnClick, the same save
            // path as the save layout.
            case ButtonState.heart:
                mBrownBtn.gameObject.SetActiveRecursively(false);
                mOrangeBtn.gameObject.SetActiveRecursively(true);
                mOrangeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50832).explanation;
                sprite.Hide(false);
                mOrangeBtn.SetInputDelegate(SaveBtnClick);
                mOrangeBtn.SetSize(316, 82);
                mOrangeBtn.transform.localPosition = SetPos(0, -310, -3);
                break;
            case ButtonState.ok:
                mBrownBtn.gameObject.SetActiveRecursively(false);
                mOrangeBtn.gameObject.SetActiveRecursively(true);
                mOrangeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
                sprite.Hide(true);
                mOrangeBtn.SetInputDelegate(OkBtnClick);
                mOrangeBtn.SetSize(183, 81);
                mOrangeBtn.transform.localPosition = SetPos(0, -310, -3);
                break;
            case ButtonState.save:
                mBrownBtn.gameObject.SetActiveRecursively(false);
                mOrangeBtn.gameObject.SetActiveRecursively(true);
                mOrangeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50896).explanation;
                sprite.Hide(true);
                mOrangeBtn.SetInputDelegate(SaveBtnClick);
                mOrangeBtn.SetSize(183, 81);
                mOrangeBtn.transform.localPosition = SetPos(0, -310, -3);
                break;
            case ButtonState.find:
                mBrownBtn.gameObject.SetActiveRecursively(false);
                mOrangeBtn.gameObject.SetActiveRecursively(true);
                mOrangeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50183).explanation;
                sprite.Hide(true);
                mOrangeBtn.SetInputDelegate(FindBtnClick);
                mOrangeBtn.SetSize(183, 81);
                mOrangeBtn.transform.localPosition = SetPos(0, -310, -3);
                break;
        }
    }
	
    Vector3 SetPos(float x, float y, float z)
    {
        // Gives the same result as new Vector3(x, y, z).
        return Vector3.right * x + Vector3.up * y + Vector3.forward * z;
    }
}
