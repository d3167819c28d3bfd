/*
 * Sets up the scene for visiting a friend's land. Entering clears popups, land data and the
 * friend-of-friend list, then marks data as loading. Once loading completes, a friend-visit
 * request is sent, and its callback builds the friend's land.
 */
using UnityEngine;

public class AnotherLandSceneState : SceneState
{
	
	private LandUpdater landUpdater;
	
	public AnotherLandSceneState()
	{
		type = SceneType.AnotherLand;
		Initialize();
	}
	
	override public void OnEnter()
	{
		ManagerBase<GUIControlMgr>.instance.UIPopUpClear();
		
		// Visit state is reset only when arriving from outside the friend land, so moving from one
		// friend's land to another keeps the chosen friend index.
		if ( (GlobalSceneController.instance.previousScene != SceneType.AnotherLand) && (GlobalSceneController.instance.currentScene != SceneType.AnotherLand) )
		{
			ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(0);
			ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx = 0;
			ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.building = null;
			ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.products = null;
			ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.heros = null;
		}
		
		Singleton<UserInfo>.instance.ClearFofList();
		
		base.OnEnter ();
		
		ManagerBase<LandMgr>.instance.Clear();
		
		isDataLoading = true;
		
		ManagerBase<LandMgr>.instance.isSceneLoaded = false;
	}
	
	override public void CompleteLoading()
	{
		landUpdater = UnityEngine.Object.FindObjectOfType(typeof(LandUpdater)) as LandUpdater;
		
		ProtocolMgr.instance.friendProtocol.ReqFriendVisit(delegate() {
			landUpdater.BuildFriendLand();
		});
	}
	
	override public void OnLeave()
	{
	}
}
