/*
 * Marks the structure from GetStructureOne(21) with a 3D help marker when state 0 begins, and
 * clears all help UI when AddItem reports any one of five listed item ids.
 */
using UnityEngine;

public class Tutorials83 : TutorialBase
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
				
				StructureController storage = GetStructureOne(21);
				
				if( storage != null)
				{
					CreateHelpUIOn3D(0f, 2f, storage);
				}
			}
			break;
			
		case GameEventID.AddItem:
			{
				int itemId = (int)evt.param0;
				
				// Any of these five ids clears the marker; every other id leaves it in place.
				if( itemId == 111 || itemId == 123 || itemId == 135 || itemId == 147 || itemId == 159)
				{
					ClearUI();
				}
			}
			break;
		}
	}
}
