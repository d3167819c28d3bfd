/*
 * Watches friend steals in state 1 and adds one to the quest count for each, without changing
 * state itself. NextQuest defers to AssignedNextQuest.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials55 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials55 OnEvent : "+state+", "+evt.eventID);
		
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
			Watch(GameEventID.Friend_Steal, true);
			break;
		case GameEventID.Friend_Steal:
			// Two steals raise curCount by two.
			relatedQuest.curCount += 1;												
			break;
		}		
	}
	
	protected override void NextQuest()
	{			
		AssignedNextQuest();
	}	
}
