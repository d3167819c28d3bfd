/*
 * In state 1 it watches friend-request acceptance and moves to state 240 on the first one.
 * NextQuest is not overridden, so the base version applies.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials57 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials57 OnEvent : "+state+", "+evt.eventID);
		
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
			Watch(GameEventID.Friend_AcceptRequest, true);								
			break;
		case GameEventID.Friend_AcceptRequest:
			
			EnterState(240);
												
			break;		
		}		
	}
	
	
}
