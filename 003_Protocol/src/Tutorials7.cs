/*
 * Item-selling tutorial run from state 0, which State1 handles; OnEvent neither logs nor calls the
 * base handler. Entering the state watches sale, panel and click events, adds a hidden marker on
 * the inventory button and a marker on the menu button. A sale of item class 277 clears markers,
 * and NextQuest goes to quest 8.
 */
using static CustomQuest;

public class Tutorials7 : TutorialBase
{
	protected override void OnEvent (ref QuestEvent evt)
	{
		switch( state ) 
		{ 
		case 0 :
			State1(ref evt);
			break;
		}			
	}
	
	private void State1 (ref QuestEvent evt)
	{
		switch (evt.eventID) {
		case GameEventID.StateEnter :
		{
			Watch(GameEventID.SaleItem, true);
			Watch(GameEventID.UI_Show_Panel, true);
			
			Watch(GameEventID.UI_Close_Panel, true);
			Watch(GameEventID.UI_Click_Button, true);
			
			//------------------------------------
			// 인벤*인벤버튼* 클릭 유도*메뉴열림* 
			if(null == FindHelpUI(MainHud.instance.navi.invenButton.gameObject))
			{
				UnityEngine.GameObject go = CreateHelpUI(MainHud.instance.navi.invenButton);
				// The inventory-button marker is switched off with SetActiveRecursively(false)
				// right after it is created, so it is not shown at first.
				go.SetActiveRecursively(false);
			}
			// The presence check looks at the navigation bar object, while the marker goes on its
			// MenuBtn.
			if(null == FindHelpUI(MainHud.instance.navi.gameObject))
				CreateHelpUI(MainHud.instance.navi.MenuBtn);	
			break;
		}
		case GameEventID.UI_Show_Panel :		
		{
			break;
		}	
		case GameEventID.UI_Click_Button:
		{
			if( (string)evt.param0 == "InventoryUIPage_ClickSlot" )
			{	
			}
			else if( (string)evt.param0 == "InventoryUIPage_NonClickSlot" )
			{	
				// For a non-click slot, param1 is cast to a toggle button and only that button's
				// marker is cleared.
				UIStateToggleBtn btn = (UIStateToggleBtn)evt.param1;
				if( null != btn )
				{
					ClearUI(btn);
				}
			}
			
			if((string)evt.param0 == "InventoryUIPage_ClickCategory")
			{
			}
			break;
		}
		case GameEventID.UI_Close_Panel :
		{
			break;
		}
		case GameEventID.SaleItem :
		
			int itemClass = (int)evt.param0;
			if(itemClass == 277)	//판매하는 아이템이 삽* 일경우
			{
				ClearUI();
			}
			break;
		}		
		
	}
	
	protected override void NextQuest ()
	{
		NextQuest(8);//다음 주문
	}
}
