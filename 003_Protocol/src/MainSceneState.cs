/*
 * Runs the player's home land scene. Entering clears GUI and land state and sends requests for
 * gifts, battle records, user info and, on a timer, the best-friend list. Completing the load asks
 * for visit counts and builds the player's land. After 0.7 seconds it calls CreateAlbaReportItem,
 * TodayCheckAttendance and IsShowEvent. The visit-count callback also creates the HUD and, once
 * per instance, pre-builds hidden shop buildings and list items that survive scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainSceneState : SceneState
{
	private LandUpdater landUpdater;
	
	public MainSceneState()
	{
		type = SceneType.Main;
		Initialize();
	}
	
	/// <summary>
	/// Set after the first visit-count response caches the shop objects, so later entries into this
	/// instance skip caching.
	/// </summary>
	private bool bCashingCompleted;

    /// <summary>
    /// Seconds between best-friend list requests; Time.time is in seconds, so 1800 is 30 minutes.
    /// Both fields are static, so the timer carries across MainSceneState instances.
    /// </summary>
    static float requestIntervalForBestFriends = 1800;
    static float requestedTimeForBestFriends = 0.0f;

	override public void OnEnter()
	{
		ManagerBase<GUIControlMgr>.instance.Clear();
		ManagerBase<LandMgr>.instance.Clear();
		
		ProtocolMgr.instance.userProtocol.ReqGiftPeart();

		ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx = 0;
		
		ProtocolMgr.instance.battleProtocol.ReqBattleRecord(null, 1);

        if (GlobalSceneController.instance.previousScene == SceneType.Login)
        {
            // 서버로부터 사용자의 정보를 요청.(반드시 우선순위 높게..)
            Singleton<UserInfo>.instance.userInfoRequestOption = UserProtocol.UserInfoOption.Battle;
            ProtocolMgr.instance.friendProtocol.ReqBestFriendList();
            ProtocolMgr.instance.userProtocol.ReqInfo();

            // Example: logging in at Time.time 100 sets the next allowed request to 1900.
            // Re-entering at 1000 skips it; re-entering at 2000 sends it and moves the limit to
            // 3800.
            requestedTimeForBestFriends = Time.time + requestIntervalForBestFriends;
        }
        else
        {
            if (requestedTimeForBestFriends < Time.time)
            {
                ProtocolMgr.instance.friendProtocol.ReqBestFriendList();
                requestedTimeForBestFriends = Time.time + requestIntervalForBestFriends;
            }

            // 서버로부터 사용자의 정보를 요청.

            Singleton<UserInfo>.instance.userInfoRequestOption = UserProtocol.UserInfoOption.All;
            // Starts from All and clears the Battle and BestFriends bits, so this request leaves
            // out those parts; best friends are fetched on their own timer above.
            Singleton<UserInfo>.instance.userInfoRequestOption = Singleton<UserInfo>.instance.userInfoRequestOption & ~UserProtocol.UserInfoOption.Battle;
            Singleton<UserInfo>.instance.userInfoRequestOption = Singleton<UserInfo>.instance.userInfoRequestOption & ~UserProtocol.UserInfoOption.BestFriends;


            ProtocolMgr.instance.userProtocol.ReqInfo();
        }

		ManagerBase<LandMgr>.instance.isSceneLoaded = false;

        base.OnEnter ();
	}


	void CashingShopBuilding(List<DATAINFO> data)
	{
		for(int i=0; i < data.Count; i++)
		{
			GameObject m_goBuilding = Singleton<GameInfo>.instance.CreateBuild(data[i].keyString);
			m_goBuilding.gameObject.SetActiveRecursively(false);
            // Each building is kept inactive and preserved across scene loads, stored under its
            // keyString in the resource manager.
            Singleton<ResourceMgr>.instance.mBuildingList.Add(data[i].keyString, m_goBuilding);
            SceneController.DontDestroyObjectOnLoad(m_goBuilding);


		}
	}
	void CashingShopPanel(List<DATAINFO> data)
	{
		for(int i=0; i < data.Count; i++)
		{
			// Each item wraps a ShopListItem prefab whose Base button carries the data entry, and
			// it is stored inactive in the product item list.
			IUIListObject templateObject = ((GameObject)Object.Instantiate (Singleton<ResourceMgr>.instance.Load("UI_Prefab/ShopListItem"))).GetComponent<UIListItemContainer>();
			BTButton buildbtn = templateObject.transform.FindChild("Base").GetComponent<BTButton>();
			buildbtn.data = data[i];
			templateObject.gameObject.SetActiveRecursively(false);
            Singleton<ResourceMgr>.instance.mProductItemList.Add(templateObject);
            SceneController.DontDestroyObjectOnLoad(templateObject.gameObject);
		}
	}
	
	override public void CompleteLoading()
	{
		ProtocolMgr.instance.userProtocol.ReqGetVisitCount(Singleton<UserInfo>.instance.account.uidx,
		(total,today) => {
			Singleton<GameInfo>.instance.visitToday = today;
            Singleton<GameInfo>.instance.visitTotal = total;

			// The response may arrive after the scene has changed, so the HUD is built only if
			// Main is still current.
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				ManagerBase<UIFullController>.instance.CreateMainHud();

				MainHud.instance.statusInfo.SetVisitCount(Singleton<GameInfo>.instance.visitTotal , Singleton<GameInfo>.instance.visitToday);
			}
			if (!bCashingCompleted)
			{
				CashingShopBuilding(Singleton<GameInfo>.instance.farm);
				CashingShopBuilding(Singleton<GameInfo>.instance.factoryList);
                CashingShopBuilding(Singleton<GameInfo>.instance.industryList_gold);
                CashingShopBuilding(Singleton<GameInfo>.instance.industryList_pearl);
				CashingShopBuilding(Singleton<GameInfo>.instance.decoList);
                CashingShopBuilding(Singleton<GameInfo>.instance.decoList2);
                CashingShopPanel(Singleton<GameInfo>.instance.decoList2);
				bCashingCompleted = true;
			}
		});
		
		landUpdater = UnityEngine.Object.FindObjectOfType(typeof(LandUpdater)) as LandUpdater;
		if (landUpdater != null)
		{
			landUpdater.BuildMyLand();
		}
		// Runs through EZGUIController's coroutine runner, with a 0.7 second wait before the
		// UserInfo follow-up calls.
		EZGUIController.instance.StartCoroutine(WaitEzBuildCamera());
	}

    override public void OnLeave()
    {
        base.OnLeave();

        ManagerBase<LandMgr>.instance.Clear();
        Singleton<UserInfo>.instance.ClearLandInfo();


    }

	IEnumerator WaitEzBuildCamera()
	{
		yield return new WaitForSeconds(0.7f);
		
		Singleton<UserInfo>.instance.CreateAlbaReportItem ();
		Singleton<UserInfo>.instance.TodayCheckAttendance();
		Singleton<UserInfo>.instance.IsShowEvent ();
	}
}
