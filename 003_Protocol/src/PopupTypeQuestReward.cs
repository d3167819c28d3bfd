/*
 * Lists a quest's rewards in a scroll list and offers buttons to claim them or close. SetQuestInfo
 * adds one row for each nonzero reward in a fixed order: pearl, item, gold, exp, heart. Each row
 * is built from the same list-item prefab with an icon, a localized title and a formatted amount.
 * Which buttons show depends on whether the quest is complete; only Btn1 sends the completion
 * request, and every other button just destroys the popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 퀘스트 리워드받는 창... 애니메이션으로 띄어도 될거 같다.
/// </summary>
public class PopupTypeQuestReward : GUIControllerBase
{
	public UIScrollList mScroll;
	public BTButton mExitButton;
	public BTButton mReward1;
	public BTButton mReward2;
	public BTButton mReward3;
	
	/// <summary>
	/// The quest id and progress passed in; Btn1 uses the key for the completion request.
	/// </summary>
	KeyValuePair<uint, QuestInfo> mData;

	public void SetQuestInfo(KeyValuePair<uint, QuestInfo> data)
	{
		mData = data;
		TableStructure.QuestData questData = Singleton<TableInfo>.instance.QuestList[data.Key];
		//for문을 돌려서 만든다??. 차라리 하드코딩
		if(questData.Pearl != 0)
		{
			// Example: a quest with Pearl 5, Gold 100 and every other reward 0 yields two rows,
			// pearl first and gold second; a quest with all five at 0 leaves the list empty.
			GameObject rewardPearl = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/QuestRewardListItem")) as GameObject;
			SimpleSprite item = rewardPearl.transform.FindChild("Item").GetComponent<SimpleSprite>();
			item.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(item.transform, 3, 0, 1));
			rewardPearl.transform.FindChild("ItemTitle").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50745).explanation;
			// The amount is placed into a localized format string, so the text around the number
			// comes from the language table.
			rewardPearl.transform.FindChild("ItemCount").GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.coinshop_common).explanation, questData.Pearl);
			mScroll.AddItem(rewardPearl);
		}
		if(questData.ItemID != 0)
		{
			GameObject rewardItem = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/QuestRewardListItem")) as GameObject;
			SimpleSprite item = rewardItem.transform.FindChild("Item").GetComponent<SimpleSprite>();
			// Unlike the other rows, whose icon arguments are written in the code, the item row
			// takes its icon from IconIndex, IconX and IconY and its name from ItemID in the quest
			// row.
			item.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(item.transform, (int)questData.IconIndex, (int)questData.IconX, (int)questData.IconY));
			rewardItem.transform.FindChild("ItemTitle").GetComponent<SpriteText>().Text = Singleton<TableInfo>.instance.GetItemInfo((int)questData.ItemID).name;
			rewardItem.transform.FindChild("ItemCount").GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50761).explanation, questData.ItemValue);
			mScroll.AddItem(rewardItem);
		}
		if(questData.Gold != 0)
		{
			GameObject rewardGold = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/QuestRewardListItem")) as GameObject;

			SimpleSprite item = rewardGold.transform.FindChild("Item").GetComponent<SimpleSprite>();
			item.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(item.transform, 3, 2, 2));
			rewardGold.transform.FindChild("ItemTitle").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50345).explanation;
			rewardGold.transform.FindChild("ItemCount").GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50762).explanation, questData.Gold);
			mScroll.AddItem(rewardGold);
		}
		if(questData.Exp != 0)
		{
			GameObject rewardExp = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/QuestRewardListItem")) as GameObject;
			SimpleSprite item = rewardExp.transform.FindChild("Item").GetComponent<SimpleSprite>();
			item.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(item.transform, 1, 7, 4));
			rewardExp.transform.FindChild("ItemTitle").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50743).explanation;
			rewardExp.transform.FindChild("ItemCount").GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50770).explanation, questData.Exp);
			mScroll.AddItem(rewardExp);
		}
		if(questData.Heart != 0)
		{
			GameObject rewardHeart = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/QuestRewardListItem")) as GameObject;
			SimpleSprite item = rewardHeart.transform.FindChild("Item").GetComponent<SimpleSprite>();
			item.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(item.transform, 3, 1, 2));
			rewardHeart.transform.FindChild("ItemTitle").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50744).explanation;
			rewardHeart.transform.FindChild("ItemCount").GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50769).explanation, questData.Heart);
			mScroll.AddItem(rewardHeart);
		}
		
		// All three reward buttons get handlers even if they are hidden below, so visibility alone
		// decides which ones can be tapped.
		mReward1.AddInputDelegate( Btn1 );
		mReward2.AddInputDelegate( Btn2 );
		mReward3.AddInputDelegate( Btn3 );
		mExitButton.AddInputDelegate( exitButtonClick );

		// A complete quest shows Btn1, which claims, and Btn2, which closes; an unfinished quest
		// shows only Btn3, which closes.
		if(data.Value.IsComplete())
		{
			mReward1.gameObject.SetActiveRecursively(true);
			mReward2.gameObject.SetActiveRecursively(true);
			mReward3.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mReward1.gameObject.SetActiveRecursively(false);
			mReward2.gameObject.SetActiveRecursively(false);
			mReward3.gameObject.SetActiveRecursively(true);
		}
	}

	private void exitButtonClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Sends the completion request for the stored quest key, then destroys the popup without
	/// waiting for a reply.
	/// </summary>
	private void Btn1(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			//퀘스트 완료 프로토콜
			ProtocolMgr.instance.questProtocol.ReqQuestComplte(mData.Key);
			Destroy (gameObject);
		}
	}
	
	private void Btn2(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			Destroy (gameObject);
		}
	}
	
	private void Btn3(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			Destroy (gameObject);
		}
	}
}
