/*
 * Shows the action buttons for a structure being placed or rearranged on the land, and forwards
 * the player's choice to LandMgr. Start wires a tap handler to each child button, then Attach sets
 * button sizes and enabled states from LandMgr's build state and the attached structure. A handler
 * acts only on a tap whose first picked UI object is its own button. It then passes mAttachMono to
 * LandMgr and destroys the page, so each page is used once. SetSellGold should be called before
 * the sell button is tapped, or the popup shows 0.
 */
using UnityEngine;

public class BuildControllPage : GUIScaleZoomControll
{
    public enum ControllType
    {
        Build,
        Redesign
    }

    public GameObject moveButton;
    /// <summary>
    /// Gold amount shown in the sell confirmation popup. It stays 0 until SetSellGold is called.
    /// </summary>
    private int SellGold;

    public void SetSellGold(int sell)
    {
        SellGold = sell;
    }

    private void Start()
    {
        AddChildButtonInputDelegate("CancelButton", CancelButtonClick);
        AddChildButtonInputDelegate("SellButton", SellButtonClick);
        AddChildButtonInputDelegate("InvenButton", InvenButtonClick);
        AddChildButtonInputDelegate("OkButton", OkButtonClick);
        AddChildButtonInputDelegate("ConsecutivelyButton", ConsecutivelyButtonClick);

        // The move button is cached for outside use and gets no tap delegate here.
        moveButton = transform.FindChild("MoveButton").gameObject;

        // Runs after the delegates are added and needs mAttachMono to be set before Start.
        Attach();
    }

    /// <summary>
    /// Decides whether the main action button (Sell or Inventory) may be used. Anything that is not
    /// an enabled StructureController, and the "chest01" structure, returns false.
    /// </summary>
    public bool isEnabled(StructureBase strBase)
    {
        StructureController controller = null;
        controller = strBase as StructureController;

        if (controller == null)
            return false;

        FarmInfo farmInfo = controller.farmInfo;

        if(controller.enabled == false)
            return false;

        if (controller.structureInfo.keyString == "chest01")
            return false;

        switch (controller.structureInfo.type)
        {
            case TableInfo.StructureType.None:
                return true;
            // A farm plot qualifies only while its crop is still growing. For example, a plot in
            // DEAD state returns false.
            case TableInfo.StructureType.Farming:
                {
                    if (farmInfo != null && farmInfo.plantsState != FarmBase.EPlantsState.COMPLETE && farmInfo.plantsState != FarmBase.EPlantsState.DEAD)
                        return true;
                    else
                        return false;
                }
            case TableInfo.StructureType.Industry:
                {
                    // These four industry keys qualify whatever state their farmInfo is in.
                    if( controller.structureInfo.keyString == "job01" ||
                        controller.structureInfo.keyString == "mill01" ||
                        controller.structureInfo.keyString == "smith01" ||
                        controller.structureInfo.keyString == "social_candypang_001"
                        )
                        return true;

                    // Unlike Farming, DEAD is allowed here. Only COMPLETE, or a null farmInfo,
                    // blocks the button.
                    if( farmInfo != null && farmInfo.plantsState != FarmBase.EPlantsState.COMPLETE )
                        return true;
                }
                break;
            case TableInfo.StructureType.Basic:
            case TableInfo.StructureType.BasicObject:
                return true;
            case TableInfo.StructureType.Stamp:
            case TableInfo.StructureType.Work:
                return false;
            case TableInfo.StructureType.Deco:
            case TableInfo.StructureType.DecoObject:
            case TableInfo.StructureType.SeaDeco:
                return true;
        }

        // Reached by unlisted structure types and by Industry structures that fail both checks
        // above.
        return false;
    }

    private void Attach()
    {
        UIButton Overbutton;
        bool isItemType = false;
        StructureController controller = mAttachMono as StructureController;

        // Registers the structure with the base class, before any null check.
        SetAttachObj(controller);

        if (controller != null)
        {
            // Deco types, "cloud_factory" and building types 399 or 400 get the Sell button. Every
            // other structure gets the Inventory button.
            if (controller.structureInfo.type == TableInfo.StructureType.Deco ||
                controller.structureInfo.type == TableInfo.StructureType.SeaDeco ||
                controller.structureInfo.type == TableInfo.StructureType.DecoObject)
            {
                isItemType = true;
            }
            else if (controller.structureInfo.keyString == "cloud_factory" ||
                    controller.structureInfo.buildingType == 400 || controller.structureInfo.buildingType == 399)
            {
                isItemType = true;
            }
        }

        switch (LandMgr.instance.state)
        {
            // While building, only the consecutive-build button is shown. Sell and Inventory are
            // shrunk to zero size. controller is read here without a null check, so the attached
            // object must be a StructureController.
            case LandMgr.EBuildState.BuildState_Building:
                Overbutton = transform.FindChild("ConsecutivelyButton").GetComponent<UIButton>();
                transform.FindChild("SellButton").GetComponent<UIButton>().SetSize(0, 0);
                transform.FindChild("InvenButton").GetComponent<UIButton>().SetSize(0, 0);
                Overbutton.SetSize(120, 120);
                if (!controller.structureInfo.IsContinueBuild)
                {
                    // Structures that cannot be built again lose input on the consecutive button.
                    Overbutton.controlIsEnabled = false;
                }
                // mIsItemBuild is passed as the continue flag, so item builds are checked against
                // inventory count.
                if (!checkBuildCount(controller.mIsItemBuild))
                {
                    Overbutton.SetControlState( UIButton.CONTROL_STATE.DISABLED );
                }
                break;
            case LandMgr.EBuildState.BuildState_Redesign:
            // Redesign and any other state share one layout. The chosen button is 120x120 and the
            // other two are zero-sized.
            default:

                if (isItemType)
                {
                    Overbutton = transform.FindChild("SellButton").GetComponent<UIButton>();
                    transform.FindChild("SellButton").GetComponent<UIButton>().SetSize(120, 120);
                    transform.FindChild("InvenButton").GetComponent<UIButton>().SetSize(0, 0);
                    transform.FindChild("ConsecutivelyButton").GetComponent<UIButton>().SetSize(0, 0);
                }
                else
                {
                    Overbutton = transform.FindChild("InvenButton").GetComponent<UIButton>();
                    transform.FindChild("InvenButton").GetComponent<UIButton>().SetSize(120, 120);
                    transform.FindChild("SellButton").GetComponent<UIButton>().SetSize(0, 0);
                    transform.FindChild("ConsecutivelyButton").GetComponent<UIButton>().SetSize(0, 0);
                }

                // A null controller also ends up disabled, since isEnabled returns false for it.
                if (!isEnabled(controller))
                {
                    Overbutton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }

                break;
        }
    }

