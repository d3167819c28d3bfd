/*
 * Decides when a character's pair of skill buttons appears and hides. Update counts disappearTime
 * down while the buttons are up; once it reaches zero, skillTimer gathers frame time, and past the
 * current row's wait TryToAppearSkill rolls against that row's chance. A hit shows both buttons
 * for 3 seconds, and a miss moves to the next row of SkillActivationData.datasArray[0]. Showing,
 * using a skill or ResetSkillCoolTime restart at row 0, so Init and SkillActivationData.LoadData
 * must run before the first reset.
 */
using System;
using ClientFrameWork;
using UnityEngine;
public class SkillControllerNew
{
	public BaseActor actorOwner;

	/// <summary>
	/// Five slots, of which Init fills only 0 and 1.
	/// </summary>
	public SkillBaseNew[] skillBase = new SkillBaseNew[5];

	float skillTimer;	//스킬 창이 사용되지 않고 달린 시간
	float nextSkillAvailableTime;
	int skillCoolIndex;	//스킬창이 나타나는 확률 인덱스
	int appearChance;
	/// <summary>
	/// Seconds left for the shown buttons; AppearSkill sets it to 3 and DisappearSkill to 0.
	/// </summary>
	public float disappearTime;

	SkillBaseNew activeSkill1;
	SkillBaseNew activeSkill2;

	bool isEnabled = true;

	public void SetEnabled(bool enabled)
	{
		isEnabled = enabled;

		//Disable일 때 화면에 스킬이 보이면 안된다.
		if(isEnabled == false)
		{
			DisappearSkill();
		}
	}


	public void Init(BaseActor owner, GUIControllerBase ownerPage, CharClass charClass)
	{
		actorOwner = owner;
		actorOwner.skillController = this;

		switch (charClass)
		{
			case CharClass.Warrior:
				skillBase[0] = new S_BashNew();
				skillBase[0].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Warrior_Bash", actorOwner, ATTACHTYPE.Exclamation));
				skillBase[1] = new S_MultiTauntNew();
				skillBase[1].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Warrior_Provoke", actorOwner, ATTACHTYPE.Exclamation));
				break;
			case CharClass.Archer:
				skillBase[0] = new S_TripleShotNew();
				skillBase[0].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Archer_TripleShot", actorOwner, ATTACHTYPE.Exclamation));
				skillBase[1] = new S_MultiShotNew();
				skillBase[1].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Archer_Strafe", actorOwner, ATTACHTYPE.Exclamation));
				break;
			case CharClass.Wizard:
				skillBase[0] = new S_FireBallNew();
				skillBase[0].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Wizard_FireBall", actorOwner, ATTACHTYPE.Exclamation));
				skillBase[1] = new S_MultiHealNew();
				skillBase[1].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Wizard_Heal", actorOwner, ATTACHTYPE.Exclamation));
				break;
			case CharClass.Sorcerer:
				skillBase[0] = new S_FireWall();
				skillBase[0].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Sorcerer_IceWall", actorOwner, ATTACHTYPE.Exclamation));
				skillBase[1] = new S_Lightning();
				skillBase[1].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Sorcerer_Lighting", actorOwner, ATTACHTYPE.Exclamation));
				break;
			case CharClass.Berserker:
				skillBase[0] = new S_Roar();
				skillBase[0].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Berserker_Rampage", actorOwner, ATTACHTYPE.Exclamation));
				skillBase[1] = new S_WhirlWind();
				skillBase[1].InitInfo(this, ownerPage, ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/SkillButton_Berserker_WhirlWind", actorOwner, ATTACHTYPE.Exclamation));
				break;
		}
	}


	public void ResetSkillCoolTime()
	{
		skillTimer = 0;
		skillCoolIndex = 0;

		nextSkillAvailableTime = Singleton<SkillActivationData>.instance.datasArray[0][skillCoolIndex].time;
		appearChance = (int)Singleton<SkillActivationData>.instance.datasArray[0][skillCoolIndex].chance;
	}

	public void Update()
	{
		if (!isEnabled || actorOwner.IsDie()) return;

		disappearTime -= Time.deltaTime;
		if (disappearTime <= 0)
		{
			skillTimer += Time.deltaTime;

			//떠있지 않고 time time이 지나면 확률을 계산한다.
			if (skillTimer > nextSkillAvailableTime)
			{
				TryToAppearSkill();
			}
			else
			{
				// Frames after the display window in which skillTimer has not yet passed the row's
				// wait also land here, and that is how buttons still up after 3 seconds get
				// hidden.
				DisappearSkill();
			}
		}
	}

	void TryToAppearSkill()
	{
		// The int Range returns 0 to 99, so chance 5 hits on rolls 0–4 and chance 100 always hits;
		// skillCoolIndex therefore never passes 16, the first row with chance 100.
		int random = UnityEngine.Random.Range(0, 100);
		if (random < appearChance)
		{
			AppearSkill();
		}
		else
		{
			skillTimer = 0;
			skillCoolIndex++;

			nextSkillAvailableTime = Singleton<SkillActivationData>.instance.datasArray[0][skillCoolIndex].time;
			appearChance = (int)Singleton<SkillActivationData>.instance.datasArray[0][skillCoolIndex].chance;
		}
	}

	public void AppearSkill()
	{
		activeSkill1 = skillBase[0];
		activeSkill2 = skillBase[1];

		skillBase[0].ShowSkill(0);
		skillBase[1].ShowSkill(1);

		// The buttons stay up for 3 seconds of Update time, and the schedule restarts from row 0
		// at once.
		disappearTime = 3;
		ResetSkillCoolTime();
	}

	public void DisappearSkill()
	{
		if (activeSkill1 != null)
		{
			activeSkill1.HideSkill();
			activeSkill1 = null;
		}

		if (activeSkill2 != null)
		{
			activeSkill2.HideSkill();
			activeSkill2 = null;
		}

		disappearTime = 0;
	}
}
