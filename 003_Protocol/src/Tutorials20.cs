/*
 * Friend-adding tutorial with two states. State 1 marks the friend button in Main. Each AddFriend
 * event adds one to the quest count and clears markers without leaving the state. State 2 waits
 * for Main: it moves to state 240 on entry if the player is already there, otherwise on the next
 * change into Main.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials20 : TutorialBase
{		
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials20 OnEvent : "+state+", "+evt.eventID);
		
		base.OnEvent(ref evt);		
		switch (state) {
		case 1 :
			State1(ref evt);
			break;
		case 2 :
			State2(ref evt);
			break;
		
		}		
	}	
	
	private void State1 (ref QuestEvent evt)
	{
		switch (evt.eventID) {
		case GameEventID.StateEnter :
		
			Watch(GameEventID.AddFriend, true);
			Watch(GameEventID.UI_Show_Panel, true);
			
			NavigationMenuBar navi = MainHud.instance.navi;
	
			if(GlobalSceneController.instance.currentScene == SceneType.Main && null == FindHelpUI(navi.friend.gameObject))
				CreateHelpUI(navi.friend, new UnityEngine.Vector3(0f, 0f, -10f));		
			
			break;
			
		case GameEventID.UI_Show_Panel:
			
			if( string.Compare( (string)evt.param0, "SocialFriendArrayList", false ) == 0 )
			{
			}
			
			break;
			
		case GameEventID.AddFriend:
			// Each friend added counts once, so two AddFriend events leave curCount two higher.
			relatedQuest.curCount += 1;
			ClearUI();	
			
			break;       
		}		
	}	
	
	
	private void State2 (ref QuestEvent evt)
	{
		switch (evt.eventID) {
		case GameEventID.StateEnter :			
			Watch( GameEventID.ChangedScene, true);
			
			if(GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				EnterState(240);
				return;
			}
			
			break;
		case GameEventID.ChangedScene:
			
			//main
			if( (int)evt.param0 == (int)SceneType.Main )
			{
				EnterState(240);
			}

			break;		
		}		
	}
	
	protected override void NextQuest()
	{			
		AssignedNextQuest();
	}	
}
