/*
 * Finds the drum object by its instanced name and marks it with a 3D help marker when state 0
 * begins, then clears help UI when an AddItem event reports item id 1.
 */
using UnityEngine;

public class Tutorials82 : TutorialBase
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
		Debug.Log("jdoe quest ! Tutorials6 OnEvent : " + state + ", " + evt.eventID );
		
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
				Watch(GameEventID.AddItem, true);
				
				// The lookup goes by name, so the drum must already be spawned; otherwise no
				// marker is made.
				GameObject drum = GameObject.Find("bg_social_old_drum(Clone)");
				
				if( drum != null)
				{
					DrumController drumController = drum.GetComponent<DrumController>();
					
					CreateHelpUIOn3D(0f, 2f, drumController);
				}
			}
			break;
			
		case GameEventID.AddItem:
			{
				int itemId = (int)evt.param0;
				
				if( itemId == 1)
				{
					ClearUI();
				}
			}
			break;
		}
	}
}
