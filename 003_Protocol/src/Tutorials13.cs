/*
 * Watches building starts in state 1. When the quest's CheckCondition accepts the started
 * building's param2, it loads quest 14 and drops the watch, so this fires only once.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials13 : BuildingStructureWatcher
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials13 OnEvent : "+state+", "+evt.eventID);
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
			Watch(GameEventID.StartedBuilding, true);			
			break;
		case GameEventID.StartedBuilding:					
			if(  relatedQuest.CheckCondition( (int)evt.param2 ) )
			{
				EventSystem.instance.LoadQuest( 14, 0, 0, -1 );
				Watch(GameEventID.StartedBuilding, false);
			}
			break;		
		}		
	}
}
