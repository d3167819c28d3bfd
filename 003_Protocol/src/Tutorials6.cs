/*
 * When state 0 begins, watches AddItem and places a 3D help marker at offsets 0 and 2 on the
 * structure that GetStructureOne(400) returns, if there is one. No branch handles AddItem, so the
 * marker is not cleared here.
 */
using UnityEngine;

public class Tutorials6 : TutorialBase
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
				
				StructureController inventoryController = GetStructureOne(400);
				
				if( inventoryController != null)
				CreateHelpUIOn3D(0f, 2f, inventoryController);
			}
			break;
		}
	}
}
