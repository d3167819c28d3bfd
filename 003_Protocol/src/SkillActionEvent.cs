/*
 * Event pairing a skill index with an animation name value.
 */
using UnityEngine;

public class SkillActionEvent : BaseEvent
{
	public int skillIndex;
	public EAnimNames animName;
	
	public SkillActionEvent( int skillIndex, EAnimNames animName ) 
	{
		this.skillIndex = skillIndex;
		this.animName = animName;
	}
}
