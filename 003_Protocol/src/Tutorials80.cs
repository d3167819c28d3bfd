/*
 * Places a 3D help marker on the structure from GetStructureOne(190) when state 0 begins, and
 * clears all help UI when an AddItem event reports item id 1.
 */
using UnityEngine;

public class Tutorials80 : TutorialBase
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
				
				StructureController questBoard = GetStructureOne(190);
				
				if( questBoard != null)
				CreateHelpUIOn3D(0f, 2f, questBoard);
			}
			break;
			
		case GameEventID.AddItem:
			{
				// param0 must hold an int; any id other than 1 leaves the marker in place.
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
