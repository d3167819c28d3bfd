/*
 * Logs each event and passes it to the base handler. For state 1 it does nothing on StateEnter,
 * and it keeps the base NextQuest.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials44 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials44 OnEvent : "+state+", "+evt.eventID);
		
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
		
		}		
	}
}
