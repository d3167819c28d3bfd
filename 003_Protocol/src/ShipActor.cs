/*
 * Runs a ship that brings either friend gifts or a daily wish. InitShip picks a route from three
 * named node lists. A Gift ship sails route 0 from its start, while a Wish ship is parked at the
 * start of route 2 waiting for a tap. A tooltip sprite over the ship is shown or hidden based on
 * the received gift list or a one-day wish cooldown. LateUpdate refreshes it, turns taps into the
 * gift or wish page and advances any open wish popup. GoToSea sends the ship along its current
 * route, and the path state's Exit either parks it or destroys it.
 */
using UnityEngine;


public class ShipActor : BaseActor
{
    private const double timeInterval = 60d;
    private GameObject mToolTip;
    /// <summary>
    /// These are sprite cell coordinates. CreateShip multiplies them by 64 to get a lower-left
    /// pixel, so Wish uses (256, 256) and Gift uses (320, 256).
    /// </summary>
    private Vector2 mvWish = new Vector2(4f, 4f);
    private Vector2 mvGift = new Vector2(5f, 4f);

    public enum ShipType : int
    {
        None = 0,

        Gift = 1,
        Wish = 2,
    }

    public ShipType shipType = ShipType.Gift;

	#region variables
    /// <summary>
    /// Indexes nodeNames: 0 for a Gift ship's arrival, 1 after its first trip ends, and 2 for a
    /// Wish ship.
    /// </summary>
    public int currentCount;
    public bool waitingInteraction;
    private string[] nodeNames = new string[3] { "shipNode1", "shipNode2", "shipNode3" };

    public PopupTypeProgress_Renew wishPopup;
    #endregion variables

    #region inherited
    public ShipActor()
        : base()
    {

    }

	public override void Init (PawnBaseData data, GUIControllerBase guiPage)
	{
		base.Init (data, guiPage);

        States[(int)EActorState.Idle] = new ShipIdleState(this);
        States[(int)EActorState.MoveToUsePathNode] = new ShipMoveToUsePathState(this);
	}
    #endregion inherited

    //for outside init
    public void InitShip(ShipType inShipType)
    {
        shipType = inShipType;

        switch (shipType)
        {
            case ShipType.Gift:
                // currentCount must be between 0 and 2 here, since it indexes the three route
                // names.
                nodeList = Singleton<GameInfo>.instance.GetPathNodeList(nodeNames[currentCount]);
                if (nodeList.Length > 0)
                {
                    gameObject.transform.position = nodeList[0];
                    currentPathIndex = 0;
                    StateMachine.ChangeState(GetNewState(EActorState.MoveToUsePathNode));
                }
                break;
            case ShipType.Wish:
                // The waiting flag is set here, so LateUpdate handles taps even though this ship
                // stays in Idle instead of moving.
                waitingInteraction = true;
                currentCount = 2;
                nodeList = Singleton<GameInfo>.instance.GetPathNodeList(nodeNames[currentCount]);
                if (nodeList.Length > 0)
                {
                    gameObject.transform.position = nodeList[0];
                    gameObject.transform.localRotation = Quaternion.Euler(0f, 110f, 0);
                    currentPathIndex = 0;
                    StateMachine.ChangeState(GetNewState(EActorState.Idle));
                }
                break;
        }
        // Both calls run after the switch, so the tooltip cell and visibility follow the type just
        // set. Any other ShipType skips route setup but still gets a tooltip.
        CreateShip();
        CheckToolTip();
    }

    private void CreateShip()
    {
        GUIControllerBase ctrl = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/ShipPopup", this, ATTACHTYPE.Exclamation);
        mToolTip = ctrl.gameObject;

        // The harvestImage sprite inside the attached popup shows a different cell for each ship
        // type.
        SimpleSprite img = mToolTip.transform.FindChild("harvestImage").GetComponent<SimpleSprite>();
        switch (shipType)
        {
            case ShipType.Gift:
                img.SetLowerLeftPixel(mvGift * 64f);
                break;

            case ShipType.Wish:
                img.SetLowerLeftPixel(mvWish * 64f);
                break;
        }
    }

    private void CheckToolTip()
    {
        // Nothing happens while no tooltip exists, which includes after GoToSea has destroyed it.
        if (mToolTip == null)
            return;

        switch (shipType)
        {
            case ShipType.Gift:
                if (ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult != null
                    && ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult.Count > 0)
                {
                    mToolTip.SetActiveRecursively(true);
                }
                else
                {
                    mToolTip.SetActiveRecursively(false);
                }
                break;

            case ShipType.Wish:
                // The time since wish.Key is compared with 24*60*60 = 86400. With timestamp 200000
                // and wish.Key 150000, 50000 has passed, so the tooltip stays hidden.
                if (Singleton<UserInfo>.instance.timestamp - Singleton<UserInfo>.instance.wish.Key < 24 * 60 * 60)
                {
                    mToolTip.SetActiveRecursively(false);
                }
                else
                {
                    mToolTip.SetActiveRecursively(true);
                }
                break;
        }
    }

    public void GoToSea()
    {
        waitingInteraction = false;
        // This uses whatever route currentCount points to: 1 for a Gift ship that has waited, 2
        // for a Wish ship.
        nodeList = Singleton<GameInfo>.instance.GetPathNodeList(nodeNames[currentCount]);

        if (mToolTip != null)
            Destroy(mToolTip);

        if (nodeList.Length > 0)
        {
            currentPathIndex = 0;
            StateMachine.ChangeState(GetNewState(EActorState.MoveToUsePathNode));
        }
    }

