/*
 * Runs a side toolbar whose store, inventory and redesign buttons sit on a group panel opened by a
 * sail toggle button. Init sets the three labels and wires all four handlers with no null checks,
 * so every button field must be assigned. Each action handler acts on taps only, returns while
 * clickUIObj is set, plays a sound and opens its page only when PickController's firstUI is that
 * button. Then it flips the sail toggle and hides the panel. SetSail forces the toggle back to
 * state 0 and hides the panel directly.
 */
using UnityEngine;

public class SideToolBar : GUIControllerBase
{
    public UIButton StoreButton;    //상점
    public UIButton invenButton;    //인벤토리
    public UIButton redesignButton;   //리디자인

    public GameObject groupPanel;
    public Animation ani;

    public UIStateToggleBtn sailButton;

    // Use this for initialization
    public void Start() { Init(); }

    /// <summary>
    /// Only plays the sail sound; the toggle's state change is left to UIStateToggleBtn itself.
    /// </summary>
    public void SailButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.sail);
    }

    public void SetSail()
    {
        // State 0 is set directly rather than toggled, so calling this twice leaves the same
        // result.
        sailButton.SetToggleState(0);
        groupPanel.SetActiveRecursively(false);
    }

    protected void Init()
    {
        StoreButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50195).explanation;    //상점
        invenButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50208).explanation;    //인벤토리
        redesignButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50254).explanation;   //리디자인

        invenButton.SetInputDelegate(InvenClick);
        StoreButton.SetInputDelegate(StoreClick);
        redesignButton.SetInputDelegate(RedesignClick);
        sailButton.SetInputDelegate(SailButtonClick);
    }

    #region 버튼 함수
    void InvenClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        if (PickController.instance.firstUI == invenButton.gameObject)
        {
            ManagerBase<UIFullController>.instance.CreateInvenPage();
        }

        // Runs whether or not the page opened, so a tap that began elsewhere still collapses the
        // toolbar.
        sailButton.ToggleState();
        groupPanel.gameObject.SetActiveRecursively(false);
    }

    void StoreClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        if (PickController.instance.firstUI == StoreButton.gameObject)
        {
            ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.shop);
        }

        // Collapses the toolbar after the store attempt, opened or not.
        sailButton.ToggleState();
        groupPanel.gameObject.SetActiveRecursively(false);
    }

    void RedesignClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        if (PickController.instance.firstUI == redesignButton.gameObject)
        {
            ManagerBase<LandMgr>.instance.ToggleRedesign();
        }

        // Collapses the toolbar after a redesign toggle attempt, opened or not.
        sailButton.ToggleState();
        groupPanel.gameObject.SetActiveRecursively(false);
    }
    #endregion
}