    private void CancelButtonClick(ref POINTER_INFO ptr)
    {
        // Requiring firstUI to be this button ignores taps that started on a different UI element.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
           PickController.instance.firstUI == transform.FindChild("CancelButton").gameObject)
        {
            LandMgr.instance.BuildButtonCancelClick(mAttachMono);
            Hide();
        }
    }

    private void OkButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
           PickController.instance.firstUI == transform.FindChild("OkButton").gameObject)
        {
            LandMgr.instance.BuildButtonOkClick(mAttachMono);
            Hide();
        }
    }

    private void ConsecutivelyButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
           PickController.instance.firstUI == transform.FindChild("ConsecutivelyButton").gameObject)
        {
            LandMgr.instance.ConsecutivelyOkClick(mAttachMono);
            Hide();
        }
    }

    /// <summary>
    /// Returns whether one more copy can be built after this one. Types 399 and 400 are checked
    /// against the farm limit for the player's level. For example, with a limit of 10 and 9 farms
    /// already placed, 9 &gt;= 9 gives false.
    /// </summary>
    public bool checkBuildCount( bool IsContinueBuild )
    {
        StructureBase structureBase = ( StructureBase )mAttachMono;
        TableInfo.StructureInfo structureInfo = structureBase.structureInfo;
        TableInfo.ItemInfo itemInfo = ( TableInfo.ItemInfo )Singleton<TableInfo>.instance.itemDataTableKey[ structureInfo.keyString ];
        if( structureInfo.buildingType == 399 || structureInfo.buildingType == 400)
        {
            TableInfo.FarmsInfo farmsInfo = ( TableInfo.FarmsInfo )Singleton<TableInfo>.instance.farmTable[ Singleton<UserInfo>.instance.account.level ];
            if( Singleton<LimitBuildMgr>.instance.GetFarmCount() >= farmsInfo.count - 1 )
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            
            TableInfo.BuildUIInfo buildUIInfo = Singleton<TableInfo>.instance.GetBuildUIInfo( structureInfo.keyString );
            // A limitBuildingCount of 0 means no limit applies.
            if( buildUIInfo.limitBuildingCount != 0 )
            {
                int itemCount = Singleton<InventoryMgr>.instance.GetItemCount( Singleton<TableInfo>.instance.GetItemInfoWithKeyString( buildUIInfo.keyString ).type );
                uint nCount = ManagerBase<LandMgr>.instance.GetBuildingCountByType( ( uint )buildUIInfo.index );
                int nLimitBuildCount = Singleton<LimitBuildMgr>.instance.GetCount( buildUIInfo.keyString );

                if( IsContinueBuild )
                {
                    // An item build uses one inventory item now, so a second is needed to
                    // continue. For example, 1 item returns false.
                    if( itemCount < 2 )
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    // Built count plus held items must stay below limit minus one. For example,
                    // with a limit of 5, 3 built and 1 in inventory, 4 <= 4 gives false.
                    if( ( buildUIInfo.limitBuildingCount - 1 ) <= ( nLimitBuildCount + itemCount ) )
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
        }
    }

    private void InvenButtonClick(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
           PickController.instance.firstUI == transform.FindChild("InvenButton").gameObject)
        {
            Debug.LogWarning("inven button click.............");
            // Untagged objects are cancelled instead of being stored in the inventory.
            if (mAttachMono.tag != "Untagged")
                LandMgr.instance.BuildButtonInvenClick(mAttachMono);
            else
                LandMgr.instance.BuildButtonCancelClick(mAttachMono);
            Hide();
        }
    }

    private void SellButtonClick(ref POINTER_INFO ptr)
    {
        // Selling is accepted only in Redesign state, even if the Sell button is visible in
        // another state.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP &&
            PickController.instance.firstUI == transform.FindChild("SellButton").gameObject &&
            LandMgr.instance.state == LandMgr.EBuildState.BuildState_Redesign)
        {
            PopupTypeBuildSell popup = GUIPopupController.instance.CreateBuildSellPopup(Singleton<LanguageMgr>.instance.GetEtc(50415).explanation, Singleton<LanguageMgr>.instance.GetEtc(50362).explanation, SellGold.ToString());
            // The sale and Hide happen only when the popup's first button confirms. Until then
            // this page stays open.
            popup.SetButton1InputDelegate(() =>
            {
                LandMgr.instance.BuildButtonSellClick(mAttachMono);
                Hide();
            });
        }
    }

    public void Hide()
    {
        // Destroys the whole page object, so references to it become invalid after any action.
        GameObject.Destroy(gameObject);
    }
}
