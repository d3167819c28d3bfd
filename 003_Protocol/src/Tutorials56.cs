/*
 * Counts Friend_Revival events into the quest count in state 1, one per event. StateEnter sets up
 * no watch here, so the count moves only if such events reach this quest.
 */
using static CustomQuest;

public class Tutorials56 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		UnityEngine.Debug.Log("zendero quest ! Tutorials56 OnEvent : "+state+", "+evt.eventID);
		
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
			break;
		case GameEventID.Friend_Revival:			
			relatedQuest.curCount += 1;												
			break;		
		}		
	}
	
	protected override void NextQuest()
	{			
		AssignedNextQuest();
	}	
}
