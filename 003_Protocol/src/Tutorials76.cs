/*
 * Nickname tutorial. State 1 marks the status panel's tutorial_position button in Main and moves
 * to state 240 on ChangeNickName, clearing markers on StateExit. CheckStatus skips the step for a
 * nickname that does not start with an underscore.
 */
using System;
using UnityEngine;
using static CustomQuest;

public class Tutorials76 : TutorialBase
{
	
	public override void CheckStatus ()
	{		
		// Only a nickname beginning with "_" keeps the tutorial open. Any other nickname, while
		// the state is still below 240, moves to state 240 and then clears the markers.
		if(Singleton<UserInfo>.instance.account.nickname.StartsWith( "_" ) == false)
		{
			if(state < 240)
			{
				EnterState(240);
				ClearUI();
			}
		}	
	}
	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials76 OnEvent : "+state+", "+evt.eventID);
		
		base.OnEvent(ref evt);		
		switch (state) {
		case 1 :
			State1(ref evt);
			break;		
		}
	}
	
	private void State1 (ref QuestEvent evt)
	{
		switch (evt.eventID) {
		case GameEventID.StateEnter :
			Watch(GameEventID.UI_Show_Panel, true);			
			Watch(GameEventID.UI_Close_Panel, true);			
			Watch(GameEventID.ChangeNickName, true);	
			
			StatusInfo statusInfo = MainHud.instance.statusInfo;
			if(GlobalSceneController.instance.currentScene == SceneType.Main 
			&& null == FindHelpUI(((statusInfo).transform.FindChild("tutorial_position")).GetComponent<UIButton>().gameObject))
				
				CreateHelpUI(((statusInfo).transform.FindChild("tutorial_position")).GetComponent<UIButton>(), new UnityEngine.Vector3(0f, -35f, -100f));
			
			break;
		case GameEventID.UI_Show_Panel:			
			break;
			
		case GameEventID.UI_Close_Panel:			
			if( (string)evt.param0 == "MyInfoPage" )
			{				
				Debug.LogWarning("UI_Close_Panel");
			}			
			break;
		
		case GameEventID.ChangeNickName:
			EnterState(240);			
			break;			
		// StateExit removes the status-panel marker so it does not stay after state 1.
		case GameEventID.StateExit:
			ClearUI();                        
            break;	
		}		
	}	
}
