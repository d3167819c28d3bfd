/*
 * Runs the in-battle pause panel. Awake fills the title and button captions from localized text,
 * freezes the main camera and routes taps from the four buttons to three handlers. Resume and the
 * exit button share one handler: it either hands control back to the owning battle panel or resets
 * the time scale itself. Give-up forwards to the battle panel, and help opens a separate page that
 * is kept in a field so it is removed together with this panel.
 */
using System;
using UnityEngine;

public class BattlePausePagePanel : GUIControllerBase
{
    private GameObject mHelpPage;
    public UIButton mResumeBtn;
    public UIButton mGiveupBtn;
    public UIButton mHelpBtn;
    public SpriteText mTitle;
    public BTButton mExitBtn;
    /// <summary>
    /// Set by whoever opens the panel. When it is null, resume restores Time.timeScale itself and
    /// give-up only closes the panel.
    /// </summary>
    [HideInInspector]
    public BattlePagePanel battlePagePanel;

    protected override void Awake()
    {
        base.Awake();
        this.SetText_shadow(this.mTitle, Singleton<LanguageMgr>.instance.GetEtc(50521).explanation);
        this.mResumeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50104).explanation;
        this.mGiveupBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50105).explanation;
        this.mHelpBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50692).explanation;
        base.MainCamerFreezed();
        this.mResumeBtn.SetInputDelegate(new EZInputDelegate(this.ExitClick));
        this.mGiveupBtn.SetInputDelegate(new EZInputDelegate(this.ClickGiveUp));
        this.mExitBtn.SetInputDelegate(new EZInputDelegate(this.ExitClick));
        this.mHelpBtn.SetInputDelegate(new EZInputDelegate(this.ClickHelp));
    }

    private void ExitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (this.battlePagePanel != null)
            {
                this.battlePagePanel.UsePause();
                UnityEngine.Object.Destroy(base.gameObject);
            }
            else
            {
                // With no battle panel to call UsePause on, the global time scale is set back to
                // normal speed here, before the panel is destroyed.
                Time.timeScale = 1f;
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }

    private void ClickGiveUp(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        EventSystem.instance.BattleCancelTutorial(3);
        if (this.battlePagePanel != null)
        {
            this.battlePagePanel.GiveUp();
        }
        // The panel is destroyed whether or not a battle panel was attached.
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void ClickHelp(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        this.mHelpPage = ManagerBase<UIFullController>.instance.CreateBattleHelpPage();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (this.mHelpPage != null)
        {
            UnityEngine.Object.Destroy(this.mHelpPage);
        }
    }
}
