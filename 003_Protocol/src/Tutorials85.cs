/*
 * Points at the navigation store button when state 0 begins, and clears help UI once
 * StartedBuilding reports item id 399 or 400 in param2.
 */
using UnityEngine;

public class Tutorials85 : TutorialBase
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
				Watch(GameEventID.StartedBuilding, true);

				if(FindHelpUI(MainHud.instance.navi.StoreButton.gameObject) == null)
				CreateHelpUI(MainHud.instance.navi.StoreButton);
			}
			break;

		case GameEventID.StartedBuilding:
			{
				int itemId = (int)evt.param2;
				
				// Either id clears the pointer; any other build leaves it.
				if( itemId == 399 || itemId == 400)
				{
					ClearUI();
				}
			}
			break;
		}
	}
}
