/*
 * Points at the friend button, offset -10 on z, when state 0 begins in the Main scene, and clears
 * help UI when an AddFriend event arrives.
 */
using UnityEngine;

public class Tutorials86 : TutorialBase
{
	///////////////////////////////////////////////
	// private / protected methods / variables

	public override void CheckStatus()
	{
	}

	protected override void NextQuest()
	{
	}

	protected override void OnEvent( ref QuestEvent evt )
	{
		switch( state )
		{
		case 0:
			State0(ref evt);
			break;
		}
	}

	void State0(ref QuestEvent evt)
	{
		switch( evt.eventID )
		{
		case GameEventID.StateEnter:
			{
				Watch(GameEventID.AddFriend, true);
				
				Watch(GameEventID.UI_Show_Panel, true);

				NavigationMenuBar navi = MainHud.instance.navi;
				
				// No pointer is made outside the Main scene or when the friend button already has
				// one.
				if(GlobalSceneController.instance.currentScene == SceneType.Main)
				if(FindHelpUI(navi.friend.gameObject) == null)
				{
					CreateHelpUI(navi.friend, new Vector3(0f, 0f, -10f));
				}
			}
			break;

		case GameEventID.AddFriend:
			{
				ClearUI();
			}
			break;
		}
	}
}
