/*
 * Runs the action menu for a selected land worker. Init wires five child buttons by name.
 * CreateWorkerControllPage records a worker type from the actor's PawnBaseData subclass and
 * enables only the wood, archaeology and fishing buttons that type allows, while Dettach resets
 * the type and disables those buttons. Each action needs the base class's attached object,
 * destroys the page through Hide and then sends its request to LandMgr. Selling first opens a
 * confirmation popup whose confirm callback is Attack1.
 */
using System;
using UnityEngine;

public class WorkerControllPage : GUIScaleZoomControll
{
    private PopupTypeWarning popup;
    /// <summary>
    /// -1 means no worker type is known. CreateWorkerControllPage sets a value from 1 to 6, and
    /// SellButtonClick needs a value above 0.
    /// </summary>
    private int workerType = -1;

    private void Start()
    {
        this.Init();
    }

    protected void Init()
    {
        base.AddChildButtonInputDelegate("CancelButton", new EZInputDelegate(this.CancelButtonClick));
        base.AddChildButtonInputDelegate("SellButton", new EZInputDelegate(this.SellButtonClick));
        base.AddChildButtonInputDelegate("WoodButton", new EZInputDelegate(this.WoodButtonClick));
        base.AddChildButtonInputDelegate("ArchaeologyButton", new EZInputDelegate(this.ArtifactButtonClick));
        base.AddChildButtonInputDelegate("FishingButton", new EZInputDelegate(this.FishingButtonClick));
    }

    private void WoodButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && base.mAttachMono != null)
        {
            // Hide queues the page's destruction, and Unity defers that to the end of the frame,
            // so the send below still runs in this call.
            this.Hide();
            ManagerBase<LandMgr>.instance.SendCutWood(base.mAttachMono);
        }
    }

    private void FishingButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && base.mAttachMono != null)
        {
            this.Hide();
            ManagerBase<LandMgr>.instance.SendFishing(base.mAttachMono);
        }
    }

    private void ArtifactButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && base.mAttachMono != null)
        {
            this.Hide();
            ManagerBase<LandMgr>.instance.SendArtifact(base.mAttachMono);
        }
    }

    private void CancelButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Announces the close with this class's type name before the page is destroyed.
            EventSystem.instance.Notify(GameEventID.UI_Close_Panel, base.GetType().ToString(), 0, 0);
            this.Hide();
        }
    }

    private void SellButtonClick(ref POINTER_INFO ptr)
    {
        // Requires an attached object and a known worker type. The popup's confirm callback is
        // Attack1, and the other two callbacks only delete the popup.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && base.mAttachMono != null && this.workerType > 0)
        {
            this.popup = GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50616).explanation, Singleton<LanguageMgr>.instance.GetEtc(50615).explanation, new System.Action(this.Attack1), new System.Action(this.DestrouPopup), new System.Action(this.DestrouPopup));
        }
    }

    private void Attack1()
    {
        // When PlatformMgr reports Japan and exactly one worker remains in total, discharge is
        // refused with a message box whose only callback deletes it. The popup field is
        // overwritten, so DestrouPopup targets this new box.
        if (PlatformMgr.instance.isJapan() && ManagerBase<LandWorkerMgr>.instance.totalWorkerCount == 1)
        {
            this.popup = GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50616).explanation, Singleton<LanguageMgr>.instance.GetEtc(51051).explanation, new System.Action(this.DestrouPopup), null, null);
        }
        else
        {
            // Otherwise Show notifies UI_Show_Button with the current worker type, and then
            // LandMgr is asked to discharge the attached worker.
            this.Show();
            ManagerBase<LandMgr>.instance.SendDischargeWorker(base.mAttachMono, this.workerType);
        }
    }

    public void CreateWorkerControllPage(BaseActor obj)
    {
        // Type mapping: 1 enables wood only, 2 fishing only, 3 archaeology only, and 4 to 6 all
        // three. With no PawnBaseData or an unlisted subclass, workerType and the button states
        // stay as they were.
        PawnBaseData component = obj.GetComponent<PawnBaseData>();
        if (component != null)
        {
            if (component is WukaData)
            {
                this.workerType = 1;
                base.transform.FindChild("WoodButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                base.transform.FindChild("ArchaeologyButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                base.transform.FindChild("FishingButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
            else if (component is BeaverData)
            {
                this.workerType = 2;
                base.transform.FindChild("WoodButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                base.transform.FindChild("ArchaeologyButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                base.transform.FindChild("FishingButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            else if (component is WorkerDragonData)
            {
                this.workerType = 3;
                base.transform.FindChild("WoodButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                base.transform.FindChild("ArchaeologyButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                base.transform.FindChild("FishingButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
            else if (component is HukaData)
            {
                this.workerType = 4;
                base.transform.FindChild("WoodButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                base.transform.FindChild("ArchaeologyButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                base.transform.FindChild("FishingButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            else if (component is WinderData)
            {
                this.workerType = 5;
                base.transform.FindChild("WoodButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                base.transform.FindChild("ArchaeologyButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                base.transform.FindChild("FishingButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            else if (component is CatData)
            {
                this.workerType = 6;
                base.transform.FindChild("WoodButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                base.transform.FindChild("ArchaeologyButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                base.transform.FindChild("FishingButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
        }
    }

    public void Dettach()
    {
        // Returns to the no-worker state: workerType -1 blocks SellButtonClick, and all three
        // action buttons are disabled.
        this.workerType = -1;
        base.transform.FindChild("WoodButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        base.transform.FindChild("ArchaeologyButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        base.transform.FindChild("FishingButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
    }

    public void Show()
    {
        EventSystem.instance.Notify(GameEventID.UI_Show_Button, this, this.workerType, 0);
    }

    public void DestrouPopup()
    {
        // Deletes the popup most recently stored in the field, which Attack1 may have replaced.
        this.popup.DeleteObjAll();
    }

    public void Hide()
    {
        // Destroys the page instead of hiding it, so the menu cannot be shown again from this
        // instance.
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
