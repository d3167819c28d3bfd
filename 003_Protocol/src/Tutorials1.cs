/*
 * Runs the first tutorial quest. The base class handles states 0 and 240, and state 1 here unlocks
 * input and opens hero selection when the player has no hero. Once a hero exists or InviteHero
 * arrives, it moves to state 240 and disables picking. Completing the quest chains quest 2 and
 * disables picking again.
 */
using UnityEngine;


public class Tutorials1 : TutorialBase
{
	protected override void OnEvent (ref QuestEvent evt) 
	{
		Debug.Log("zendero quest ! Tutorials1 OnEvent : " + state + ", " + evt.eventID);
		base.OnEvent (ref evt);
		
		switch(state) {
			case 1 :
				State1(ref evt);
				break;
				
			case 2 :
				State2(ref evt);
				break;
		}
	}
	
	void State1(ref QuestEvent evt) 
	{
		switch((GameEventID) evt.eventID) {
			case GameEventID.StateEnter:
			{
				Wait(GameEventID.InviteHero, true);
				UIManager.instance.UnlockInput();
				if (UserInfo.instance.heros.Count == 0) {
					ManagerBase<UIFullController>.instance.CreateHeroSelect();			
				} else {
				
					Debug.Log("ALVEVIK : has Hero!!!!");
					EnterState(240);
					
					PickController pCont = ManagerBase<PickController>.instance;
					pCont.enabled = false;
				}
				break;
			}
			case GameEventID.InviteHero:
			{
				Debug.Log("Invited Hero : " + evt.param0 + " : " + evt.param1);
				EnterState(240);
				
				PickController pCont = ManagerBase<PickController>.instance;
				pCont.enabled = false;
				break;
			}
		}
	}
	
	void State2(ref QuestEvent evt) 
	{
		switch((GameEventID) evt.eventID) {
			case GameEventID.StateEnter:
			{
				
				
				break;
			}
		}
	}
	
	protected override void NextQuest ()
	{
		
		NextQuest(2);
		
		PickController pCont = ManagerBase<PickController>.instance;
		pCont.enabled = false;
	}
}
