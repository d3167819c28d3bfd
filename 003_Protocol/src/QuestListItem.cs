/*
 * Fills one quest list row from either a player quest entry or a quest table entry. Each SetInfo
 * overload stores its pair and shows the title from TableInfo. It picks the NPC picture by
 * StartNPC1 from imgPosition and sets the corner icon. It also attaches a tap handler: player
 * quests open the quest info popup, and table quests request that the quest start.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestListItem : UIListItemContainer
{
	KeyValuePair<uint, QuestInfo> mQuest;
	KeyValuePair<uint, TableStructure.QuestData> mQuestData;
	
	public SimpleSprite npcImg;
	public SimpleSprite nIcon;

	/// <summary>
	/// Indexed by StartNPC1, so the list needs an entry at every NPC value used, or the lookup
	/// throws.
	/// </summary>
	public List<Vector2> imgPosition = new List<Vector2>();
	
	public void SetInfo(KeyValuePair<uint, QuestInfo> data)
	{
		mQuest = data;
		
		var c = GetTextElement("Summary");
		
		c.Text = Singleton<TableInfo>.instance.QuestList[data.Key].Title;
	
		// For example, StartNPC1 = 3 uses imgPosition[3] as the sprite's lower-left pixel.
		Vector2 npcp = imgPosition[(int)Singleton<TableInfo>.instance.QuestList[data.Key].StartNPC1];
		npcImg.SetLowerLeftPixel( npcp );
		npcImg.UpdateUVs();
		
		if( data.Value.IsComplete() )
		{
			// Completed quests show the icon at pixel (450, 461); otherwise the icon is shifted
			// 5000 units along its local z instead.
			Vector2 npci = new Vector2(450f, 461f);
			nIcon.SetLowerLeftPixel( npci );
		}
		else
		{			
			nIcon.gameObject.transform.Translate(new Vector3(0f, 0f, 5000f));
		}
		
		BTButton bg = (BTButton)(GetElement("Background"));
		bg.AddInputDelegate(QuestInfoClick);
	}
	
	public void SetInfo(KeyValuePair<uint, TableStructure.QuestData> data)
	{
		mQuestData = data;
		
		var c = GetTextElement("Summary");
		
		c.Text = Singleton<TableInfo>.instance.QuestList[mQuestData.Key].Title;
	
		Vector2 npcp = imgPosition[(int)data.Value.StartNPC1];
		npcImg.SetLowerLeftPixel( npcp );
		npcImg.UpdateUVs();
		
		// Table entries always show the icon at pixel (480, 461).
		Vector2 npci = new Vector2(480f, 461f);
		nIcon.SetLowerLeftPixel( npci );
		
		BTButton bg = (BTButton)(GetElement("Background"));
		bg.AddInputDelegate(QuestStoryClick);
	}
	
	void QuestInfoClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			ManagerBase<UIFullController>.instance.CreateQuestInfoPopup(mQuest.Key);
		}
	}
	
	void QuestStoryClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			// Starts the quest by its table key, with no callback.
			ProtocolMgr.instance.questProtocol.ReqStartQuest(mQuestData.Key, null);
		}
	}
}
