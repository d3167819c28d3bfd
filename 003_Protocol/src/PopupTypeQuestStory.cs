/*
 * Plays the NPC dialogue shown when a quest starts or ends, one line per tap, then hands off to
 * the next window. StartStory must be called first: it builds SceneList from the quest row's start
 * or end NPC columns and prints the first scene. Each tap on the next button calls PrintScene,
 * which advances currentSceneNumber until it reaches SceneCount. After that it opens the quest
 * info popup, or the hero invite page at the start of quest 1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 퀘스트 시작창
/// </summary>
public class PopupTypeQuestStory : GUIControllerBase
{
	/// <summary>
	/// Index of the next scene to show; PrintScene increments it after each scene it prints.
	/// </summary>
	public int currentSceneNumber = 0;
	public int SceneCount;
	public BTButton nextButton;
	public SpriteText NPCText;
	public GameObject NPCPrefab;
	public SpriteText TitleText;
	public uint mRefID;
	/// <summary>
	/// One dialogue step: the NPC number, which selects the prefab, the name lookup and the
	/// position slot, plus the line it says.
	/// </summary>
	public class QuestStoryScene
	{
		public uint NPC;
		public string Script = string.Empty;

		public QuestStoryScene(uint _NPC, string _Script)
		{
			NPC = _NPC;
			Script = _Script;
		}
	}

	public List<QuestStoryScene> SceneList= new List<QuestStoryScene>();
	public bool mIsStart = true;
	/// <summary>
	/// Position markers indexed by NPC number minus one, so NPC 1 stands at entry 0; the list needs
	/// at least as many entries as the highest NPC number used.
	/// </summary>
	public List<GameObject> CharPositionList = new List<GameObject>();

	public void StartStory(uint refID, bool isStart)
	{
		MainCamerFreezed();

		mRefID = refID;
		mIsStart = isStart;
		//sound start
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip("Sound/Quest/se_ui_quest_start_001");
		//start면 시작 캐릭터 일때면 끝 캐릭터
		if(mIsStart)
		{
			// An NPC number of 0 marks an empty step and is skipped. Example: StartNPC1 2,
			// StartNPC2 0 and StartNPC3 1 give two scenes, NPC 2 then NPC 1.
			if(Singleton<TableInfo>.instance.QuestList[refID].StartNPC1 != 0)
			{
				SceneList.Add(new QuestStoryScene(Singleton<TableInfo>.instance.QuestList[refID].StartNPC1, Singleton<TableInfo>.instance.QuestList[refID].StartDlg1));
			}
			if(Singleton<TableInfo>.instance.QuestList[refID].StartNPC2 != 0)
			{
				SceneList.Add(new QuestStoryScene(Singleton<TableInfo>.instance.QuestList[refID].StartNPC2, Singleton<TableInfo>.instance.QuestList[refID].StartDlg2));
			}
			if(Singleton<TableInfo>.instance.QuestList[refID].StartNPC3 != 0)
			{
				SceneList.Add(new QuestStoryScene(Singleton<TableInfo>.instance.QuestList[refID].StartNPC3, Singleton<TableInfo>.instance.QuestList[refID].StartDlg3));
			}
		}
		else
		{
			if(Singleton<TableInfo>.instance.QuestList[refID].EndNPC1 != 0)
			{
				SceneList.Add(new QuestStoryScene(Singleton<TableInfo>.instance.QuestList[refID].EndNPC1, Singleton<TableInfo>.instance.QuestList[refID].EndDlg1));
			}
			if(Singleton<TableInfo>.instance.QuestList[refID].EndNPC2 != 0)
			{
				SceneList.Add(new QuestStoryScene(Singleton<TableInfo>.instance.QuestList[refID].EndNPC2, Singleton<TableInfo>.instance.QuestList[refID].EndDlg2));
			}
			if(Singleton<TableInfo>.instance.QuestList[refID].EndNPC3 != 0)
			{
				SceneList.Add(new QuestStoryScene(Singleton<TableInfo>.instance.QuestList[refID].EndNPC3, Singleton<TableInfo>.instance.QuestList[refID].EndDlg3));
			}
		}
		TitleText.Text = Singleton<TableInfo>.instance.QuestList[refID].Title;
		nextButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50268).explanation; // 확인음

		nextButton.AddInputDelegate( nextButtonClick );
		currentSceneNumber = 0;
		// SceneCount is fixed here, so later changes to SceneList do not change how many scenes
		// are shown.
		SceneCount = SceneList.Count;
		PrintScene();
	}

	private void nextButtonClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			PrintScene();
		}
	}

	public void PrintScene()
	{
		//sound stop && play
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

		// Example with two scenes: StartStory prints scene 0, the first tap prints scene 1, and
		// the second tap reaches the else branch.
		if(currentSceneNumber < SceneCount)
		{
			// The previous NPC is destroyed before the next is created, so only one stands in the
			// popup. The prefab path embeds the NPC number; NPC 3 loads UI_Prefab/Quest/NPC_3.
			if(NPCPrefab != null)
				Destroy (NPCPrefab);
			NPCPrefab = Instantiate( Singleton<ResourceMgr>.instance.Load(string.Format( "UI_Prefab/Quest/NPC_{0}" , SceneList[currentSceneNumber].NPC )) ) as GameObject;
			NPCPrefab.GetComponentInChildren<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetNpcName(SceneList[currentSceneNumber].NPC);
			NPCPrefab.transform.parent = gameObject.transform;
			NPCPrefab.transform.localPosition = CharPositionList[(int)SceneList[currentSceneNumber].NPC-1].transform.localPosition;
			NPCText.Text = SceneList[currentSceneNumber].Script;
			currentSceneNumber ++;
		}
		else
		{
			if(mIsStart)
			{
				// At the start of quest 1, the story leads to the hero invite page and the quest
				// popups are removed; any other quest opens its info popup.
				if(mRefID == 1)
				{
					ManagerBase<LandMgr>.instance.ShowHeroInvitePage();
					ManagerBase<UIFullController>.instance.DestoryQuestPopups();
				}
				else
				{
					// questinfo로 이동
					ManagerBase<UIFullController>.instance.CreateQuestInfoPopup(mRefID);
					return;
				}
			}
			else
			{
				ManagerBase<UIFullController>.instance.CreateQuestInfoPopup(mRefID);
			}
		}
	}
}
