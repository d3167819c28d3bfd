/*
 * Shows one in-progress quest: its summary, up to three goal conditions and its reward amounts.
 * The player can either close the window or, once the quest is complete, claim the reward.
 * SetQuestInfo loads the quest row and the player's progress (doingInfo), then fills each
 * condition slot through SetCondition, which also wires that slot's go-to and pearl buttons. Those
 * buttons carry a GotoInfo or PearlInfo as their data, and the tap handlers read it back to decide
 * where to send the player or which condition to finish with pearls. Most closing paths go through
 * Exit, so the temple page's camera is turned back on before the object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 퀘스트를 수행하기위한 창.
/// </summary>
public class PopupTypeQuestInfo : GUIControllerBase
{
	public BTButton mExitButton;
	public BTButton mFuncButton;

	public SpriteText mRewardText;
	public SpriteText mOKText;

	public SpriteText mQuestTitle;

	public SpriteText mGoldText;
	public SpriteText mExpText;
	public SpriteText mHeartText;
	public SpriteText mPearlText;
	public SpriteText mCompenSation;
	public SpriteText mCompenSationBase;
	public SpriteText mTitle;
	public SpriteText mTitleBase;
	
	public PopupTypeQuestCondition Condition1;
	public PopupTypeQuestCondition Condition2;
	public PopupTypeQuestCondition Condition3;
	/// <summary>
	/// Key into both the quest table and the doing-quest list; set by SetQuestInfo and read by
	/// every later lookup and by the completion request.
	/// </summary>
	public uint mRefID; //파일에 있는 번호

	public ParticleSystem[] mParticle;
	public Animation mResultAni;
	public GameObject mFxObj;

	/// <summary>
	/// The player's progress on this quest, fetched in SetQuestInfo; SetCondition reads
	/// per-condition progress from it, so it must be set before SetCondition runs.
	/// </summary>
	private QuestInfo doingInfo;

	/// <summary>
	/// Payload attached to a condition's go-to button; GotoBtnClick reads it back from the tapped
	/// object to choose the destination. condi holds the condition slot index (0 to 2).
	/// </summary>
	public class GotoInfo
	{
		public uint GoalTap;
		public string GoodsID;
		public float MoveTime;
		public uint questID;
		public uint condi;
		public string questType;
		public PopupTypeQuestCondition Condition;
		
		public GotoInfo(uint gt, string gi, float mt, uint _questID, uint _condi, string _questType, PopupTypeQuestCondition _condition)
		{
			GoalTap = gt;
			GoodsID = gi;
			MoveTime = mt;
			questID = _questID;
			condi = _condi;
			questType = _questType;
			Condition = _condition;
		}
	}

	/// <summary>
	/// Payload for finishing one condition with pearls; the pearl button carries it, it is passed
	/// to the confirm popup or the request, and pearlCompleteEvent receives it back to mark that
	/// slot done.
	/// </summary>
	public class PearlInfo
	{
		public uint questID;
		public uint condi;
		public int pearlCount;
		public PopupTypeQuestCondition Condition;
		
		public PearlInfo(uint _questID, uint _condi, int _pearlCount, PopupTypeQuestCondition _condition)
		{
			questID = _questID;
			condi = _condi;
			pearlCount = _pearlCount;
			Condition = _condition;
		}
	}

	protected override void Awake()
	{
		// Shrinks the popup uniformly when the screen is narrower than 3:2 so it still fits; wider
		// screens keep their scale. Example: 1024x768 gives 1.333, which is below 1.5, so x and y
		// scale become 1.333 / 1.5 = 0.889; 1920x1080 gives 1.778 and nothing changes.
		float standardX = (float)Screen.width / (float)Screen.height;

		float standardY = 3.0f / 2.0f;

		if( standardY > standardX ) {
			
			float calReultAtio = standardX / standardY;
			// Only x and y are scaled; z keeps its current value.
			transform.localScale = new Vector3( calReultAtio, calReultAtio, transform.localScale.z );
		}
	}

	public void Start ()
	{

		MainCamerFreezed();

		mExitButton.AddInputDelegate( exitButtonClieck );

	}

	public void SetQuestInfo(uint refID)
	{
		// Hides the temple page's first render camera while this popup is open; Exit turns it back
		// on.
		CheckTemplePage(false);
		mRefID = refID;
		TableStructure.QuestData questData = Singleton<TableInfo>.instance.QuestList[mRefID];

		// No doing entry means the quest is no longer in progress on this client, so the popup
		// shows a message and closes itself without filling any fields.
		doingInfo = EventSystem.instance.GetDoingQuestInfo(mRefID);
		if(doingInfo == null)
		{
			PopupTypeWarning mWarning = GUIPopupController.instance.CreateMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50782).explanation); // 서버에 접속할수 없습니다.는 서버에서 완료되었을 경우.
			mWarning.SetButtonType(new ButtonType[]{ButtonType.okay});
			Exit();
			return;
		}
		mFxObj.SetActiveRecursively(false);
		mTitleBase.Text = Singleton<LanguageMgr>.instance.GetEtc(50269).explanation; // 퀘스트진행중
		mRewardText.Text = Singleton<LanguageMgr>.instance.GetEtc(50777).explanation; // 보상받기 버튼
		mOKText.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation; // 확인음
		mCompenSation.Text = Singleton<LanguageMgr>.instance.GetEtc(50250).explanation;
		mCompenSationBase.Text = Singleton<LanguageMgr>.instance.GetEtc(50250).explanation;

		if(doingInfo.IsComplete()) //완료하였다면 보상받기 버튼으로 바꾸고 리워드창을 띄울수 있도록 한다.
		{
			// The effect object, particles and animation run only when the effect option is on;
			// the completion sound and the reward button are set either way.
			if(Singleton<OptionMgr>.instance.GetEffect())
			{
				mFxObj.SetActiveRecursively(true);
				foreach(ParticleSystem p in mParticle)
				{
					p.Play();
				}
				mResultAni.Play();
			}
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Quest/se_ui_quest_complete_001");
			mRewardText.gameObject.SetActiveRecursively(true);
			mOKText.gameObject.SetActiveRecursively(false);
			// The single function button gets a handler that depends on the state: claim the
			// reward when complete, plain close otherwise.
			mFuncButton.AddInputDelegate(rewardButtonClick);
		}
		else //완료하지 못하였다면 확인으로 바꾸고 창을 없앨수 있도록 한다.
		{
			mRewardText.gameObject.SetActiveRecursively(false);
			mOKText.gameObject.SetActiveRecursively(true);
			mFuncButton.AddInputDelegate(exitButtonClieck);
		}
		SetText_shadow(mTitle, questData.Summary);
		// 컨디션 셋팅
		SetCondition(Condition1, 0);
		SetCondition(Condition2, 1);
		SetCondition(Condition3, 2);

		// Reward amounts come straight from the quest table row and are shown whether or not the
		// quest is complete.
		mGoldText.Text = Singleton<TableInfo>.instance.QuestList[mRefID].Gold.ToString();
		mExpText.Text = Singleton<TableInfo>.instance.QuestList[mRefID].Exp.ToString();
		mHeartText.Text = Singleton<TableInfo>.instance.QuestList[mRefID].Heart.ToString();
		mPearlText.Text = Singleton<TableInfo>.instance.QuestList[mRefID].Pearl.ToString();
	}

	/// <summary>
	/// Refreshes the temple page's coin display and shows or hides its first render camera; does
	/// nothing when no temple page exists. It is called with false when this popup opens and with
	/// true when the popup closes or the reward is claimed.
	/// </summary>
	private void CheckTemplePage(bool IsShow)
	{
		//템플 페이지 활성화 및 텔레포트로 활성화가 될경우 코인및 경험치를 갱신하여 준다.
		TemplePage templePage = ManagerBase<GUIControlMgr>.instance.GetFullComponent<TemplePage>("UI_Prefab/TemplePage");
		if(templePage != null)
		{
			templePage.SetCoinInfo();
			if(ManagerBase<LandMgr>.instance.firstRenderCamera != null)
				ManagerBase<LandMgr>.instance.firstRenderCamera.gameObject.SetActiveRecursively(IsShow);
		}
	}

	/// <summary>
	/// Used both by the exit button and by the function button of an unfinished quest, so both
	/// close the same way and then call InvokeQuest on the event system.
	/// </summary>
	private void exitButtonClieck(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Exit();
			EventSystem.instance.InvokeQuest();
		}
	}

	
	/// <summary>
	/// Claims the reward: removes the quest popups through the UI controller instead of Exit, shows
	/// the temple camera again, then sends the completion request for mRefID.
	/// </summary>
	private void rewardButtonClick (ref POINTER_INFO ptr)
	{

		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			//퀘스트 완료 처리
			ManagerBase<UIFullController>.instance.DestoryQuestPopups();
			CheckTemplePage(true);
			ProtocolMgr.instance.questProtocol.ReqQuestComplte(mRefID);
		}
	}

	/// <summary>
	/// Fills one condition slot from the quest row's columns for goal i; 0, 1 and 2 map to the
	/// columns ending in 1, 2 and 3. A Guide value of "None" marks an unused goal: the slot is
	/// hidden and the method returns before any progress is read. Example: if Guide3 is "None",
	/// Condition3 is hidden and only two goals show.
	/// </summary>
	public void SetCondition(PopupTypeQuestCondition Condition, int i)
	{
		TableStructure.QuestData data = Singleton<TableInfo>.instance.QuestList[mRefID];

		switch(i)
		{
		case 0:
			if(data.Guide1 == "None")
			{
				Condition.gameObject.SetActiveRecursively(false);
				return;
			}
			Condition.MaxCount.Text = data.GoalCost1.ToString();
			Condition.QuestText1.Text = data.GoalTitle1;
			Condition.QuestText2.Text = data.Guide1;
			Condition.PearlText.Text = data.GoalPearl1.ToString();
			Condition.ItemIcon.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(Condition.ItemIcon.transform, data.IconIndex1, (int)data.QuestIcon1X, (int)data.QuestIcon1Y));
			ShowGotoBtn(Condition, (uint)i, data.DirectGoal1, data.GoalTap1, data.GoodsID1, data.MoveTime1, data.RefID, data.Type1);
			ShowPearBtn(Condition, (uint)i, data.GoalPearl1, data.RefID);
			break;
		case 1:
			if(data.Guide2 == "None")
			{
				Condition.gameObject.SetActiveRecursively(false);
				return;
			}
			Condition.MaxCount.Text = data.GoalCost2.ToString();
			Condition.QuestText1.Text = data.GoalTitle2;
			Condition.QuestText2.Text = data.Guide2;
			Condition.PearlText.Text = data.GoalPearl2.ToString();
			Condition.ItemIcon.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(Condition.ItemIcon.transform, data.IconIndex2, (int)data.QuestIcon2X, (int)data.QuestIcon2Y));
			ShowGotoBtn(Condition, (uint)i, data.DirectGoal2, data.GoalTap2, data.GoodsID2, data.MoveTime2, data.RefID, data.Type2);
			ShowPearBtn(Condition, (uint)i, data.GoalPearl2, data.RefID);
			break;
		case 2:
			if(data.Guide3 == "None")
			{
				Condition.gameObject.SetActiveRecursively(false);
				return;
			}
			Condition.MaxCount.Text = data.GoalCost3.ToString();
			Condition.QuestText1.Text = data.GoalTitle3;
			Condition.QuestText2.Text = data.Guide3;
			Condition.PearlText.Text = data.GoalPearl3.ToString();
			Condition.ItemIcon.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(Condition.ItemIcon.transform, data.IconIndex3, (int)data.QuestIcon3X, (int)data.QuestIcon3Y));
			ShowGotoBtn(Condition, (uint)i, data.DirectGoal3, data.GoalTap3, data.GoodsID3, data.MoveTime3, data.RefID, data.Type3);
			ShowPearBtn(Condition, (uint)i, data.GoalPearl3, data.RefID);
			break;
		}

		// Progress for goal i comes from doingInfo, whose condition list uses the same indexing as
		// the table columns. A completed goal hides its go-to and pearl buttons and shows the
		// complete label instead.
		bool iscomplete = doingInfo.mCondisionList[i].IsComplete();
		Condition.Btns.SetActiveRecursively( !iscomplete );

		Condition.GotoBtnText.Text = Singleton<LanguageMgr>.instance.GetEtc(50778).explanation;
		Condition.PearlBtnText.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.immediate).explanation;
		Condition.CompleteText.Text = Singleton<LanguageMgr>.instance.GetEtc(50357).explanation;
		Condition.CompleteText.gameObject.SetActiveRecursively( iscomplete ); 
		// Count1 shows current progress beside MaxCount, which holds the goal's target from
		// GoalCost.
		Condition.Count1.Text =	doingInfo.mCondisionList[i].GetParam0().ToString();
	}

	/// <summary>
	/// Hides the go-to button by moving it far to the side when there is nowhere to go. That
	/// happens when DirectGoal is 0, when the scene is AnotherLand, or for a mill or smithy quest
	/// while the count for mill01 or smith01 is below 1. Otherwise it stores a GotoInfo on the
	/// button and hooks up GotoBtnClick.
	/// </summary>
	private void ShowGotoBtn(PopupTypeQuestCondition Condition, uint BtnIndex, uint DirectGoal, uint GoalTap, string GoodsID, float MoveTime, uint RefID, string Type)
	{
		// 다이렉트 골이라면 이동할 필요 없으니 버튼 제거
		if(DirectGoal == 0 || GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
			Condition.GotoBtn.transform.Translate(new Vector3(10000, 0, 0));
		// 10000 쓴이유는 비활성활할때 터지는 버그가 존재함. 10000만큼 이동시켜서 랜더링 못하게 조치
		// GlobalSceneController.instance.currentScene == SceneType.AnotherLand 이라면 이동할 필요 없고, 타 마을에서는 퀘스트가 보이지 아니하니 버튼 제거
		else if(Type == "makeItemmill" && Singleton<LimitBuildMgr>.instance.GetCount("mill01") < 1)
			Condition.GotoBtn.transform.Translate(new Vector3(10000, 0, 0));
		else if(Type == "makeItemsmith" && Singleton<LimitBuildMgr>.instance.GetCount("smith01") < 1)
			Condition.GotoBtn.transform.Translate(new Vector3(10000, 0, 0));
		else
		{
			// BtnIndex becomes GotoInfo.condi, so the handler knows which slot the tap belongs to.
			Condition.GotoBtn.data = new GotoInfo(GoalTap, GoodsID, MoveTime, RefID, BtnIndex, Type, Condition);
			Condition.GotoBtn.AddInputDelegate(GotoBtnClick);
		}
	}

	// pearl 버튼 구현
	private void ShowPearBtn(PopupTypeQuestCondition Condition, uint BtnIndex, int GoalPearl,  uint RefID)
	{
		// A goal priced below 1 pearl cannot be finished with pearls, so its button is moved away;
		// otherwise a PearlInfo holding the price is attached.
		if(GoalPearl < 1)// 버튼 제거
			Condition.pearlBtn.transform.Translate(new Vector3(10000, 0, 0));
		// 10000 쓴이유는 비활성활할때 터지는 버그가 존재함. 10000만큼 이동시켜서 랜더링 못하게 조치
		else
		{
			Condition.pearlBtn.data = new PearlInfo(RefID, BtnIndex, GoalPearl, Condition);
			Condition.pearlBtn.AddInputDelegate(PearlBtnClick);
		}

	}

	/// <summary>
	/// Dispatches on the quest type stored on the tapped button. For the mill, smithy and default
	/// types, the goods ID and MoveTime are stored on GameInfo before the build page opens, and the
	/// default branch also picks the shop tab from GoalTap.
	/// </summary>
	private void GotoBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// 각각 이동합니다.
			GotoInfo info = ptr.targetObj.Data as GotoInfo;

			// A review quest is reported as done at once with a pearl count of 0, with
			// pearlCompleteEvent passed as the callback, and then the market page opens. The popup
			// stays open in this branch.
			if(info.questType == "WriteReview")
			{
				// quest 성공 프로토콜 날림
				PearlInfo pInfo = new PearlInfo(info.questID, info.condi, 0, info.Condition);
				ProtocolMgr.instance.questProtocol.ReqSetPearlComplete(pInfo, pearlCompleteEvent);
				Application.OpenURL(PlatformMgr.instance.MarketUrl());
			}
			else if(info.questType == "Following")
			{
				// state recomment visitor로
				ManagerBase<UIFullController>.instance.CreateSearchFriend(FriendSearchPage.FriendState.RecommendFriend);
				Exit ();
			}
			else if(info.questType == "makeItemmill")
			{
				Exit ();
				Singleton<GameInfo>.instance.mSmithyAndLumbermillFindAndGoodsID = info.GoodsID;
				Singleton<GameInfo>.instance.Postime = info.MoveTime;
				ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.lumbermill,null);				
			}
			else if(info.questType == "makeItemsmith")
			{
				Exit ();
				Singleton<GameInfo>.instance.mSmithyAndLumbermillFindAndGoodsID = info.GoodsID;
				Singleton<GameInfo>.instance.Postime = info.MoveTime;
				ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.smithy,null);				
			}
			else
			{
				Singleton<GameInfo>.instance.shopBtnNum = (int)info.GoalTap;
				Exit();
				Singleton<GameInfo>.instance.mFindGoodsID = info.GoodsID;	
				Singleton<GameInfo>.instance.Postime = info.MoveTime;		
				ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.shop,null);
			}
		}
	}
	
	private void PearlBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Checks the pearl price against the player's cash first. When the player is short,
			// the popup closes and a lack-of-money popup opens; otherwise a confirm popup opens
			// that is given this PearlInfo and pearlCompleteEvent.
			PearlInfo info = ptr.targetObj.Data as PearlInfo;
			if(!Singleton<UserInfo>.instance.canBuyItemByCash(info.pearlCount))
			{
				Exit();
				GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
			}
			else
			{
				GUIPopupController.instance.CreatePopup_QuestAlert(info, pearlCompleteEvent);
			}
		}
	}

	/// <summary>
	/// Common close path: restores the temple page camera and coin display before destroying this
	/// popup object.
	/// </summary>
	private void Exit()
	{
		CheckTemplePage(true);
		Destroy (gameObject);
	}

	/// <summary>
	/// Marks one goal as finished with pearls: shows its complete label, hides both buttons, and
	/// sets mUsedPearl to 1 on the matching condition of the doing quest found by questID. Nothing
	/// happens when the PearlInfo has no Condition.
	/// </summary>
	public void pearlCompleteEvent(PearlInfo info)
	{
		if(info.Condition != null)
		{
			info.Condition.CompleteText.gameObject.SetActiveRecursively( true );
			info.Condition.GotoBtn.gameObject.SetActiveRecursively( false );
			info.Condition.pearlBtn.gameObject.SetActiveRecursively( false );
			// Scans the whole doing list for the key; a quest id with no entry changes nothing.
			foreach(KeyValuePair<uint, QuestInfo> itr in EventSystem.instance.mDoingQuestList)
			{
				if(itr.Key == info.questID)
				{
					itr.Value.mCondisionList[(int)info.condi].mUsedPearl = 1;
				}
			}
		}
	}
}
