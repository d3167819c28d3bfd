/*
 * Holds the quest watchers, each a small state machine on TutorialBase that moves its related
 * quest forward from game events. OnEvent passes the event to the base class and then routes it by
 * the current state to a StateN handler. On StateEnter a handler calls Watch with the event ID
 * that its next case handles; a matching event may then add to relatedQuest.curCount or call
 * EnterState with another state. Conditions go through relatedQuest.CheckCondition, and the
 * payload is read from QuestEvent's untyped param slots by unboxing casts, so each watcher relies
 * on the sender putting the right type in each slot.
 */
using UnityEngine;
using System;

public class CustomQuest
{
	public class BuildingStructureWatcher : TutorialBase
	{
		public override void CheckStatus()
		{
			int itemCount = 0;
			Quest questInfo = this.relatedQuest;

			foreach (int buildingId in questInfo.conditionIdxList)
			{
				itemCount += GetStructureList(buildingId).Count;
			}
		}
		protected override void OnEvent(ref QuestEvent evt)
		{
			base.OnEvent(ref evt);
			
			// Only state 1 has a handler here; in any other state the event reaches only the base
			// class.
			switch (state)
			{
			case 1:
				this.State1(ref evt);
				break;
			}
			
		}
		
		private void State1(ref QuestEvent evt)
		{
			switch (evt.eventID)
			{
			case GameEventID.StateEnter:
				Watch(GameEventID.StartedBuilding, true);
				break;
			case GameEventID.StartedBuilding:
                // param2 is unboxed as the building id, so it must hold a boxed int or the cast
                // throws; only an id that CheckCondition accepts moves the watcher to state 240.
                if (this.relatedQuest.CheckCondition((int)evt.param2))
                {
                    this.EnterState(240);
                }
				break;
			}
		}
		
		/// <summary>
		/// The choice of the following quest is left to the base class's AssignedNextQuest.
		/// </summary>
		override protected void NextQuest()
		{
			AssignedNextQuest();
		}
	}
	
	public class HireWorkerWatcher : TutorialBase
	{
		
		public override void CheckStatus()
		{
			
		}
		protected override void OnEvent(ref QuestEvent evt)
		{
			Debug.Log("tester quest ! HireWorkerWatcher OnEvent : " + state + ", " + evt.eventID);
			base.OnEvent(ref evt);
			
			switch (state)
			{
			case 1:
				this.State1(ref evt);
				break;
			}
			
		}
		
		private void State1(ref QuestEvent evt)
		{
			switch (evt.eventID)
			{
			case GameEventID.StateEnter:
				// A later WorkerCreated event is tested with CheckCondition(0); its parameters are
				// not read.
				Watch(GameEventID.WorkerCreated, true);
				break;
			case GameEventID.WorkerCreated:
                if (this.relatedQuest.CheckCondition(0))
				{
				}
				break;
			}
		}
		
		override protected void NextQuest()
		{
			AssignedNextQuest();
		}
	}
	
	public class MakingWatcher : TutorialBase
	{
		public override void CheckStatus()
		{			
			int itemCount = 0;
			Quest questInfo = this.relatedQuest;
			
			foreach (int itemId in questInfo.conditionIdxList)
			{
				itemCount += Singleton<InventoryMgr>.instance.GetItemCount(itemId);
			}
		}
		
		protected override void OnEvent(ref QuestEvent evt)
		{
			base.OnEvent(ref evt);
			
			switch (state)
			{
			case 1:
				this.State1(ref evt);
				break;
			}
			
		}
		
		private void State1(ref QuestEvent evt)
		{
			switch (evt.eventID)
			{
			case GameEventID.StateEnter:
				Watch(GameEventID.AddItem, true);
				break;
			case GameEventID.AddItem:
				int itemId = (int)evt.param0;
				int itemCount = (int)evt.param1;
				// param0 is the item id and param1 the amount added, and both must be boxed ints.
				// Example: an AddItem with an accepted id and amount 3 raises curCount by 3, while
				// an amount of 0 or less is skipped even for an accepted id.
				if (this.relatedQuest.CheckCondition(itemId) && itemCount > 0)
				{
					this.relatedQuest.curCount += itemCount;
				}
				break;
			}
		}
		
		override protected void NextQuest()
		{
			AssignedNextQuest();
		}
	}
	
	public class MakingNowWatcher : TutorialBase
	{
		
		protected override void OnEvent(ref QuestEvent evt)
		{
			Debug.Log("tester quest ! MakingNowWatcher OnEvent : " + state + ", " + evt.eventID);
			
			base.OnEvent(ref evt);
			
			switch (state)
			{
			case 1:
				this.State1(ref evt);
				break;
			}
			
		}
		
		private void State1(ref QuestEvent evt)
		{
			switch (evt.eventID)
			{
			case GameEventID.StateEnter:
				Watch(GameEventID.ImmediatelyBuilding, true);
				break;
			case GameEventID.ImmediatelyBuilding:
				
				// A FarmInfo in param2 gets its item id from the concrete subtype: mProductIndex
				// for plant and work farms, productInfo.gainItemIndex for ranches, and 0 for any
				// other subtype. Any other param2, null included, falls to the else branch, where
				// param1 is unboxed as the item id and a match adds exactly 1 to curCount.
				if (evt.param2 != null && evt.param2 is FarmInfo)
				{
					int itemId = 0;
					if (evt.param2 is PlantFarmInfo)
					{
						itemId = ((PlantFarmInfo)evt.param2).mProductIndex;
					}
					else if (evt.param2 is RanchFarmInfo)
					{
						itemId = ((RanchFarmInfo)evt.param2).productInfo.gainItemIndex;
					}
					else if (evt.param2 is WorkFarmInfo)
					{
						itemId = ((WorkFarmInfo)evt.param2).mProductIndex;
					}
					
					if (this.relatedQuest.CheckCondition(itemId))
					{
					}
				}
				else if (this.relatedQuest.CheckCondition((int)evt.param1))
				{
					this.relatedQuest.curCount += 1;
				}
				break;
			}
		}
		
