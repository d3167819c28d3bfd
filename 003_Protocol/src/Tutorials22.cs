/*
 * Picture-registration tutorial in two states. State 1 marks the status panel's tutorial_position
 * button in Main, counts each RegisterPicture event into the quest count, and clears markers when
 * the state exits. State 2 moves to state 240 as soon as the player is in Main, either on entry or
 * on the next scene change.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials22 : TutorialBase
{		
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials22 OnEvent : "+state+", "+evt.eventID);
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
		
			Watch( GameEventID.RegisterPicture, true);			
			Watch( GameEventID.UIReady, true);
			Watch( GameEventID.ChangedScene, true);	
			Watch( GameEventID.UI_Click_Button, true);
			
			Watch( GameEventID.UI_Show_Panel, true);
			Watch( GameEventID.UI_Close_Panel, true);
			
			StatusInfo statusInfo = MainHud.instance.statusInfo;
			// The tutorial_position child is looked up twice. The first lookup checks whether it
			// already has a marker; the second attaches one at offset (0, -35, -100).
			if(GlobalSceneController.instance.currentScene == SceneType.Main 
			&& null == FindHelpUI(((statusInfo).transform.FindChild("tutorial_position")).GetComponent<UIButton>().gameObject))
				
				CreateHelpUI(((statusInfo).transform.FindChild("tutorial_position")).GetComponent<UIButton>(), new UnityEngine.Vector3(0f, -35f, -100f));
			break;
		case GameEventID.RegisterPicture:
			relatedQuest.curCount += 1;
			break;
		
		case GameEventID.UI_Show_Panel:
			break;
			
		case GameEventID.UI_Close_Panel:
			
			if( (string)evt.param0 == "MyInfoPage" )
			{				
				Debug.LogWarning("UI_Close_Panel");
			}		
			
			break;
		case GameEventID.StateExit:
			// Clearing on StateExit keeps the status-panel marker from outliving state 1.
			ClearUI();                        
            break;				
		}		
	}
	
	
	private void State2 (ref QuestEvent evt)
	{
		switch (evt.eventID) {
		case GameEventID.StateEnter :
			
			Watch( GameEventID.ChangedScene, true);
			//main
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
