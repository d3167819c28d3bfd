/*
 * Guides a two-state tutorial through another land's guest book and back. State 1 marks the friend
 * button, tracks scene changes and marks the guest book once UI is ready in AnotherLand. A
 * guest-book write clears markers, sets the count to 1 and enters state 2. State 2 marks the menu
 * and land buttons in response to the sail button. It moves to state 240 once the player is back
 * in Main, or at once if state 2 starts in Main with the count at 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CustomQuest;

public class Tutorials18 : TutorialBase
{	
	
	protected override void OnEvent (ref QuestEvent evt)
	{		
		Debug.Log("zendero quest ! Tutorials18 OnEvent : "+state+", "+evt.eventID);
		
		base.OnEvent(ref evt);		
		switch (state) {
		case 1 :
			State1(ref evt);
			break;
		case 2 :
			State2(ref evt);
			break;
		
			
		}		
	}
	
	private void State1 (ref QuestEvent evt)
	{
		NavigationMenuBar navi = null;
		switch (evt.eventID) {
		case GameEventID.StateEnter :
		
			Watch( GameEventID.UIReady, true);			
			Watch( GameEventID.ChangedScene, true);
			Watch( GameEventID.UI_Click_Button, true);
			
			Watch(GameEventID.AddFriend, true);
			Watch(GameEventID.UI_Show_Panel, true);
			
			navi = MainHud.instance.navi;
	
			// The friend button is marked only in Main and only when it has no marker yet, so
			// entering the state again does not stack markers.
			if(GlobalSceneController.instance.currentScene == SceneType.Main && null == FindHelpUI(navi.friend.gameObject))
				CreateHelpUI(navi.friend, new UnityEngine.Vector3(0f, 0f, -10f));		
			
			break;
			
		case GameEventID.UI_Show_Panel:
			
			if( string.Compare( (string)evt.param0, "SocialFriendArrayList", false ) == 0 )
			{
				
			}					
			break;		
		case GameEventID.ChangedScene:			
			// Guest-book writing is only watched while in AnotherLand. Any other scene clears markers
			// and stops that watch, so a write elsewhere cannot finish the step.
			if((int)evt.param0 == (int)SceneType.AnotherLand)
			{
				Watch( GameEventID.WriteGuestBook, true );
			}
			else if((int)evt.param0 != (int)SceneType.AnotherLand)
			{
				ClearUI();				
				Watch( GameEventID.WriteGuestBook, false );
			}	
			
			// In the main scene the menu button marker is added if absent, after the markers of
			// the scene left are cleared.
			if( (int)evt.param0 == (int)SceneType.Main )
			{
				navi = MainHud.instance.navi;
				if(navi != null && null == FindHelpUI(navi.MenuBtn.gameObject))
					CreateHelpUI(navi.MenuBtn);		
			}						
			break;		
		case GameEventID.UIReady:
			{
				if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
				{
					// The guest book is found by object name on every UI-ready event in
					// AnotherLand, and its PopCon anchors a 3D marker. If that object is absent,
					// nothing is marked.
					GameObject guestBook = GameObject.Find("building_base_guest_001");
					if(guestBook != null && null == FindHelpUI(guestBook))
					{						
						PopCon popcon = guestBook.GetComponent<PopCon>();
						CreateHelpUIOn3D(0f, 0f, popcon);
					}
				}
			}			
			break;
		
		case GameEventID.WriteGuestBook:			       	
            ClearUI();
			// State 2 reads this count of 1 on entry to decide whether it can go straight to state
			// 240.
			relatedQuest.curCount = 1;			
            EnterState(2);            
            break;
		}		
	}
	
	
	private void State2 (ref QuestEvent evt)
	{
		
		switch (evt.eventID) {
		case GameEventID.StateEnter :
			
			Watch( GameEventID.ChangedScene, true);
			Watch( GameEventID.UI_Click_Button, true);
			
			
			// Only the Main branch checks the count. Entering in AnotherLand marks the menu
			// button, and only while the menu is on.
			if(relatedQuest.curCount == 1 && GlobalSceneController.instance.currentScene == SceneType.Main)
			{				
				EnterState(240);
				return;
			}
			else if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
			{					
				NavigationMenuBar navigationBar = MainHud.instance.navi;
				if(navigationBar != null && navigationBar.isMenuOn)
				{
					CreateHelpUI(navigationBar.MenuBtn);			
				}								
			}		
			break;
			
		case GameEventID.UI_Click_Button:
			
			if( (string)evt.param0 == "NavigationMenuBar_Sail" )
			{
				if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
				{
					NavigationMenuBar navigationBar = MainHud.instance.navi;
					
					// param2 carries the sail toggle. True adds the menu marker if it is absent,
					// plus a land marker. False clears the menu marker and marks land only.
					if((bool)evt.param2)	//항해clicked
					{						
						if(navigationBar != null){
							if(null == FindHelpUI(navigationBar.MenuBtn.gameObject))
								CreateHelpUI(navigationBar.MenuBtn);
							CreateHelpUI(navigationBar.land);			
						}						
					}
					else
					{
						if(navigationBar != null){
							ClearUI(navigationBar.MenuBtn);						
							CreateHelpUI(navigationBar.land);							
						}
					}
				}
			}
			break;
		
		case GameEventID.ChangedScene:
			// Returning to Main completes the quest. Any other scene in AnotherLand re-marks
			// the menu button.
			if( (int)evt.param0 == (int)SceneType.Main )
			{
				EnterState(240);
			}
			else
			{
				if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
				{
					NavigationMenuBar navigationBar = MainHud.instance.navi;
					if(navigationBar != null)
					{
						CreateHelpUI(navigationBar.MenuBtn);			
					}
				}					
			}
			break;
		}		
	}
	
	private IEnumerator CreateUIAddFriend()
	{
        yield return new WaitForSeconds(0.3f);
	}
	
	
	protected override void NextQuest()
	{			
		AssignedNextQuest();
	}	
}