		override protected void NextQuest()
		{
			AssignedNextQuest();
		}
	}
	
	public class HuntingWatcher : TutorialBase
	{	
		protected override void OnEvent(ref QuestEvent evt)
		{
			Debug.Log("tester quest ! HuntingWatcher OnEvent : " + state + ", " + evt.eventID);
			base.OnEvent(ref evt);
			
			switch (state)
			{
			case 1:
				this.State1(ref evt);
				break;
			case 2:
				this.State2(ref evt);
				break;
			}
			
		}
		
		private void State1(ref QuestEvent evt)
		{
			switch (evt.eventID)
			{
			case GameEventID.StateEnter:
                Watch(GameEventID.Battle_GameEnd, true);
				break;
			case GameEventID.Battle_GameEnd:

                UserInfo.QuestInfo questInfo = Singleton<UserInfo>.instance.questInfoList.Find(
                        delegate(UserInfo.QuestInfo info) { return info.questIndex == 3; });

                // Ignores the event while quest 3 is present and its watcher state is not 255.
                // Find returns questIndex 0 when no entry matches.
                if (questInfo.questIndex == 3 && questInfo.watcherState != 255)
                {
                    break;
                }

				// The is tests come first and && stops at the first false, so param1 is unboxed
				// only once param0 is a true bool and param2 an int. Example: (true, 0, id) with
				// an accepted id enters state 2, while (true, 1, id) or (false, 0, id) stays in
				// state 1.
				if (evt.param0 is bool && evt.param2 is int && (bool)evt.param0 && (int)evt.param1 == 0 && this.relatedQuest.CheckCondition((int)evt.param2))
				{
					this.EnterState(2);
				}
				
				break;
			}
		}
		
		private void State2(ref QuestEvent evt)
		{
			switch (evt.eventID)
			{
			case GameEventID.StateEnter:
				Watch(GameEventID.ChangedScene, true);
				
				// Checking the scene on entry goes straight to state 240 when already on Main,
				// without waiting for a ChangedScene event.
				if (GlobalSceneController.instance.currentScene == SceneType.Main)
				{
                    EnterState(240);
				}
				
				break;
			case GameEventID.ChangedScene:
				// param0 carries the new scene and must unbox to int for the comparison with
				// SceneType.Main.
				if ((int)evt.param0 == (int)SceneType.Main)
				{
                    EnterState(240);
				}
				break;
			}
		}
		
		override protected void NextQuest()
		{
			AssignedNextQuest();
		}
	}
	
	public class UpgradeHeroWatcher : TutorialBase
	{
		
		protected override void OnEvent(ref QuestEvent evt)
		{
			Debug.Log("tester quest ! UpgradeHeroWatcher OnEvent : " + state + ", " + evt.eventID);
			base.OnEvent(ref evt);
			
			switch (state)
			{
			case 1:
				this.State1(ref evt);
				break;
			}
		}
		
		private void State1(ref QuestEvent evt)
		{
			switch (evt.eventID)
			{
			case GameEventID.StateEnter:
				Watch(GameEventID.UpgradeHero, true);
				
				// With at least one hero, the watcher goes straight to state 240 when
				// heroUpgradeDataTable does not contain the first hero's atk + 1; with no heroes
				// it waits for an upgrade. Example: atk 4 and no 5 in the table gives state 240 at
				// once.
				if (Singleton<UserInfo>.instance.heros.Count > 0)
				{
					if (!Singleton<TableInfo>.instance.heroUpgradeDataTable.Contains(Singleton<UserInfo>.instance.heros[0].atk + 1))
					{
                        EnterState(240);
					}
				}
				
				break;
			case GameEventID.UpgradeHero:
				// Any UpgradeHero event moves to state 240, but param0 and param1 must still be
				// boxed ints because they are unboxed first.
				int heroID = (int)evt.param0;
				int level = (int)evt.param1;
				
                EnterState(240);
				break;
			}
		}
		
		override protected void NextQuest()
		{
			AssignedNextQuest();
		}
	}
	
	public class UpgradeCityHallWatcher : TutorialBase
	{
		protected override void OnEvent(ref QuestEvent evt)
		{
			Debug.Log("tester quest ! UpgradeCityHallWatcher OnEvent : " + state + ", " + evt.eventID);
			base.OnEvent(ref evt);
			
			switch (state)
			{
			case 1:
				this.State1(ref evt);
				break;
			}
		}
		
		public override void CheckStatus()
		{
			// Only one branch can apply, since each pairs one questId with its own structure name.
			// A count of exactly 1 is needed, so 0 or 2 structures leave the state unchanged.
			if(relatedQuest.questId == 35 && GetStructureList("base02").Count == 1)
				EnterState(240);
			else if(relatedQuest.questId == 72 && GetStructureList("base03").Count == 1)
				EnterState(240);
			else if(relatedQuest.questId == 85 && GetStructureList("base04").Count == 1)
				EnterState(240);
		}
		
		private void State1(ref QuestEvent evt)
		{
			switch (evt.eventID)
			{
			case GameEventID.StateEnter:
				Watch(GameEventID.UpgradeCityHall, true);
				break;
			case GameEventID.UpgradeCityHall:
                EnterState(240);
				break;
			}
		}
		
		override protected void NextQuest()
		{
			AssignedNextQuest();
		}

	}
}
