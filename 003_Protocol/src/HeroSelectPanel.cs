/*
 * Runs a hero class selection panel. Start unlocks input and fills the localized titles, hides the
 * OK button, and shifts some class radio buttons and their Translate animations by a width
 * difference. It also gives each button its own selection sound and disables the pick controller.
 * Tapping a class button stores it in curCharClass and shows that class's name, description, two
 * skill icons and skill texts. Tapping OK passes the class as an int to LandMgr.InviteHero and
 * destroys the panel.
 */
using UnityEngine;

public class HeroSelectPanel : GUIControllerBase
{
    public UIRadioBtn[] charRadioBtns;
    public BTButton okBtn;
    public UIButton[] skillIconBtns;
    public SpriteText skillText1;
    public SpriteText skillText2;
    public SpriteText selectNameText;

    // 타이틀.
    public SpriteText title; // 히어로 선택
    public SpriteText titledown;
    public SpriteText heroTitle; // 워리어
    public SpriteText charDescription; // 설명

    /// <summary>
    /// Starts as NotClass and keeps its last value if a tapped button's name matches no case.
    /// </summary>
    CharClass curCharClass;

    void Start()
    {
        // 입력을 막고 있기 때문에 입력을 다시 실행하도록 한다.
        UIManager.instance.AllUnlockInput();

        curCharClass = CharClass.NotClass;

        // 히어로 선택.
        title.Text = Singleton<LanguageMgr>.instance.GetEtc(50495).explanation;

        // 접속할 용사의 직업을 선택하세요!
        titledown.Text = Singleton<LanguageMgr>.instance.GetEtc(50496).explanation;

        // 캐릭터를 선택하면 이름, 스킬이 표시됩니다.
        selectNameText.Text = Singleton<LanguageMgr>.instance.GetEtc(50154).explanation;

        // 확인.
        okBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;

        okBtn.SetInputDelegate(ClickOK);
        // OK stays hidden until the first tap on a class button.
        okBtn.gameObject.SetActiveRecursively(false);

        for (int i = 0; i < charRadioBtns.Length; i++)
        {
            RadioBtnMove(charRadioBtns[i]);

            charRadioBtns[i].SetInputDelegate(ClickCharRadioButton);
            
            charRadioBtns[i].Value = false;

            // Each button gets its own new GameObject with an AudioSource and loads the same clip
            // into it.
            GameObject snd;
            snd = new GameObject();
            snd.AddComponent<AudioSource>();
            snd.audio.playOnAwake = false;
            snd.audio.clip = Singleton<AssetBundleMgr>.instance.Load<AudioClip>("Sound/Char/se_heror_choose_001");

            charRadioBtns[i].soundToPlay = snd.audio;
        }

        ManagerBase<PickController>.instance.enabled = false;
    }

    void SetTitle(string text)
    {
        title.Text = text;
        titledown.Text = text;
    }

    /// <summary>
    /// Archer moves right by differWidth and Wizard moves left by it, while Sorceress and Berserker
    /// move half that way; other names are left in place. With differWidth 40, Sorceress moves +20.
    /// </summary>
    void RadioBtnMove(UIRadioBtn btn)
    {
        Vector3 pos = btn.transform.position;
        float move = 0;

        switch (btn.name)
        {
            case "Archer": move = ManagerBase<GUIControlMgr>.instance.differWidth; break;
            case "Wizard": move = ManagerBase<GUIControlMgr>.instance.differWidth * -1; break;
            case "Sorceress": move = ManagerBase<GUIControlMgr>.instance.differWidth * 0.5f; break;
            case "Berserker": move = ManagerBase<GUIControlMgr>.instance.differWidth * -0.5f; break;
        }

        pos.x += move;

        btn.transform.position = pos;

        SetAni(btn, move);
    }

    /// <summary>
    /// Adds the same x offset to every Translate parameter in every transition, so the animations
    /// match the shifted button position.
    /// </summary>
    void SetAni(UIRadioBtn btn, float move)
    {
        foreach (EZTransitionList trans in btn.Transitions)
        {
            foreach (EZTransition ani in trans.list)
            {
                for (int k = 0; k < ani.animationTypes.Length; k++)
                {
                    if (ani.animationTypes[k] == EZAnimation.ANIM_TYPE.Translate)
                    {
                        Vector3 vec = ani.animParams[k].vec;
                        vec.x += move;
                        ani.animParams[k].vec = vec;
                    }
                }
            }
        }
    }

    // 캐릭터 라디오 버튼
    void ClickCharRadioButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // These two steps run on any tap, before the null and already-selected checks below.
            okBtn.gameObject.SetActiveRecursively(true);
            selectNameText.Hide(true);

            UIRadioBtn radioBtn = ptr.targetObj as UIRadioBtn;

            if (radioBtn == null)
                return;

            // A button whose Value is already true returns here, so its info is not rebuilt.
            if (radioBtn.Value == true)
                return;

            SetTitle("");

            okBtn.controlIsEnabled = true;

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // 캐릭터에 정보를 설정한다.
            heroTitle.Text = "";
            charDescription.Text = "";

            switch (radioBtn.name)
            {
                case "Warrior":
                    curCharClass = CharClass.Warrior;
                    heroTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50137).explanation;
                    charDescription.Text = Singleton<LanguageMgr>.instance.GetEtc(50704).explanation;
                    break;
                case "Archer":
                    curCharClass = CharClass.Archer;
                    heroTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50122).explanation;
                    charDescription.Text = Singleton<LanguageMgr>.instance.GetEtc(50706).explanation;
                    break;
                case "Wizard":
                    curCharClass = CharClass.Wizard;
                    heroTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50142).explanation;
                    charDescription.Text = Singleton<LanguageMgr>.instance.GetEtc(50708).explanation;
                    break;
                case "Sorceress":
                    curCharClass = CharClass.Sorcerer;
                    heroTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50132).explanation;
                    charDescription.Text = Singleton<LanguageMgr>.instance.GetEtc(50707).explanation;
                    break;
                case "Berserker":
                    curCharClass = CharClass.Berserker;
                    heroTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50127).explanation;
                    charDescription.Text = Singleton<LanguageMgr>.instance.GetEtc(50705).explanation;
                    break;
            }

            // Each class owns two consecutive icons ending at index-1. For a class value of 3,
            // index is 6 and icons 4 and 5 show while all others hide.
            int index = (int)curCharClass * 2;

            for (int i = 0; i < skillIconBtns.Length; i++)
            {
                if (i == (index - 1) || i == (index - 2))
                    skillIconBtns[i].Hide(false);
                else
                    skillIconBtns[i].Hide(true);
            }
            skillText1.Text = skillText2.Text = string.Empty;

            // The lookup key is the lowercased enum name, so Sorceress looks up "sorcerer".
            TempleLocale templeInfo = Singleton<LanguageMgr>.instance.GetTemple(curCharClass.ToString().ToLower());
            skillText1.Text = templeInfo.skill1Explanation;
            skillText2.Text = templeInfo.skill2Explanation;
        }
    }

    void ClickOK(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // The panel is destroyed right after the invite, even if no class was chosen.
            ManagerBase<LandMgr>.instance.InviteHero((int)curCharClass);
            ClosePage();
        }
    }

    void ClosePage()
    {
        Destroy(gameObject);
    }
}
