/*
 * Shows the farming-mode cancel overlay. On Start it hides the main HUD, unfreezes the camera,
 * wires the close button found by child name and shows the icon for the plant table entry at
 * mProductIndex, so that field must be set before Start runs. Tapping close cancels farming mode
 * through LandMgr, and the HUD is shown again on that tap and again when the page is destroyed.
 */
using UnityEngine;

public class FarmingCancelPage : GUIControllerBase
{
    private GameObject plantObj;
    public UIButton background;
    public UIButton closeButton;
    public int mProductIndex;

    private void Start()
    {
        MainHud.instance.SetHide();
        CameraController component = EZGUIController.instance.mainCam.GetComponent<CameraController>();
        if (component != null)
        {
            component.isFreezed = false;
        }
        this.closeButton = base.transform.FindChild("CloseButton").gameObject.GetComponent<UIButton>();
        this.closeButton.AddInputDelegate(new EZInputDelegate(this.CancelButtonClick));
        this.background.Text = Singleton<LanguageMgr>.instance.GetEtc(50204).explanation;
        this.plantObj = base.transform.FindChild("PlantImage").gameObject;
        this.SetPlantImageIndex(this.mProductIndex);
    }

    /// <summary>
    /// Needs plantObj, which Start assigns, and an index that exists in plantTable; the icon region
    /// is looked up from that plant's productIndex.
    /// </summary>
    public void SetPlantImageIndex(int index)
    {
        TableInfo.PlantInfo plantInfo = (TableInfo.PlantInfo)Singleton<TableInfo>.instance.plantTable[index];
        SimpleSprite component = this.plantObj.GetComponent<SimpleSprite>();
        component.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(component.transform, plantInfo.productIndex));
        component.UpdateUVs();
    }

    private void CancelButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ManagerBase<LandMgr>.instance.CancelFarmingMode();
            MainHud.instance.Show();
        }
    }

    protected override void OnDestroy()
    {
        // Guarded because MainHud.instance can be null by the time this runs.
        if (MainHud.instance != null)
        {
            MainHud.instance.Show();
        }
        base.OnDestroy();
    }
}
