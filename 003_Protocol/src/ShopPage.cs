// 상점 페이지 스크립트.
using VK;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 상점 UI 상태
public class ShopPage : GUIControllerBase
{
    #region Member Variable
    // 스크롤 아이템 최대 크기
    const float MaxItemSize = 253f;
    // 가려진 이미지를 앞으로 당기는 값
    const int MaxForward = 150;

    // 별 과금 상점 타입 버튼들
    public enum Btn
    {
        /// <summary>
        /// The members keep their default ordinals, Exit being 0 and each later member one higher.
        /// The code casts these ordinals to int and compares them with the button numbers that
        /// ShopBtns passes to btnClick. Reordering or inserting members changes which button opens
        /// which list.
        /// </summary>
        Exit,                   // x버튼
        farming,                // 농작물 버튼
        factory,                // 제조소 버튼
        industry,               // 금전채집 버튼
        industry_pearl,         // 진주채집 버튼
        deco,                   // 장식품 버튼
        deco2,                  // 일반장식품
        eventPack,              // 이벤트 상품
        pearl,                  // 진주 상품
        smithy,                 // 대장간
        lumbermill,             // 벌목장
        returnToShopMain,       // 뒤로가기
    }

    // 별 과금 상점 버튼 상태
    public enum BtnsState
    {
        /// <summary>
        /// SetBtns takes one of these values. It picks the prefab to load, and it decides whether
        /// the buttons act as the main shop (IsShop true) or as a single fixed tab (IsShop false).
        /// </summary>
        shop,                   // 건물 상점
        lumbermill,             // 벌목장
        smithy,                 // 대장간
        coinshop,               // 별 과금 상점
    }

    // 재화 정보 오브젝트
    public GameObject mCoinInfoObj;
    // 타이틀 오브젝트
    public GameObject mTitleObj;
    // 버튼 오브젝트
    public GameObject mBtnObj;

    // 건물 정보 오브젝트 리스트
    public GameObject[] BuildExplainObject;

    // 제조 정보 오브젝트
    public GameObject MakeExplainObject;

    // 상점 스크롤 리스트
    public ShopScrollPage mScrolllist;

    // 상점을 닫을 때 실행할 액션
    public Action ExitAction;

    // 별 과금 상점 설명 텍스트
    public SpriteText mExplain;

    /// <summary>
    /// Holds the recipe that a smithy make button picked last. MakebtnClick and
    /// MakeImmediateBtnClick set it before they hand it to MakeProtocol or the confirm box. The
    /// lumbermill handlers pass their recipe on directly and do not touch it.
    /// </summary>
    TableInfo.ProductRecipeInfo mTempLumbermillinfo;

    /// <summary>
    /// The three lists are pools of list-item objects, one pool per list kind. Each rebuild reuses
    /// the item at the same position and instantiates a new one only when the pool is too short.
    /// Delete reparents every pooled item under this page so that they are destroyed with it.
    /// </summary>
    List<IUIListObject> mStoreItemList; // 별 과금 상점 리스트
    List<IUIListObject> mSmithyItemList; // 대장간 리스트
    List<IUIListObject> mLumbermilltemList; // 벌목장 리스트
    /// <summary>
    /// The object the explanation panel shows now. ExplainShowData compares it by reference to skip
    /// repeated calls for the same item. Refresh casts it back to a recipe in the smithy and
    /// lumbermill states.
    /// </summary>
    object CurrentData;

    /// <summary>
    /// Maps a product id to how many times the player has bought it. StartShopPage fills it from
    /// the server before the store list is built, and the coupon purchase adds one to it locally.
    /// StoreItemBlock reads it for every store row, so it must be filled before SetScrollStore
    /// runs.
    /// </summary>
    public Dictionary<string, long> mPurchaseHistory;

    // 현재 설명 상태
    ExplainState curentState;

    // 상점 화면 전환 시 켜고 끌 오브젝트
    List<GameObject> mOnOffObjects;

    /// <summary>
    /// Per-unit price and quantity of the last real-money product, set in SelectedStoreitem when
    /// the country is Japan. The purchase-finished callback reads them later to report the payment.
    /// They are static, so the values carry over between page instances.
    /// </summary>
    public static float mPrice;
    public static int mQuantity;
    #endregion

    #region Unity
    /// <summary>
    /// Setup runs in a fixed order. InitMember creates the item pools before anything can fill
    /// them, SetCoinInfo shows the balances, and InitScroll wires the list callbacks. ShopEvent is
    /// pointed at SetCoinInfo so that a finished purchase refreshes the balances. The billing
    /// callbacks are registered, and billing is started, only when the purchase type is GooglePlay.
    /// </summary>
    void Start()
    {
        // Widens the explanation text by half the extra screen width, the same half-width shift
        // that InitMakeExplainPos and SetBtns use for their panels.
        mExplain.maxWidth += ManagerBase<GUIControlMgr>.instance.differWidth * 0.5f;
        InitMember();
        SetCoinInfo();
        InitScroll();
        InitMakeExplainPos();
        InAppBilling.ShopEvent = SetCoinInfo;

        if (GlobalSceneController.instance.purchaseType == PurchaseType.GooglePlay)
        {
            // Runs when billing setup completes. It only releases the input lock and logs the
            // JSON.
            InAppBilling.OnIabSetupFinishCallBack = delegate(string json)
            {
                UIManager.instance.UnlockInput();

                Debug.Log("OnIabSetupFinishCallBack : " + json.ToString());
            };

		/// <summary>
		/// 인앱 결제 요청 콜백 부분.
		// 결제가 끝나면 이쪽으로 오게됨.
		// 결제 성공이나 실패시 구글 계정의 체크상태와, 구글 인벤토리 관련만 한다.
		/// </summary>
            InAppBilling.OnIabPurchaseFinishCallBack = delegate(string purchaseInfo)
            {
                // Called with the literal "Failure" or with a JSON purchase record that holds
                // signedData and signature. Any other value reaches the JSON parse below. On
                // success the signed data is sent to the server, which answers with an errno. That
                // errno decides whether assets are refreshed, the purchase is consumed, or a
                // failure popup is shown.
                Debug.Log("OnIabPurchaseFinishCallBack");
                UIManager.instance.UnlockInput();

                // A failed purchase ends here with a popup. Nothing was sent to the server, so
                // nothing needs to be consumed.
                if ("Failure" == purchaseInfo)
                {
                    GUIPopupController.instance.PurchaseFailPopup();
                    return;
                }

                
                JSONObject json = new JSONObject(purchaseInfo);
                // The signed data and signature are kept on the global controller so that the
                // reporting step below can read the product id again after the server answers.
                GlobalSceneController.instance.signedData = json["signedData"].str;
                GlobalSceneController.instance.signature = json["signature"].str;
				ProtocolMgr.instance.userProtocol.ReqGooglePayment(GlobalSceneController.instance.signedData
																   ,GlobalSceneController.instance.signature
																   ,delegate(JSONObject _PaymentJSon)
				{
					UIManager.instance.UnlockInput();
					GUIPopupController.instance.ClosePurchaseWaitPopup();
					
					// The server sends errno as a number, and it is cast to the Protocol.Errno
					// enum.
					Protocol.Errno err = (Protocol.Errno)(int)(_PaymentJSon["errno"].ln);
					if (err == Protocol.Errno.not_error)
					{
						// Asks the server for fresh asset values. The callback then redraws both
						// the main HUD and this page's balances before it shows the success popup.
						ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Asset, delegate()
						{
							MainHud.instance.coinInfo.SetCoinInfo();
							SetCoinInfo();
							UIManager.instance.UnlockInput();

							// For Japan the purchase record is parsed again to read orderId and
							// productId. The payment is then reported with the per-unit price and
							// quantity that SelectedStoreitem stored in mPrice and mQuantity.
							// Example: a product priced 1200 that grants 120 units reports
							// quantity 120 at 10 per unit.
							if (GlobalSceneController.instance.countryType == CountryType.JAPAN)
							{
							    JSONObject jsonPurchase = new JSONObject(purchaseInfo);
							    JSONObject jsonSignedData = new JSONObject(jsonPurchase["signedData"].str);
								
								Debug.Log(jsonSignedData["orderId"].str);
								Debug.Log(jsonSignedData["productId"].str);
								
							    mTransactionsID = jsonSignedData["orderId"].str;
							    mProductID = jsonSignedData["productId"].str;
								
								Partytrack.sendPayment(mProductID, mQuantity, "JPY", mPrice);
							}

							GUIPopupController.instance.PurchaseSuccessPopup();
						});
						
						// Sets the cash balance at once from the server's "u_pl_i" string. The
						// string must hold an integer, or int.Parse throws. This happens without
						// waiting for the asset request above.
						Singleton<UserInfo>.instance.account.cash = int.Parse(_PaymentJSon["u_pl_i"].str);

						// ShopEvent runs once and is then cleared, so a later purchase does not
						// call back into a page that has already gone.
						if (InAppBilling.ShopEvent != null)
						{
							InAppBilling.ShopEvent();
							InAppBilling.ShopEvent = null;
						}

						// 소모주기!!
						InAppBilling.instance.ConsumeFinish(purchaseInfo);

						JSONObject jsonGooglePlayData = new JSONObject(GlobalSceneController.instance.signedData);
						bool isFind = false;
						
						if (jsonGooglePlayData.HasField("productId") == true)
						{
							// The store table is a Hashtable with integer keys. The loop probes
							// keys 0 through Count inclusive and skips missing keys through
							// Contains. With keys 1..N the last key N is still reached. isFind
							// makes only the first row with a matching productID report its price.
							for (int i = 0 ; i <= Singleton<TableInfo>.instance.storeInfoTable.Count; ++i)
							{
								if (isFind == false)
								{
									if (Singleton<TableInfo>.instance.storeInfoTable.Contains(i) == true)
									{
										TableInfo.StoreInfo _storeInfoTable = (TableInfo.StoreInfo)Singleton<TableInfo>.instance.storeInfoTable[i];
										if (_storeInfoTable.productID == jsonGooglePlayData["productId"].str)
										{
											// Outside Japan the table price string is parsed as a
											// float and reported in KRW.
											if (PlatformMgr.instance.isJapan() == false)
											{
												EtceteraBindingAndroid.SendPaymentInfo ("google", float.Parse(_storeInfoTable.price), "KRW");
											}
											
											isFind = true;
										}
									}
								}
							}
						}
						
						// Clearing the stored pair marks this purchase as fully handled.
						GlobalSceneController.instance.signature = string.Empty;
						GlobalSceneController.instance.signedData = string.Empty;
					}
					else if (err == Protocol.Errno.GooglePayment_Duplicate)
					{
						InAppBilling.instance.ConsumeFinish(purchaseInfo);
					}
					else
					{
						// Any other server error shows the failure popup and drops the pending
						// ShopEvent. The purchase stays unconsumed.
						GUIPopupController.instance.PurchaseFailPopup();
						InAppBilling.ShopEvent = null;
					}
				});
            };      

		/// <summary>
		/// 결제처리에 문제가 생겨처리 되지 못한 결제가 있었다면 이것에 대한 트랜잭션을 이쪽으로 자동으로 호출함.
		/// </summary>
            InAppBilling.OnIabPurchaseMissingFinishedCallBack = delegate(string purchaseInfo)
            {
                // Handles a purchase that the billing service reports as left unfinished. It
                // follows the same server check as the normal callback, but it shows no popups and
                // clears neither ShopEvent nor the stored signature pair. The asset request here
                // has no callback, so the balance is set only from "u_pl_i".
                Debug.Log("OnIabPurchaseMissingFinishedCallBack");

                JSONObject json = new JSONObject(purchaseInfo);
                GlobalSceneController.instance.signedData = json["signedData"].str;
                GlobalSceneController.instance.signature = json["signature"].str;

                ProtocolMgr.instance.userProtocol.ReqGooglePayment(GlobalSceneController.instance.signedData
                                                                   , GlobalSceneController.instance.signature
                                                                   , delegate(JSONObject _PaymentJSon)
                {
                    UIManager.instance.UnlockInput();

                    Protocol.Errno err = (Protocol.Errno)(int)(_PaymentJSon["errno"].ln);
                    if (err == Protocol.Errno.not_error)
                    {
                        ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Asset);
                        Singleton<UserInfo>.instance.account.cash = int.Parse(_PaymentJSon["u_pl_i"].str);
                        if (InAppBilling.ShopEvent != null)
                        {
                            InAppBilling.ShopEvent();
                        }

                        InAppBilling.instance.ConsumeFinish(purchaseInfo);

                        JSONObject jsonGooglePlayData = new JSONObject(GlobalSceneController.instance.signedData);
                        bool isFind = false;

                        if (jsonGooglePlayData.HasField("productId") == true)
                        {
							// Same key scan as in the purchase callback: keys 0 through Count
							// inclusive, and only the first product match reports its price.
							for (int i = 0 ; i <= Singleton<TableInfo>.instance.storeInfoTable.Count; ++i)
							{
								if (isFind == false)
								{
									if (Singleton<TableInfo>.instance.storeInfoTable.Contains(i) == true)
									{
										TableInfo.StoreInfo _storeInfoTable = (TableInfo.StoreInfo)Singleton<TableInfo>.instance.storeInfoTable[i];
										if (_storeInfoTable.productID == jsonGooglePlayData["productId"].str)
										{
											if (PlatformMgr.instance.isJapan() == false)
											{
												EtceteraBindingAndroid.SendPaymentInfo ("google", float.Parse(_storeInfoTable.price), "KRW");
											}
											isFind = true;
										}
									}
								}
                            }
                        }
                    }
                    else if (err == Protocol.Errno.GooglePayment_Duplicate)
                    {
                        InAppBilling.instance.ConsumeFinish(purchaseInfo);
                    }
                });
            };

