/*
 * Runs a one-state tutorial step. On entering state 1 it watches item and collection events. Once
 * a collection comes from a structure whose building type is Union, it loads quest 12 and stops
 * watching collections.
 */
using System;
using static CustomQuest;
using UnityEngine;

public class Tutorials11 : TutorialBase
{
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials11 OnEvent : "+state+", "+evt.eventID);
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
		
			Watch(GameEventID.AddItem, true);
			Watch(GameEventID.CollectUnion, true);
			break;
		case GameEventID.CollectUnion:
			GameObject eventData = (GameObject) evt.param0;
			if(eventData != null){
				if(eventData.GetComponent<StructureController>().structureInfo.buildingType == (int)BuildingInfoTable.Type.Union){			
					EventSystem.instance.LoadQuest( 12, 0, 0, -1 );
					Watch(GameEventID.CollectUnion, false);
				}
			}
			break;
		case GameEventID.AddItem:
			break;
		}		
	}
	
	protected override void NextQuest ()
	{
		// The follow-up quest is fixed at 13 rather than taken from the quest data.
		NextQuest(13);
	}
}
