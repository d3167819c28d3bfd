/*
 * Equip tutorial. State 1 watches EquipChange, and an event with param0 of 0 whose param1 passes
 * the quest's CheckCondition moves to state 240. The next quest comes from AssignedNextQuest.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials48 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials48 OnEvent : "+state+", "+evt.eventID);
		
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
			Watch(GameEventID.EquipChange, true);	//HandleUIInvenPage
			break;
			
		case GameEventID.EquipChange:		
		   	
		   if((int)evt.param0 == 0/*Equip*/)
			{
				if( relatedQuest.CheckCondition((int)evt.param1) )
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
