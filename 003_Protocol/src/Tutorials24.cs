/*
 * Building-start tutorial. State 1 watches StartedBuilding and runs the quest's CheckCondition on
 * each event's param2, with no state change made in this class. The next quest comes from
 * AssignedNextQuest.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials24 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials24 OnEvent : "+state+", "+evt.eventID);
		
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
			}						
			break;
		
		}		
	}
	
	protected override void NextQuest()
	{			
		AssignedNextQuest();
	}	
}
