/*
 * Builds a battle help page with four category radio buttons and a scroll list of help panels, and
 * removes itself when the exit button is tapped. Start wires each radio button, selects and shows
 * the Battle category, calls MainCamerFreezed and hooks the exit handler. A tap on a category
 * calls ShowHelp, which empties the scroll list and loads a numbered series of panel prefabs for
 * that category. SetHelp fills each loaded panel's texts and icons from LanguageMgr entries before
 * the panel is added to the list. Radio buttons must be named with their category's integer value,
 * because that name is parsed to pick the category.
 */
using UnityEngine;

public class BattleHelpPage : GUIControllerBase
{
    public UIRadioBtn[] mCategoryBtn;

    public UIScrollList mHelpScroll;

    public BTButton mExtiButton;

    /// <summary>
    /// Lower-left pixel offsets into a sprite sheet, laid out as two rows on a 78-pixel grid. Index
    /// n-1 serves both the hero n and skill n panels, so hero2 and skill2 show the same icon from
    /// (78, 78).
    /// </summary>
    private Vector2[] classImagePos = new Vector2[]{
        new Vector2(0f,78f),
        new Vector2(78f,78f),
        new Vector2(156f,78f),
        new Vector2(0f,156f),
        new Vector2(78f,156f),
    };
    /// <summary>
    /// SetRadioBtn runs first so the Battle panels are already in the list when the page appears.
    /// </summary>
    void Start()
    {
        this.SetRadioBtn();

        MainCamerFreezed();

        mExtiButton.SetInputDelegate(ExitClick);
    }

    /// <summary>
    /// Ignores every pointer event except a tap. It stops the clip that is playing, plays the menu
    /// select sound, then destroys this page's game object.
    /// </summary>
    void ExitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

