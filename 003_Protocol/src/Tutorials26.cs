/*
 * Worker tutorial. Entering state 1 watches item, button-show and panel-close events and asks
 * LandMgr for worker 0. Matching items raise the quest count, and the worker page's wood button is
 * marked while it is enabled. Markers are cleared when that page closes or the state exits.
 */
using UnityEngine;
using static CustomQuest;

public class Tutorials26 : TutorialBase
{	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials26 OnEvent : "+state+", "+evt.eventID);
		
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
			Watch(GameEventID.UI_Show_Button, true);	//WorkerControllPage
			Watch(GameEventID.UI_Close_Panel, true);
			
			ManagerBase<LandMgr>.instance.GetWorker(0);				
			break;
			case GameEventID.AddItem:
			
			int itemClass = (int)evt.param0;
			int itemNumber = (int)evt.param1;
			
			// Only positive counts of a matching item class add up: an AddItem with 3 adds 3, and
			// one with 0 adds nothing.
			if( relatedQuest.CheckCondition(itemClass) && itemNumber > 0 )
			{
				relatedQuest.curCount += itemNumber;
			}
			
			break;
		
		case GameEventID.UI_Show_Button:
			// Markers are cleared first, so a show event with param1 of 0, or a disabled wood
			// button, leaves nothing marked.
			ClearUI();
					
			if((int)evt.param1 != 0)
			{
				WorkerControllPage page = evt.param0 as WorkerControllPage;
				if(page != null)
				{
					
					UIButton button = page.transform.FindChild("WoodButton").GetComponent<UIButton>();
					if(button != null && button.controlState != UIButton.CONTROL_STATE.DISABLED) {												
						CreateHelpUI(button);	
						return;
					}				
				}						
			}						
			
			break;
			
		case GameEventID.UI_Close_Panel :
			if( (string)evt.param0 == "WorkerControllPage" )
			{				
				ClearUI();
			}	
			break;
		case GameEventID.StateExit:
			ClearUI();                        
            break;				
		}		
	}
	
	protected override void NextQuest()
	{			
		AssignedNextQuest();
	}	
}
