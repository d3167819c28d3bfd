/*
 * Base class for one skill button tied to an actor: InitInfo wires the button, SkillControllerNew
 * shows and hides it, and a tap runs UseSkill, which restarts the controller's schedule, hides
 * both buttons and grants skill points.
 */
using ClientFrameWork;
using UnityEngine;

public class SkillBaseNew
{
	public BaseActor actorOwner;
	public SkillControllerNew skillController;
	public float applyValue;
	public int manaCost = 1;


	GUIControllerBase pageOwner;
	public UIButton skillButton;

	public void InitInfo(SkillControllerNew sc, GUIControllerBase pageOwner, GUIControllerBase skillObj)
	{
		skillController = sc;
		actorOwner = sc.actorOwner;
		this.pageOwner = pageOwner;

		// With no page owner, skillButton is never assigned, so ShowSkill, HideSkill and taps need
		// a non-null pageOwner at init.
		if( pageOwner == null )
			return;

		skillButton = skillObj.GetComponent<UIButton>();
		skillButton.GetTransitions((int)UIButton.CONTROL_STATE.NORMAL).list[2].animParams[0].vec = Vector3.one;
		skillButton.GetTransitions((int)UIButton.CONTROL_STATE.DISABLED).list[2].animParams[0].vec = Vector3.one;

		skillObj.gameObject.AddComponent<UITargetChaser>().SetOffset(new Vector3(0, 30, 0));
		skillButton.SetInputDelegate(ClickUseSkill);

		EZTransitionList trList = skillButton.GetTransitions((int)UIButton.CONTROL_STATE.DISABLED);
		// The button is hidden when the DISABLED transition ends, so HideSkill plays that
		// transition before the button disappears.
		trList.list[0].AddTransitionEndDelegate((transition) => {
			skillButton.Hide(true);
		});
		if (trList.list[2] != null)
		{
			trList.list[2].AddTransitionEndDelegate((transition) =>
			{
				skillButton.Hide(true);
			});
		}
	}
	
	public bool CanUseSkill()
	{
		return true;
	}

	public virtual void ShowSkill(int renderIndex)
	{
		skillButton.Hide(false);
		skillButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);

		if(renderIndex == 0)
		{
			// Slot 0 sits left of the actor and slot 1 right, 0.42 of the button width away: with
			// ImageSize.x 100 and resolutionFactor.x 1 the offsets are -42 and 42.
			skillButton.GetComponent<UITargetChaser>().offset.x = ManagerBase<ResolutionMgr>.instance.resolutionFactor.x * (-skillButton.ImageSize.x * 0.42f);
		}
		else
		{
			skillButton.GetComponent<UITargetChaser>().offset.x = ManagerBase<ResolutionMgr>.instance.resolutionFactor.x * (skillButton.ImageSize.x * 0.42f);
		}
	}

	public virtual void HideSkill()
	{
		skillButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	private void ClickUseSkill(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		UseSkill();
	}

	public virtual void UseSkill()
	{
		skillController.ResetSkillCoolTime();
		skillController.DisappearSkill();

		// skillPoint is set to 2, not added to, while accumSkillPoint keeps a running total.
		Singleton<UserInfo>.instance.battles.skillPoint = 2;
        Singleton<UserInfo>.instance.battles.accumSkillPoint += 2;

		EventSystem.instance.Notify(GameEventID.Use_Skill, actorOwner.pawnBaseData.charClass, 0, 0);
	}

	public virtual void DoSkillAction()
	{
	}

	public virtual void StopSkill()
	{
	}
}
