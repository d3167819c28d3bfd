/*
 * Plays the quest alert animation while EventSystem enables at least one table quest, rewinds and
 * stops it when none is enabled, and opens the quest list on tap.
 */
using UnityEngine;

public class QuestAlram : GUIControllerBase {

	public UIButton questButton;
	public Animation ani;
	public SpriteText title;

	// Use this for initialization
	void Start()
	{
		CheckQuestList();
		questButton.AddInputDelegate(QuestButtonClick);

		title.Text = Singleton<LanguageMgr>.instance.GetEtc(50269).explanation;
	}
	
	private void QuestButtonClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ManagerBase<UIFullController>.instance.CreateQuestList();
		}
	}
	
	/// <summary>
	/// Stops at the first enabled quest; the animation is reset only when the loop finds none.
	/// </summary>
	public void CheckQuestList()
	{
		foreach(System.Collections.Generic.KeyValuePair<uint, TableStructure.QuestData> data in Singleton<TableInfo>.instance.QuestList)
		{
			if(!EventSystem.instance.EnableQuest(data))
			{
				continue;
			}
			
			if(ani != null) {
				ani.Play();
			}
			
			return;
		}
		
		if(ani != null) {
			ani.Rewind();
			ani.Stop();
		}

	}
}
