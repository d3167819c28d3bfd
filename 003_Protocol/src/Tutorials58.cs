/*
 * In state 1 it watches Friend_ReceiveGift and moves to state 240 on the first gift received.
 * NextQuest is not overridden, so the base version applies.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials58 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials58 OnEvent : "+state+", "+evt.eventID);
		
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
			Watch(GameEventID.Friend_ReceiveGift, true);
			break;
		case GameEventID.Friend_ReceiveGift:		
			
			EnterState(240);
            
			break;
		}		
	}	
}
