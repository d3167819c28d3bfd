/*
 * Runs a boss-selection screen. Each monster radio button is locked or unlocked from the player's
 * progress index. Tapping an unlocked boss opens a bottom panel with Easy, Normal and Hard buttons
 * and a star grade, and the battle button passes the computed level to a new friend select page,
 * then destroys this panel. Start waits one frame and then calls InitStart. Toggling master mode
 * re-checks the locks against a separate progress index. The selected slot, monsterIndex and
 * currentBattleMode are shared by the handlers and copied into the UserInfo and BattleMgr
 * singletons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSelectPanel : GUIControllerBase
{
	public UIStateToggleBtn masterBtn;

	private UIButton masterBackSkin;

	public SpriteText TitleNameBase;

	public SpriteText LeftTitleNameBase;

	public UIButton battleBtn;

	public UIButton cancelBtn;

	public UIRadioBtn[] monsterBtns;

	public GameObject leftMoveObj;

	public GameObject selectMark;

	public GameObject rightMoveObj;

	public UIPanelBase bottomPanel;

	public UIRadioBtn easyBtn;

	public UIRadioBtn normalBtn;

	public UIRadioBtn hardBtn;

	public SpriteText monNameText;

	public UIStateToggleBtn[] starImages;

	public SpriteText Titlename;

	private string monTableName;

	public UIRadioBtn mon_easyBtn;

	public UIRadioBtn mon_hardBtn;

	public UIRadioBtn mon_normalBtn;

	[HideInInspector]
	public bool isMasterMode;

	private int selectedSlotIdx = -1;

	private UIRadioBtn selectedButton;

	private UIRadioBtn selectedMode;

	public int monsterIndex = -1;

	private int friendSelectPagestate;

	private string selectedName;

	public BattleMode currentBattleMode;

	public ParticleSystem paricle1;

	public ParticleSystem paricle2;

	private void Update()
	{
		// This runs every frame on the Japan platform, so the banner is checked continuously while
		// the panel is alive.
		if (PlatformMgr.instance.isJapan())
		{
			FaceBookLoginPage.checkShowBanner();
		}
	}

	protected override void OnDestroy()
	{
		if (PlatformMgr.instance.isJapan())
		{
			// Closes the Japan banner before base cleanup, matching the per-frame checks in
			// Update.
			NoahUnity.Noah.Instance.CloseBanner();
		}
		base.OnDestroy();
	}

	private System.Collections.IEnumerator Start()
	{
		// Waits one frame before any setup, so this coroutine finishes after OnEnable has already
		// run once.
		yield return null;
		if (Singleton<GameInfo>.instance.err_Inven_Full)
		{
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, null, null, null);
			// Clears the flag after showing the popup, so the inventory-full error appears only
			// once.
			Singleton<GameInfo>.instance.err_Inven_Full = false;
		}
		// Starts disabled; CheckMasterMode, called from InitStart, turns it back on from progress.
		this.masterBtn.controlIsEnabled = false;
		this.masterBtn.SetInputDelegate(new EZInputDelegate(this.ClickMasterModeButton));
		this.masterBackSkin = base.gameObject.transform.FindChild("BlackSkin").GetComponent<UIButton>();
		this.masterBackSkin.SetColor(new Color(0f, 0f, 0f, 0.3f));
		this.masterBackSkin.Hide(true);
		this.selectMark.SetActiveRecursively(false);
		this.battleBtn.controlIsEnabled = false;
		this.paricle1.Stop();
		this.paricle2.Stop();
		this.InitStart();
		// The master toggle object is deactivated after InitStart, even if CheckMasterMode enabled
		// its control.
		this.masterBtn.gameObject.SetActiveRecursively(false);
		yield break;
	}

	public void InitStart()
	{
		base.SetLeftMove(this.leftMoveObj, ManagerBase<GUIControlMgr>.instance.differWidth);
		base.SetRightMove(this.rightMoveObj, ManagerBase<GUIControlMgr>.instance.differWidth);
		this.battleBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50112).explanation;
		this.cancelBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
		this.masterBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50963).explanation;
		this.easyBtn.SetValueChangedDelegate(new EZValueChangedDelegate(this.ClickRadioBtnAction));
		this.normalBtn.SetValueChangedDelegate(new EZValueChangedDelegate(this.ClickRadioBtnAction));
		this.hardBtn.SetValueChangedDelegate(new EZValueChangedDelegate(this.ClickRadioBtnAction));
		this.battleBtn.SetInputDelegate(new EZInputDelegate(this.ClickBattleButton));
		this.cancelBtn.SetInputDelegate(new EZInputDelegate(this.ClickCancelButton));
		// Integer division turns the progress index into the highest unlockable slot. For example,
		// an index of 20 with a section size of 9 gives slot 2, so slots 0 to 2 stay open.
		int ableMonIndex = Singleton<UserInfo>.instance.battles.usableBattleIndex / Singleton<GameInfo>.instance.monDivideSection;
		this.CheckMonsterMode(ableMonIndex);
		for (int i = 0; i < this.monsterBtns.Length; i++)
		{
			this.monsterBtns[i].SetValueChangedDelegate(new EZValueChangedDelegate(this.ChangedMonsterRadioButton));
		}
		this.CheckMasterMode();
		Singleton<BattleMgr>.instance.InitXML();
	}

	private void ClickRadioBtnAction(IUIObject obj)
	{
		UIRadioBtn selBtn = (UIRadioBtn)obj;
		// Reacts only when a difficulty turns on, not when the radio group turns the previous one
		// off.
		if (selBtn.Value)
		{
			this.selectedMode = selBtn;
			this.selectMark.SetActiveRecursively(true);
			this.battleBtn.controlIsEnabled = true;
			this.selectMark.transform.position = selBtn.transform.position;
			// The mark is placed on the chosen button and then shifted 5 units along -z.
			this.selectMark.transform.position += Vector3.back * 5f;
		}
	}

	private void OnEnable()
	{
		for (int i = 0; i < this.monsterBtns.Length; i++)
		{
			// Restarts the idle transition on every unselected monster button each time the panel
			// is re-enabled.
			if (!this.monsterBtns[i].Value)
			{
				this.monsterBtns[i].GetTransitions(0).list[0].StopSafe();
				this.monsterBtns[i].GetTransitions(1).list[0].Start();
			}
		}
		// A value of -1 means no boss has been chosen yet, so there is no panel to restore.
		if (this.selectedSlotIdx == -1)
		{
			return;
		}
		this.monsterBtns[this.selectedSlotIdx].Value = true;
		// Restores the previous selection and refills the info panel with the last difficulty
		// used.
		this.FillMonsterInfoPanel(this.currentBattleMode);
	}

	public void EnableBackSkin(bool used)
	{
		this.masterBackSkin.Hide(used);
	}

	private void CheckMonsterMode(int ableMonIndex)
	{
		for (int i = 0; i < this.monsterBtns.Length; i++)
		{
			// Every button is reset to unselected and rebound here, so this method can be called
			// again when the mode changes.
			this.monsterBtns[i].SetInputDelegate(new EZInputDelegate(this.ClickMonsterRadioButton));
			this.monsterBtns[i].Value = false;
			this.monsterBtns[i].GetTransitions(0).list[0].StopSafe();
			this.monsterBtns[i].GetTransitions(1).list[0].Start();
			// Slots above ableMonIndex get the lock image and no input delegate, and their
			// collider is turned off so taps are ignored.
			if (i > ableMonIndex)
			{
				Transform transform = this.monsterBtns[i].transform.FindChild("battleBtn");
				transform.gameObject.SetActiveRecursively(false);
				transform = this.monsterBtns[i].transform.FindChild("boss");
				transform.gameObject.SetActiveRecursively(false);
				transform = this.monsterBtns[i].transform.FindChild("lockImage");
				transform.gameObject.SetActiveRecursively(true);
				this.monsterBtns[i].SetInputDelegate(null);
				if (this.monsterBtns[i].collider != null)
				{
					this.monsterBtns[i].collider.enabled = false;
				}
			}
			else
			{
				this.monsterBtns[i].collider.enabled = true;
				Transform transform = this.monsterBtns[i].transform.FindChild("battleBtn");
				transform.gameObject.SetActiveRecursively(true);
				transform = this.monsterBtns[i].transform.FindChild("boss");
				transform.gameObject.SetActiveRecursively(true);
				transform.GetComponent<Animation>().Play();
				transform = this.monsterBtns[i].transform.FindChild("lockImage");
				transform.gameObject.SetActiveRecursively(false);
			}
		}
	}

	private void CheckMasterMode()
	{
		Singleton<GameInfo>.instance.isMasterMode = false;
		// Master mode is offered only once usableBattleIndex reaches 39, and the shared flag is
		// reset to normal mode each time this runs.
		bool c = Singleton<UserInfo>.instance.battles.usableBattleIndex >= 39;
		this.masterBtn.controlIsEnabled = c;
	}

	private void ClickMasterModeButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || !this.masterBtn.controlIsEnabled)
		{
			return;
		}
		int ableMonIndex = 0;
		// A StateNum of 0 switches master mode on; any other state switches it off. Locks are then
		// recomputed from usableMmodeIndex or usableBattleIndex.
		if (this.masterBtn.StateNum == 0)
		{
			this.paricle1.Play();
			this.paricle2.Play();
			Singleton<GameInfo>.instance.isMasterMode = true;
			this.isMasterMode = true;
			this.masterBackSkin.Hide(false);
			this.Titlename.Text = Singleton<LanguageMgr>.instance.GetEtc(50686).explanation;
			this.LeftTitleNameBase.Text = Singleton<LanguageMgr>.instance.GetEtc(50687).explanation;
			this.TitleNameBase.Text = this.Titlename.Text;
			Singleton<GameInfo>.instance.isMasterMode = true;
			ableMonIndex = Singleton<UserInfo>.instance.battles.usableMmodeIndex / Singleton<GameInfo>.instance.monDivideSection;
		}
		else
		{
			Singleton<GameInfo>.instance.isMasterMode = false;
			this.paricle1.Stop();
			this.paricle2.Stop();
			this.isMasterMode = false;
			this.masterBackSkin.Hide(true);
			this.Titlename.Text = string.Empty;
			this.LeftTitleNameBase.Text = string.Empty;
			this.TitleNameBase.Text = string.Empty;
			Singleton<GameInfo>.instance.isMasterMode = false;
			ableMonIndex = Singleton<UserInfo>.instance.battles.usableBattleIndex / Singleton<GameInfo>.instance.monDivideSection;
		}
		this.CheckMonsterMode(ableMonIndex);
		// Switching modes drops any current boss choice, hides the mark, disables battle and
		// closes the bottom panel.
		if (this.selectedButton != null)
		{
			this.selectMark.SetActiveRecursively(false);
			this.battleBtn.controlIsEnabled = false;
			this.bottomPanel.Dismiss();
			this.selectedButton = null;
		}
	}

	private void ChangedMonsterRadioButton(IUIObject obj)
	{
		UIRadioBtn radio = obj as UIRadioBtn;
		if (!radio.Value)
		{
			return;
		}
		// Picking another boss clears the difficulty choice, so battle stays disabled until a new
		// difficulty is tapped.
		this.selectedMode.Value = false;
		this.selectMark.SetActiveRecursively(false);
		this.battleBtn.controlIsEnabled = false;
	}

	private void ClickMonsterRadioButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIRadioBtn btn = ptr.targetObj as UIRadioBtn;
		if (btn == null)
		{
			return;
		}
		// Tapping the boss that is already selected does nothing.
		if (btn.Value)
		{
			return;
		}
		btn.GetTransitions(1).list[0].StopSafe();
		btn.GetTransitions(0).list[0].Start();
		this.selectedButton = btn;
		this.ShowMonsterInfoPanel(btn);
	}

	public void ClickBattleButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.bottomPanel.Dismiss();
			// The level is monsterIndex plus the mode's integer value, plus 3 in master mode. For
			// example, monsterIndex 19 with a mode value of 1 gives 20, or 23 in master mode.
			this.friendSelectPagestate = this.monsterIndex + (int)this.currentBattleMode + ((!Singleton<GameInfo>.instance.isMasterMode) ? 0 : 3);
			Singleton<UserInfo>.instance.battles.curBattleLevel = this.friendSelectPagestate;
			this.BattleJoin(this.friendSelectPagestate);
		}
	}

	private void BattleJoin(int index)
	{
		// Hands friendSelectPagestate, which callers set before calling, to the new page, then
		// destroys this panel.
		GameObject obj = ManagerBase<UIFullController>.instance.CreateFriendSelectPage();
		obj.GetComponent<FriendSelectPanel>().monsterIndex = this.friendSelectPagestate;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void ClickCancelButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Clears the difficulty and boss choices only when a boss was chosen; the panel is
			// dismissed either way.
			if (this.selectedButton != null)
			{
				this.selectedMode.Value = false;
				this.selectedButton.Value = false;
				this.selectedButton = null;
				this.selectMark.SetActiveRecursively(false);
				this.battleBtn.controlIsEnabled = false;
			}
			this.bottomPanel.Dismiss();
		}
	}

	private void ClickEasyButton()
	{
		this.FillMonsterInfoPanel(BattleMode.Easy);
	}

	private void ClickNormalButton()
	{
		this.FillMonsterInfoPanel(BattleMode.Normal);
	}

	private void ClickHardButton()
	{
		this.FillMonsterInfoPanel(BattleMode.Hard);
	}

	private void ShowMonsterInfoPanel(IUIObject selectedObj)
	{
		string text = selectedObj.name;
		// Drops the first four characters of the object name to get the boss name. A name that
		// matches no case leaves selectedSlotIdx unchanged.
		this.selectedName = text.Substring(4);
		switch (this.selectedName)
		{
		case "Pig":
			this.selectedSlotIdx = 0;
			break;
		case "Bear":
			this.selectedSlotIdx = 1;
			break;
		case "Cow":
			this.selectedSlotIdx = 2;
			break;
		case "Crab":
			this.selectedSlotIdx = 3;
			break;
		case "Dragon":
			this.selectedSlotIdx = 4;
			break;
		}
		Singleton<UserInfo>.instance.battles.curBattleIndex = this.selectedSlotIdx;
		// Each slot owns a block of monDivideSection rows, starting at offset 1. For example, slot
		// 2 with a section size of 9 gives monsterIndex 19.
		this.monsterIndex = this.selectedSlotIdx * Singleton<GameInfo>.instance.monDivideSection + 1;
		Singleton<BattleMgr>.instance.monsterIndex = this.monsterIndex;
		// Opening a boss always starts on Easy before the panel slides in.
		this.easyBtn.Value = true;
		this.FillMonsterInfoPanel(BattleMode.Easy);
		EventSystem.instance.Notify(GameEventID.CombatLobby_Clk_BossMonster, this.selectedSlotIdx, this.monsterIndex, 0);
		this.bottomPanel.BringIn();
	}

	private void FillMonsterInfoPanel(BattleMode mode)
	{
		this.currentBattleMode = mode;
		Singleton<UserInfo>.instance.battles.BattleMode = mode;
		// The mode is stored both as the enum and as its integer level.
		Singleton<UserInfo>.instance.battles.BattleLevel = (int)mode;
		// The monster table row for the star grade is the boss's base index plus the mode value.
		int tableRow = this.monsterIndex + (int)mode;
		int usableIndex = (!Singleton<GameInfo>.instance.isMasterMode) ? Singleton<UserInfo>.instance.battles.usableBattleIndex : Singleton<UserInfo>.instance.battles.usableMmodeIndex;
		// unlockedSlot is the highest unlocked boss slot, and slotProgress is how far the player got within that
		// slot (the offset of 3 is removed in master mode). Bosses below that slot show all three
		// difficulties.
		int unlockedSlot = usableIndex / Singleton<GameInfo>.instance.monDivideSection;
		// For example, with usableBattleIndex 20 and a section of 9, unlockedSlot = 2 and slotProgress = 2, so
		// boss 2 opens Easy and Normal.
		int slotProgress = (usableIndex - ((!Singleton<GameInfo>.instance.isMasterMode) ? 0 : 3)) % Singleton<GameInfo>.instance.monDivideSection;
		if (this.selectedSlotIdx < unlockedSlot)
		{
			this.ChangeMonPic(3);
		}
		else
		{
			this.ChangeMonPic(slotProgress);
		}
		// int.Parse throws if the StarGrade cell is not an integer.
		int starGrade = int.Parse(Singleton<BattleMgr>.instance.monsterTable.GetStringFromTable(Singleton<BattleMgr>.instance.monTableName, "StarGrade", tableRow));
		// Integer division by 9 selects the boss name. For example, monsterIndex 19 gives name
		// index 2.
		BattlePagePanel.SetBossName(this.monNameText, this.monsterIndex / 9);
		for (int i = 0; i < this.starImages.Length; i++)
		{
			// The first starGrade toggles show state 0 and the rest show state 1.
			if (i < starGrade)
			{
				this.starImages[i].SetState(0);
			}
			else
			{
				this.starImages[i].SetState(1);
			}
		}
	}

	private void ChangeMonPic(int monDifficultly)
	{
		SimpleSprite component = this.easyBtn.transform.FindChild("monFaceImage").GetComponent<SimpleSprite>();
		SimpleSprite component2 = this.normalBtn.transform.FindChild("monFaceImage").GetComponent<SimpleSprite>();
		SimpleSprite component3 = this.hardBtn.transform.FindChild("monFaceImage").GetComponent<SimpleSprite>();
		// 1 leaves only Easy usable, 2 adds Normal, and 3 enables all three. Any other value, such
		// as 0, leaves Normal and Hard as they were.
		if (monDifficultly == 1)
		{
			this.normalBtn.controlIsEnabled = false;
			this.hardBtn.controlIsEnabled = false;
		}
		else if (monDifficultly == 2)
		{
			this.normalBtn.controlIsEnabled = true;
			this.hardBtn.controlIsEnabled = false;
		}
		else if (monDifficultly == 3)
		{
			this.normalBtn.controlIsEnabled = true;
			this.hardBtn.controlIsEnabled = true;
		}
		// Easy's enabled state is never changed here, so its face follows whatever it already is.
		this.SetUvPic(component, this.easyBtn.controlIsEnabled, 1);
		this.SetUvPic(component2, this.normalBtn.controlIsEnabled, 2);
		this.SetUvPic(component3, this.hardBtn.controlIsEnabled, 3);
	}

	private void SetUvPic(SimpleSprite pic, bool enable, int state)
	{
		// Each face update also writes the selected slot into UserInfo's BattleIndex.
		Singleton<UserInfo>.instance.battles.BattleIndex = this.selectedSlotIdx;
		if (enable)
		{
			if (this.selectedSlotIdx != 3)
			{
				// Slot 3 takes its faces from the second material, and every other slot uses the
				// first.
				pic.SetMaterial(Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/Ui_512Battle_1") as Material);
			}
			else
			{
				pic.SetMaterial(Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/Ui_512Battle_2") as Material);
			}
			switch (this.selectedSlotIdx)
			{
			case 0:
				// The x offset moves 168 pixels per difficulty: state 1 gives 0, 2 gives 168 and 3
				// gives 336. Each slot has its own row.
				pic.SetLowerLeftPixel(new Vector2((float)(168 * (state - 1)), -325f));
				break;
			case 1:
				pic.SetLowerLeftPixel(new Vector2((float)(168 * (state - 1)), -1f));
				break;
			case 2:
				pic.SetLowerLeftPixel(new Vector2((float)(168 * (state - 1)), -217f));
				break;
			case 3:
				pic.SetLowerLeftPixel(new Vector2((float)(168 * (state - 1)), -1f));
				break;
			case 4:
				pic.SetLowerLeftPixel(new Vector2((float)(168 * (state - 1)), -109f));
				break;
			}
		}
		else
		{
			pic.SetMaterial(Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/Ui_512Battle_2") as Material);
			// A disabled difficulty always shows the same fixed cell of the second material,
			// whatever the slot.
			pic.SetLowerLeftPixel(new Vector2(0f, -109f));
		}
	}

	public void ForTheHelp0()
	{
		// Leaves only the first monster button usable and makes Easy start a battle on a single
		// tap.
		for (int i = 1; i < this.monsterBtns.Length; i++)
		{
			this.monsterBtns[i].controlIsEnabled = false;
		}
		this.easyBtn.SetInputDelegate(new EZInputDelegate(this.ClickEasyButton));
	}

	private void ClickEasyButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Unlike ClickBattleButton, this adds no master-mode offset and does not dismiss the
			// bottom panel before joining.
			this.friendSelectPagestate = this.monsterIndex + (int)this.currentBattleMode;
			this.BattleJoin(this.friendSelectPagestate);
		}
	}
}
