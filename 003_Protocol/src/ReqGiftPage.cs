/*
 * Runs the gift popup in one of three modes set by SetData: picking a wished item, accepting
 * received gifts, or handling friends' gift requests. SetData fills the scroll list, and in the
 * two gift modes it adds every row to acceptList; Start then reads the mode to set the title and
 * button text. The OK button either sends the wish, or walks acceptList with a coroutine. That
 * coroutine calls the server for one row, removes it, and restarts itself on the remainder until
 * the list empties and the page tears down. The main camera stays frozen while the page is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReqGiftPage : GUIControllerBase {
	
	public enum TYPE
	{
		WISH,
		RECIEVED,
		SEND
	}
	
	public SpriteText mTitle;
	public UIButton mExitButton;
	public GameObject mItem_wish;
	public GameObject mItem2;
	public SpriteText mButtonName;
	
	public UIScrollList items;
	
	private List<TableInfo.GiftInfo> mGiftInfoList;
	private bool isSend = false;
	/// <summary>
	/// Callback given to SetData and passed to ResourceMgr when ClosePage runs.
	/// </summary>
	private System.Action mExitAction;
	
	private TYPE currentType;
	public UIButton okButton;
	/// <summary>
	/// Rows still to process in RECIEVED and SEND modes; the coroutines consume it from index 0. It
	/// stays empty in WISH mode, which is how OnClick_BtnOk tells the modes apart.
	/// </summary>
	private List<WishGiftItem> acceptList = new List<WishGiftItem>();
	/// <summary>
	/// True for SEND (friend requests) and false for RECIEVED; it decides which server list
	/// OnClick_BtnOk works on.
	/// </summary>
	private bool isRequestMark = false;
	
	/// <summary>
	/// -1 means no wish item is selected.
	/// </summary>
	private int wishItemIndex = -1;
	
	/// <summary>
	/// Blocks repeated ReqSetWish calls until the reply arrives.
	/// </summary>
	public bool isWishSending = false;
	
	// Use this for initialization
	void Start () 
	{
		mExitButton.SetInputDelegate(OnClick_BtnCancel);
		// Freezes the main camera while the page is open; the close paths unfreeze it.
		GameObject.Find("Main Camera").GetComponent<MainCameraController>().isFreezed = true;
		okButton.SetInputDelegate(OnClick_BtnOk);
		
		// currentType is written by SetData, so SetData has to run before Start for the right
		// title and button label.
		if(currentType == TYPE.RECIEVED) {
			SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50323).explanation);
			mButtonName.Text = Singleton<LanguageMgr>.instance.GetEtc(50252).explanation; // 받기
			
		} else if (currentType == TYPE.SEND) {
			SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50324).explanation); // 친구에게 보낼
			mButtonName.Text = Singleton<LanguageMgr>.instance.GetEtc(50499).explanation; // 보내기
			
		} else if (currentType == TYPE.WISH) {
			SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50539).explanation); // 요청 하기!
			mButtonName.Text = Singleton<LanguageMgr>.instance.GetEtc(50307).explanation;	// 확인
		} 
	}
	
	/// <summary>
	/// Accepts friend requests one at a time. It sends the head of acceptList, waits for the server
	/// callback to remove that row from the scroll list, the gift list and acceptList, then starts
	/// a new instance on what remains. An empty gift list closes the page and sends gift ships out.
	/// An empty acceptList with gifts left only hides the indicator.
	/// </summary>
	private IEnumerator SendRequestGifts(List<FriendProtocol.FriendGiftListResult> _giftList)
	{
		if( _giftList.Count == 0 ) {
			EZGUIController.instance.IsIndiCator(false);
			ClosePage(true);
			yield break;
		}
		
		if (acceptList.Count == 0) {
			EZGUIController.instance.IsIndiCator(false);
			yield break;
		}

		// idx and giftResult are captured before the call so the callback removes the same row
		// that was sent.
		int idx = acceptList[0].Index;
		FriendProtocol.FriendGiftListResult giftResult = (FriendProtocol.FriendGiftListResult)acceptList[0].data;

		print("SendRequestGifits Idx : " + idx + " fIdx : " + giftResult.info.fIdx);

		bool canNext = false;

		ProtocolMgr.instance.friendProtocol.ReqSetSendWish( giftResult.info.fIdx, () => {
			print("SendRequestGifits Success Idx : " + idx + " fIdx : " + giftResult.info.fIdx);

			items.RemoveItem(idx, true);
			_giftList.Remove( giftResult );
			acceptList.Remove(acceptList[0]);
			canNext = true;

			EventSystem.instance.Notify(GameEventID.Friend_AcceptRequest);
		});
		EventSystem.instance.Notify(GameEventID.Friend_AcceptRequest);

		// Polls once per frame; the loop ends only after the callback sets canNext.
		while (!canNext) {
			yield return null;
		}
		
		StartCoroutine(SendRequestGifts(_giftList));

		yield return null;
	}

	void DestoryPopup()
	{
		// Finds the popup under the gift building by their clone names and destroys it.
		GameObject go = GameObject.Find("building_event_gift_001(Clone)").transform.FindChild("ShipPopup(Clone)").gameObject;
		Object.Destroy(go);
	}
	
	/// <summary>
	/// Receives gifts one at a time like SendRequestGifts, but first waits a frame and checks
	/// inventory room for each item. When the list is empty it unfreezes the camera, destroys the
	/// page and popup, unloads assets, shrinks the gift building to zero over one second and clears
	/// hasGift. OnClick_BtnOk clears both lists before starting it, so on that path only this
	/// teardown runs.
	/// </summary>
	private IEnumerator SendRecievedGifts(List<UserProtocol.UserRecvGiftResult> _giftList)
	{
		yield return null;
		
		if( _giftList.Count == 0 ) {
			EZGUIController.instance.IsIndiCator(false);

			GameObject.Find("Main Camera").GetComponent<MainCameraController>().isFreezed = false;
			Destroy(gameObject);

			DestoryPopup();
			
			Resources.UnloadUnusedAssets();

			iTween.ScaleBy(GameObject.Find("building_event_gift_001(Clone)"), iTween.Hash("amount", new Vector3(0.0f,0.0f,0.0f),
			                                                                               "time" , 1.0f, 
			                                                                               "easetype", iTween.EaseType.easeInElastic));

            Singleton<UserInfo>.instance.hasGift = false;
			EventSystem.instance.Notify(GameEventID.Friend_ReceiveGift);
			yield break;
		}
		
		if (acceptList.Count == 0) {
			EZGUIController.instance.IsIndiCator(false);
			
			EventSystem.instance.Notify(GameEventID.Friend_ReceiveGift);
			yield break;
		}

		int idx = acceptList[0].Index;
		UserProtocol.UserRecvGiftResult giftResult = (UserProtocol.UserRecvGiftResult)acceptList[0].data;
		int itemIdx = giftResult.itemIdx;

		// check inventory
		if (!Singleton<InventoryMgr>.instance.GetSlotItemCheck(giftResult.itemIdx)) {
			// A full slot shows an error and ends the coroutine without removing the row, leaving
			// it and the rest for a later tap.
			GUIPopupController.instance.CreateErrorMessageBox(
				Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, // "받기실패",
				Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, // "인벤토리의 공간이 부족 합니다.", 
				null,
				null,
				null
				);
			EZGUIController.instance.IsIndiCator(false);
			yield break;
		}
		
		// Passed to StandByBase as its failure callback; it calls SendItemRefresh with this gift's
		// item index.
		System.Action fail = () => {

			//101018 - 실패 했을때 재전송 되도록 요청 부분 수정
			ManagerBase<LandMgr>.instance.SendItemRefresh(itemIdx, true);
		};

		StandByBase standbyBase = new StandByBase(StandByType.None, 2003, giftResult.itemIdx, (long objList) => {}, fail);
		
		bool canNext = false;
		// The server call is made only when StandByMgr accepts the entry, and the callback
		// destroys that entry before removing the row. If Add returns false, canNext stays false
		// and the wait below keeps polling.
		if(ManagerBase<StandByMgr>.instance.Add(standbyBase)) {
			ProtocolMgr.instance.friendProtocol.ReqSetRecvGift( giftResult.fIdx, itemIdx, 1, () => {
				standbyBase.DestroyMe();

				items.RemoveItem(idx, true);
				_giftList.Remove( giftResult );
				acceptList.Remove(acceptList[0]);
				canNext = true;
			});
		}

		while (!canNext) {
			yield return null;						
		}
		
		StartCoroutine(SendRecievedGifts(_giftList));
		yield return null;
	}
	
	
	/// <summary>
	/// 페이지 닫기 
	/// </summary>
	private void ClosePage(bool _isSend)
	{
		// When _isSend is true, every Gift ship in the scene is sent to sea before this object and
		// mExitAction are passed to ResourceMgr.UnloadUnusedAssets.
		if(_isSend){
			ShipActor[]  arr = FindObjectsOfType(typeof(ShipActor)) as ShipActor[];
			foreach( ShipActor shipActor in arr ) {
				if( shipActor.shipType == ShipActor.ShipType.Gift ) {
					shipActor.GoToSea();
				}
			}
		}
		Singleton<ResourceMgr>.instance.UnloadUnusedAssets(this.gameObject, mExitAction);
	}
	
	/// <summary>
	/// Call after the page is instantiated. WISH builds its own rows here; the other two modes
	/// forward to SetData(bool).
	/// </summary>
	public void SetData(TYPE type, System.Action ExitAction = null)
	{
		mExitAction = ExitAction;	
		currentType = type;
		
		switch (type)
		{
		case TYPE.WISH:
			EventSystem.instance.Notify(GameEventID.UI_Show_Panel, GetType().ToString(), "Request", 0);
			
			mGiftInfoList = Singleton<TableInfo>.instance.GetGiftList();
			print( "listCount :" + mGiftInfoList.Count);
			// Each gift table entry becomes one row showing the owned count, item name and icon.
			foreach( TableInfo.GiftInfo giftInfo in mGiftInfoList )
			{
				var con = items.CreateItem(mItem_wish) as WishGiftItem;
				int itemCount = Singleton<InventoryMgr>.instance.GetItemCount(giftInfo.itemIndex);
				con.GetTextElement("HaveCount").Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50494).explanation, itemCount.ToString()); 
				con.GetTextElement("ItemName").Text = Singleton<LanguageMgr>.instance.GetItem(giftInfo.keyString).name;
				var image = (SimpleSprite)con.GetElement("ItemImage") as SimpleSprite;
				image.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(image.transform, giftInfo.itemIndex));

				// Copied into a local so each row's tap handler keeps its own item index.
				int itemIdx = giftInfo.itemIndex;

				var background = (BTButton)con.GetElement("Background") as BTButton;
				var checkImg = (SimpleSprite)con.GetElement("checkImage") as SimpleSprite;
				// The check sprite's size doubles as the selection state: 0x0 means unselected and
				// 27x31 means selected.
				checkImg.SetSize(0.0f,0.0f);

				background.SetInputDelegate(
					(ref POINTER_INFO ptr)=>{
						if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
							// Selecting a row first hides every other check, so at most one item
							// is chosen; tapping the selected row clears it and resets
							// wishItemIndex to -1.
							if(checkImg.width == 0.0f && checkImg.height == 0.0f) {

								for(int i=0;i<items.Count;i++)
								{
									var item = items.GetItem(i) as WishGiftItem;
									var img = item.GetElement("checkImage") as SimpleSprite;
									img.SetSize(0.0f,0.0f);
								}

								checkImg.SetSize(27.0f,31.0f);
								wishItemIndex = itemIdx;
							} else {
								checkImg.SetSize(0.0f,0.0f);
								wishItemIndex = -1;
							}
						}
					}
				);
			}
			break;
		case TYPE.RECIEVED:
			SetData(false);
			break;
		case TYPE.SEND:
			SetData(true);
			break;
		}
	}
	
	/// <summary>
	/// true loads friend requests from friendProtocol and false loads received gifts from
	/// userProtocol. Both branches clear the list first. An empty server list unfreezes the camera
	/// and destroys the page instead of showing rows, and a null list only logs. Every row built is
	/// appended to acceptList, so OK acts on all of them.
	/// </summary>
	private void SetData(bool _isRequestMark)
	{
		isRequestMark = _isRequestMark;
		
		if(isRequestMark)
		{  
			items.ClearList(true);
			if(ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult != null )
			{
				List<FriendProtocol.FriendGiftListResult> giftList = ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult;
				if (giftList.Count == 0) {

					GameObject.Find("Main Camera").GetComponent<MainCameraController>().isFreezed = false;
					
					// Wish,Gift Ship Delete
					ShipActor[]  arr = FindObjectsOfType(typeof(ShipActor)) as ShipActor[];
					foreach( ShipActor shipActor in arr ) {
						if( shipActor.shipType == ShipActor.ShipType.Gift ) {
							shipActor.GoToSea();
						}
					}
					
					// Destroys the whole root object, not only this page.
					Destroy(gameObject.transform.root.gameObject);
					return;
				}
		
				for(int i=0;i<giftList.Count;i++)
				{
					var con = items.CreateItem(mItem2) as WishGiftItem;
					con.Data = giftList[i];
					var tmpGiftList = giftList[i];
					TableInfo.ItemInfo itemInfo = Singleton<TableInfo>.instance.GetItemInfo(tmpGiftList.itemIdx);
					
					con.GetTextElement("ItemName").Text = Singleton<LanguageMgr>.instance.GetItem(itemInfo.keyString).name; 
					
					var icon = (SimpleSprite)con.GetElement("ItemImage") as SimpleSprite;
					icon.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(icon.transform, tmpGiftList.itemIdx));
					
					var checkImage = con.GetElement("FriendMark") as SimpleSprite;
					checkImage.SetSize(0, 0);
					
					var button = con.GetElement("PhotoButton") as UIButton;
					// Name and friend index are copied per iteration so each photo button opens
					// its own friend's profile.
					var tmpName = tmpGiftList.info.name;
					var tmpFidx = tmpGiftList.info.fIdx;
					button.SetInputDelegate(
							delegate(ref POINTER_INFO ptr){
								if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
								{	
									Transform photo = con.transform.FindChild("Photo");
									
									ManagerBase<UIFullController>.instance.CreateProfilePage(tmpFidx,tmpName, photo.renderer.sharedMaterial, false, null);
								}				
							}
					);
					
					SetPhoto_Name(tmpGiftList.info.fIdx,con.transform.FindChild("Photo") , con.GetTextElement("FriendId") , tmpGiftList.info.name);

					acceptList.Add(con);
				}
			}
			else
			{
				Debug.Log("recievedFriendGiftListResult is null");
			}
		} else {
			items.ClearList(true);
			
			if(ProtocolMgr.instance.userProtocol.recievedUserRecvGiftListResult != null )
			{
				EventSystem.instance.Notify(GameEventID.UI_Show_Panel, GetType().ToString(), "Gift", 0);
				List<UserProtocol.UserRecvGiftResult> giftList = ProtocolMgr.instance.userProtocol.recievedUserRecvGiftListResult;

				if (giftList.Count == 0) {
					GameObject.Find("Main Camera").GetComponent<MainCameraController>().isFreezed = false;

					Destroy(gameObject);

					DestoryPopup();

					iTween.ScaleBy(GameObject.Find("building_event_gift_001(Clone)"), iTween.Hash("amount", new Vector3(0.0f,0.0f,0.0f),
					                                                                               "time" , 1.0f, 
					                                                                               "easetype", iTween.EaseType.easeInElastic));
					Singleton<UserInfo>.instance.hasGift = false;

					return;
				}
				for(int i=0;i<giftList.Count;i++)
				{
					var con = items.CreateItem(mItem2) as WishGiftItem;
					con.Data = giftList[i];
					var tmpGiftList = giftList[i];
					TableInfo.ItemInfo itemInfo = Singleton<TableInfo>.instance.GetItemInfo(giftList[i].itemIdx);
					
					con.GetTextElement("ItemName").Text = Singleton<LanguageMgr>.instance.GetItem(itemInfo.keyString).name; 
					
					var icon = (SimpleSprite)con.GetElement("ItemImage") as SimpleSprite;
					icon.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(icon.transform, giftList[i].itemIdx));
					
					var checkImage = con.GetElement("FriendMark") as SimpleSprite;
					checkImage.SetSize(0, 0);
					
					var tmpName = giftList[i].name;
					var tmpFidx = giftList[i].fIdx;
					
					var button = con.GetElement("PhotoButton") as UIButton;
					button.SetInputDelegate(
							delegate(ref POINTER_INFO ptr){
								if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
								{	
									Transform photo = con.transform.Find("Photo");
									ManagerBase<UIFullController>.instance.CreateProfilePage(tmpFidx,tmpName, photo.renderer.sharedMaterial, false, null);
								}				
							}
					);
					
					SetPhoto_Name(tmpGiftList.fIdx, con.transform.Find("Photo"), con.GetTextElement("FriendId"), tmpGiftList.name);
					
					acceptList.Add(con);
				}
			}
			else
			{
				Debug.Log("recievedUserRecvGiftListResult is null");
			}
		}
		
		// Hides the loading indicator on every path that reaches this point, including the
		// null-list ones; the empty-list returns above skip it.
		EZGUIController.instance.IsIndiCator(false);			
	}
	
	/// <summary>
	/// Inactive users get a fixed photo texture with reset UVs and a stock label in place of their
	/// name; other users show the passed name and start an image load into the photo transform.
	/// </summary>
	void SetPhoto_Name(long fIdx, Transform photo, SpriteText friendID, string friendID_string)
	{
		// 사진버튼
		// 사진 설정
		if( Singleton<PictureManager>.instance.IsInactiveUser( fIdx ) == true )
		{ 
			SimpleSprite simpleSprite = photo.GetComponent<SimpleSprite>();
			photo.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex ( 0 , 4);
			simpleSprite.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);	
			friendID.Text = Singleton<LanguageMgr>.instance.GetEtc(50397).explanation;

		}else{
			friendID.Text = friendID_string;
			NetworkBase.getInstance().LoadImage( fIdx , photo , false , 0 );
		}	
	}
	
	/// <summary>
	/// Waits two seconds, then hides the indicator and unlocks UI input.
	/// </summary>
	public IEnumerator Unlock()
	{
		yield return new WaitForSeconds(2);
		
		EZGUIController.instance.IsIndiCator(false);
		UIManager.instance.UnlockInput();
	}
	
	private void OnClick_BtnCancel(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ClosePage(isSend);
		}
	}
	
	/// <summary>
	/// 확인 버튼 
	/// </summary>
	/// <param name="ptr">Ptr.</param>
	private void OnClick_BtnOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		// An empty acceptList means WISH mode; a wish is sent only when an item is selected and no
		// request is in flight.
		if (acceptList.Count == 0) {
			if (wishItemIndex != -1 && !isWishSending) {
				isWishSending = true;
				// On reply this clears the sending flag, raises RequestGift, stores the wish with
				// the user's timestamp, sends Wish ships to sea, unfreezes the camera and unloads
				// the page with no exit action.
				ProtocolMgr.instance.userProtocol.ReqSetWish(wishItemIndex, () => {
                    isWishSending = false;
					EventSystem.instance.Notify(GameEventID.RequestGift, wishItemIndex);
					Singleton<UserInfo>.instance.SetWishData(Singleton<UserInfo>.instance.timestamp, wishItemIndex);

					// Wish,Gift Ship Delete
					ShipActor[]  arr = FindObjectsOfType(typeof(ShipActor)) as ShipActor[];
					foreach( ShipActor shipActor in arr ) {
						if( shipActor.shipType == ShipActor.ShipType.Wish ) {
							shipActor.GoToSea();
						}
					}

					GameObject.Find("Main Camera").GetComponent<MainCameraController>().isFreezed = false;
					Singleton<ResourceMgr>.instance.UnloadUnusedAssets(gameObject, null);
				});
				EventSystem.instance.Notify(GameEventID.RequestGift, wishItemIndex);
			}
		} else {
			if(isRequestMark)
			{
				List<FriendProtocol.FriendGiftListResult> giftList = ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult;
				EZGUIController.instance.IsIndiCator(true);

				StartCoroutine(SendRequestGifts(giftList));
			}
			else
			{
				List<UserProtocol.UserRecvGiftResult> giftList = ProtocolMgr.instance.userProtocol.recievedUserRecvGiftListResult;
				EZGUIController.instance.IsIndiCator(true);

				// Before accepting all gifts, this checks that the inventory can hold them
				// together. slotItemCheckDict counts gifts per item index; for example, two gifts
				// of item 5 and one of item 7 give {5:2, 7:1}.
				Dictionary<int, int> slotItemCheckDict = new Dictionary<int, int>();
				Dictionary<int, int> presentItemCheckDict = new Dictionary<int, int>();

				bool isInvenFull = false;

				for (int i = 0; i < acceptList.Count; i++) {
					UserProtocol.UserRecvGiftResult gift = (UserProtocol.UserRecvGiftResult)acceptList[i].data;

					int itemIndex =  gift.itemIdx;
					if (slotItemCheckDict.ContainsKey(itemIndex)) {
						slotItemCheckDict[itemIndex]++;
					} else {
						slotItemCheckDict.Add(itemIndex, 1);
					}
				}

				// Each item kind that passes is added to the inventory, so the next kind's check
				// sees the space it takes; the first failure stops the loop.
				foreach (KeyValuePair<int, int> pair in slotItemCheckDict) {
					if (Singleton<InventoryMgr>.instance.GetSlotItemCheck(pair.Key, slotItemCheckDict[pair.Key]) ) {
							Singleton<InventoryMgr>.instance.AddItem(pair.Key, slotItemCheckDict[pair.Key]);
							presentItemCheckDict.Add(pair.Key, slotItemCheckDict[pair.Key]);
					} else {
						isInvenFull = true;
						break;
					}
				}

				// Every item added during the check is removed again, so the inventory ends
				// unchanged whether or not the check passed.
				foreach (KeyValuePair<int, int> pair in presentItemCheckDict) {
					Singleton<InventoryMgr>.instance.RemoveItem(pair.Key, presentItemCheckDict[pair.Key]);
				}

				if (isInvenFull) {
					GUIPopupController.instance.CreateErrorMessageBox(
						Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, // "받기실패",
						Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, // "인벤토리의 공간이 부족 합니다.", 
						null,
						null,
						null
						);
					EZGUIController.instance.IsIndiCator(false);
				} else {
					// After the server accepts all gifts, both lists are cleared, so
					// SendRecievedGifts runs only its empty-list teardown.
					ProtocolMgr.instance.friendProtocol.ReqSetRecvAllGift(() => {
						giftList.Clear();
						acceptList.Clear();
						
						StartCoroutine(SendRecievedGifts(giftList));
					});
				}
			}
		}
	}
}
