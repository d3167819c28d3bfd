/*
 * Guides a purchase from the store. On entry it points at the navigation store button; when
 * ShopPage shows, it points at the shop's second button and starts watching StartedBuilding. A
 * build with param2 equal to 400 moves to state 240, and exit clears all pointers.
 */
using UnityEngine;

public class Tutorials5 : TutorialBase
{
	///////////////////////////////////////////////
	// private / protected methods / variables
	
	public override void CheckStatus()
	{
	}
	
	protected override void OnEvent( ref QuestEvent evt )
	{
		Debug.Log("jdoe quest ! Tutorials5 OnEvent : " + state + ", " + evt.eventID );
		
		switch( state )
		{
		case 0:
			State0(ref evt);
			break;
		}
	}
	
	void State0(ref QuestEvent evt)
	{
		// Read once per event; only the StateEnter branch checks it for null.
		var navi = MainHud.instance.navi;
		
		switch( evt.eventID )
		{
		case GameEventID.StateEnter:
			{
				Watch(GameEventID.UI_Show_Panel, true);
				
				// The pointer is created only when the navigation bar exists and the button has no
				// pointer yet.
				if( navi != null)
				if( FindHelpUI(navi.StoreButton.gameObject) == null)
				CreateHelpUI(navi.StoreButton);
			}
			break;
			
		case GameEventID.UI_Show_Panel:
			{
				if( (string)evt.param0 == "ShopPage")
				{
					Watch(GameEventID.StartedBuilding, true);
					
					ShopPage page = ManagerBase<UIFullController>.instance.GetPage<ShopPage>("UI_Prefab/Shop");
					
					if( page != null)
					{
						ShopBtns shopBtns = page.mBtnObj.GetComponent<ShopBtns>();
						
						// Index 1 is the shop's second button; the FindHelpUI check prevents
						// duplicates when ShopPage is shown again.
						if( shopBtns != null && shopBtns.mbtns[1] != null)
						if( FindHelpUI(shopBtns.mbtns[1].gameObject) == null)
						CreateHelpUI(shopBtns.mbtns[1], Vector3.zero, Vector3.back*3f);
					}
				}
			}
			break;
		
		case GameEventID.UI_Click_Button:
			{
				// Creates the inventory-button pointer and hides it at once.
				GameObject helpUI = CreateHelpUI(MainHud.instance.navi.invenButton);
				
				helpUI.SetActiveRecursively(false);
			}
			break;
			
		case GameEventID.StartedBuilding:
			{
				if( (int)evt.param2 == 400)
				{
					// OnEvent has no case for state 240, so every event after this transition is
					// ignored.
					EnterState(240);
				}
			}
			break;
			
		case GameEventID.StateExit:
			{
				ClearUI();
			}
			break;
		}
	}
	
	protected override void NextQuest()
	{
	}
}
