/*
 * Runs the battle tutorial as a state machine driven by quest events. State 0 walks the player
 * through the combat lobby's boss panel and then the friend panel. State 1 limits the friend list
 * and enables the battle button once the index in param1 reaches 4. State 2 pauses the battle and
 * unlocks each viking class's skills in turn, and state 255 handles nothing. OnEvent routes each
 * event to the current state's handler, and each StateEnter branch registers the events it needs
 * with Watch. The saved panels and one-shot flags carry across states, and coroutines on the
 * EventSystem instance send timed steps back in as Call_MySelf events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorials3 : TutorialBase
{
	///////////////////////////////////////////////
	// private / protected methods / variables

	MonsterSelectPanel		savedMonPanel;
	/// <summary>
	/// Captured only when story message 1 closes; State1 dereferences it to toggle the battle
	/// button, so those handlers rely on that close having happened first.
	/// </summary>
	FriendSelectPanel		savedFriendPanel;

	/// <summary>
	/// Set on Battle_GameReady; stops help message 0 from showing again on a later lobby load, and
	/// is required before UIReady can move to state 255.
	/// </summary>
	bool					didBattle;
	/// <summary>
	/// One-shot flags, so help messages 2 and 3 each show once even though their triggering events
	/// repeat; both the Call_MySelf and InviteHero paths consume them.
	/// </summary>
	bool					isFirstHelp2 = true;
	bool					isFirstHelp3 = true;
	
	/// <summary>
	/// Guards help message 10, so it shows only on the first qualifying viking death.
	/// </summary>
	bool					isFirstHelp11 = true;
	
	/// <summary>
	/// Picks the handler for the current state; a state with no case here ignores every event.
	/// </summary>
	protected override void OnEvent( ref QuestEvent evt )
	{
		Debug.Log("jdoe quest ! Tutorials3 OnEvent : " + state + ", " + evt.eventID );
		
		switch( state )
		{
		case 0:
			State0(ref evt);
			break;
		case 1:
			State1(ref evt);
			break;
		case 2:
			State2(ref evt);
			break;
		case 255:
			State255(ref evt);
			break;
		}
	}

	void State0(ref QuestEvent evt)
	{
		switch( evt.eventID )
		{
		// Entry: registers the lobby events, hides the loading page and loads the combat lobby,
		// which leads to the ChangedScene handling below.
		case GameEventID.StateEnter:
			{
				Watch(GameEventID.ChangedScene, true);
				Watch(GameEventID.UI_Show_Panel, true);
				Watch(GameEventID.UI_Close_Panel, true);
				Watch(GameEventID.CombatLobby_Clk_BossMonster, true);
				
				EZGUIController.instance.LoadingPageSwitch(false);
				
				// Loading the combat lobby makes ChangedScene fire, and that handler shows help
				// message 0; the MonsterSelectPanel is made after it, so the close of that message
				// looks it up.
				GlobalSceneController.instance.LoadLevel(SceneType.CombatLobby, true, false);
				
				EventSystem.instance.updateInterval = 0f;
			}
			break;

		case GameEventID.ChangedScene:
			{
				Debug.Log ("Tutorials3 : State0[ChangedScene] : " + evt.eventID + " : " + evt.param0);
				
				int changedScene = (int)evt.param0;
				
				// The combat lobby is the one this step treats as the boss-select scene. The
				// didBattle check stops help message 0 from appearing again after the battle.
				if( changedScene == (int)SceneType.CombatLobby && didBattle == false)
				{
					EventSystem.AddQuestHelpMessage(relatedQuest, 0, false);
					
					// The panel can be missing at this point, which is why the lookup is repeated
					// by polling in DelayedState0_ClosePanel.
					savedMonPanel = UnityEngine.Object.FindObjectOfType(typeof(MonsterSelectPanel)) as MonsterSelectPanel;
				}
			}
			break;

		case GameEventID.CombatLobby_Clk_BossMonster:
			{
				Debug.Log ("Tutorials3 : State0[CombatLobby_Clk_BossMonster] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				MonsterSelectPanel savedMonPanel = this.savedMonPanel;
				// Acts only when the boss panel was captured; the FindHelpUI check keeps repeated
				// boss clicks from stacking pointers on the easy button.
				if( savedMonPanel != null && savedMonPanel.easyBtn != null)
				{
					if( FindHelpUI(savedMonPanel.easyBtn.gameObject) == null)
					{
						if( savedMonPanel.normalBtn)
						{
							savedMonPanel.normalBtn.controlIsEnabled = false;
						}
						
						if( savedMonPanel.hardBtn)
						{
							savedMonPanel.hardBtn.controlIsEnabled = false;
						}
						
						if( savedMonPanel.battleBtn)
						{
							savedMonPanel.battleBtn.controlIsEnabled = false;
						}
						
						if( savedMonPanel.cancelBtn)
						{
							savedMonPanel.cancelBtn.controlIsEnabled = false;
						}
						
						// Clears the easy button's value before it is highlighted, while every
						// other control on the panel stays disabled so it is the only thing left
						// to press.
						savedMonPanel.easyBtn.Value = false;
						
						CreateHelpUI(savedMonPanel.easyBtn);
					}
				}
				
			}
			break;
			
		case GameEventID.UI_Close_Panel:
			{
				Debug.Log ("Tutorials3 : State0[UI_Close_Panel] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				// Closing story message 0 starts the polling coroutine for the boss panel; closing
				// message 1 captures the friend panel, locks its battle and cancel buttons, turns
				// off UIManager and moves to state 1.
				if( (string)evt.param0 == typeof(PopupTypeQuestBattleStory).ToString() && (bool)evt.param1 == true && (int)evt.param2 == 0)
				{
					// TRY CLOSE STORY PANEL
					
					EventSystem.instance.StartCoroutine(DelayedState0_ClosePanel());
				}
				else if( (string)evt.param0 == typeof(PopupTypeQuestBattleStory).ToString() && (bool)evt.param1 == true && (int)evt.param2 == 1)
				{
					// TRY CLOSE STORY PANEL
					
					savedFriendPanel = UnityEngine.Object.FindObjectOfType(typeof(FriendSelectPanel)) as FriendSelectPanel;
					
					FriendSelectPanel friendPanel = savedFriendPanel;
					
					friendPanel.battleBtn.controlIsEnabled = false;
					friendPanel.cancelBtn.controlIsEnabled = false;
					// UIManager stays off until State1 receives a category event whose param0 is
					// 5.
					UIManager.instance.enabled = false;
					
					EnterState(1);
				}
			}
			break;
			
		case GameEventID.UI_Show_Panel:		// SHOW FRIEND SELECT PANEL
			{
				Debug.Log ("Tutorials3 : State0[UI_Show_Panel] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				// When the friend panel opens, help message 1 shows, pointers are cleared and the
				// boss panel is destroyed at once, so only one selection panel remains.
				if( (string)evt.param0 == typeof(FriendSelectPanel).ToString())
				{
					EventSystem.AddQuestHelpMessage(relatedQuest, 1, false);
					
					if( savedMonPanel != null)
					{
						ClearUI();
						
						if( savedMonPanel != null)
						{
							UnityEngine.Object.DestroyImmediate(savedMonPanel.gameObject);
						}
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Friend-selection step: the list is pinned to one category, and the battle button is turned
	/// on or off from the index in param1.
	/// </summary>
	void State1(ref QuestEvent evt)
	{
		switch( evt.eventID )
		{
		case GameEventID.StateEnter:
			{
				Watch(GameEventID.Call_MySelf, true);
				Watch(GameEventID.CombatLobby_SetHeroListCategory, true);
				Watch(GameEventID.CombatLobby_Clk_InviteHero, true);
				Watch(GameEventID.CombatLobby_SubtractVikingSlot, true);
				
				EventSystem.instance.updateInterval = 0f;
				
				FriendSelectPanel friendPanel = savedFriendPanel;
				
				if( friendPanel != null)
				{
					// Only the first category button stays selected and enabled. For example, with
					// three buttons, index 0 is set on and indices 1 and 2 are set off and
					// disabled, before FillListForTutorial fills the list.
					for( int i=0; i<friendPanel.mCategoryBtn.Length; i++)
					{
						if( i == 0)
						{
							friendPanel.mCategoryBtn[i].Value = true;
							friendPanel.mCategoryBtn[i].enabled = true;
						}
						else
						{
							friendPanel.mCategoryBtn[i].Value = false;
							friendPanel.mCategoryBtn[i].enabled = false;
						}
					}
					
					friendPanel.FillListForTutorial();
				}
				else
				{
					// A missing panel is logged here; the later handlers in this state use
					// savedFriendPanel without a null check.
					UnityEngine.Debug.LogWarning(" : State1 :  " + evt.ToString() + " : FriendSelectPanel is NULL!!");
				}
			}
			break;
			
		case GameEventID.CombatLobby_SetHeroListCategory:
			{
				Debug.Log ("Tutorials3 : State1[CombatLobby_SetHeroListCategory] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				EventSystem.instance.updateInterval = 0f;
					
				// Category value 5 is the point where input through UIManager, turned off when the
				// message 1 close moved to this state, is turned back on.
				if( (int)evt.param0 == 5)
				{
					FriendSelectPanel friendPanel = savedFriendPanel;
					UIManager.instance.enabled = true;
				}
			}
			break;
			
		case GameEventID.Call_MySelf:		// CLICKED FRIEND(ROW), REQUEST BATTLE, CANCEL, AND FILL BY KEYWORD
			{
				// Here param0 is cast to the list row container and param1 to an int index; an
				// event carrying other types makes the casts throw.
				UIListItemContainer itemContainer = (UIListItemContainer)evt.param0;
				
				ClearUI(itemContainer);
				
				itemContainer.ScanChildren();
					
				int selectedIndex = (int) evt.param1;
				
				// The first time the index is 1 or more, help message 2 shows and all pointers are
				// cleared; the flag keeps it from showing again.
				if( selectedIndex >= 1 && isFirstHelp2 == true)
				{
					EventSystem.AddQuestHelpMessage(relatedQuest, 2, false);
					isFirstHelp2 = false;
					
					ClearUI();
				}
				
				// When the index reaches 4, help message 3 shows once, the battle button is
				// enabled, and Battle_GameReady is registered so this state can hand off to the
				// battle.
				if( selectedIndex == 4)
				{
					if( isFirstHelp3 == true)
					{
						EventSystem.AddQuestHelpMessage(relatedQuest, 3, false);
						isFirstHelp3 = false;
					}
					
					FriendSelectPanel friendPanel = savedFriendPanel;
					friendPanel.battleBtn.controlIsEnabled = true;
					
					Wait(GameEventID.Battle_GameReady, true);
				}
			}
			break;
			
		case GameEventID.CombatLobby_Clk_InviteHero:
			{
				Debug.Log ("Tutorials3 : State1[CombatLobby_Clk_InviteHero] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				// On the first invite with param1 of 1 or more this loads the Main scene and
				// consumes isFirstHelp2, so the Call_MySelf path no longer shows help message 2.
				if( (int)evt.param1 >= 1 && isFirstHelp2 == true)
				{
					GlobalSceneController.instance.LoadLevel(SceneType.Main, true, false);
					isFirstHelp2 = false;
				}
				
				if( (int)evt.param1 == 4)
				{
					if( isFirstHelp3 == true)
					{
						EventSystem.AddQuestHelpMessage(relatedQuest, 3, false);
						isFirstHelp3 = false;
					}
					
					FriendSelectPanel friendPanel = savedFriendPanel;
					friendPanel.battleBtn.controlIsEnabled = true;
					
					Wait(GameEventID.Battle_GameReady, true);
				}
			}
			break;
			
		case GameEventID.CombatLobby_SubtractVikingSlot:
			{
				Debug.Log ("Tutorials3 : State1[CombatLobby_SubtractVikingSlot] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				// Dropping below 4 locks the battle button again; for example, going from 4 down
				// to 3 disables it until the index returns to 4.
				if( (int)evt.param1 < 4)
				{
					FriendSelectPanel friendPanel = savedFriendPanel;
					friendPanel.battleBtn.controlIsEnabled = false;
				}
			}
			break;
			
		case GameEventID.Battle_GameReady:
			{
				EventSystem.instance.updateInterval = 0f;
				
				// Battle start: every viking's skills and picking are turned off, didBattle is
				// set, state 2 is entered, and the camera is frozen 0.75 s later by DelayedCamera.
				List<BaseActor> actorList = MessageDispatcher.Instance.GetVikings();
				
				foreach( BaseActor actor in actorList)
				{
					actor.skillController.SetEnabled(false);
				}
				
				PickController.instance.enabled = false;
				
				didBattle = true;
				
				EnterState(2);
				
				EventSystem.instance.StartCoroutine(DelayedCamera());
			}
			break;
		}
	}
	
	/// <summary>
	/// In-battle step: each story message close schedules the next skill unlock through
	/// DelayedCallMySelf, and the Call_MySelf that comes back does the unlock.
	/// </summary>
	void State2(ref QuestEvent evt)
	{
		switch( evt.eventID )
		{
		case GameEventID.StateEnter:
			{
				Watch(GameEventID.UIReady, true);
				Watch(GameEventID.ChangedScene, true);
				Watch(GameEventID.UI_Close_Panel, true);
				
				Watch(GameEventID.Battle_DieViking, true);
				Watch(GameEventID.Battle_GameEnd, true);
				Watch(GameEventID.Call_MySelf, true);
				Watch(GameEventID.Use_Skill, true);
				
				BattlePagePanel battlePanel = UnityEngine.Object.FindObjectOfType(typeof(BattlePagePanel)) as BattlePagePanel;
				
				// The pause button stays locked until DelayedCallMySelf runs with index 100.
				battlePanel.pauseBtn.controlIsEnabled = false;
				
				PickController.instance.enabled = false;
				
				EventSystem.AddQuestHelpMessage(relatedQuest, 4, true);
				
				// Index 999 pauses the game and disables all skills after 0.75 s, and its
				// Call_MySelf then only freezes the camera.
				EventSystem.instance.StartCoroutine(DelayedCallMySelf(0.75f, 999));
			}
			break;
			
		case GameEventID.UI_Close_Panel:
			{
				Debug.Log ("Tutorials3 : State2[UI_Close_Panel] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				if( (string)evt.param0 == typeof(PopupTypeQuestBattleStory).ToString() && (bool)evt.param1 == true)
				{
					// Closing story message n, for n from 4 to 8, schedules index n-4 after 3 s,
					// which unlocks one class and shows message n+1. For example, closing 5 gives
					// index 1, the archer and message 6. Closing 9 schedules index 100 after 1 s,
					// which restores full control.
					switch( (int)evt.param2)
					{
					case 4:
						EventSystem.instance.StartCoroutine(DelayedCallMySelf(3.0f, 0));
						break;
					
					case 5:
						EventSystem.instance.StartCoroutine(DelayedCallMySelf(3.0f, 1));
						break;
					
					case 6:
						EventSystem.instance.StartCoroutine(DelayedCallMySelf(3.0f, 2));
						break;
					
					case 7:
						EventSystem.instance.StartCoroutine(DelayedCallMySelf(3.0f, 3));
						break;
					
					case 8:
						EventSystem.instance.StartCoroutine(DelayedCallMySelf(3.0f, 4));
						break;
						
					case 9:
						EventSystem.instance.StartCoroutine(DelayedCallMySelf(1.0f, 100));
						break;
					}
				}
			}
			break;

		case GameEventID.Battle_DieViking:
			// Only the first death with param0 equal to 1, and only while the battle has not
			// ended, shows message 10; Battle_DieViking is then no longer watched.
			if( (int)evt.param0 == 1 && isFirstHelp11 == true)
			{
				GameControllerAlvevik gcAlvevik = UnityEngine.Object.FindObjectOfType(typeof(GameControllerAlvevik)) as GameControllerAlvevik;
				
				if( gcAlvevik.isBattleEnd == false)
				{
					EventSystem.AddQuestHelpMessage(relatedQuest, 10, true);
					isFirstHelp11 = false;
					Watch(GameEventID.Battle_DieViking, false);
				}
			}
			break;
			
		case GameEventID.Battle_GameEnd:
			{
				Watch(GameEventID.UI_Close_Panel, false);
				Watch(GameEventID.Call_MySelf, false);
				
				// Stops every coroutine running on the EventSystem instance, so pending
				// DelayedCallMySelf steps cannot pause or unlock anything after the battle ends.
				EventSystem.instance.StopAllCoroutines();
				
				// The type test keeps the unboxing from throwing when param1 is not an int; only
				// the value 1 hides the indicator and sets the interval to 2.
				if( evt.param1 is int && (int)evt.param1 == 1)
				{
					EZGUIController.instance.IsIndiCator(false);
					
					EventSystem.instance.updateInterval = 2f;
				}
			}
			break;
		
		case GameEventID.Call_MySelf:
			{
				Debug.Log ("Tutorials3 : State2[Call_MySelf] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				// Index 999 only freezes the camera; indices 0 to 4 each take one of the branches
				// below.
				if( (int)evt.param0 == 999)
				{
					GameControllerAlvevik gcAlvevik = UnityEngine.Object.FindObjectOfType(typeof(GameControllerAlvevik)) as GameControllerAlvevik;
					gcAlvevik.camController.isFreezed = true;
				}
				
				// Each index from 0 to 4 enables one class's skill controller, reveals its skills,
				// points at its first two skill buttons and shows help messages 5 to 9 in order.
				if( (int)evt.param0 == 0)
				{
					WarriorActor warrior = MessageDispatcher.Instance.GetViking(CharClass.Warrior) as WarriorActor;
					warrior.skillController.SetEnabled(true);
					warrior.skillController.AppearSkill();
					
					CreateHelpUI(warrior.skillController.skillBase[0].skillButton);
					CreateHelpUI(warrior.skillController.skillBase[1].skillButton);
					
					EventSystem.AddQuestHelpMessage(relatedQuest, 5, true);
				}
				else if( (int)evt.param0 == 1)
				{
					ArcherActor archer = MessageDispatcher.Instance.GetViking(CharClass.Archer) as ArcherActor;
					archer.skillController.SetEnabled(true);
					archer.skillController.AppearSkill();
					
					CreateHelpUI(archer.skillController.skillBase[0].skillButton);
					CreateHelpUI(archer.skillController.skillBase[1].skillButton);
					
					EventSystem.AddQuestHelpMessage(relatedQuest, 6, true);
				}
				else if( (int)evt.param0 == 2)
				{
					BerserkerActor berserker = MessageDispatcher.Instance.GetViking(CharClass.Berserker) as BerserkerActor;
					berserker.skillController.SetEnabled(true);
					berserker.skillController.AppearSkill();
					
					CreateHelpUI(berserker.skillController.skillBase[0].skillButton);
					CreateHelpUI(berserker.skillController.skillBase[1].skillButton);
					
					EventSystem.AddQuestHelpMessage(relatedQuest, 7, true);
				}
				else if( (int)evt.param0 == 3)
				{
					SorceressActor sorceress = MessageDispatcher.Instance.GetViking(CharClass.Sorcerer) as SorceressActor;
					sorceress.skillController.SetEnabled(true);
					sorceress.skillController.AppearSkill();
					
					CreateHelpUI(sorceress.skillController.skillBase[0].skillButton);
					CreateHelpUI(sorceress.skillController.skillBase[1].skillButton);
					
					EventSystem.AddQuestHelpMessage(relatedQuest, 8, true);
				}
				else if( (int)evt.param0 == 4)
				{
					WizardActor wizard = MessageDispatcher.Instance.GetViking(CharClass.Wizard) as WizardActor;
					wizard.skillController.SetEnabled(true);
					wizard.skillController.AppearSkill();
					
					CreateHelpUI(wizard.skillController.skillBase[0].skillButton);
					CreateHelpUI(wizard.skillController.skillBase[1].skillButton);
					
					EventSystem.AddQuestHelpMessage(relatedQuest, 9, true);
					
					// After the last class, Call_MySelf is no longer watched in this state.
					Watch(GameEventID.Call_MySelf, false);
				}
			}
			break;
			
		case GameEventID.Use_Skill:
			{
				Debug.Log ("Tutorials3 : State2[Use_Skill] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				// Using a skill clears the pointers and lifts the pause that DelayedCallMySelf
				// sets for every index other than 0.
				ClearUI();
				
				GlobalSceneController.instance.SetPause(false);
			}
			break;
			
		case GameEventID.ChangedScene:
			{
				Debug.Log ("Tutorials3 : State2[ChangedScene] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
			}
			break;
			
		case GameEventID.UIReady:
			{
				
				Debug.Log ("Tutorials3 : State2[GameEventID.UIReady] : " + evt.eventID + " : " + evt.param0 + " : " + evt.param1 + " : " + evt.param2);
				
				
				// UIReady is handled once: it is unwatched first, so if the scene is not Main at
				// that moment, this path never reaches state 255.
				Watch(GameEventID.UIReady, false);
				
				if( didBattle == true && GlobalSceneController.instance.currentScene == SceneType.Main)
				{
					
				EnterState(255);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Final state; every event is ignored.
	/// </summary>
	void State255(ref QuestEvent evt)
	{
	}
	
	/// <summary>
	/// Once the boss panel exists, this points at its first monster button and calls ForTheHelp0,
	/// unless a pointer is already there.
	/// </summary>
	IEnumerator DelayedState0_ClosePanel()
	{
		// This polls every 0.3 s until the boss panel is there: it is made after ChangedScene
		// (CombatLobbySceneState.CompleteLoading), so it is looked up here. If the panel never
		// appears, the loop runs forever.
		while( (savedMonPanel = UnityEngine.Object.FindObjectOfType(typeof(MonsterSelectPanel)) as MonsterSelectPanel) == null)
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		if( !FindHelpUI(savedMonPanel.monsterBtns[0].gameObject))
		{
			CreateHelpUI(savedMonPanel.monsterBtns[0]);
			savedMonPanel.ForTheHelp0();
			
			savedMonPanel.easyBtn.Value = false;
		}
	}
	
	/// <summary>
	/// Freezes the battle camera 0.75 s after Battle_GameReady.
	/// </summary>
	IEnumerator DelayedCamera()
	{
		yield return new WaitForSeconds(0.75f);
		
		GameControllerAlvevik gcAlvevik = UnityEngine.Object.FindObjectOfType(typeof(GameControllerAlvevik)) as GameControllerAlvevik;
		gcAlvevik.camController.isFreezed = true;
	}
	
	/// <summary>
	/// Timed step for state 2: it waits one frame, freezes the camera, pauses unless index is 0,
	/// waits delayT, then sets every viking's skills and posts index back as Call_MySelf.
	/// </summary>
	IEnumerator DelayedCallMySelf(float delayT, int index)
	{
		yield return null;
		
		GameControllerAlvevik gcAlvevik = UnityEngine.Object.FindObjectOfType(typeof(GameControllerAlvevik)) as GameControllerAlvevik;
		gcAlvevik.camController.isFreezed = true;
		
		if( index != 0)
		{
			GlobalSceneController.instance.SetPause(true);
		}
		
		yield return new WaitForSeconds(delayT);
		
		List<BaseActor> actorList = MessageDispatcher.Instance.GetVikings();
		
		foreach( BaseActor actor in actorList)
		{
			// Every index except 100 turns all skills off, so only the class unlocked by the
			// following Call_MySelf becomes usable.
			if( index != 100)
			{
				actor.skillController.SetEnabled(false);
			}
			else
			{
				actor.skillController.SetEnabled(true);
			}
		}
		
		// Index 100 ends the guided part: it re-enables the pause button, unfreezes the camera and
		// turns picking back on.
		if( index == 100)
		{
			BattlePagePanel battlePanel = UnityEngine.Object.FindObjectOfType(typeof(BattlePagePanel)) as BattlePagePanel;
			
			battlePanel.pauseBtn.controlIsEnabled = true;
			
			gcAlvevik = UnityEngine.Object.FindObjectOfType(typeof(GameControllerAlvevik)) as GameControllerAlvevik;
			gcAlvevik.camController.isFreezed = false;
			
			PickController.instance.enabled = true;
		}
		
		EventSystem.instance.Notify(GameEventID.Call_MySelf, index, 0, 0);
	}
}
