/*
 * Shows a quest's start dialogue, or one of its help dialogues, one line at a time, advancing on
 * each Next tap. After the last line it raises UI_Close_Panel with the type name, help flag and
 * help index, then destroys itself. Help dialogues opened with doPause pause the scene while shown
 * and unpause it on close.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupTypeQuestBattleStory : GUIControllerBase
{
	public SpriteText titleText;
	public SpriteText descText;
	public SpriteText npcNameText;
	public BTButton NextButton;

	private Quest relatedQuest;
	private List<string> dialogueList = new List<string>();
	private int dialogueIdx;
	private int helpIndex = -1;
	private bool isHelpMsg;
	private bool canPause;

	public void SetQuest(Quest _quest)
	{
		// A null quest only adds a placeholder line, so no handler is attached and nothing is
		// displayed.
		if (_quest == null)
		{
			dialogueList.Add("Quest is NULL!!");
			return;
		}

		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Quest/se_ui_quest_start_001");

		NextButton.AddInputDelegate(ClickNextButton);
	
		isHelpMsg = false;

		relatedQuest = _quest;
		// The quest's own list replaces the empty list created with the field.
		dialogueList = relatedQuest.startMsg;
		ApplyQuestData();
	}

	public void SetQuestForHelp(Quest _quest, int helpIndex, bool doPause)
	{
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Quest/se_ui_quest_start_001");

		isHelpMsg = true;
		canPause = doPause;
		this.helpIndex = helpIndex;

		relatedQuest = _quest;
		// helpIndex must be a valid index into helpMsgLists. The title, button label and speaker
		// name come from fixed language entries.
		dialogueList = relatedQuest.helpMsgLists[helpIndex];
		titleText.Text = Singleton<LanguageMgr>.instance.GetEtc(50916).explanation;
		NextButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50268).explanation;
		npcNameText.Text = Singleton<LanguageMgr>.instance.GetNpcName(4);
		NextButton.AddInputDelegate(ClickNextButton);
		
		ApplyQuestData();

		if (isHelpMsg && canPause)
		{
			GlobalSceneController.instance.SetPause(true);
		}
	}

	void ApplyQuestData()
	{
		if (isHelpMsg)
		{
		}
		else
		{
			titleText.Text = relatedQuest.title;
		}
			
		descText.Text = dialogueList[dialogueIdx];
	}

	void ClickNextButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			if (dialogueIdx < dialogueList.Count - 1)
			{
				descText.Text = dialogueList[++dialogueIdx];
			}
			else
			{
				EventSystem.instance.Notify(GameEventID.UI_Close_Panel, GetType().ToString(), isHelpMsg, helpIndex);
				Destroy(gameObject);

				if (isHelpMsg && canPause)
				{
					GlobalSceneController.instance.SetPause(false);
				}
			}
		}
	}
}
