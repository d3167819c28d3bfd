/*
 * Watches AddFriend on entering state 1 but handles no other event. Its NextQuest override is
 * empty, so it names no follow-up quest.
 */
using static CustomQuest;

public class Tutorials33 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		UnityEngine.Debug.Log("zendero quest ! Tutorials33 OnEvent : "+state+", "+evt.eventID);
		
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
			Watch(GameEventID.AddFriend, true);				
			break;
		}		
	}
	
	protected override void NextQuest()
	{
		
	}	
}
