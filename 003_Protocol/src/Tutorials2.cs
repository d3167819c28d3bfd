/*
 * Runs the monster tutorial entirely in its own state 0, because OnEvent does not call the base
 * handler and the base panels never open. Entering the state puts a quest mark on each land
 * monster, enables LandMonManager and places the hero at (11, 0, 0), loading it if its object is
 * missing. KillMonster clears all marks.
 */
using UnityEngine;

public class Tutorials2 : TutorialBase
{
	
	BattleActor heroActor;
	LandMonActor monActor;

	public override void CheckStatus ()
	{
		if (LandMonManager.Instance.enabled == false) return;
	}
	
	protected override void OnEvent (ref QuestEvent evt) 
	{
		Debug.Log("zendero quest ! Tutorials2 OnEvent : " + state + ", " + evt.eventID);
		switch(state) {
			case 0:
			{
				State0(ref evt);
				break;
			}
		}
	}
	
	void State0(ref QuestEvent evt)
	{
		switch ((GameEventID) evt.eventID) {
			case GameEventID.StateEnter :
			{
				Watch(GameEventID.TouchMonster, true);
				Watch(GameEventID.UI_Close_Panel, true);
				Watch(GameEventID.KillMonster, true);
				
				foreach (MonSpawnInfo monInfo in LandMonManager.Instance.landMonList) {
					CreateHelpUIOn3D(0, 0, monInfo.monsterObj.GetComponent<BaseActor>());
				}
				
				LandMonManager.Instance.enabled = true;
				SetHeroObject();
				break;
			}
			
			case GameEventID.TouchMonster :
			{
				Debug.Log("TouchMonster : " + evt.param0);
				monActor = (LandMonActor) evt.param0;
				heroActor = (BattleActor) evt.param1;
					
				// Plays the hero's first animation, clears the targeting on both actors and puts
				// the hero back in Idle.
				heroActor.animation.Play(heroActor.pawnBaseData.aniNameArray[0]);
				monActor.wasTargeting = false;
				heroActor.SetTarget(null);
				heroActor.StateMachine.ChangeState(heroActor.GetNewState(EActorState.Idle));
					
				// Stops watching touches, so only the first touch resets the hero.
				Watch(GameEventID.TouchMonster, false);
				break;
			}
			
			case GameEventID.KillMonster :
			{
				Debug.Log("Died Monster!!! : " + evt.param0);
				ClearUI();
				break;
			}
		}
	}
	
	protected override void NextQuest ()
	{
		
		
	}
	
	void SetHeroObject()
	{
		if (UserInfo.instance.heros != null && UserInfo.instance.heros.Count > 0) {
			Vector3 pos = new Vector3(11, 0, 0);
			if (UserInfo.instance.heros[0].obj != null) {
				UserInfo.instance.heros[0].obj.transform.position = pos;
			} else {
				LoadMgr.instance.MakeHero();
			}
		} else {
			Debug.Log("zendero Tutorials2 SetHero Error!!!!!");
		}
	}
}
