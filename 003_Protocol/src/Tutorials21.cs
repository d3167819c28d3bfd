/*
 * Wish-ship tutorial. State 1 marks every Wish ship, clears markers when the gift request page
 * opens in Request mode, and moves to state 240 on a gift request. CheckStatus skips ahead while
 * the wish time is inside its window, and NextQuest branches on the player's picture.
 */
using System;
using UnityEngine;
using static CustomQuest;

public class Tutorials21 : TutorialBase
{	
	public override void CheckStatus ()
	{
        double dLastTime = 24.0 * 60.0 * 60.0;
        // 24*60*60 gives 86400, and the remaining time is that minus the gap between LandMgr's
        // main time and the wish key. With a gap of 3600 it is 82800, which is positive, so
        // markers are cleared and the state moves to 240. A gap of 86400 or more leaves the state
        // alone.
        double dRemainTime = dLastTime - (ManagerBase<LandMgr>.instance.dMainTime - Singleton<UserInfo>.instance.wish.Key);
		Debug.Log("Tutorials21.CheckStatus(): "+dRemainTime);		
        if (dRemainTime > 0.0)
        {
            ClearUI();
			EnterState(240);
        }		
	}
	
	protected override void OnEvent (ref QuestEvent evt)
	{
		Debug.Log("zendero quest ! Tutorials21 OnEvent : "+state+", "+evt.eventID);
		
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
			Watch(GameEventID.RequestGift, true);
			Watch(GameEventID.UI_Show_Panel, true);
			
			
			ShipActor[] shipActors = UnityEngine.Object.FindObjectsOfType(typeof(ShipActor)) as ShipActor[];
			
			foreach(ShipActor shipActor in shipActors)
			{
				if(shipActor.shipType == ShipActor.ShipType.Wish)
				{									
					CreateHelpUIOn3D(0f, 0f, shipActor as ShipActor);
				}
			}			
			break;
			
		case GameEventID.UI_Show_Panel:
			
			if( (string)evt.param0 == typeof(ReqGiftPage).ToString() && (string)evt.param1 == "Request"  )
			{
				ClearUI();
			}
			
			break;
			
		case GameEventID.RequestGift:
			ClearUI();
			EnterState(240);           
			break;
		
		}		
	}
	
	protected override void NextQuest()
	{				
		bool isNoImage = false;
		
		
		
		StatusInfo statusInfo = MainHud.instance.statusInfo;
		
		// Each link of the chain is null-checked before the next is read. A texture name
		// containing "noimage" sends the player to quest 75; anything else goes to the quest's
		// nextQuestId.
		if( statusInfo != null &&
			statusInfo.picture != null && 
			statusInfo.picture.GetComponent<MeshRenderer>() != null && 
			statusInfo.picture.GetComponent<MeshRenderer>().material != null && 
			statusInfo.picture.GetComponent<MeshRenderer>().material.mainTexture != null &&
			statusInfo.picture.GetComponent<MeshRenderer>().material.mainTexture.name.Contains("noimage")
			)
		{
			NextQuest(75);
			isNoImage = true;
		}
		
		if(!isNoImage)
			NextQuest(relatedQuest.nextQuestId);
		
	}
}
