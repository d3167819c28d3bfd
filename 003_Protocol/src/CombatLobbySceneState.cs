/*
 * Prepares the combat lobby. Entering requests the user's battle info from the server. Completing
 * the load opens either the monster selection page or, for a rebattle, the friend selection page
 * preset to the earlier monster, then warns if the battle inventory has no empty slot.
 */
using UnityEngine;

public class CombatLobbySceneState : SceneState
{	
	public CombatLobbySceneState()
	{
		type = SceneType.CombatLobby;
		Initialize();
	}
	
	override public void OnEnter()
	{
		ManagerBase<GUIControlMgr>.instance.UIPopUpClear();
		
		// 서버로부터 사용자의 정보를 요청.
		Singleton<UserInfo>.instance.userInfoRequestOption = UserProtocol.UserInfoOption.Battle;
		ProtocolMgr.instance.userProtocol.ReqInfo();
		base.OnEnter ();

	}
	
	override public void OnLeave()
	{
		ProtocolMgr.instance.friendProtocol.recievedFriendHeroListResult = null;
		ProtocolMgr.instance.friendProtocol.recievedFriendListResult = null;
	}
	
	override public void SceneLoaded()
	{
		base.SceneLoaded();
	}
	
	override public void CompleteLoading()
	{
		// The flag makes later calls do nothing once the pages have been built.
		if (!isCompleteLoading)
		{
			if( !m_bReBattle )
				ManagerBase<UIFullController>.instance.CreateMonSelectPage();
			else
			{
				GameObject temp =  ManagerBase<UIFullController>.instance.CreateFriendSelectPage();
				temp.GetComponent<FriendSelectPanel>().monsterIndex = Singleton<BattleMgr>.instance.m_ReBattleMonsterIdx;
			}
			
			isCompleteLoading = true;
			
			if(!Singleton<GameInfo>.instance.invenFullCheck)
			{
				if(!Singleton<InventoryMgr>.instance.GetBattleEmptySlot()){
					GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc( 50074 ).explanation, Singleton<LanguageMgr>.instance.GetEtc( 50509 ).explanation);
				}
			}
			// Reset after every first completion, so a true value skips the full-inventory warning
			// for one lobby load only.
			Singleton<GameInfo>.instance.invenFullCheck	= false;
			
			EZGUIController.instance.SetLoadingProgress(1.0f);
			EZGUIController.instance.LoadingPageSwitch(false);
		}
	}
}