    void LateUpdate()
    {
        // Taps are handled only while the ship is waiting, the main scene is active and the land
        // is in its normal build state.
        if (waitingInteraction && GlobalSceneController.instance.currentScene == SceneType.Main
            && ManagerBase<LandMgr>.instance.state == LandMgr.EBuildState.BuildState_Normal)
        {
            CheckToolTip();

            // A tap counts only when it ends with this ship as the first picked object and no UI
            // picked in front of it, and isClick then confirms it.
            if (TempUtil.GetTouchUp(0) && ManagerBase<PickController>.instance.GetFirstGameObject() != null
                    && ManagerBase<PickController>.instance.GetFirstGameObject() == gameObject
                    && ManagerBase<PickController>.instance.firstUI == null)
            {
                if (ManagerBase<PickController>.instance.isClick(gameObject))
                {
                    OpenCurrentPage(shipType);
                }
            }
        }

        if (wishPopup != null)
        {
            double interval = 24 * 60 * 60;
            // The remaining time is one day minus the time since wish.Key. With 21600 elapsed,
            // remain is 64800 and the bar shows 1 - 0.75 = 0.25.
            double remain = interval - (ManagerBase<LandMgr>.instance.dMainTime - Singleton<UserInfo>.instance.wish.Key);

            wishPopup.progressBar.Value = (float)(1.0 - (remain / interval));
            wishPopup.SetTimeText(CustomTimer.GetStringTime((int)remain));
        }
    }

    public void OpenCurrentPage(ShipType type)
    {
        switch (type)
        {
            case ShipType.Gift:
                OpenGiftGUI();
                break;

            case ShipType.Wish:
                OpenWishGUI();
                break;

            default:
                Debug.LogWarning("ShipPage OpenCurrentPage() : Wrong ShipType!!! " + type);
                break;
        }
    }

    public void OpenGiftGUI()
    {
        EZGUIController.instance.IsIndiCator(false);
        UIManager.instance.AllUnlockInput();

        if (ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult != null
            && ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult.Count > 0)
        {
            // CheckToolTip is handed to the page with its data, so the page can re-check the
            // tooltip.
            ManagerBase<UIFullController>.instance.ShowGiftPage().SetData(ReqGiftPage.TYPE.SEND, CheckToolTip);
        }
        else
        {
            // With no received gifts, an error box with an OK button is shown instead of the page.
            PopupTypeWarning popup = GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50341).explanation, Singleton<LanguageMgr>.instance.GetEtc(50510).explanation, null, null, null);
            popup.SetButtonType(ButtonType.okay);
        }
    }

    public void OpenWishGUI()
    {
        EZGUIController.instance.IsIndiCator(false);
        UIManager.instance.AllUnlockInput();
        // if time is not passed yet
        if (Singleton<UserInfo>.instance.timestamp - Singleton<UserInfo>.instance.wish.Key < 24 * 60 * 60)
        {
            double interval = 24 * 60 * 60;
            double remain = interval - (Singleton<UserInfo>.instance.timestamp - Singleton<UserInfo>.instance.wish.Key);

            // The popup is kept in wishPopup so LateUpdate updates its bar and time text each
            // frame, until either button clears the field.
            wishPopup = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress2D);
            wishPopup.SetTimeText(CustomTimer.GetStringTime((int)remain));
            // The starting bar is remain over interval, for example 64800 / 86400 = 0.75.
            wishPopup.progressBar.Value = (float)(remain / interval);
            wishPopup.SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50341).explanation);
            wishPopup.SetProductType(ProductType.oldDrum);
            wishPopup.SetExplanationMaxWidth(296);
            wishPopup.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50008).explanation);
            wishPopup.SetButtonType(ButtonType.okay);
            wishPopup.SetButtonClick(delegate
            {
                wishPopup = null;
            });
            wishPopup.SetExitClick(delegate
            {
                wishPopup = null;
            });

            wishPopup.SetImageLowleftSize(Singleton<TableInfo>.instance.GetItemImageSize(wishPopup.image64.transform, Singleton<UserInfo>.instance.wish.Value));
        }
        else
        {
            // Once a full day has passed, the gift page opens in WISH mode with the same tooltip
            // callback.
            ManagerBase<UIFullController>.instance.ShowGiftPage().SetData(ReqGiftPage.TYPE.WISH, CheckToolTip);
        }
    }

    #region State

    public class ShipIdleState : BaseActor.IdleState
    {
        public ShipActor owner;
        public ShipIdleState(ShipActor owner) : base(owner)
        {
            this.owner = owner;
        }
        /// <summary>
        /// Only Enter is overridden here; the rest of the idle behaviour comes from
        /// BaseActor.IdleState.
        /// </summary>
        public override void Enter()
        {
            AnimationController.Play(owner, EAnimNames.idle01, true, false, true);
        }
    }

    public class ShipMoveToUsePathState : BaseActor.MoveToUsePathState
    {
        public ShipActor owner;

        public ShipMoveToUsePathState(ShipActor owner)
            : base(owner)
        {
            this.owner = owner;
        }

        public override void Exit()
        {
            // The first route end (count 0) raises the count to 1 and waits for a tap. Any later
            // route end, including the Wish ship's route 2, destroys the ship.
            if (owner.currentCount == 0)
            {
                owner.currentCount++;
                owner.waitingInteraction = true;
            }
            else
            {
                GameObject.Destroy(owner.gameObject);
            }
        }
    }
    #endregion State
}