        Destroy(gameObject);
    }

    /// <summary>
    /// Numbering starts at 1 so the values 1 to 4 line up with buttons named "1" to "4". A parsed
    /// number outside that range casts to a value that no switch below matches.
    /// </summary>
    public enum BattleHelpCategory
    {
        Battle = 1,
        Hero,
        Control,
        Skill,
    }

    //라디오 버튼 설정.
    void SetRadioBtn()
    {
        // int.Parse throws a FormatException if a button's name is not an integer, which would
        // stop the setup of the remaining buttons.
        foreach(UIRadioBtn btn in mCategoryBtn)
        {
            BattleHelpCategory radioNum = (BattleHelpCategory)int.Parse(btn.name);
            // Both delegates go on every button: the value-changed one restyles the label, and the
            // input one reloads the list on a tap.
            btn.SetValueChangedDelegate(ChangedFriendTabButtons);
            btn.SetInputDelegate(CategoryBtnClick);

            SetCategoryName(radioNum, btn);

            // Only the Battle button is switched on, so it starts as the selected tab.
            if (radioNum == BattleHelpCategory.Battle)
            {
                btn.Value = true;
            }
        }
        // Shows the Battle panels even if no button is named "1".
        ShowHelp(BattleHelpCategory.Battle);
    }
    /// <summary>
    /// Handles a category tap: it reads the category from the tapped object's name and rebuilds the
    /// list for it.
    /// </summary>
    void CategoryBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // Same naming rule as in SetRadioBtn: a non-numeric name throws here.
        BattleHelpCategory nowCategory = (BattleHelpCategory)int.Parse(ptr.targetObj.name);

        ShowHelp(nowCategory);
    }

    /// <summary>
    /// Rebuilds the scroll list for one category. Each category maps to a prefab name stem and a
    /// panel count, and panels are loaded from stem1 up to stemN.
    /// </summary>
    void ShowHelp(BattleHelpCategory nowCategory)
    {
        // Clearing first keeps panels from a previously shown category from piling up in the list.
        mHelpScroll.ClearList(true);

        string helpPrefabName = string.Empty;
        int helpCount = 0;
        switch (nowCategory)
        {
            case BattleHelpCategory.Battle:
                helpPrefabName = "battle";
                // Japan gets 3 battle panels and every other country gets 4, so battle4 is never
                // loaded for Japan.
                helpCount = (GlobalSceneController.instance.countryType == CountryType.JAPAN ? 3 : 4);
                break;
            case BattleHelpCategory.Hero:
                helpPrefabName = "hero";
                helpCount = 5;
                break;
            case BattleHelpCategory.Control:
                helpPrefabName = "control";
                helpCount = 5;
                break;
            case BattleHelpCategory.Skill:
                helpPrefabName = "skill";
                helpCount = 5;
                break;

        }

        // An unmatched category leaves helpCount at 0, so nothing is loaded and the list stays
        // empty.
        if (helpCount != 0)
        {
            for (int i = 0; i < helpCount; i++)
            {
                // For example, Hero with i = 0 builds "UI_Prefab/BattleHelp/hero1", and i = 4
                // builds "hero5".
                string helpPrefabPath = "UI_Prefab/BattleHelp/" + helpPrefabName + (i + 1).ToString();
                GameObject helpObj = Singleton<ResourceMgr>.instance.Load(helpPrefabPath) as GameObject;
                // Texts are set on the loaded object before it is handed to CreateItem, so the
                // list receives an object that is already filled in.
                SetHelp(helpObj);
                mHelpScroll.CreateItem(helpObj);
            }

            // Writes the list's item count to the log.
            print(mHelpScroll.Count);
        }

    }

    /// <summary>
    /// Restyles a tab label when its radio value changes. A selected tab's label sits at y 0 in
    /// orange, and a deselected one drops to y -5 in brown. Each button needs a child named "name"
    /// that holds a SpriteText.
    /// </summary>
    void ChangedFriendTabButtons(IUIObject obj)
    {
        UIRadioBtn item = (UIRadioBtn)obj;
        SpriteText txt = obj.transform.FindChild("name").GetComponent<SpriteText>();
        Vector3 txtPos = txt.transform.localPosition;
        if (item.Value)
        {
            txtPos.y = 0f;
            txt.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);
        }
        else
        {
            txtPos.y = -5f;
            txt.SetColor(Singleton<UIColorMgr>.instance.mFriendListbrown);
        }
        // localPosition returns a copy, so the changed vector has to be assigned back to move the
        // label.
        txt.transform.localPosition = txtPos;
    }

    /// <summary>
    /// Puts a localized caption on a category button. A category outside the four cases leaves the
    /// button's text unchanged.
    /// </summary>
    void SetCategoryName(BattleHelpCategory type, UIRadioBtn btn)
    {
        switch (type)
        {
            case BattleHelpCategory.Battle:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50693).explanation;
                break;
            case BattleHelpCategory.Hero:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50694).explanation;
                break;
            case BattleHelpCategory.Control:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50695).explanation;
                break;
            case BattleHelpCategory.Skill:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50106).explanation;
                break;
        }
    }

    /// <summary>
    /// Fills one help panel, choosing the branch by the object's name, so the names must match the
    /// strings built in ShowHelp, such as "battle1". An unrecognized name leaves the object
    /// untouched. Transform.Find returns null when a child is missing, so a panel that lacks an
    /// expected child throws on GetComponent.
    /// </summary>
    void SetHelp(GameObject obj)
    {
        Transform helpObj = obj.transform;

        string helpKind = helpObj.name;

        // The battle and control panels each set only a Title and an Explanation text.
        if (helpKind == "battle1")
        {
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50696).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50697).explanation;
        }
        else if (helpKind == "battle2")
        {
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50698).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50699).explanation;
        }
        else if (helpKind == "battle3")
        {
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50700).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50701).explanation;
        }
        else if (helpKind == "battle4")
        {
            // For Japan this branch returns without setting any text. ShowHelp never loads battle4
            // there anyway, so this only matters if SetHelp is called some other way.
            if (GlobalSceneController.instance.countryType == CountryType.JAPAN)
            {
                return;
            }
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50702).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50703).explanation;
        }
        else if (helpKind == "hero1")
        {
            // Hero panels put a class icon on "symbol" and a title, then an explanation. The
            // titles use the same entries as the skill panels with the same number.
            helpObj.Find("symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[0]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50137).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50704).explanation;
        }
        else if (helpKind == "hero2")
        {
            helpObj.Find("symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[1]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50127).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50705).explanation;
        }
        else if (helpKind == "hero3")
        {
            helpObj.Find("symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[2]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50122).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50706).explanation;
        }
        else if (helpKind == "hero4")
        {
            helpObj.Find("symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[3]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50132).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50707).explanation;
        }
        else if (helpKind == "hero5")
        {
            helpObj.Find("symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[4]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50142).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50708).explanation;
        }
        else if (helpKind == "control1")
        {
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50709).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50713).explanation;
        }
        else if (helpKind == "control2")
        {
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50710).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50714).explanation;
        }
        else if (helpKind == "control3")
        {
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50711).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50715).explanation;
        }
        else if (helpKind == "control4")
        {
            // control4 is the only panel that also labels a "GuageBar" child.
            helpObj.Find("GuageBar").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50747).explanation;
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50096).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50716).explanation;
        }
        else if (helpKind == "control5")
        {
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50712).explanation;
            helpObj.Find("Explanation").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50717).explanation;
        }
        else if (helpKind == "skill1")
        {
            // In skill panels the icon sits under the title ("Title/symbol"). Each skill panel
            // fills two skills: the name goes on "skillN" and the description on its "txt" child.
            // The description entry is the one just below the name entry, for example 50139 for
            // the name and 50138 for the description.
            helpObj.Find("Title/symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[0]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50137).explanation;
            helpObj.Find("skill1").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50139).explanation;
            helpObj.Find("skill1/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50138).explanation;
            helpObj.Find("skill2").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50141).explanation;
            helpObj.Find("skill2/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50140).explanation;

        }
        else if (helpKind == "skill2")
        {
            helpObj.Find("Title/symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[1]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50127).explanation;
            helpObj.Find("skill1").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50129).explanation;
            helpObj.Find("skill1/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50128).explanation;
            helpObj.Find("skill2").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50131).explanation;
            helpObj.Find("skill2/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50130).explanation;

        }
        else if (helpKind == "skill3")
        {
            helpObj.Find("Title/symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[2]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50122).explanation;
            helpObj.Find("skill1").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50124).explanation;
            helpObj.Find("skill1/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50123).explanation;
            helpObj.Find("skill2").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50126).explanation;
            helpObj.Find("skill2/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50125).explanation;

        }
        else if (helpKind == "skill4")
        {
            helpObj.Find("Title/symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[3]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50132).explanation;
            helpObj.Find("skill1").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50134).explanation;
            helpObj.Find("skill1/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50133).explanation;
            helpObj.Find("skill2").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50136).explanation;
            helpObj.Find("skill2/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50135).explanation;

        }
        else if (helpKind == "skill5")
        {
            helpObj.Find("Title/symbol").GetComponent<SimpleSprite>().SetLowerLeftPixel(classImagePos[4]);
            helpObj.Find("Title").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50142).explanation;
            helpObj.Find("skill1").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50144).explanation;
            helpObj.Find("skill1/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50143).explanation;
            helpObj.Find("skill2").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50146).explanation;
            helpObj.Find("skill2/txt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50145).explanation;

        }
    }
}