            // Logs the consume result only.
            InAppBilling.OnConsumeFinishedCallBack = delegate(string message)
            {
                Debug.Log(" OnConsumeFinishedCallBack : " + message);
            };

            // The billing service starts with a key and package name that depend on the country
            // type. This must come after the callbacks above are assigned so that setup and
            // purchase events reach them.
            if (GlobalSceneController.instance.countryType == CountryType.JAPAN)
            {
                InAppBilling.instance.StartBillingService("YOUR_JP_BILLING_PUBLIC_KEY", "YOUR_JP_PACKAGE_NAME");
            }
            else
            {
                InAppBilling.instance.StartBillingService("YOUR_BILLING_PUBLIC_KEY","YOUR_PACKAGE_NAME");
            }



        }
    }

    /// <summary>
    /// Filled in the Japan branch of the purchase callback from the purchase record's orderId and
    /// productId.
    /// </summary>
    public static string mTransactionsID = "1";
    public static string mProductID = "1";
    public static string mPriceCurrency = "JPY";

    #endregion

    #region InitStart
    /// <summary>
    /// Creates empty pools and a blank recipe. Start calls it before InitScroll or any list build
    /// touches the pools.
    /// </summary>
    void InitMember()
    {
        mStoreItemList = new List<IUIListObject>();
        mSmithyItemList = new List<IUIListObject>();
        mLumbermilltemList = new List<IUIListObject>();
        mTempLumbermillinfo = new TableInfo.ProductRecipeInfo();
    }

    /// <summary>
    /// Writes gold, cash, heart, worker usage and black cash into named children of the coin panel.
    /// The worker text fills a localized format with the current and total worker counts. The
    /// billing callbacks and the make-progress Refresh also call this method.
    /// </summary>
    public void SetCoinInfo()
    {
        this.SetText<SpriteText>(mCoinInfoObj, "moneyText", Singleton<UserInfo>.instance.account.gold.ToString());
        this.SetText<SpriteText>(mCoinInfoObj, "pearlText", Singleton<UserInfo>.instance.account.cash.ToString());
        this.SetText<SpriteText>(mCoinInfoObj, "HeartText", Singleton<UserInfo>.instance.account.heart.ToString());
        this.SetText<SpriteText>(mCoinInfoObj, "WorkText", string.Format(Singleton<LanguageMgr>.instance.GetEtc(50436).explanation,
            ManagerBase<LandWorkerMgr>.instance.workerCount, ManagerBase<LandWorkerMgr>.instance.totalWorkerCount));
        this.SetText<SpriteText>(mCoinInfoObj, "blackPearlText", Singleton<UserInfo>.instance.account.blackcash.ToString());
    }

    /// <summary>
    /// Extra end spacing is half the viewable width left over after one full-size item. Example: a
    /// viewable width of 800 gives (800 - 253) * 0.5 = 273.5. ShowExplain makes the list report the
    /// focused item to ExplainShowData. The value-changed delegate routes taps to ScrollClick.
    /// </summary>
    void InitScroll()
    {
        mScrolllist.extraEndSpacing = (mScrolllist.viewableArea.x - MaxItemSize) * 0.5f;
        mScrolllist.ShowExplain = ExplainShowData;
        mScrolllist.SetValueChangedDelegate(ScrollClick);
        mScrolllist.IsUpdate = true;
    }

    void SetTitle(string title)
    {
        this.SetText<SpriteText>(mTitleObj, "Title", title);
    }

    /// <summary>
    /// Spreads the three ingredient panels for wider screens. The first moves left and the third
    /// moves right by half the extra width, and the middle one stays put.
    /// </summary>
    void InitMakeExplainPos()
    {
        GameObject moveObj = MakeExplainObject.transform.FindChild("MakeExplain1").gameObject;
        SetLeftMove(moveObj, ManagerBase<GUIControlMgr>.instance.differWidth * 0.5f);
        moveObj = MakeExplainObject.transform.FindChild("MakeExplain3").gameObject;
        SetRightMove(moveObj, ManagerBase<GUIControlMgr>.instance.differWidth * 0.5f);
    }
    #endregion

    /// <summary>
    /// 버튼 이벤트 핸들링
    /// </summary>
    #region Button Event Handle
    public void SetBtns(BtnsState state)
    {
        // Each state loads its own button prefab, places it with BtnsPos and wires it with SetBtn.
        // Only the shop state runs the full layout: moving children, building mOnOffObjects,
        // spreading buttons for wide screens and labelling ribbons. The other states fix one tab
        // through mBtnState.
        switch (state)
        {
            case BtnsState.shop:
                {
                    // 포커스가 null일 경우 Btn번호를 -1로 해준다
                    if (Singleton<GameInfo>.instance.mFindGoodsID == string.Empty)
                    {
                        // With no goods to find, shopBtnNum is set to -1 until a shop button is
                        // clicked.
                        Singleton<GameInfo>.instance.shopBtnNum = -1;
                    }

                    // btns
                    mBtnObj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/ShopBtns_Renew")) as GameObject;

                    // The prefab starts on its main buttons. The scroll-tab buttons stay hidden
                    // until btnClick opens a list.
                    mBtnObj.GetComponent<ShopBtns>().ShopScrollBtns.SetActiveRecursively(false);
                    mBtnObj.transform.parent = transform;

                    // Children "0" and "ShopScrollBtns" move under MoveRightObj, which is set up
                    // outside this method, so they follow its right-side layout instead of the
                    // button root.
                    Transform _temp = mBtnObj.transform.Find("0");
                    _temp.parent = MoveRightObj.transform;

                    _temp = mBtnObj.transform.Find("ShopScrollBtns");
                    _temp.parent = MoveRightObj.transform;

                    // mOnOffObjects is created only in this branch. SetOnOffObjects iterates it,
                    // so that method works only after the shop state has been set up. The list
                    // starts hidden so the main buttons show without the list background.
                    mOnOffObjects = new List<GameObject>();
                    mOnOffObjects.Add(ScaleObj.transform.FindChild("ExplainBackgroundBase").gameObject);
                    mOnOffObjects.Add(ScaleObj.transform.FindChild("Frame_Bottom").gameObject);
                    mOnOffObjects.Add(ScaleObj.transform.FindChild("UpBackgroundBase").gameObject);
                    mOnOffObjects.Add(transform.FindChild("MakeExplain").gameObject);
                    mOnOffObjects.Add(transform.FindChild("Pic").gameObject);
                    mOnOffObjects.Add(BuildExplainObject[0]);
                    mOnOffObjects.Add(BuildExplainObject[1]);
                    SetOnOffObjects(false);
                    // 상점 오른쪽으로 밀기
                    mBtnObj.GetComponent<ResizeAndMove>().Obj_Init(ManagerBase<GUIControlMgr>.instance.differWidth);

                    // Buttons named "1" to "8" are two rows of four. Names 1 and 5 shift left by
                    // 0.6 of the extra width, 2 and 6 left by 0.2, 3 and 7 right by 0.2, and 4 and
                    // 8 right by 0.6. Example: with differWidth 100, button 1 moves 60 left and
                    // button 3 moves 20 right.
                    List<GameObject> objlist = new List<GameObject>();
                    float middle_differWidth = 0.2f;
                    float out_differWidth = 0.6f;
                    int icon = 0;
                    foreach (AutoSpriteControlBase element in mBtnObj.GetComponent<ShopBtns>().mbtns)
                    {
                        // int.Parse throws on a non-numeric name, so every element of mbtns needs
                        // a numeric name.
                        if (int.Parse(element.gameObject.name) >= 1 && int.Parse(element.gameObject.name) <= 8)
                        {

                            if (int.Parse(element.gameObject.name) == 1 || int.Parse(element.gameObject.name) == 5)
                            {
                                SetLeftMove(element.gameObject, ManagerBase<GUIControlMgr>.instance.differWidth * out_differWidth);
                            }
                            else if (int.Parse(element.gameObject.name) == 2 || int.Parse(element.gameObject.name) == 6)
                            {
                                SetLeftMove(element.gameObject, ManagerBase<GUIControlMgr>.instance.differWidth * middle_differWidth);
                            }
                            else if (int.Parse(element.gameObject.name) == 3 || int.Parse(element.gameObject.name) == 7)
                            {
                                SetRightMove(element.gameObject, ManagerBase<GUIControlMgr>.instance.differWidth * middle_differWidth);
                            }
                            else if (int.Parse(element.gameObject.name) == 4 || int.Parse(element.gameObject.name) == 8)
                            {
                                SetRightMove(element.gameObject, ManagerBase<GUIControlMgr>.instance.differWidth * out_differWidth);
                            }

                            SpriteText _spriteText = element.transform.FindChild("Ribon/Label").GetComponent<SpriteText>();
                            // Ribbon labels take consecutive localized entries. The offset counts
                            // buttons in the order mbtns lists them, not by their names.
                            _spriteText.Text = Singleton<LanguageMgr>.instance.GetEtc(50944 + icon).explanation;
                            ++icon;
                        }
                    }

                    BtnsPos(mBtnObj);
                    SetBtn(mBtnObj, true);

                    SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50195).explanation);
                    // Sends the panel-shown event with this class's type name.
                    EventSystem.instance.Notify(GameEventID.UI_Show_Panel, GetType().ToString(), 0, 0);
                    break;
                }
            case BtnsState.lumbermill:
                {
                    // The lumbermill, smithy and coinshop prefabs go straight under MoveRightObj.
                    // SetBtn receives IsShop false, so their clicks do not touch shopBtnNum or the
                    // on/off objects.
                    mBtnObj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/LumbermillBtns")) as GameObject;
                    mBtnObj.transform.parent = MoveRightObj.transform;
                    BtnsPos(mBtnObj);
                    SetBtn(mBtnObj, false, (int)Btn.lumbermill);
                    SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50230).explanation);
                    break;
                }
            case BtnsState.smithy:
                {
                    // Resets the smithy sort data before the smithy buttons are created.
                    Singleton<GameInfo>.instance.SmithySortDataInit();
                    mBtnObj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/SmithyBtns")) as GameObject;
                    mBtnObj.transform.parent = MoveRightObj.transform;
                    BtnsPos(mBtnObj);

                    SetBtn(mBtnObj, false, (int)Btn.smithy);
                    SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50437).explanation);

                    break;
                }
            case BtnsState.coinshop:
                {
                    mBtnObj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/StoreBtns")) as GameObject;
                    mBtnObj.transform.parent = MoveRightObj.transform;
                    BtnsPos(mBtnObj);

                    SetBtn(mBtnObj, false, (int)Btn.pearl);
                    // The coin shop opens its pearl list at once, without waiting for a tab click.
                    btnClick((int)Btn.pearl,false);
                    SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50195).explanation);
                    break;
                }
        }
    }

    /// <summary>
    /// Puts the button root at x 0 and depth -3 and keeps its y.
    /// </summary>
    void BtnsPos(GameObject obj)
    {
        Vector3 temp = obj.transform.localPosition;
        temp.x = 0;
        temp.z = -3;
        obj.transform.localPosition = temp;
    }

    /// <summary>
    /// Every button click comes back to btnClick. mBtnState is written only when IsShop is false,
    /// and the default state 0 is Exit's ordinal.
    /// </summary>
    void SetBtn(GameObject obj, bool IsShop, int state = 0)
    {
        ShopBtns shopbtn = obj.GetComponent<ShopBtns>();
        shopbtn.mBtnAction = btnClick;
        shopbtn.IsShop = IsShop;
        if (IsShop == false)
        shopbtn.mBtnState = state;
    }

    /// <summary>
    /// Called by the scroll list for the focused item. A click sound plays on each new item.
    /// Special Japan buttons show their own text. Other items are drawn according to curentState,
    /// and the data is cast to the type that the state's list holds: DATAINFO for shop, StoreInfo
    /// for store, a recipe for smithy and lumbermill. A cast fails if the state and the list
    /// contents do not match.
    /// </summary>
    void ExplainShowData(object data)
    {
        if (CurrentData == data)
            return;

        CurrentData = data;
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.scroll);
        if (CurrentData.GetType() == typeof(JapanSpecialBtnInfo))
        {
            JapanSpecialBtnInfo tempJapanInfo = (JapanSpecialBtnInfo)CurrentData;
            // For a special button, "BuildInfo" gets z 5 and every other object gets z -5 plus the
            // button's explanation text.
            foreach (GameObject element in BuildExplainObject)
            {
                if ("BuildInfo" == element.name)
                {
                    element.transform.localPosition = IsHide(false, element.transform.localPosition);
                }
                else
                {
                    element.transform.localPosition = IsHide(true, element.transform.localPosition);
                    element.GetComponent<SpriteText>().Text = tempJapanInfo.explain;
                }
            }
        }
        else
        {
            switch (curentState)
            {
                case ExplainState.shop:
                    {
                        SetbuildExplain((DATAINFO)CurrentData);
                        SwapExplainObj(true, curentState);
                        break;
                    }
                case ExplainState.store:
                    {
                        SetbuildExplain((TableInfo.StoreInfo)CurrentData);
                        SwapExplainObj(true, curentState);
                        break;
                    }
                case ExplainState.smithy:
                    {
                        SetMakeExplain((TableInfo.ProductRecipeInfo)CurrentData);
                        SwapExplainObj(false, curentState);
                        break;
                    }
                case ExplainState.lumbermill:
                    {
                        SetMakeExplain((TableInfo.ProductRecipeInfo)CurrentData);
                        SwapExplainObj(false, curentState);
                        break;
                    }
            }
        }

        // SetOnOffObjects(true) turns the first two explanation objects off. They come back here
        // once the first item is shown.
        if (BuildExplainObject[0].active == false)
        {
            BuildExplainObject[0].SetActiveRecursively(true);
        }
        if (BuildExplainObject[1].active == false)
        {
            BuildExplainObject[1].SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Starts at the default value of ExplainState, so a first SwapExplainObj call with that value
    /// changes no positions.
    /// </summary>
    ExplainState ShowState;

    /// <summary>
    /// Runs only when the state changes. IsHide(true) sets z to -5 and IsHide(false) sets z to 5.
    /// Store with true gives "BuildInfo" z 5 and the rest z -5. Shop with true puts every object at
    /// z -5. Smithy and lumbermill pass false, which puts every object at z 5 and the make panel at
    /// z -5.
    /// </summary>
    void SwapExplainObj(bool IsBuildExplain, ExplainState state)
    {
        if (state != ShowState)
        {
            ShowState = state;
            foreach (GameObject element in BuildExplainObject)
            {
                if (ShowState == ExplainState.store)
                {
                    if ("BuildInfo" == element.name)
                    {
                        element.transform.localPosition = IsHide(!IsBuildExplain, element.transform.localPosition);
                    }
                    else
                    {
                        element.transform.localPosition = IsHide(IsBuildExplain, element.transform.localPosition);
                    }
                }
                else
                {
                    element.transform.localPosition = IsHide(IsBuildExplain, element.transform.localPosition);
                }
            }
            MakeExplainObject.transform.localPosition = IsHide(!IsBuildExplain, MakeExplainObject.transform.localPosition);
        }
    }

    /// <summary>
    /// Finds the position of the row whose Base button holds CurrentData, compared by reference. It
    /// returns 0 when no row matches or the list is empty. btnClick saves this index before going
    /// back to the main buttons.
    /// </summary>
    int CheckScrollListItemIndex()
    {
        for (int i = 0; i < mScrolllist.Count; i++)
        {
            IUIListObject _UIlistObject = mScrolllist.GetItem(i);
            BTButton _temp = _UIlistObject.transform.FindChild("Base").GetComponent<BTButton>();
            if (_temp != null)
            {
                if (_temp.Data == CurrentData)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Only the "Explain" object changes: the localized text named by info.explanation is formatted
    /// with the item's information count.
    /// </summary>
    void SetbuildExplain(TableInfo.StoreInfo info)
    {
        foreach (GameObject element in BuildExplainObject)
        {
            if ("Explain" == element.name)
            {
                element.GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(info.explanation).explanation, info.infomation.ToString());
            }
        }
    }

    /// <summary>
    /// "Explain" gets the item's information text. Every other explanation object is switched on
    /// and filled with the ingredient images and the stat texts.
    /// </summary>
    void SetbuildExplain(DATAINFO info)
    {
        foreach (GameObject element in BuildExplainObject)
        {
            if ("Explain" == element.name)
            {
                element.GetComponent<SpriteText>().Text = info.infomation;
            }
            else
            {
                element.SetActiveRecursively(true);
                Setbuildinfo(info, element);
                SetExplainText(info, element);
            }
        }
    }

    /// <summary>
    /// Fills the three ingredient panels in order. An index of -1 means an unused slot, which is
    /// cleared. Gold, heart and pearl indexes go through SetItmeGoldExplain. Ordinary items get a
    /// name, a scene text and owned-versus-needed counts.
    /// </summary>
    void SetMakeExplain(TableInfo.ProductRecipeInfo info)
    {
        GameObject explainObj = MakeExplainObject.transform.FindChild("MakeExplain1").gameObject;
        if (info.item1Index > -1)
        {
            if (SetItmeGoldExplain(explainObj, info.item1Index, info.item1Count) == false)
            {
                SetExplain(explainObj, info.item1Index, info.item1Count, Singleton<LanguageMgr>.instance.GetItem(info.item1Index).name, info.sceneName1);
            }
        }
        else
        {
            SetExplain(explainObj);
        }
        explainObj = MakeExplainObject.transform.FindChild("MakeExplain2").gameObject;
        if (info.item2Index > -1)
        {
            if (SetItmeGoldExplain(explainObj, info.item2Index, info.item2Count) == false)
            {
                SetExplain(explainObj, info.item2Index, info.item2Count, Singleton<LanguageMgr>.instance.GetItem(info.item2Index).name, info.sceneName2);
            }
        }
        else
        {
            SetExplain(explainObj);
        }
        explainObj = MakeExplainObject.transform.FindChild("MakeExplain3").gameObject;
        if (info.item3Index > -1)
        {
            if (SetItmeGoldExplain(explainObj, info.item3Index, info.item3Count) == false)
            {
                SetExplain(explainObj, info.item3Index, info.item3Count, Singleton<LanguageMgr>.instance.GetItem(info.item3Index).name, info.sceneName3);
            }
        }
        else
        {
            SetExplain(explainObj);
        }

        explainObj = null;
    }

    /// <summary>
    /// Returns true when the index is a currency, so the ordinary item display is skipped. Gold
    /// fills the panel with a price. Heart and pearl return true without writing anything, so the
    /// panel keeps its earlier contents.
    /// </summary>
    bool SetItmeGoldExplain(GameObject obj, int index, int count)
    {
        switch ((InventoryMgr.ItemGold)index)
        {
            case InventoryMgr.ItemGold.gold:
                {
                    SetExplain(obj, Singleton<LanguageMgr>.instance.GetEtc(50345).explanation,
                        Singleton<LanguageMgr>.instance.GetEtc(50346).explanation, count);
                    return true;
                }
            case InventoryMgr.ItemGold.heart:
                {
                    return true;
                }
            case InventoryMgr.ItemGold.pearl:
                {
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// Blanks every text and hides the image, for an ingredient slot that is not used.
    /// </summary>
    void SetExplain(GameObject obj)
    {
        SpriteText need_ItemText = obj.transform.FindChild("count").GetComponent<SpriteText>();
        SpriteText item_ItemText = obj.transform.FindChild("needCount").GetComponent<SpriteText>();

        this.SetText<SpriteText>(obj, "explain", string.Empty);
        this.SetText<SpriteText>(obj, "highllghtexplain", string.Empty);
        this.SetText<SpriteText>(obj, "name", string.Empty);

        obj.transform.FindChild("Image").gameObject.SetActiveRecursively(false);

        need_ItemText.Text = string.Empty;
        item_ItemText.Text = string.Empty;
    }

    /// <summary>
    /// Colours the needed amount with the lack colour when the price is above the player's gold.
    /// Example: price 500 with 300 gold shows the lack colour. The image is switched to the gold
    /// sprite.
    /// </summary>
    void SetExplain(GameObject obj, string Title, string explain, int price)
    {
        SpriteText item_ItemText = obj.transform.FindChild("count").GetComponent<SpriteText>();
        SpriteText need_ItemText = obj.transform.FindChild("needCount").GetComponent<SpriteText>();

        if (price > Singleton<UserInfo>.instance.account.gold)
            need_ItemText.Color = Singleton<UIColorMgr>.instance.mlackColor;
        else
            need_ItemText.Color = Color.white;

        this.SetText<SpriteText>(obj, "explain", explain + string.Empty);
        this.SetText<SpriteText>(obj, "highllghtexplain", string.Empty);
        this.SetText<SpriteText>(obj, "name", Title);

        SimpleSprite temp = obj.transform.FindChild("Image").GetComponent<SimpleSprite>();
        if (temp != null)
        {
            temp.gameObject.SetActiveRecursively(true);

            Singleton<MtrlMgr>.instance.ItemSetTexture(temp.transform, (int)ItemSubType.Gold);

            temp.SetLowerLeftPixel(new Vector2(128, 0));
        }

        item_ItemText.Text = string.Empty;
        need_ItemText.Text = price.ToString();
    }

    /// <summary>
    /// The owned count is coloured with the lack colour when the inventory cannot cover the needed
    /// count. The item's image cell is looked up by index. The image's inner count text is filled
    /// only when the item's InvenText is not the string "NULL". MoveSpriteText then places the
    /// owned count just left of the "needed" text.
    /// </summary>
    void SetExplain(GameObject obj, int idx, int count, string name, string explain)
    {
        SpriteText item_ItemText = obj.transform.FindChild("count").GetComponent<SpriteText>();
        SpriteText need_ItemText = obj.transform.FindChild("needCount").GetComponent<SpriteText>();

        if (Singleton<InventoryMgr>.instance.GetMakeItemCheck(idx, count) == false)
            item_ItemText.Color = Singleton<UIColorMgr>.instance.mlackColor;
        else
            item_ItemText.Color = Color.white;

        this.SetText<SpriteText>(obj, "explain", string.Format(Singleton<LanguageMgr>.instance.GetEtc(50442).explanation, explain));
        this.SetText<SpriteText>(obj, "highllghtexplain", explain);
        this.SetText<SpriteText>(obj, "name", name);

        SimpleSprite temp = obj.transform.FindChild("Image").GetComponent<SimpleSprite>();
        if (temp != null)
        {
            temp.gameObject.SetActiveRecursively(true);
            temp.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(temp.transform,idx));

            TableInfo.ItemInfo itemInfo = Singleton<TableInfo>.instance.GetItemInfo(idx);

            SpriteText countText = temp.GetComponentInChildren<SpriteText>();

            if (itemInfo.InvenText != "NULL")
            {
                Singleton<GameInfo>.instance.SetItemCount(countText, itemInfo);
            }
            else
            {
                countText.Text = string.Empty;
            }
        }

        item_ItemText.Text = Singleton<InventoryMgr>.instance.GetItemCount(idx).ToString();
        need_ItemText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50443).explanation, count.ToString());

        MoveSpriteText(item_ItemText.transform, need_ItemText);
    }

    /// <summary>
    /// Copies six stat strings into the named child buttons.
    /// </summary>
    void SetExplainText(DATAINFO info, GameObject obj)
    {
        this.SetText<BTButton>(obj, "Exp", info.exp);
        this.SetText<BTButton>(obj, "Price", info.coin);
        this.SetText<BTButton>(obj, "Time", info.time);
        this.SetText<BTButton>(obj, "AlbaExp", info.albaExp);
        this.SetText<BTButton>(obj, "AlbaPrice", info.albaGold);
        this.SetText<BTButton>(obj, "AlbaHeart", info.albaheart);
    }

    /// <summary>
    /// Draws the recipe line for an item. With a result count above 0 it shows the '&gt;' image and
    /// the result image. One ingredient uses only the second slot, and two ingredients show both
    /// slots with '+' between them. With no result, everything is hidden except one icon: "mine"
    /// gets a special icon, auto items get the gold icon, and other items show none.
    /// </summary>
    void Setbuildinfo(DATAINFO info, GameObject obj)
    {
        SimpleSprite _material_Image = obj.transform.FindChild("Image1").GetComponent<SimpleSprite>();
        SpriteText _material_Count = _material_Image.transform.FindChild("count").GetComponent<SpriteText>();
        // 재료 이미지1

        SimpleSprite _material2_Image = obj.transform.FindChild("Image2").GetComponent<SimpleSprite>();
        SpriteText _material2_Count = _material2_Image.transform.FindChild("count").GetComponent<SpriteText>();
        // 재료 이미지2

        SimpleSprite _product_Image = obj.transform.FindChild("ResultImage").GetComponent<SimpleSprite>();
        // 결과 이미지
        SimpleSprite _Plus_Image = obj.transform.FindChild("+Pic").GetComponent<SimpleSprite>();   // 플러스(+) 이미지
        SimpleSprite _Plus2_Image = obj.transform.FindChild(">Pic").GetComponent<SimpleSprite>(); // >> 이미지

        if (info.resultCnt > 0)
        {
            _Plus2_Image.gameObject.SetActiveRecursively(true);   // '>' 이미지 활성화
            if (info.itemCount == 1)
            {
                _Plus_Image.gameObject.SetActiveRecursively(false);   // '+' 이미지 비활성화
                _material_Image.gameObject.SetActiveRecursively(false); // 1번째 재료 이미지 비활성화

                _material2_Image.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(_material2_Image.transform, info.second));
                _material2_Count.Text = info.secondCnt.ToString();

            }
            else if (info.itemCount == 2)
            {
                _Plus_Image.gameObject.SetActiveRecursively(true);
                _material_Image.gameObject.SetActiveRecursively(true);

                _material_Image.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(_material_Image.transform, info.first));
                _material_Count.Text = info.firstCnt.ToString();

                _material2_Image.gameObject.SetActiveRecursively(true); // 2번째 재료 이미지 활성화
                _material2_Image.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(_material2_Image.transform, info.second));
                _material2_Count.Text = info.secondCnt.ToString();
            }

            _product_Image.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(_product_Image.transform, info.result));
            // The result sprite is fixed at 64 by 64 pixels.
            _product_Image.SetPixelDimensions(64, 64);
        }
        else
        {
            _Plus_Image.gameObject.SetActiveRecursively(false);
            _Plus2_Image.gameObject.SetActiveRecursively(false);
            _material_Image.gameObject.SetActiveRecursively(false);
            _material2_Image.gameObject.SetActiveRecursively(false);
            _product_Image.gameObject.SetActiveRecursively(false);

            if (info.keyString == "mine")
            {
                _product_Image.gameObject.SetActiveRecursively(true);

                Singleton<MtrlMgr>.instance.ItemSetTexture(_product_Image.transform, (int)ItemSubType.SpecialKrong);

                _product_Image.SetLowerLeftPixel(0, 128);
            }
            else if (info.isAuto)
            {
                _product_Image.gameObject.SetActiveRecursively(true);

                Singleton<MtrlMgr>.instance.ItemSetTexture(_product_Image.transform, (int)ItemSubType.Gold);

                _product_Image.SetLowerLeftPixel(128, 0);
            }
            else
            {
                _product_Image.gameObject.SetActiveRecursively(false);
            }
        }
    }
    #endregion

    #region BtnClick
    // 버튼에 해당하는 텍스트 스크롤 불러오기
    public void btnClick(int clicknum, bool IsShop)
    {
        // Turns the loading indicator on. Each branch, or the list build it starts, turns it off
        // again. Stopping all coroutines first keeps a list build from an earlier tab from
        // inserting items into the new list.
        EZGUIController.instance.IsIndiCator(true);

        StopAllCoroutines();
        mScrolllist.gameObject.SetActiveRecursively(true);

        // x 버튼이 아니면
        if (clicknum != (int)Btn.Exit)
        {
            if (IsShop)
            {
                // 클릭한 상점 버튼 상태 지정
                if (clicknum == (int)Btn.returnToShopMain)
                {
                    // Before going back, the focused row's index is saved under the current tab so
                    // that reopening the tab scrolls back to it.
                    Singleton<GameInfo>.instance.selectedIndex[Singleton<GameInfo>.instance.shopBtnNum] = CheckScrollListItemIndex(); // 뒤로버튼눌렀을때처리방식
                }
                else
                {
                    Singleton<GameInfo>.instance.shopBtnNum = clicknum;
                }

            }
            // Every click except Exit empties the list, leaving its items in place for reuse.
            mScrolllist.ClearList(false);
        }

        mScrolllist.ScrollPosition = 0;
        switch (clicknum)
        {
            // Exit clears the saved selections, closes the page with ExitAction and returns early,
            // so the shared sound and layout steps at the end do not run.
            case (int)Btn.Exit:
                {
                    SoundMgr.instance.StopClip();
                    SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
                    ClearSelectIndex();
                    ClosePage(ExitAction);
                    return;
                }
            case (int)Btn.farming:
                {
                    // The list coroutines wait 0.05 s before filling. curentState is set right
                    // after StartCoroutine, so it is already correct when items appear and
                    // ExplainShowData reads it.
                    StartCoroutine(SetScroll(Singleton<GameInfo>.instance.farm));
                    curentState = ExplainState.shop;
                    break;
                }
            case (int)Btn.factory:
                {
                    StartCoroutine(SetScroll(Singleton<GameInfo>.instance.factoryList));
                    curentState = ExplainState.shop;
                    break;
                }
            case (int)Btn.industry:
                {
                    StartCoroutine(SetScroll(Singleton<GameInfo>.instance.industryList_gold));
                    curentState = ExplainState.shop;
                    break;
                }
            case (int)Btn.industry_pearl:
                {
                    StartCoroutine(SetScroll(Singleton<GameInfo>.instance.industryList_pearl));
                    curentState = ExplainState.shop;
                    break;
                }
            case (int)Btn.deco:
                {
                    StartCoroutine(SetScroll(Singleton<GameInfo>.instance.decoList));
                    curentState = ExplainState.shop;
                    break;
                }
            case (int)Btn.deco2:
                {
                    StartCoroutine(SetScroll(Singleton<GameInfo>.instance.decoList2));
                    curentState = ExplainState.shop;
                    break;
                }
            // Event packs and pearl products load through StartShopPage, which first fetches the
            // purchase history.
            case (int)Btn.eventPack:
                {
                    StartShopPage(Singleton<TableInfo>.instance.storeInfoTable_EventPack);
                    curentState = ExplainState.store;
                    break;
                }
            case (int)Btn.pearl:
                {
                    StartShopPage(Singleton<TableInfo>.instance.storeInfoTable);
                    curentState = ExplainState.store;
                    break;
                }
            case (int)Btn.smithy:
                {
                    StartCoroutine(SetScrollSmithy(Singleton<GameInfo>.instance.SmithyList));
                    curentState = ExplainState.smithy;
                    break;
                }
            case (int)Btn.lumbermill:
                {
                    StartCoroutine(SetScrollLumbermill());
                    curentState = ExplainState.lumbermill;
                    break;
                }
            // Back to the main buttons: the list hides, the button sets swap, the list background
            // hides and every radio button is cleared. No list is built, so the indicator is
            // turned off here.
            case (int)Btn.returnToShopMain:
                {
                    mScrolllist.gameObject.SetActiveRecursively(false);
                    mBtnObj.GetComponent<ShopBtns>().ShopScrollBtns.SetActiveRecursively(false);
                    mBtnObj.GetComponent<ShopBtns>().ShopMainBtns.SetActiveRecursively(true);

                    SetOnOffObjects(false);

                    foreach (AutoSpriteControlBase element in mBtnObj.GetComponent<ShopBtns>().mbtns)
                    {
                        UIRadioBtn _radiobtn = element.gameObject.GetComponent<UIRadioBtn>();
                        if (_radiobtn != null)
                        {
                            _radiobtn.Value = false;
                        }
                    }

                    EZGUIController.instance.IsIndiCator(false);
                    break;
                }
        }
        // Opening any list from the main shop shows the background objects and the tab buttons.
        if (IsShop && clicknum != (int)Btn.returnToShopMain)
        {
            SetOnOffObjects(true);

            mBtnObj.GetComponent<ShopBtns>().ShopMainBtns.SetActiveRecursively(false);
            mBtnObj.GetComponent<ShopBtns>().ShopScrollBtns.SetActiveRecursively(true);
        }

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
    }

    void ClearSelectIndex()
    {
        Singleton<GameInfo>.instance.ClearShopDic();
    }

    /// <summary>
    /// Gathers the product ids that have a purchase limit (MaxLimit not 0) from the main store
    /// table, probing keys 0 through Count. The list is built only when at least one such product
    /// exists, after the purchase history arrives. The table passed in is the one the list shows.
    /// </summary>
    void StartShopPage(Hashtable storeInfoTable)
    {
        List<string> iOSProductIdList = new List<string>();

        for (int i = 0; i <= Singleton<TableInfo>.instance.storeInfoTable.Count; ++i)
        {
            if (Singleton<TableInfo>.instance.storeInfoTable.Contains(i) == true)
            {
                TableInfo.StoreInfo storeInfo = (TableInfo.StoreInfo)Singleton<TableInfo>.instance.storeInfoTable[i];
                if (storeInfo.MaxLimit != 0)
                    iOSProductIdList.Add(storeInfo.productID);
            }
        }
        if (iOSProductIdList.Count > 0)
        {
            EZGUIController.instance.IsIndiCator(false);
            ProtocolMgr.instance.itemProtocol.ReqPurchaseHistory(delegate(JSONObject obj)
            {
                // Each history entry is a pair of product id and count. The dictionary is rebuilt
                // on every call, and each entry must have a distinct id because Dictionary.Add
                // throws on a repeat.
                mPurchaseHistory = new Dictionary<string, long>();
                if (obj.HasField("history") == true)
                {
                    for (int i = 0; i < obj["history"].list.Count; i++)
                    {
                        mPurchaseHistory.Add(obj["history"][i][0].str, obj["history"][i][1].ln);
                    }
                }

                EZGUIController.instance.IsIndiCator(true);
                SetScrollStore(storeInfoTable);
            });
        }
    }
    #endregion

    /// <summary>
    /// 왼쪽 버튼이  클릭했을때 리스트 불러오기
    /// </summary>
    #region Scroll
    // 매입,건설 버튼
    IEnumerator SetScroll(List<DATAINFO> data)
    {
        // Waits 0.05 s so the cleared list and the tab change settle before items are inserted.
        yield return new WaitForSeconds(0.05f);

        for (int i = 0; i < data.Count; ++i)
        {
            // Rows come from the shared pool in ResourceMgr.mProductItemList. Data entries beyond
            // the pool size get no row.
            if (Singleton<ResourceMgr>.instance.mProductItemList.Count > i)
            {
                IUIListObject obj = Singleton<ResourceMgr>.instance.mProductItemList[i];

                // 컨트롤러 초기화.
                obj.gameObject.SetActiveRecursively(true);
                
                BTButton btn = obj.transform.FindChild("Base").GetComponent<BTButton>();
                // The row's button still holds the item it showed last. Its key lets
                // BuildingDataSwap hide the old building model before the new one is shown.
                DATAINFO info = (DATAINFO)btn.data;

                BuildingDataSwap(obj, info.keyString, data[i], i);

                if (Singleton<GameInfo>.instance.mFindGoodsID != string.Empty)
                {
                    // When a goods id is being looked for, its position becomes the saved index
                    // for the current tab. The id is cleared after the loop so that it is used
                    // only once.
                    if (Singleton<GameInfo>.instance.mFindGoodsID == data[i].keyString)
                    {
                        Singleton<GameInfo>.instance.selectedIndex[Singleton<GameInfo>.instance.shopBtnNum] = i;
                    }
                }
            }
        }

        Singleton<GameInfo>.instance.mFindGoodsID = string.Empty;

        // Scrolls to the tab's saved index, using the stored Postime as the second argument.
        mScrolllist.ScrollToItem(Singleton<GameInfo>.instance.selectedIndex[Singleton<GameInfo>.instance.shopBtnNum],
                                Singleton<GameInfo>.instance.Postime);
        EZGUIController.instance.IsIndiCator(false);
    }
    #endregion


    /// <summary>
    /// The row is filled first. The previous model is hidden only when it exists and differs from
    /// the new key, so a row that shows the same building again keeps its model. The new model is
    /// then shown and the row inserted.
    /// </summary>
    void BuildingDataSwap(IUIListObject obj, string name, DATAINFO info, int index)
    {
        SetScrollItem(obj, info);
        if (name != null && Singleton<ResourceMgr>.instance.mBuildingList.ContainsKey(name) && name != info.keyString)
            HideBuilding(name);
        CheckBuilding(obj, info, index);
    }

    void CheckBuilding(IUIListObject obj, DATAINFO info, int index)
    {
        if (Singleton<ResourceMgr>.instance.mBuildingList.ContainsKey(info.keyString))
            ShowBuilding(obj, info);
        // The row is inserted whether or not a building model exists for the key.
        ScrollAdd(obj, info, index);
    }

    void ScrollAdd(IUIListObject obj, DATAINFO info, int index)
    {
        // 데이터 입력.
        BTButton btn = obj.transform.FindChild("Base").GetComponent<BTButton>();
        btn.data = info;

        // 스크롤 목록 추가.
        mScrolllist.InsertItem(obj, index);
    }

    /// <summary>
    /// Detaches the model, moves it to world height 2500 and switches it off until ShowBuilding
    /// reuses it.
    /// </summary>
    void HideBuilding(string name)
    {
        Transform temp = Singleton<ResourceMgr>.instance.mBuildingList[name].transform;
        temp.parent = null;
        temp.position = Vector3.up * 2500;
        temp.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Parents the stored model under the row's BuildingPos and lifts it by the item's
    /// revisionPosY.
    /// </summary>
    void ShowBuilding(IUIListObject obj, DATAINFO info)
    {
        Transform temp = Singleton<ResourceMgr>.instance.mBuildingList[info.keyString].transform;
        temp.gameObject.SetActiveRecursively(true);
        temp.parent = obj.transform.FindChild("BuildingPos");
        temp.localPosition = Vector3.up * info.revisionPosY;
    }

    // 건물 리스트 swap 부분
    void CreateObj(IUIListObject obj, DATAINFO info)
    {
        // 프리팹 생성.
        Transform temp = obj.transform.FindChild("BuildingPos");

        // Registers the new model under its key. Dictionary.Add throws if that key already has a
        // model.
        GameObject building = Singleton<GameInfo>.instance.CreateBuild(temp, info.keyString);

        Singleton<ResourceMgr>.instance.mBuildingList.Add(info.keyString, building);
    }

    void SetScrollItem(IUIListObject obj, DATAINFO info)
    {
        // 아이템 기본 정보 입력.
        Transform _base = obj.transform.FindChild("Base");
        SpriteText _data = _base.FindChild("name").GetComponent<SpriteText>();
        _data.Text = info.title;
        _data.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);
        
        BTButton _money = obj.transform.FindChild("PriceBase").GetComponent<BTButton>();
        // The price string is parsed and printed again, which normalises it. Example: "0500"
        // becomes "500". A non-numeric price throws.
        _money.Text = int.Parse(info.coininfo[info.cashType]).ToString();

        BTButton _time = obj.transform.FindChild("TimeBase").GetComponent<BTButton>();
        _time.Text = info.timeinfo;

        Transform _salePic = obj.transform.FindChild("Base").FindChild("SalePic");

        CheckSale(_salePic, info.persent);

        CheckBuyLevel(obj, info);
    }

    #region Setting
    /// <summary>
    /// Picks one of three states for a row. A player below the item's level sees the required
    /// level. Farms are capped by the count in the farm table row for the player's level. Other
    /// items are capped by limitBuildingCount counted over inventory plus placed buildings.
    /// Example: limit 3 with 1 in the inventory and 2 placed gives 3 &lt;= 3, so the row is
    /// disabled as maxed. A limit of 0 means no cap. The price text is coloured with IsBuy in every
    /// case.
    /// </summary>
    void CheckBuyLevel(IUIListObject obj, DATAINFO info)
    {
        Transform tr = obj.transform.FindChild("Base");
        int itemCount = Singleton<InventoryMgr>.instance.GetItemCount(Singleton<TableInfo>.instance.GetItemInfoWithKeyString(info.keyString).type);
        int limitCount = Singleton<LimitBuildMgr>.instance.GetCount(info.keyString);

        if (Singleton<UserInfo>.instance.account.level >= info.level)
        {
            if (info.isFarm)
            {
                // The farm table is indexed by the player's level. In the capped case the level
                // shown comes from that row.
                TableInfo.FarmsInfo level = (TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[Singleton<UserInfo>.instance.account.level];
                if (Singleton<LimitBuildMgr>.instance.GetFarmCount() >= level.count)
                    BtnDisable(tr, level.level.ToString(), false);
                else
                    BtnShow(tr);
            }
            else if (info.limitBuildingCount != 0 && info.limitBuildingCount <= itemCount + limitCount)
            {
                BtnDisable(tr, null, true);
            }
            else
                BtnShow(tr);
        }
        else
            BtnDisable(tr, info.level.ToString(), false);

        ((SpriteText)obj.transform.FindChild("PriceBase/control_text").
            GetComponent<SpriteText>()).SetColor(IsBuy(info, obj));
    }

    // 구매불가
    void BtnDisable(Transform tr, string Lv, bool IsMax)
    {
        // Disables a row: the picture goes to z -5 and the grey overlay to z -155 (MaxForward 150
        // added), in front of the picture. The name is greyed out. A maxed row shows only the max
        // text. A level-locked row shows the label and the level, with the label set just left of
        // the number.
        BTButton _btn = tr.GetComponent<BTButton>();
        SimpleSprite _pic = tr.FindChild("Pic").GetComponent<SimpleSprite>();
        SimpleSprite _gray = tr.FindChild("ImageGray").GetComponent<SimpleSprite>();
        SpriteText _LvText = _gray.transform.FindChild("LvLabel").GetComponent<SpriteText>();
        SpriteText _Lv = _gray.transform.FindChild("LvText").GetComponent<SpriteText>();
        SpriteText _name = _btn.transform.FindChild("name").GetComponent<SpriteText>();

        //이미지 뒤집기.
        Vector3 _position = _pic.transform.localPosition;
        _pic.transform.localPosition = IsHide(true, _position);
        _position = _gray.transform.localPosition;
        _gray.transform.localPosition = IsHide(true, _position, MaxForward);

        _btn.controlIsEnabled = false;
        _name.SetColor(Singleton<UIColorMgr>.instance.mGray);

        if (IsMax == true)
        {
            _LvText.Text = string.Empty;
            _Lv.Text = Singleton<LanguageMgr>.instance.GetEtc(50441).explanation;
        }
        else
        {
            _Lv.Text = Lv;
            _LvText.Text = Singleton<LanguageMgr>.instance.GetEtc(50434).explanation;
            MoveSpriteText(_LvText.transform, _Lv);
        }
    }

    void BtnDisable_specialBtn(Transform tr)
    {
        BTButton _btn = tr.GetComponent<BTButton>();
    }

    // 세일 퍼센트
    void CheckSale(Transform tr, int persent)
    {
        // A percent of 100 means an unchanged price. The tag text is cleared and the tag goes to z
        // 5. Any other value shows the difference from 100 and moves the tag to z -10. Example: 80
        // shows 20 with the discount text, and 120 shows 20 with the increase text.
        Vector3 position = tr.transform.localPosition;
        SpriteText _text = tr.FindChild("name").GetComponent<SpriteText>();

        // 퍼센트 변동 없음. 이미지 숨김.
        if (persent == 100)
        {
            _text.Text = string.Empty;
            position.z = 5f;
        }
        else
        {
            string _txt;
            // 퍼센트 증가.
            if (persent > 100)
                _txt = Singleton<LanguageMgr>.instance.GetEtc(50760).explanation;
            else // 퍼센트 감소.
                _txt = Singleton<LanguageMgr>.instance.GetEtc(50797).explanation; // 할인중

            _text.Text = string.Format(_txt, Mathf.Abs(100 - persent).ToString());
            position.z = -10f;
        }

        tr.transform.localPosition = position;
    }

    // spriteText간 두개의 위치 조정.
    void MoveSpriteText(Transform tr, SpriteText text)
    {
        // Places tr so its position is the text's local position shifted left by the text's width.
        // Example: text at x 50 with width 30 puts tr at x 20.
        tr.localPosition = Vector3.left * text.TotalWidth + text.transform.localPosition;
    }

    // 구매 가능
    void BtnShow(Transform tr)
    {
        // Re-enables a row and returns the picture and the grey overlay to z 5. Name colour and
        // level texts are not changed here.
        BTButton _btn = tr.GetComponent<BTButton>();
        SimpleSprite _pic = tr.FindChild("Pic").GetComponent<SimpleSprite>();
        SimpleSprite _gray = tr.FindChild("ImageGray").GetComponent<SimpleSprite>();

        // pos값을 통하여 숨김.
        Vector3 _position = _pic.transform.localPosition;
        _pic.transform.localPosition = IsHide(false, _position);
        _position = _gray.transform.localPosition;
        _gray.transform.localPosition = IsHide(false, _position);

        _btn.controlIsEnabled = true;
    }

    // tf가 false면 z를 5로, true면 -5 - zpos로
    Vector3 IsHide(bool tf, Vector3 pos, int zpos = 0)
    {
        // Example: IsHide(true, p, 150) gives z -155, IsHide(true, p) gives z -5, and
        // IsHide(false, p) gives z 5. Only z changes, and x and y are kept.
        if (tf)
            pos.z = -5 - zpos;
        else
            pos.z = 5;

        return pos;
    }

    // 재료/별, 금이 있는지 확인
    Color IsBuy(DATAINFO info, IUIListObject obj)
    {
        // Sets the currency icon for cashType 0, 1 or 2 and returns the lack colour when the
        // player cannot pay, else white. White is also returned when the price row has no icon
        // sprite, or for any other cashType.
        int price = int.Parse(info.coininfo[info.cashType]);
        Transform _btn = obj.transform.FindChild("PriceBase");
        SimpleSprite _pic = _btn.FindChild("Pic").GetComponent<SimpleSprite>();

        if (_pic == null)
        {
            return Color.white;
        }

        switch (info.cashType)
        {
            // 별 재화로 구매할 때
            case 0:
                _pic.SetLowerLeftPixel(597, 26);
                if (Singleton<UserInfo>.instance.canBuyItemByCash(price) == false)
                {
                    return Singleton<UIColorMgr>.instance.mlackColor;
                }
                break;
            // 카스 보상으로 구매할 때
            case 1:
                _pic.SetLowerLeftPixel(893, 26);
                if (Singleton<UserInfo>.instance.account.heart < price)
                {
                    return Singleton<UIColorMgr>.instance.mlackColor;
                }
                break;
            // 금화로 구매할 때
            case 2:
                _pic.SetLowerLeftPixel(570, 26);
                if (Singleton<UserInfo>.instance.account.gold < price)
                {
                    return Singleton<UIColorMgr>.instance.mlackColor;
                }
                break;
        }
        return Color.white;
    }
    #endregion

    /// <summary>
    /// Builds the store list from integer keys 0 through Count. Rows whose productID is "null" in
    /// any letter case are skipped. Pooled rows are reused by position. A row joins the list only
    /// when ProductMaker returns an item, so iCount counts inserted rows and an unused pooled row
    /// is tried again by the next product.
    /// </summary>
    void SetScrollStore(Hashtable storeInfoTable)
    {
        int iCount = 0;
        for (int i = 0; i <= storeInfoTable.Count; ++i)
        {
            if (storeInfoTable.Contains(i) == true)
            {
                IUIListObject obj;
                TableInfo.StoreInfo storeInfo = (TableInfo.StoreInfo)storeInfoTable[i];

                if (storeInfo.productID.ToLower() != "null")
                {
                    if (mStoreItemList.Count > iCount)
                    {
                        obj = mStoreItemList[iCount];
                    }
                    else
                    {
                        GameObject _obj = ((GameObject)Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/StoreListItem")));
                        obj = _obj.GetComponent<UIListItemContainer>();
                        mStoreItemList.Add(obj);
                    }

                    // The bonus tag is set on the pooled row before ProductMaker fills the rest.
                    CheckBonus(obj, storeInfo);
                    obj = ProductMaker.makeItem(storeInfo, (UIListItemContainer)obj);
                    if (obj != null)
                    {
                        StoreItemBlock(obj.transform, storeInfo);
                        mScrolllist.InsertItem(obj, iCount);
                        ++iCount;
                    }
                }
            }
        }
        
        // For Japan two special rows are added. The optional offer row goes in at position 0,
        // ahead of all products, and a second row goes at the end. Both carry a
        // JapanSpecialBtnInfo, so tapping them runs its action instead of buying.
        if (GlobalSceneController.instance.countryType == CountryType.JAPAN)
        {
            Debug.Log("UnityNoah : " + NoahUnity.Noah.Instance.GetOfferFlag());
            
            if ( NoahUnity.Noah.Instance.GetOfferFlag() == false)
            {
                Debug.Log("UnityNoah : Delete Offer Button");
            }
            else
            {
                IUIListObject _CommecialLaw = ((GameObject)Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/CommecialLaw"))).GetComponent<UIListItemContainer>();
                // The icon cell comes from fixed pixel coordinates in the sprite sheet.
                _CommecialLaw.transform.FindChild("Icon").GetComponent<SimpleSprite>().SetLowerLeftPixel(985,985-164);   
                BTButton offerBtn = _CommecialLaw.transform.FindChild("Base").GetComponent<BTButton>();
                offerBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(51005).explanation; // "제안/설문"
                offerBtn.Data = new JapanSpecialBtnInfo(ShowOfferPage, Singleton<LanguageMgr>.instance.GetEtc(51040).explanation);
                mScrolllist.InsertItem(_CommecialLaw, 0);
                iCount++;
            }
            
            IUIListObject _CommecialLaw_1 = ((GameObject)Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/CommecialLaw"))).GetComponent<UIListItemContainer>();
            _CommecialLaw_1.transform.FindChild("Icon").GetComponent<SimpleSprite>().SetLowerLeftPixel(942, 820);
            BTButton btn = _CommecialLaw_1.transform.FindChild("Base").GetComponent<BTButton>();
            btn.Text = Singleton<LanguageMgr>.instance.GetEtc( 50933 ).explanation;
            btn.Data = new JapanSpecialBtnInfo(GUIPopupController.instance.CreateCommecialLawPopup,btn.Text);
            mScrolllist.InsertItem(_CommecialLaw_1,iCount++);
        }

        // The store always opens at the first row and does not use a saved index.
        mScrolllist.ScrollToItem(0, 0);
        EZGUIController.instance.IsIndiCator(false);

        
        // The warning popup is created each time the list is built, until the
        // "is_show_warning_popup" preference equals 1.
        if (PlayerPrefs.GetInt("is_show_warning_popup") != 1)
        {
            GameObject popupObject = Instantiate(Resources.Load("UI_Prefab/JAPAN/PopupObject_ShopWarning_JP")) as GameObject;
        }
        
    }

    /// <summary>
    /// Chooses one of three states. Sold out means the history count has reached a non-zero
    /// MaxLimit. Level-locked means the player is below MinLevel. Any other product is available.
    /// Example: MaxLimit 3 with a history of 3 is sold out. Depends on mPurchaseHistory being
    /// filled.
    /// </summary>
    void StoreItemBlock(Transform tr, TableInfo.StoreInfo storeInfo)
    {
        BTButton itemButton = tr.FindChild("Base").GetComponent<BTButton>();

        SpriteText topLvLabel = tr.FindChild("LvLabel").GetComponent<SpriteText>();
        SpriteText topLvText = tr.FindChild("LvText").GetComponent<SpriteText>();
        if (mPurchaseHistory.ContainsKey(storeInfo.productID) && mPurchaseHistory[storeInfo.productID] >= storeInfo.MaxLimit &&
            storeInfo.MaxLimit != 0)
        {
            itemButton.controlIsEnabled = false;
            itemButton.spriteText.SetColor(Singleton<UIColorMgr>.instance.mGray);
            topLvLabel.Text = Singleton<LanguageMgr>.instance.GetEtc(50497).explanation; // 만료됨
            topLvText.Text = string.Empty;
        }
        else if (Singleton<UserInfo>.instance.account.level < storeInfo.MinLevel)
        {
            itemButton.controlIsEnabled = false;
            itemButton.spriteText.SetColor(Singleton<UIColorMgr>.instance.mGray);
            topLvText.Text = storeInfo.MinLevel.ToString();
            topLvLabel.Text = Singleton<LanguageMgr>.instance.GetEtc(50434).explanation;
            MoveSpriteText(topLvLabel.transform, topLvText);
        }
        else
        {
            itemButton.spriteText.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);
            itemButton.controlIsEnabled = true;
            topLvLabel.Text = string.Empty;
            topLvText.Text = string.Empty;
        }

        SpriteText buyCountText = tr.FindChild("BuyText").GetComponent<SpriteText>();
        long CurPur = 0;
        if (mPurchaseHistory.ContainsKey(storeInfo.productID))
        {
            CurPur = mPurchaseHistory[storeInfo.productID];
        }
        // For limited products the player can reach, the purchase count is shown against the
        // limit: red at or past the limit, brown below it. The level texts are cleared so only the
        // count shows.
        if (buyCountText != null && storeInfo.MinLevel <= Singleton<UserInfo>.instance.account.level &&
            storeInfo.MaxLimit != 0)
        {
            if (CurPur >= storeInfo.MaxLimit)
            {
                buyCountText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50913).explanation,
                                            CurPur, storeInfo.MaxLimit);
                buyCountText.SetColor(Singleton<UIColorMgr>.instance.mRed);
            }
            else
            {
                buyCountText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50912).explanation,
                                            CurPur, storeInfo.MaxLimit);
                // 갈색 변경
                buyCountText.SetColor(Singleton<UIColorMgr>.instance.mModifyBrown);
            }
            topLvLabel.Text = string.Empty;
            topLvText.Text = string.Empty;
        }
        else if (buyCountText != null)
        {
            buyCountText.Text = string.Empty;
        }
    }

    #region SetScrollSmithy
    // 대장간 스크롤 세팅하기
    IEnumerator SetScrollSmithy(Hashtable smithyItemList)
    {
        // Waits 0.05 s like the other list builds. Keys 0 through Count - 1 are probed, and each
        // recipe found fills the pooled row at the next position.
        yield return new WaitForSeconds(0.05f);

        int count = 0;

        for (int i = 0; i < smithyItemList.Count; ++i)
        {
            if (smithyItemList.Contains(i) == true)
            {
                IUIListObject obj;
                if (mSmithyItemList.Count > count)
                {
                    obj = mSmithyItemList[count];
                }
                else
                {
                    obj = ((GameObject)Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/SmithyListItem"))).GetComponent<UIListItemContainer>();
                    mSmithyItemList.Add(obj);
                }

                SetSmithyDataIn((TableInfo.ProductRecipeInfo)smithyItemList[i], count, (UIListItemContainer)obj);

                // The find id is tested with Contains, so any recipe key that appears inside the
                // id as a substring matches. A later match replaces an earlier one.
                if (Singleton<GameInfo>.instance.mSmithyAndLumbermillFindAndGoodsID != string.Empty &&
                    Singleton<GameInfo>.instance.mSmithyAndLumbermillFindAndGoodsID.Contains(((TableInfo.ProductRecipeInfo)smithyItemList[i]).keyString))
                {
                    Singleton<GameInfo>.instance.mSmithyAndLumbermillSelectedIndex = count;
                }
                ++count;
            }
        }

        // Scrolls to the smithy or lumbermill selection, which Delete resets to 0 when the page
        // closes.
        mScrolllist.ScrollToItem(Singleton<GameInfo>.instance.mSmithyAndLumbermillSelectedIndex,
                                Singleton<GameInfo>.instance.Postime);
        EZGUIController.instance.IsIndiCator(false);
    }

    /// <summary>
    /// Fills one smithy row and inserts it at position count. The recipe is stored both on the Base
    /// button, which GetRecipeInfo reads, and on the container, which the refresh methods read.
    /// </summary>
    void SetSmithyDataIn(TableInfo.ProductRecipeInfo info, int count, UIListItemContainer con)
    {
        SimpleSprite _itemImg = (SimpleSprite)con.GetElement("Image");
        _itemImg.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetEquipmentImageSize(_itemImg.transform, info.productItemIndex));

        Transform _lock = con.GetElement("LockPic").transform;

        BTButton _itemName = (BTButton)con.GetElement("Base");

        SpriteText _lvUpText = con.GetTextElement("LvLabel");
        SpriteText _lvText = con.GetTextElement("LvText");

        BTButton _btn = (BTButton)con.GetElement("MakeBtn");
        BTButton _mibtn = (BTButton)con.GetElement("MakeImmediateBtn");

        _itemName.Text = Singleton<LanguageMgr>.instance.GetItem(info.keyString).name;
        BTButton _temp = (BTButton)con.GetElement("Explain");
        _temp.Text = SetExplainSetSmith(info);
        con.GetTextElement("PearlCounttext").Text = info.cash.ToString();
        _btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50022).explanation;
        _mibtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50308).explanation;
        _btn.SetInputDelegate(MakebtnClick);
        _mibtn.SetInputDelegate(MakeImmediateBtnClick);

        // Cash and ingredient checks run only when the level check passes, because CheckLevel
        // first re-enables all buttons. The lock image goes to z 5 when unlocked and to z -5 when
        // locked.
        if (CheckLevel(_itemName, _btn, _mibtn, _lvText, _lvUpText, info.level))
        {
            CheckCash(_mibtn, info.cash);
            CheckHaveItem(_btn, info);
            _lock.localPosition = IsHide(false, _lock.localPosition, 0);
        }
        else
        {
            _lock.localPosition = IsHide(true, _lock.localPosition, 0);
        }

        _itemName.data = info;
        con.data = info;
        mScrolllist.InsertItem(con, count);
    }

    /// <summary>
    /// Below the required level, all three buttons are disabled, the level label and value are
    /// shown and the name is greyed. Otherwise all three are enabled and the texts are cleared, and
    /// the caller's later checks may disable single buttons again. Returns true when the level is
    /// met.
    /// </summary>
    bool CheckLevel(BTButton btn, BTButton makebtn, BTButton MakeImmediateBtn, 
        SpriteText leveltext, SpriteText levellabel, int level)
    {
        if (Singleton<UserInfo>.instance.account.level < level)
        {
            SpriteText _name = btn.transform.FindChild("name").GetComponent<SpriteText>();
            btn.controlIsEnabled = false;
            makebtn.controlIsEnabled = false;
            MakeImmediateBtn.controlIsEnabled = false;
            leveltext.Text = level.ToString();
            levellabel.Text = Singleton<LanguageMgr>.instance.GetEtc(50434).explanation;
            _name.SetColor(Singleton<UIColorMgr>.instance.mGray);
            MoveSpriteText(levellabel.transform, leveltext);
            return false;
        }
        else
        {
            btn.controlIsEnabled = true;
            makebtn.controlIsEnabled = true;
            MakeImmediateBtn.controlIsEnabled = true;
            leveltext.Text = string.Empty;
            levellabel.Text = string.Empty;
            return true;
        }
    }

    /// <summary>
    /// Disables the make button at the first ingredient the inventory cannot cover, or enables it
    /// when all used slots are covered. An index of -1 means the slot is unused.
    /// </summary>
    void CheckHaveItem(BTButton btn, TableInfo.ProductRecipeInfo info)
    {
        if (info.item1Index > -1)
        {
            if (Singleton<InventoryMgr>.instance.GetMakeItemCheck(info.item1Index, info.item1Count) == false)
            {
                btn.controlIsEnabled = false;
                return;
            }
        }

        if (info.item2Index > -1)
        {
            if (Singleton<InventoryMgr>.instance.GetMakeItemCheck(info.item2Index, info.item2Count) == false)
            {
                btn.controlIsEnabled = false;
                return;
            }
        }

        if (info.item3Index > -1)
        {
            if (Singleton<InventoryMgr>.instance.GetMakeItemCheck(info.item3Index, info.item3Count) == false)
            {
                btn.controlIsEnabled = false;
                return;
            }
        }

        btn.controlIsEnabled = true;
    }

    /// <summary>
    /// Enables the instant-make button only when canBuyItemByCash accepts the recipe's cash cost.
    /// </summary>
    void CheckCash(BTButton btn, int cash)
    {
        if (Singleton<UserInfo>.instance.canBuyItemByCash(cash) == false)
        {
            btn.controlIsEnabled = false;
        }
        else 
        {
            btn.controlIsEnabled = true;
        }
    }

    /// <summary>
    /// The equip part is shifted down by one before it is compared with PartsType. Weapons show
    /// attack, chests show defence, and heads and every other part show HP.
    /// </summary>
    string SetExplainSetSmith(TableInfo.ProductRecipeInfo info)
    {
        TableInfo.EquipItemInfo _info = Singleton<TableInfo>.instance.GetEquipItemInfoWithKeyString(info.keyString);
        string explain;
        switch ((PartsType)(_info.equipPart - 1))
        {
            case PartsType.Weapon:
                {
                    explain = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50438).explanation, _info.effectAtk);
                    break;
                }
            case PartsType.Chest:
                {
                    explain = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50439).explanation, _info.effectDef);
                    break;
                }
            case PartsType.Head:
                {
                    explain = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50440).explanation, _info.effectHp);
                    break;
                }
            default:
                {
                    explain = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50440).explanation, _info.effectHp);
                    break;
                }
        }
        return explain;
    }
    #endregion

    #region SetScrollLumbermill
    /// <summary>
    /// Probes keys 1 through Count inclusive. A building model is created under BuildingPos only
    /// when a new row is instantiated, so reused rows keep the model they already carry.
    /// </summary>
    IEnumerator SetScrollLumbermill()
    {
        yield return new WaitForSeconds(0.05f);

        int count = 0;

        for (int i = 1; i < Singleton<TableInfo>.instance.lumbermillRecipeInfoTable.Count + 1; ++i)
        {
            if (Singleton<TableInfo>.instance.lumbermillRecipeInfoTable.Contains(i) == true)
            {
                IUIListObject obj;
                if (mLumbermilltemList.Count > count)
                {
                    obj = mLumbermilltemList[count];
                }
                else
                {
                    obj = ((GameObject)Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/LumbermillListItem")))
                        .GetComponent<UIListItemContainer>();
                    Singleton<GameInfo>.instance.CreateBuild(obj.transform.FindChild("BuildingPos"),
                        ((TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.lumbermillRecipeInfoTable[i]).keyString);
                    mLumbermilltemList.Add(obj);
                }

                SetLumbermillDataIn((TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.lumbermillRecipeInfoTable[i], count, (UIListItemContainer)obj);

                // Unlike the smithy build, this uses exact equality against the recipe key.
                if (Singleton<GameInfo>.instance.mSmithyAndLumbermillFindAndGoodsID != string.Empty &&
                    Singleton<GameInfo>.instance.mSmithyAndLumbermillFindAndGoodsID ==
                    ((TableInfo.ProductRecipeInfo)Singleton<TableInfo>.instance.lumbermillRecipeInfoTable[i]).keyString)
                {
                    Singleton<GameInfo>.instance.mSmithyAndLumbermillSelectedIndex = count;
                }

                ++count;
            }
        }

        mScrolllist.ScrollToItem(Singleton<GameInfo>.instance.mSmithyAndLumbermillSelectedIndex,
                                Singleton<GameInfo>.instance.Postime);
        EZGUIController.instance.IsIndiCator(false);
    }

    /// <summary>
    /// Same flow as SetSmithyDataIn. Here a locked row puts the picture at z -5 and the grey
    /// overlay at z -155, and an unlocked row puts both at z 5.
    /// </summary>
    void SetLumbermillDataIn(TableInfo.ProductRecipeInfo info, int count, UIListItemContainer con)
    {
        Transform _pic = con.GetElement("Pic").transform;
        Transform _gray = con.GetElement("ImageGray").transform;
        
        BTButton _name = (BTButton)con.GetElement("Base");

        SpriteText _lvUpText = con.GetTextElement("LvLabel");
        SpriteText _lvText = con.GetTextElement("LvText");

        BTButton _btn = (BTButton)con.GetElement("MakeBtn");
        BTButton _mibtn = (BTButton)con.GetElement("MakeImmediateBtn");

        _name.Text = Singleton<LanguageMgr>.instance.GetItem(info.keyString).name;
        con.GetTextElement("PearlCounttext").Text = info.cash.ToString();
        _btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50022).explanation;
        _mibtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50308).explanation;
        _btn.SetInputDelegate(LumbermillMakebtnClick);
        _mibtn.SetInputDelegate(LumbermillMakeImmediateBtnClick);

        if (CheckLevel(_name, _btn, _mibtn, _lvText, _lvUpText, info.level))
        {
            CheckCash(_mibtn, info.cash);
            CheckHaveItem(_btn, info);
            _pic.localPosition = IsHide(false, _pic.localPosition, 0);
            _gray.localPosition = IsHide(false, _gray.localPosition, 0);
        }
        else
        {
            _pic.localPosition = IsHide(true, _pic.localPosition, 0);
            _gray.localPosition = IsHide(true, _gray.localPosition, MaxForward);
        }

        con.data = info;
        _name.data = info;

        mScrolllist.InsertItem(con, count);
    }
    #endregion

    /// <summary>
    /// Ignores taps on disabled rows and rows without data. Special Japan buttons run their action.
    /// Otherwise curentState decides between the building purchase and the store purchase. Smithy
    /// and lumbermill rows do nothing here because their own buttons handle the taps.
    /// </summary>
    void ScrollClick(IUIObject obj)
    {
        Debug.Log("strart");
        // control이 비활성화 또는 data가 null이면 return
        if (mScrolllist.LastClickedControl.Data == null ||
            !mScrolllist.LastClickedControl.controlIsEnabled) return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        if (mScrolllist.LastClickedControl.Data.GetType() == typeof(JapanSpecialBtnInfo))
        {
            JapanSpecialBtnInfo temp = (JapanSpecialBtnInfo)mScrolllist.LastClickedControl.Data;
            temp.action();
            return;
        }
        else
        {
            switch (curentState)
            {
                case ExplainState.shop:
                    Debug.Log("ExplainState.shop");
                    // 건물 상점 아이템 선택 시
                    SelectedBuilditem((DATAINFO)mScrolllist.LastClickedControl.Data);
                    break;
                case ExplainState.store:
                    Debug.Log("ExplainState.store");
                    // 별 과금 상점 아이템 선택 시
                    if(PlayerPrefs.GetInt("is_show_question_popup")== 1)
                    {
                        SelectedStoreitem((TableInfo.StoreInfo)mScrolllist.LastClickedControl.Data);
                    }
                    else
                    {
                        GameObject popupObject = Instantiate(Resources.Load("UI_Prefab/JAPAN/PopupObject_ShopQuestion_JP")) as GameObject;
                        popupObject.GetComponent<ShopQuestion_JP>().setSuccessProcess(delegate()
                        {
                            SelectedStoreitem((TableInfo.StoreInfo)mScrolllist.LastClickedControl.Data);
                        });
                    }
                    break;
            }
        }
        Debug.Log("end");
    }

    /// <summary>
    /// Data for the rows that run an action instead of a purchase: action runs on tap, and explain
    /// is shown in the explanation panel.
    /// </summary>
    struct JapanSpecialBtnInfo
    {
        public Action action;
        public string explain;

        public JapanSpecialBtnInfo(Action _action, string _explain)
        {
            action = _action;
            explain = _explain;
        }
    }
    #region SelectedItem
    // 건물 상점 아이템 선택시
    void SelectedBuilditem(DATAINFO datainfo)
    {
        // Players below the item's level are stopped without a message. The currency check
        // follows: cashType 0 is cash through canBuyItemByCash, 1 is heart, and every other value
        // is treated as gold.
        if (Singleton<UserInfo>.instance.account.level < datainfo.level) return;

        // 캐시로 구매 했을 경우.
        if (datainfo.cashType == 0)
        {
            int price = int.Parse(datainfo.coininfo[datainfo.cashType]);

            if (Singleton<UserInfo>.instance.canBuyItemByCash(price) == false)
            {
                GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
                return;
            }
        }
        else if (datainfo.cashType == 1)
        {
            // 카스 보상으로 구매할 때
            if (Singleton<UserInfo>.instance.account.heart < int.Parse(datainfo.coininfo[datainfo.cashType]))
            {
                GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.heart);
                return;
            }
        }
        // 금화로 구매할 때
        else if (Singleton<UserInfo>.instance.account.gold < int.Parse(datainfo.coininfo[datainfo.cashType]))
        {
            GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.gold);
            return;
        }

        // The main camera is switched on before build mode starts.
        if (EZGUIController.instance.mainCam != null)
        {
            Camera _cam = EZGUIController.instance.mainCam.GetComponent<Camera>();
            _cam.enabled = true;
        }

        // Only items with an index of -1 or more go through the build checks and start build mode.
        // The saved index, Postime and page close below run in every case.
        if (datainfo.index > -1)
        {
            // 배급플랫폼 건설 제한 검사 여부 확인.
            if (datainfo.limitBuildingCount != 0)
            {
                int itemCount = Singleton<InventoryMgr>.instance.GetItemCount(Singleton<TableInfo>.instance.GetItemInfoWithKeyString(datainfo.keyString).type);
                int limitCount = Singleton<LimitBuildMgr>.instance.GetCount(datainfo.keyString);

                // Example: a limit of 2 with 1 in the inventory and 1 placed gives 2 >= 2, so an
                // error box is shown and the page stays open.
                if (limitCount + itemCount >= datainfo.limitBuildingCount)
                {
                    string temp = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50952).explanation, datainfo.limitBuildingCount);
                    GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation,
                        temp);
                    return;
                }
            }

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            // List snapping is switched off.
            mScrolllist.snap = false;

            // Before a new build starts, any open build-confirm page is cancelled and farming mode
            // is left. The item is kept in contiueBuildInfo.
            if (ManagerBase<LandWorkerMgr>.instance.IsPopWorker() == true)
            {
                if(ManagerBase<LandMgr>.instance.bcPage != null)
                {
                    ManagerBase<LandMgr>.instance.BuildButtonCancelClick(ManagerBase<LandMgr>.instance.bcPage.mAttachMono);
                    ManagerBase<LandMgr>.instance.bcPage.Hide();
                }
                if (ManagerBase<LandMgr>.instance.state == LandMgr.EBuildState.BuildState_Farming)
                {
                    ManagerBase<LandMgr>.instance.CancelFarmingMode();
                }
                
                Singleton<GameInfo>.instance.contiueBuildInfo = datainfo;

                // 건물 설치 시스템 실행. 건물을 '건설' 할 수 있는 집사가 한명이라도 있을 떄 성행.
                ManagerBase<LandMgr>.instance.StartBuild(datainfo.keyString);
                
            }
            else
            {

                // With no free worker, a message box is shown when the worker count is already 30
                // or more. Otherwise the lack-of-workers popup is shown.
                if (Singleton<UserInfo>.instance.WorkerCount >= 30)
                {
                    var popupMessage = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50057).explanation, Singleton<LanguageMgr>.instance.GetEtc(50003).explanation);
                    popupMessage.SetButtonType(new ButtonType[] { ButtonType.okay});
                }
                else
                {
                    GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.Worker);
                }
            }
            
			EventSystem.instance.Notify(GameEventID.UI_Close_Panel, GetType().ToString(), 0, 0);
        }

        // Saves this item's position, its typeIndex minus one, under the current tab. Postime is
        // set to 1, and both are used when the tab is next opened.
        Singleton<GameInfo>.instance.selectedIndex[Singleton<GameInfo>.instance.shopBtnNum] =
            Singleton<TableInfo>.instance.GetBuildUIInfo(datainfo.keyString).typeIndex - 1;

        Singleton<GameInfo>.instance.Postime = 1;

        // The page closes without ExitAction even when the worker or limit popups above were
        // shown.
        ClosePage();
    }

    public void SelectedStoreitem(TableInfo.StoreInfo info)
    {
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        // Each branch either leaves early with a popup or puts the purchase into action and shows
        // a confirm popup that carries it. Nothing is charged before that popup.
        Action action = null;

        // 보석 갯수.
        string infomationcount = null;
        // The grant count is kept as a string and parsed back when the item is added.
        infomationcount = info.infomation.ToString();

        // tstore와 google은 sellType 0
        if (info.selltype == (int)SellType.BlackBarry)
        {
            Debug.Log("Shop Purchase : pid = " + info.productID);
            // Input stays locked from here until the server refuses the purchase, or until a
            // billing callback in Start unlocks it. For Japan, the per-unit price and quantity are
            // stored for the payment report. Example: price 1200 for 120 units gives mPrice 10.
            if (GlobalSceneController.instance.purchaseType == PurchaseType.GooglePlay)
            {
                UIManager.instance.LockInput();
                if (GlobalSceneController.instance.countryType == CountryType.JAPAN)
                {
                    mPrice = int.Parse(info.price) / (float)info.infomation;
                    mQuantity = info.infomation;
                }

                Debug.Log("Shop Purchase : pid = " + info.productID);

                GlobalSceneController.instance.ProductName = info.title;
                GlobalSceneController.instance.ProductID = info.productID;
                string email = EtceteraBindingAndroid.GetGoogleAccount("com.google");
                // The server must approve the product for this account before the billing purchase
                // starts. The player's uidx goes with the purchase as its second argument.
                ProtocolMgr.instance.userProtocol.ReqGooglePaymentEnable(info.productID, email, delegate(JSONObject obj)
                {
                    Protocol.Errno err = (Protocol.Errno)(int)(obj["errno"].ln);
                    if (err == Protocol.Errno.not_error)
                    {
                        InAppBilling.instance.Buy(GlobalSceneController.instance.ProductID, Singleton<UserInfo>.instance.account.uidx.ToString());
                    }
                    else
                    {
                        UIManager.instance.UnlockInput();
                    }
                });
            }
            else if (GlobalSceneController.instance.purchaseType == PurchaseType.TStore)
            {
                // The TStore path confirms with a popup showing title and price. It then asks the
                // server for a transaction id and starts the store purchase only when that id is
                // not empty.
                GlobalSceneController.instance.ProductName = info.title;
                var popup = GUIPopupController.instance.CreateMessageBox(string.Empty,
                    string.Format(Singleton<LanguageMgr>.instance.GetEtc(50399).explanation, info.title, info.price));
                popup.SetButtonType(new ButtonType[] { ButtonType.okay, ButtonType.cancel });
                popup.button1Click = delegate()
                {
                    ProtocolMgr.instance.userProtocol.ReqItemTID(info.productID, delegate(JSONObject result)
                    {
                        UIManager.instance.LockInput();
						string tid = result["tid"].str;
						if (string.IsNullOrEmpty(tid) == false)
						{
						    EtceteraBindingAndroid.RequestItemBuy((double)Singleton<UserInfo>.instance.account.uidx, info.productID, tid);
						}
                    });
                };
            }

            // These event handlers unlock input when the store's view closes, and refresh assets
            // and balances when the store asks for a reload.
            EtceteraManager.dismissingViewControllerEvent += delegate()
            {
                UIManager.instance.UnlockInput();
            };

            EtceteraManager.reloadAssets += delegate()
            {
                ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Asset, SetCoinInfo);
                UIManager.instance.UnlockInput();
            };
        }
        else if (info.selltype == (int)SellType.Cash) // 진주. 
        {
            int price = int.Parse(info.price);
            // Within cash sales, type 1 is checked first, then type 8, then 3 and up. Types 0 and
            // 2 match no branch and do nothing. Type 8 never reaches the 3-and-up branch.
            if (info.type == 1) // 광산.
            {
                if (Singleton<UserInfo>.instance.canBuyItemByCash(price) == false)
                {
                    GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
                    return;
                }

                action = delegate()
                {
                    // Input is locked while the purchase request runs. UnlockCheck is a fallback
                    // that unlocks it after 2 s. On success one unit of the item is added locally.
                    UIManager.instance.LockInput();
                    StartCoroutine(UnlockCheck());
                    ProtocolMgr.instance.itemProtocol.ReqPurchase_Item(info.productID, delegate()
                    {
                        StopCoroutine("UnlockCheck");
                        UIManager.instance.UnlockInput();
                        CompletePopup(info.title);
                        SetCoinInfo();
                        Singleton<InventoryMgr>.instance.AddItem(info.typeIndex, 1);
                    });
                };

                BuyPopup(info.title, action);
            }
            else if (info.type == 8) // 아르바이트 쿠폰.
            {
                if (Singleton<UserInfo>.instance.canBuyItemByCash(price) == false)
                {
                    GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
                    return;
                }

                // Coupons are capped at 9999 in total. Example: 9950 owned plus 100 bought gives
                // 10050 > 9999, so the over-limit popup is shown and nothing is bought.
                if ((Singleton<UserInfo>.instance.GetExAlbaCount() + info.infomation) > 9999)
                {
                    ArbeitCouponOverPopup();
                    return;
                }
                else
                {
                    action = delegate()
                    {
                        UIManager.instance.LockInput();
                        StartCoroutine(UnlockCheck());
                        ProtocolMgr.instance.itemProtocol.ReqPurchase_Item(info.productID, delegate()
                        {
                            StopCoroutine("UnlockCheck");
                            UIManager.instance.UnlockInput();

                            // The local history count goes up by one and the matching row is
                            // re-blocked, so a product that reaches its limit is disabled without
                            // reloading the list. Rows whose data is not a StoreInfo are skipped.
                            if (!mPurchaseHistory.ContainsKey(info.productID))
                            {
                                mPurchaseHistory.Add(info.productID, 0);
                            }
                            mPurchaseHistory[info.productID] = mPurchaseHistory[info.productID] + 1;
                            if (mPurchaseHistory.ContainsKey(info.productID))
                            {
                                bool isFind = false;
                                for (int i = 0; i < mScrolllist.Count; ++i)
                                {
                                    if (isFind == false)
                                    {
                                        TableInfo.StoreInfo _storeInfo = (TableInfo.StoreInfo)mScrolllist.GetItem(i).Data;
                                        if (_storeInfo == null) continue;
                                        if (_storeInfo.productID == info.productID)
                                        {
                                            isFind = true;

                                            StoreItemBlock(mScrolllist.GetItem(i).transform, _storeInfo);
                                        }
                                    }
                                }
                            }

                            CompletePopup(info.title);
                            Singleton<UserInfo>.instance.AddExAlbaCount(info.infomation);
                            SetCoinInfo();
                            // The coupon count is added locally first and then refreshed from the
                            // server.
                            ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.ExAlba, SetCoinInfo);
                        });
                    };

                    BuyPopup(info.title, action);
                }
            }
            else if (info.type >= 3) // 건설
            {
                if (Singleton<UserInfo>.instance.canBuyItemByCash(price) == false)
                {
                    GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
                    return;
                }

                // Building items need a free inventory slot for their typeIndex. Otherwise an
                // error box is shown, and closing it requests the inventory from the server.
                if (Singleton<InventoryMgr>.instance.GetSlotItemCheck(info.typeIndex) == false)
                {
                    GUIPopupController.instance.CreateErrorMessageBox(string.Empty,
                    Singleton<LanguageMgr>.instance.GetEtc(50509).explanation,
                    delegate()
                    {
                        ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Inventory);
                    });
                    return;
                }

                // The purchase is registered with the standby manager first. The request goes out
                // only when Add returns true, and the inventory failure event is set to close this
                // page. afterAllAction adds the grant count and removes the standby entry. A
                // failing standby entry unlocks input and refreshes the item on the land.
                action = delegate()
                {
                    Action standbyCompleteAction = delegate()
                    {
                        UIManager.instance.UnlockInput();
                        ManagerBase<LandMgr>.instance.SendItemRefresh(info.typeIndex, true);
                    };

                    StandByBase standByBase = new StandByBase(StandByType.None, (int)StandByType.Purchase, info.typeIndex,
                        _receiveEvent: delegate(int idx)
                        {
                        }, _failEvent: standbyCompleteAction);

                    Action afterAllAction = delegate()
                    {
                        UIManager.instance.UnlockInput();
                        CompletePopup(info.title);
                        Singleton<InventoryMgr>.instance.AddItem(info.typeIndex, int.Parse(infomationcount));
                        SetCoinInfo();
                        standByBase.DestroyMe();
                    };

                    UIManager.instance.LockInput();
                    StartCoroutine(UnlockCheck());

                    if (ManagerBase<StandByMgr>.instance.Add(standByBase) == true)
                    {
                        Singleton<GameInfo>.instance.invenFailEvent = delegate()
                        {
                            ClosePage();
                        };
                        ProtocolMgr.instance.itemProtocol.ReqPurchase_Item(info.productID, afterAllAction);
                    }
                };

                BuyPopup(info.title, action);
                // The inventory is sorted right after the confirm popup opens, before the purchase
                // itself.
                Singleton<InventoryMgr>.instance.Sort();
            }
        }
        else if (info.selltype == (int)SellType.Gold) // 소모품.
        {
            // Gold items check the price against gold and need space for 100 of the item in the
            // inventory. Their flow matches the building purchase, but it shows the indicator
            // instead of locking input and registers as a special purchase.
            int price = int.Parse(info.price);
            if (price > Singleton<UserInfo>.instance.account.gold)
            {
                GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.gold);
                return;
            }

            if (Singleton<InventoryMgr>.instance.GetEmptySlotCheck(info.typeIndex, 100) == false)
            {
                GUIPopupController.instance.CreateErrorMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation,
                    delegate()
                    {
                        ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Inventory);
                    });
                return;
            }

            action = delegate()
            {
                EZGUIController.instance.IsIndiCator(true);

                Action standbyCompleteAction = delegate()
                {
                    EZGUIController.instance.IsIndiCator(false);
                    ManagerBase<LandMgr>.instance.SendItemRefresh(info.typeIndex, true);
                };

                StandByBase standByBase = new StandByBase(StandByType.None, (int)StandByType.SpecialPurchase, info.typeIndex,
                    _receiveEvent: delegate(int idx)
                    {
                    }, _failEvent: standbyCompleteAction);

                Action afterAllAction = delegate()
                {
                    EZGUIController.instance.IsIndiCator(false);
                    CompletePopup(info.title);
                    Singleton<InventoryMgr>.instance.AddItem(info.typeIndex, int.Parse(infomationcount));
                    SetCoinInfo();
                    standByBase.DestroyMe();
                };

                // 구매에 사용할 액션
                if (ManagerBase<StandByMgr>.instance.Add(standByBase) == true)
                {
                    ProtocolMgr.instance.itemProtocol.ReqPurchase_Item(info.productID, afterAllAction);
                }

                Singleton<InventoryMgr>.instance.Sort();
            };
            BuyPopup(info.title, action);
        }
    }
    #endregion

    #region SmithyAndLumbermill
    /// <summary>
    /// Handles taps only. The button's parent is the list row, whose Base button holds the recipe.
    /// An equipment slot must be free. A normal smithy make calls MakeProtocol with IsCash false
    /// and IsBuild false.
    /// </summary>
    void MakebtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            TableInfo.ProductRecipeInfo info = GetRecipeInfo(ptr.targetObj.transform.parent);
            if (InvenChecck(info.productItemIndex) == false) return;
            mTempLumbermillinfo = info;
            MakeProtocol(false, false, mTempLumbermillinfo);
        }
    }

    /// <summary>
    /// The instant make goes through a confirm box, which receives MakeProtocol as its callback.
    /// IsBuild is false for the smithy.
    /// </summary>
    void MakeImmediateBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            TableInfo.ProductRecipeInfo info = GetRecipeInfo(ptr.targetObj.transform.parent);
            if (InvenChecck(info.productItemIndex) == false) return;
            mTempLumbermillinfo = info;
            GUIPopupController.instance.CreateConfirmMakeBox(mTempLumbermillinfo, false, MakeProtocol);
        }
    }

    /// <summary>
    /// Lumbermill makes pass IsBuild true. The normal make calls MakeProtocol directly, and the
    /// instant make goes through the same confirm box.
    /// </summary>
    void LumbermillMakebtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            TableInfo.ProductRecipeInfo info = GetRecipeInfo(ptr.targetObj.transform.parent);
            if (InvenChecck(info.productItemIndex) == false) return;
            MakeProtocol(false, true, info);
        }
    }

    void LumbermillMakeImmediateBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
            TableInfo.ProductRecipeInfo info = GetRecipeInfo(ptr.targetObj.transform.parent);
            if (InvenChecck(info.productItemIndex) == false) return;
            GUIPopupController.instance.CreateConfirmMakeBox(info, true, MakeProtocol);
        }
    }

    /// <summary>
    /// Starts the make-progress popup with Refresh as its completion callback, so balances and rows
    /// are redrawn when it finishes.
    /// </summary>
    void MakeProtocol(bool IsCash, bool IsBuild, TableInfo.ProductRecipeInfo info)
    {
        GUIPopupController.instance.CreateMakeProgress(info, IsCash, IsBuild, null, Refresh);
    }

    /// <summary>
    /// Redraws balances, and for the smithy or lumbermill states every row and the explanation
    /// panel. It returns early when the scroll list reference is gone. CurrentData must be a recipe
    /// in these states.
    /// </summary>
    void Refresh()
    {
        SetCoinInfo();
        if (mScrolllist == null) return;

        switch (curentState)
        {
            case ExplainState.smithy:
                {
                    SmithyRefresh();
                    SetMakeExplain((TableInfo.ProductRecipeInfo)CurrentData);
                    break;
                }
            case ExplainState.lumbermill:
                {
                    LumbermillRefresh();
                    SetMakeExplain((TableInfo.ProductRecipeInfo)CurrentData);
                    break;
                }
        }
    }

    void SmithyRefresh()
    {
        for (int i = 0; i < mScrolllist.Count; i++)
        {
            SmithyRefreshDataIn(mScrolllist.GetItem(i).gameObject.GetComponent<UIListItemContainer>());
        }
    }

    /// <summary>
    /// Re-runs only the row's level, cash and ingredient checks. Texts and delegates set in
    /// SetSmithyDataIn are left as they are.
    /// </summary>
    void SmithyRefreshDataIn(UIListItemContainer con)
    {
        TableInfo.ProductRecipeInfo info = (TableInfo.ProductRecipeInfo)con.data;

        SimpleSprite _itemImg = (SimpleSprite)con.GetElement("Image");
        _itemImg.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetEquipmentImageSize(_itemImg.transform, info.productItemIndex));

        Transform _lock = con.GetElement("LockPic").transform;

        BTButton _itemName = (BTButton)con.GetElement("Base");

        SpriteText _lvUpText = con.GetTextElement("LvLabel");
        SpriteText _lvText = con.GetTextElement("LvText");

        BTButton _btn = (BTButton)con.GetElement("MakeBtn");
        BTButton _mibtn = (BTButton)con.GetElement("MakeImmediateBtn");
        
        if (CheckLevel(_itemName, _btn, _mibtn, _lvText, _lvUpText, info.level))
        {
            CheckCash(_mibtn, info.cash);
            CheckHaveItem(_btn, info);
            _lock.localPosition = IsHide(false, _lock.localPosition);
        }
        else
        {
            _lock.localPosition = IsHide(true, _lock.localPosition);
        }
    }

    void LumbermillRefresh()
    {
        for (int i = 0; i < mScrolllist.Count; i++)
        {
            RefreshLumbermillDataIn(mScrolllist.GetItem(i).gameObject.GetComponent<UIListItemContainer>());
        }
    }

    /// <summary>
    /// Re-runs the row's checks and image positions with the same z rules as SetLumbermillDataIn.
    /// </summary>
    void RefreshLumbermillDataIn(UIListItemContainer con)
    {
        TableInfo.ProductRecipeInfo info = (TableInfo.ProductRecipeInfo)con.data;

        Transform _pic = con.GetElement("Pic").transform;
        Transform _gray = con.GetElement("ImageGray").transform;

        BTButton _name = (BTButton)con.GetElement("Base");

        SpriteText _lvUpText = con.GetTextElement("LvLabel");
        SpriteText _lvText = con.GetTextElement("LvText");

        BTButton _btn = (BTButton)con.GetElement("MakeBtn");
        BTButton _mibtn = (BTButton)con.GetElement("MakeImmediateBtn");

        if (CheckLevel(_name, _btn, _mibtn, _lvText, _lvUpText, info.level))
        {
            CheckCash(_mibtn, info.cash);
            CheckHaveItem(_btn, info);
            _pic.localPosition = IsHide(false, _pic.localPosition, 0);
            _gray.localPosition = IsHide(false, _gray.localPosition, 0);
        }
        else
        {
            _pic.localPosition = IsHide(true, _pic.localPosition, 0);
            _gray.localPosition = IsHide(true, _gray.localPosition, MaxForward);
        }
    }

    TableInfo.ProductRecipeInfo GetRecipeInfo(Transform tr)
    {
        return (TableInfo.ProductRecipeInfo)tr.FindChild("Base").GetComponent<BTButton>().data;
    }

    /// <summary>
    /// Shows an error and returns false when no equipment slot can take the product. Every make
    /// handler stops on false.
    /// </summary>
    bool InvenChecck(int productItemIndex)
    {
        // 빈 슬롯(인벤 공간)이 없을 경우.
        if (Singleton<InventoryMgr>.instance.GetEquipSlotItemCheck(productItemIndex) == false)
        {
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation,
                    Singleton<LanguageMgr>.instance.GetEtc(50509).explanation);
            return false;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Fallback that releases the input lock after 2 s if a purchase callback has not done so
    /// already.
    /// </summary>
    IEnumerator UnlockCheck()
    {
        yield return new WaitForSeconds(2f);
        UIManager.instance.UnlockInput();
    }

    void ArbeitCouponOverPopup()
    {
        GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation,
                    Singleton<LanguageMgr>.instance.GetEtc(50337).explanation, delegate()
                    {
                        return;
                    });
    }

    #region ErrorPopupMessage
    // 구매 확인 팝업.
    void BuyPopup(string title, Action afterAction)
    {
        // Shows a confirm box with the item title and passes afterAction to it.
        GUIPopupController.instance.CreateErrorMessageBox(title, string.Format(Singleton<LanguageMgr>.instance.GetEtc(50147).explanation,
            title), afterAction);
    }

    void CompletePopup(string name)
    {
        GUIPopupController.instance.CreateErrorMessageBox
            (name, string.Format(Singleton<LanguageMgr>.instance.GetEtc(50073).explanation, name));
    }
    #endregion

    #region DestroyPage
    /// <summary>
    /// Stops list updates, cleans up, runs the optional event, refreshes the shared coin display,
    /// hides the indicator and destroys this page.
    /// </summary>
    public void ClosePage(Action DestoryEvent = null)
    {
        mScrolllist.IsUpdate = false;
        Delete();
        if (DestoryEvent != null)
        {
            DestoryEvent();
        }
        ManagerBase<UIFullController>.instance.SetCoin();
        EZGUIController.instance.IsIndiCator(false);
        Destroy(gameObject);
    }

    public void Delete()
    {
        // Resets the smithy and lumbermill find state so the next visit starts at row 0.
        Singleton<GameInfo>.instance.mSmithyAndLumbermillFindAndGoodsID = string.Empty;
        Singleton<GameInfo>.instance.mSmithyAndLumbermillSelectedIndex = 0;
        mScrolllist.ClearList(false);

        DeleteObject(mStoreItemList);
        DeleteObject(mSmithyItemList);
        DeleteObject(mLumbermilltemList);
    }

    /// <summary>
    /// Pooled rows are moved under this page, so Destroy in ClosePage removes them together with
    /// the page.
    /// </summary>
    void DeleteObject(List<IUIListObject> objs)
    {
        foreach (IUIListObject element in objs)
        {
            element.gameObject.transform.parent = this.gameObject.transform;
        }
    }
    #endregion

    // 보석 꾸러미 +보석개수
    void CheckBonus(IUIListObject obj, TableInfo.StoreInfo storeInfo)
    {
        Transform _trans = obj.transform.FindChild("BonusPic");

        Vector3 _position = _trans.transform.localPosition;

        SpriteText _count = obj.transform.FindChild("BonusPic/name").GetComponent<SpriteText>();

        // The bonus is the bought amount minus the base amount. Example: buy 110 and information
        // 100 show "+10" with the tag at z -5. Products of any type other than 0, or without a
        // bonus, put the tag at z 1000.
        int bonus = storeInfo.buy - storeInfo.infomation;

        // type == 0 이고 보너스가 있을 경우 +보너스 이미지 활성화(= +보석 수).
        if (storeInfo.type == 0 && bonus > 0)
        {
            _position.z = -5;
            _trans.transform.localPosition = _position;
            _count.Text = string.Format("+{0}", bonus.ToString());
        }
        // 그 외에는 +보너스 이미지 비활성화.
        else
        {
            _position.z = 1000;
            _trans.transform.localPosition = _position;
        }
    }

    #region JapanModifing

    /// <summary>
    /// Requires mOnOffObjects from the shop state of SetBtns. Turning the objects on still leaves
    /// the first two explanation objects off until ExplainShowData shows an item.
    /// </summary>
    void SetOnOffObjects(bool isOn)
    {
        foreach (GameObject element in mOnOffObjects)
        {
            element.SetActiveRecursively(isOn);
        }
        
        if(isOn == true)
        {
            BuildExplainObject[0].SetActiveRecursively(false);
            BuildExplainObject[1].SetActiveRecursively(false);
        }
    }
    
    /// <summary>
    /// Applies SetRightMove with the same width to each object and logs its name. Init_LeftMove
    /// below does the same to the left.
    /// </summary>
    public  void RightMove(float differWidth, List<GameObject> objList)
    {
        foreach (GameObject element in objList)
        {
            Debug.Log("objName : " + element.name);
            SetRightMove(element, differWidth);
        }
    }

    public  void Init_LeftMove(float differWidth, List<GameObject> objList)
    {
        foreach (GameObject element in objList)
        {
            Debug.Log("objName : " + element.name);
            SetLeftMove(element, differWidth);
        }
    }
    
    /// <summary>
    /// Opens the offer page with the player's nickname, in the commercial transaction law
    /// orientation.
    /// </summary>
    public void ShowOfferPage()
    {
        NoahUnity.Noah.Instance.Offer(Singleton<UserInfo>.instance.account.nickname, NoahUnity.Noah.Orientation.CommercialTransactionLaw);
    }

    /// <summary>
    /// Moves child "11" of the scroll-tab buttons to x 10000 and keeps its y and z, without
    /// deactivating it.
    /// </summary>
    public void HideBackButton()
    {
        GameObject ShopScrollBtns = transform.FindChild("RightObj/ShopScrollBtns").gameObject;
        GameObject bt = ShopScrollBtns.transform.FindChild("11").gameObject;
        if (bt != null)
        {
            bt.transform.localPosition = new Vector3(10000, bt.transform.localPosition.y, bt.transform.localPosition.z);
        }
    }
    #endregion
}
