/*
 * Builds and shows the game's popups. GUIPopupController's static constructor supplies a single
 * shared PopupController, reusing one found in the scene or creating a GameObject for it. Most
 * factory methods follow the same path: Setting plays the popup sound and, in the Main scene,
 * grabs the click object and freezes the camera. The method then loads a prefab through
 * GUIControlMgr.AddPopUpObj, fetches its typed component, fills it with texts, states and
 * callbacks, and returns it. A few methods keep state so that only one inline web view, gate
 * notice or nickname check exists at a time. Static helpers reach the instance methods through
 * GUIPopupController.instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popup창을 띄우는 컨트롤러
/// </summary>
public class GUIPopupController
{
	/// <summary>
	/// Runs once, before the first use of instance, so every caller shares the PopupController
	/// chosen here.
	/// </summary>
	static GUIPopupController()
	{
		instance = UnityEngine.Object.FindObjectOfType(typeof(PopupController)) as PopupController;
		if(instance == null)
		{
			instance = new GameObject("GlobalPopupController", typeof(PopupController)).AddComponent<PopupController>();
		}
	}
	public static PopupController instance{get; private set;}
}

public class PopupController : MonoBehaviour
{
	public GameObject mExitPopup;

	/// <summary>
	/// Only the sound plays outside the Main scene. In Main, the camera is frozen only when a main
	/// camera with a CameraController exists, so scenes without one skip that step.
	/// </summary>
	static void Setting()
	{
		SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.popup);

		if(GlobalSceneController.instance.currentScene != SceneType.Main)
			return;

		ManagerBase<PickController>.instance.GetClickObj();

		if(Camera.main != null && Camera.main.GetComponent<CameraController>() != null)
		{
			Camera.main.GetComponent<CameraController>().isFreezed = true;
		}
	}

	public void CreateNPCInfoPopup(long _fidx, string _name)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_NPCInfo");
		popUpObject.GetComponent<PopupTypeNPCInfo>().SetObject(_fidx, _name);
	}

	/// <summary>
	/// The Crops full-screen object is set before the warning opens. The box then gets an okay
	/// button only, so the caller has no callback to react to.
	/// </summary>
	public static void CreateWokerLimitPopup()
	{
		//건설 창 닫기
		ManagerBase<GUIControlMgr>.instance.SetFullObj("UI_Prefab/Crops");
		
		//팝업
		PopupTypeWarning popUp = GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50057).explanation, Singleton<LanguageMgr>.instance.GetEtc(50003).explanation);
        popUp.SetButtonType(new ButtonType[]{ ButtonType.okay });
	}

	/// <summary>
	/// Forwards a null action, so the popup's purchaseBtnClick ends up cleared.
	/// </summary>
	public static Popup_LackOfMoney CreateHeartLimitPopup()
	{
		Setting();

		return CreateHeartLimitPopup(null);
	}

	/// <summary>
	/// A null afterAction is allowed and is stored as is on purchaseBtnClick.
	/// </summary>
	public static Popup_LackOfMoney CreateHeartLimitPopup(System.Action afterAction)
	{
		Setting();

		//팝업 오픈
        Popup_LackOfMoney popup = GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.heart);
        popup.purchaseBtnClick = afterAction;

		return popup;
	}

	public PopUpTypeRange CreatePopup_Range()
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Range");
		return popUpObject.GetComponent<PopUpTypeRange>();
	}

	/// <summary>
	/// If the prefab lacks the component, the result is null and Set is skipped, so callers must
	/// check for null.
	/// </summary>
	public Popup_FactoryIngredient CreatePopup_FactoryIngredient(string title, string explanation, List<REQUIRE_COUNTINFO> reqCountList, int _facToryGainItemIndex)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/Popup_FactoryIngredient");
		Popup_FactoryIngredient popup = popUpObject.GetComponent<Popup_FactoryIngredient>();
		if(popup != null)
		{
			popup.Set(title, explanation, reqCountList, _facToryGainItemIndex);
		}
		return popup;
	}

	public Popup_Allimmediate CreatePopup_Allimmediate(string cropName, int pearlCount, int index, bool isAll = false)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/Popup_Allimmediate");
		Popup_Allimmediate popup = popUpObject.GetComponent<Popup_Allimmediate>();
		if(popup != null)
		{
			popup.Set(cropName, pearlCount, index, isAll);
		}
		return popup;
	}

	public void CreatePopup_QuestAlert(PopupTypeQuestInfo.PearlInfo info, System.Action<PopupTypeQuestInfo.PearlInfo> resultFunc)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/Quest/PopupObject_QuestAlert");
		popUpObject.GetComponent<PopupTypeQuestAlert>().SetCondition(info, resultFunc);
	}

	/// <summary>
	/// For the GiftPearl state, Set is skipped and the popup is returned for the caller to fill.
	/// Every other state is applied here.
	/// </summary>
	public Popup_LackOfMoney CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState state)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/Popup_LackOfMoney");
		Popup_LackOfMoney popup = popUpObject.GetComponent<Popup_LackOfMoney>();

		if(popup != null)
		{
			if(state != Popup_LackOfMoney.LackState.GiftPearl)
				popup.Set(state);
		}

		return popup;
	}

	public GiftPearl_Message CreatePopup_GiftPearlMessage()
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/GiftPearl_Message");
		GiftPearl_Message popup = popUpObject.GetComponent<GiftPearl_Message>();
		
		return popup;
	}

	/// <summary>
	/// Shares its component type with CreateDesignateProgressPopup below. Only the prefab differs.
	/// </summary>
	public PopupTypeProgress_Renew CreateProgressPopup_Renew(ProgressType_R type)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Progress");
		popUpObject.GetComponent<PopupTypeProgress_Renew>().SetObject(type);
		return popUpObject.GetComponent<PopupTypeProgress_Renew>();
	}

	public PopupTypeProgress_Renew CreateDesignateProgressPopup(ProgressType_R type)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_DesignateProgress");
		popUpObject.GetComponent<PopupTypeProgress_Renew>().SetObject(type);
		return popUpObject.GetComponent<PopupTypeProgress_Renew>();
	}

	/// <summary>
	/// The title goes both to titleName and to its child "shadow" text so the two always match. The
	/// explanation keeps the prefab's current explanation color. No buttons are set here, so
	/// callers choose them.
	/// </summary>
	public PopupTypeWarning CreateMessageBox(string title, string explanation)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Warning");
		PopupTypeWarning warning = popUpObject.GetComponent<PopupTypeWarning>();
		warning.titleName.Text = title;
		warning.titleName.transform.FindChild("shadow").GetComponent<SpriteText>().Text = title;
		warning.SetExplanation(explanation, warning.explamation.Color);
		return warning;
	}

	/// <summary>
	/// The button layout follows button2Action. For example, passing only button1Action gives a
	/// single okay button, while adding button2Action gives okay and cancel. A null button1Action
	/// still leaves the okay button shown.
	/// </summary>
	public PopupTypeWarning CreateErrorMessageBox(string title, string explanation, System.Action button1Action = null, System.Action button2Action = null, System.Action ExitAction = null)
	{
		Setting();
		PopupTypeWarning warning = CreateMessageBox(title, explanation);

		warning.button1Click = button1Action;
		warning.button2Click = button2Action;
		warning.exitClick = ExitAction;

		if(button2Action != null)
		{
			warning.SetButtonType(new ButtonType[]{ ButtonType.okay, ButtonType.cancel });
		}
		else
		{
            warning.SetButtonType(new ButtonType[]{ ButtonType.okay });
		}

		return warning;
	}

	/// <summary>
	/// Runs without Setting, so there is no sound or camera freeze, and only mUrl is written to the
	/// popup.
	/// </summary>
	public MaintenanceScene CreateMaintenanceBox(string url, double beginDate , double endDate, System.Action button1Action = null)
	{
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/Maintenance_bg");
		MaintenanceScene popup = popUpObject.GetComponent<MaintenanceScene>();
		popup.mUrl = url;
		return popup;

	}

	/// <summary>
	/// The sale gold arrives already formatted as a string. The buttons are laid out as cancel then
	/// sell.
	/// </summary>
	public PopupTypeBuildSell CreateBuildSellPopup(string title, string explanation,  string _sellGold)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_BuildSell");
		PopupTypeBuildSell popUpType = popUpObject.GetComponent<PopupTypeBuildSell>();
		popUpType.SetObject(popUpObject);
		popUpType.SetBuildGold(_sellGold);
		popUpType.SetTitle(title);
		popUpType.SetExplanation(explanation);
		popUpType.SetbuildSell(Singleton<LanguageMgr>.instance.GetEtc(50920).explanation);

		popUpType.SetButtonType(new ButtonType[]{ ButtonType.cancel, ButtonType.sell });

		return popUpType;
	}

	/// <summary>
	/// Only ATK and DEF pick an explanation text, so any other UpgradeType leaves the prefab's
	/// explanation unchanged. SetImage and the buttons, upgrade then cancel, apply to every type.
	/// </summary>
	public PopupTypeWarning CreateUpgradeMessageBox(string title, string detailexplanation, TemplePage.UpgradeType type, System.Action button1Action = null, System.Action button2Action = null, System.Action ExitAction = null)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_UpgradeWarning");
		PopupTypeWarning warning = popUpObject.GetComponent<PopupTypeWarning>();

		warning.titleName.Text = title;
		warning.titleName.transform.FindChild("shadow").GetComponent<SpriteText>().Text = title;

		switch(type)
		{
		case TemplePage.UpgradeType.ATK: warning.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50033).explanation, warning.explamation.Color); break;
		case TemplePage.UpgradeType.DEF: warning.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50034).explanation, warning.explamation.Color); break;
		}

		warning.SetDetailexplanation(detailexplanation);

		warning.SetImage(type);
		warning.button1Click = button1Action;
		warning.button2Click = button2Action;
		warning.exitClick = ExitAction;

        warning.SetButtonType(new ButtonType[]{ ButtonType.upgrade, ButtonType.cancel });
        
		return warning;
	}

	/// <summary>
	/// The title, its shadow and the explanation come from fixed LanguageMgr entries. The
	/// explanation uses the overload without a color.
	/// </summary>
	public PopupTypeWarning CreateInvenExpand(System.Action button1Action = null, System.Action button2Action = null, System.Action ExitAction = null)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Warning");
		PopupTypeWarning warning = popUpObject.GetComponent<PopupTypeWarning>();

		warning.titleName.Text = Singleton<LanguageMgr>.instance.GetEtc(50068).explanation;
		warning.titleName.transform.FindChild("shadow").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50068).explanation;

        warning.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50583).explanation);
        
		warning.button1Click = button1Action;
		warning.button2Click = button2Action;
		warning.exitClick = ExitAction;

        warning.SetButtonType(new ButtonType[]{ ButtonType.buy, ButtonType.cancel });
        
		return warning;
	}

	/// <summary>
	/// Works like CreateMessageBox on its own prefab, with callbacks attached and a fixed okay and
	/// cancel pair.
	/// </summary>
	public PopupTypeMakeWarning_BoardConfirm CreateBoardConfirm(string title, string explanation, System.Action button1Action = null, System.Action button2Action = null, System.Action ExitAction = null)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Warning_BoardConfirm");
		PopupTypeMakeWarning_BoardConfirm warning = popUpObject.GetComponent<PopupTypeMakeWarning_BoardConfirm>();
		warning.titleName.Text = title;
		warning.titleName.transform.FindChild("shadow").GetComponent<SpriteText>().Text = title;
		
		warning.SetExplanation(explanation, warning.explamation.Color);
		
		warning.button1Click = button1Action;
		warning.button2Click = button2Action;
		warning.exitClick = ExitAction;
		
		warning.SetButtonType(new ButtonType[]{ ButtonType.okay, ButtonType.cancel });
		
		return warning;
	}
	
	/// <summary>
	/// The confirm callback receives two flags and the recipe, unlike the plain actions on the
	/// other popups.
	/// </summary>
	public PopupTypeMakeWarning CreateConfirmMakeBox(TableInfo.ProductRecipeInfo info, bool Isbuild, System.Action<bool, bool, TableInfo.ProductRecipeInfo> button1Action = null , 
	                                                 System.Action button2Action = null, System.Action ExitAction = null)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_MakeWarning");
		PopupTypeMakeWarning confirmPanel = popUpObject.GetComponent<PopupTypeMakeWarning>();
		confirmPanel.SetInfo(info, Isbuild);

		confirmPanel.SetButtonType(new ButtonType[]{ ButtonType.okay, ButtonType.cancel });

		confirmPanel.button1Click = button1Action;
		confirmPanel.button2Click = button2Action;
		confirmPanel.exitClick = ExitAction;
		
		return confirmPanel;
	}

    public HeartBoxControllPage GetHeartBoxPage()
    {
        Setting();
        GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_HeartBox1");
        return popUpObject.GetComponent<HeartBoxControllPage>();
    }

	/// <summary>
	/// Setting runs before the structure check, so when the selected farm object isn't a
	/// StructureController, the sound and camera freeze still happen but null is returned and no
	/// popup is made. The request index gets 1000 added when paying with cash, so recipe 7 is sent
	/// as 1007. SimulatItem is passed in as the reply callback. The AddItem event fires right away,
	/// before any reply.
	/// </summary>
	public PopupTypeMakeProgress CreateMakeProgress(TableInfo.ProductRecipeInfo info, bool IsCash, bool IsBuild, 
	                                                System.Action button1Action = null , System.Action completeAction = null)
	{
		Setting();
		StructureController structure = ManagerBase<LandMgr>.instance.selectedFarmObj as StructureController;
		if(structure == null) return null;

		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_MakeProgress");
		PopupTypeMakeProgress popup = popUpObject.GetComponent<PopupTypeMakeProgress>();

		popup.SetInfo(info, IsBuild);
		popup.UseCash(IsCash);

		popup.button1Click = button1Action;
		popup.complete = completeAction;

		ProtocolMgr.instance.itemProtocol.ReqCombineItem(structure.mBldgIdx, IsCash == true ? info.index + 1000 : info.index, new System.Action<int, int>(popup.SimulatItem));

		EventSystem.instance.Notify(GameEventID.AddItem, info.productItemIndex, 1, 0);

		return popup;
	}

	/// <summary>
	/// Returns whatever SetObject returns, and it is handed the popup's own GameObject.
	/// </summary>
	public PopupTypeAlba_Req CreateAlbaPopup_Req(long fidx, long bldgIdx, string name)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_AlbaReq");
		return popUpObject.GetComponent<PopupTypeAlba_Req>().SetObject(popUpObject, fidx, bldgIdx, name);
	}

	/// <summary>
	/// The slider's maximum comes from the item data. The stored sellAction is given the item and a
	/// count.
	/// </summary>
	public void CreateSellSliderPopup(ItemBase data, bool IsBuilding, System.Action<ItemBase, int> sellAction)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_SellSlider");
		PopupTypeSellSlider popup = popUpObject.GetComponent<PopupTypeSellSlider>();
		popup.SetMaxCount(data);
		popup.SetIcon(IsBuilding);
		popup.mSellAction = sellAction;
	}

	public PopupTypeUpgrade CreateUpgradePopup()
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Upgrade");
		return popUpObject.GetComponent<PopupTypeUpgrade>().SetObject(popUpObject);
	}

    /// <summary>
    /// The present and notice popups share the PresentPage component and differ only in prefab.
    /// </summary>
    public PresentPage CreatePresentPopup()
    {
        Setting();
        GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/Present_Popup");
        return popUpObject.GetComponent<PresentPage>();
    }

	public PresentPage CreateNoticePopup()
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/Notice_Popup");
		return popUpObject.GetComponent<PresentPage>();
	}

	public PopupTypeAlba_Renew CreateAlbaPopup_Renew(long fidx, long bldgIdx, string name)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Alba");
		return popUpObject.GetComponent<PopupTypeAlba_Renew>().SetObject(popUpObject, fidx, bldgIdx, name);
	}

	/// <summary>
	/// The popup is cached on GameInfo and made only while that reference is null. Unity's null
	/// check also counts a destroyed object as null, so a new one is then created. Setting still
	/// runs on every call.
	/// </summary>
	public GameObject CreateNickNameCheck()
	{
		Setting();
		if(Singleton<GameInfo>.instance.NickNameCheck == null)
			Singleton<GameInfo>.instance.NickNameCheck = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/NickNameCheck");

		print("NickCheck : " );
		return Singleton<GameInfo>.instance.NickNameCheck;
	}

	public PopupTypeProgressSocial CreateSocialProgressPopup(long fidx, long bldgIdx, string name, Transform photo)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_ProgressSocial");
		return popUpObject.GetComponent<PopupTypeProgressSocial>().SetObject(popUpObject, fidx, bldgIdx, name, photo);
	}

	public PopupTypeHero CreateHeroPopup(PopupTypeHero.PopupHeroState state, System.Action button1Action = null , System.Action button2Action = null, System.Action exitAction = null)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Hero");

		PopupTypeHero popup = popUpObject.GetComponent<PopupTypeHero>();
		popup.SetState(state);
		popup.button1Click = button1Action;
		popup.button2Click = button2Action;
		popup.exitClick = exitAction;

		return popup;
	}

	public PopupTypeBoard CreateBoardPopup(PopUpBoardType type)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_board");

		return popUpObject.GetComponent<PopupTypeBoard>().SetObject(type);
	}

	public void CreateBuyMiniProfilePopup(TableInfo.MiniProfileInfo info, Texture userPic, System.Action<int> buyEventAction)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_BuyMiniProfile");
		popUpObject.GetComponent<PopupTypeBuyMiniProfile>().SetData(info, userPic, buyEventAction);
	}

	public void CreateDetailPhotoPopup(Material mtrl) 
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_DetailPhoto");
		popUpObject.GetComponent<PopupTypeDetailPhoto>().SetPhoto(mtrl);
	}

	public void CreateSNSRewardItem(string name, SNSInvitePage.InviteType type , int point ,List<PopupTypeSNSRewardItem.SNSRewardItem> rewarditem)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_KaKaoItem");
		PopupTypeSNSRewardItem popup = popUpObject.GetComponent<PopupTypeSNSRewardItem>();

		popup.SetData(name, type, point, rewarditem);
	}

	/// <summary>
	/// These references and the flag back the one-at-a-time checks below. m_bIsWebView is set true
	/// when a web view opens and is changed only through SetWebView.
	/// </summary>
	GameObject m_InlineWebViewPopupObject = null;
	GameObject m_GateNoticePopupObject = null;
	bool m_bIsWebView = false;

	/// <summary>
	/// Returns null when a web view already exists. For a non-notice request, it also returns null
	/// when a panel is open or the marketing popup option is off, so notices bypass those two
	/// checks only. Setting runs only after the checks pass, and the prefab is instantiated
	/// directly rather than through AddPopUpObj.
	/// </summary>
	public PopupTypeInlineWebView CreateInlineWebView(string url, bool isNotice = false)
	{
		if(m_InlineWebViewPopupObject != null)
			return null;

		if(EventSystem.instance.panelMgr.curPanel != null && !isNotice)
			return null;

		if(!Singleton<OptionMgr>.instance.GetMarketingPopup() && !isNotice)
			return null;

		Setting();
		m_InlineWebViewPopupObject = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/PopupObject_InlineWebView")) as GameObject;
		PopupTypeInlineWebView popup = m_InlineWebViewPopupObject.GetComponent<PopupTypeInlineWebView>();
		
		popup.InitUI(url, isNotice);
		
		if(popup != null)
		{
			m_bIsWebView = true;
		}

		return popup;
	}

	/// <summary>
	/// Returns null when a gate notice already exists, when its option is off, or when isGateNoti
	/// is false. Only then does Setting run and the popup get made.
	/// </summary>
	public PopupTypeCyronexGate_Notice CreateCyronexGateNotice(bool isGateNoti)
	{
		if(m_GateNoticePopupObject != null)
			return null;

		if(!Singleton<OptionMgr>.instance.GetGateNoticePopup())
            return null;

		if(!isGateNoti)
			return null;

		Setting();
		m_GateNoticePopupObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/GateNotice/PopupObject_CyronexGate_Notice");
		PopupTypeCyronexGate_Notice popup = m_GateNoticePopupObject.GetComponent<PopupTypeCyronexGate_Notice>();
		
		return popup;
	}
	public GameObject GetGateNotice(){return m_GateNoticePopupObject;}
	public GameObject GetInLineWebView(){return m_InlineWebViewPopupObject;}
	public void SetWebView(bool bIsWebView){m_bIsWebView = bIsWebView;}
	public bool IsWebView(){return m_bIsWebView;}

	/// <summary>
	/// Uses a fixed base URL rather than the network's web view URL, with requestType 201. The user
	/// values are escaped, but smsCode is appended as given.
	/// </summary>
	public string GetJoinSMSUrl(string smsCode)
	{
		string tempURL = "http://m.platformdev.example:8088/?";
		string url = tempURL + "gameCode="
			+ Singleton<UserInfo>.instance.gameCode + "&appID=" 
				+ WWW.EscapeURL(Singleton<UserInfo>.instance.uuid) + "&deviceID=" 
				+ WWW.EscapeURL(Singleton<UserInfo>.instance.macAddress) + "&gUid=" 
				+ WWW.EscapeURL(Singleton<UserInfo>.instance.guid.ToString()) + "&requestType=201"
				+ "&smsCode=" + smsCode;
		
		return url;
	}

	/// <summary>
	/// Shows the gold state of the lack-of-money popup and discards the returned popup.
	/// </summary>
	public void CreateGoldLimitPopup()
	{
		CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.gold);
	}

	public void CreateCouponItem(int type, int itemIndex, int itemCount)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_CouponItem");
		popUpObject.GetComponent<PopupTypeCouponItem>().SetItemInfo(type, itemIndex, itemCount);
	}

	public void CreateCoupon()
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_Coupon");
	}
	
	public void CreateInvite()
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_InviteCode");
	}
	
	public void CreateInviteItem(List<ItemBase.inviteRewardData> rewardList)
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_InviteItem");
		popUpObject.GetComponent<PopupTypeInviteItem>().SetItemInfo(rewardList);
	}
	
	/// <summary>
	/// Both strings start with the product name and a space. The okay callback does nothing, so the
	/// box just closes. Input is unlocked as soon as the box is shown.
	/// </summary>
	public void PurchaseSuccessPopup()
	{
		PopupTypeWarning popUp = GUIPopupController.instance.CreateMessageBox(GlobalSceneController.instance.ProductName + " " + Singleton<LanguageMgr>.instance.GetEtc(50085).explanation, GlobalSceneController.instance.ProductName + " " + Singleton<LanguageMgr>.instance.GetEtc(50086).explanation);
		
		popUp.SetButtonType(new ButtonType[]{ ButtonType.okay });
		
		popUp.button1Click = () => 
		{
			return;
		};
		
		UIManager.instance.UnlockInput();
	}
	
	/// <summary>
	/// Mirrors PurchaseSuccessPopup with the failure texts.
	/// </summary>
	public void PurchaseFailPopup()
	{
		PopupTypeWarning popUp = GUIPopupController.instance.CreateMessageBox(GlobalSceneController.instance.ProductName + " " + Singleton<LanguageMgr>.instance.GetEtc(50087).explanation, GlobalSceneController.instance.ProductName + " " + Singleton<LanguageMgr>.instance.GetEtc(50088).explanation);
		
		popUp.SetButtonType(new ButtonType[]{ ButtonType.okay });
		
		popUp.button1Click = () => 
		{
			return;
		};
		
		UIManager.instance.UnlockInput();
	}
	
	public void OpenPurchaseWaitPopup()
	{
	}
	
	public void ClosePurchaseWaitPopup()
	{
	}
	
	public void PurchaseUnknownPopup()
	{
	}
	
	public void PurchaseDuplicatePopup()
	{
	}

	/// <summary>
	/// Shares its prefab and component with CreatePurchaseLawPopup below, and only the LanguageMgr
	/// entries differ.
	/// </summary>
	public void CreateCommecialLawPopup()
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_CommecialLaw");
		CommecialLaw popUp = popUpObject.GetComponent<CommecialLaw>();		
		popUp.SetTitleAndExplain(Singleton<LanguageMgr>.instance.GetEtc(50933).explanation,Singleton<LanguageMgr>.instance.GetEtc(50934).explanation);
	}

	public void CreatePurchaseLawPopup()
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_CommecialLaw");
		CommecialLaw popUp = popUpObject.GetComponent<CommecialLaw>();		
		popUp.SetTitleAndExplain(Singleton<LanguageMgr>.instance.GetEtc(51003).explanation,Singleton<LanguageMgr>.instance.GetEtc(51004).explanation);
	}

	/// <summary>
	/// Runs without Setting, so no sound or camera freeze accompanies this popup.
	/// </summary>
	public void CreateRewardPopup_Promotion(int itemCount)
	{
		GameObject popObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_ReceiveItem_PromotionReward");
		popObject.GetComponent<Popup_PromotionRewardPage>().SetData(itemCount);
	}



/// <summary>
/// A general route for any popup page. It loads the prefab at path and returns its component of
/// type T, or null if the prefab has none.
/// </summary>
public T CreatePopupPage<T>(string path) where T : Component
	{
		Setting();
		GameObject popUpObject = ManagerBase<GUIControlMgr>.instance.AddPopUpObj(path);

		T returnPopup = popUpObject.GetComponent<T>();

		return returnPopup;
	}
}
