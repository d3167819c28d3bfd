using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 퀘스트 리스트 광각화면  총 퀘스트 삼십개???? english quest 이십개 korea ? 한 퀘스트당 500 버퍼링... 큰화면은 50까지 버는긴한데 같은 스프라이트 모음을 쓰면 버퍼링이 없음....
/// </summary>
public class PopupTypeQuestList : GUIControllerBase
{

	public BTButton exitButton;
	public UIScrollList mScrollList;

	public SpriteText mTitle;

	// Use this for initialization
	void Start () 
	{
		SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50270).explanation);
		mScrollList.ClearList(true);

		MainCamerFreezed();

		exitButton.AddInputDelegate( exitButtonClieck );

		// 생성하기 
		// green 할일
		foreach(KeyValuePair<uint, TableStructure.QuestData> itr in Singleton<TableInfo>.instance.QuestList)
		{
			// 어떤 녹색퀘스트를 띄어주어야 할것인가
			if(EventSystem.instance.EnableQuest(itr) == false)
				continue;

			GameObject item = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/QuestListItem")) as GameObject;
			item.GetComponent<QuestListItem>().SetInfo(itr);
			mScrollList.AddItem(item);

		}

		// blue 하던일
		foreach(KeyValuePair<uint, QuestInfo> itr in EventSystem.instance.mDoingQuestList)
		{
			GameObject item = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/QuestListItem")) as GameObject;
			item.GetComponent<QuestListItem>().SetInfo(itr);
			mScrollList.AddItem(item);
		}
	}
	
	private void exitButtonClieck(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			// The camera is unfrozen and the main camera disabled only when a main camera exists.
			// The popup is destroyed either way.
			if(EZGUIController.instance.mainCam != null)
			{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = false;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
			}
			Destroy (gameObject);
		}
	}			
}
