/*
 * In state 1 it watches heart-box openings and, if GetStructureOne finds structure 4, marks that
 * structure with a 3D helper. The first opening clears that marker when the structure is still
 * found, and moves to state 240 either way.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials19 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{				
		Debug.Log("zendero quest ! Tutorials19 OnEvent : "+state+", "+evt.eventID);
		
		base.OnEvent(ref evt);
						
		switch( state ) 
		{ 
		case 1 :
			State1(ref evt);
			break;
		}
	}
	
	private void State1 (ref QuestEvent evt)
	{
		switch (evt.eventID) {
		case GameEventID.StateEnter :
			Watch( GameEventID.OpenHeartBox, true);
			StructureController structureController = GetStructureOne(4);
			if(structureController)
				CreateHelpUIOn3D(0f, 0f, structureController as StructureController);
			break;
			
		case GameEventID.OpenHeartBox:
			
			StructureController structureController_ = GetStructureOne(4);
			if( null != structureController_ ) 
				ClearUI(structureController_.gameObject);
			
			EnterState(240);           
			break;
		
		}		
	}
	
	protected override void NextQuest()
	{			
		AssignedNextQuest();
	}	
}
