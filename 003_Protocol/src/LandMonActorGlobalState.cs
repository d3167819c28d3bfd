/*
 * Passes attack events sent to a monster into LandMonActor.TakeDamage and ignores every message
 * once the monster is dead. It always returns false.
 */
using UnityEngine;

public class LandMonActorGlobalState : State<BaseActor>
{
	public LandMonActor owner;
	public PawnBaseData ownerData;
	
	public LandMonActorGlobalState(LandMonActor o) : base()
	{
		owner = o;
		ownerData = o.pawnBaseData;
	}
	
	public override void Reset ()
	{
		ownerData = owner.pawnBaseData;
	}
	
	public override bool OnMessage(BaseActor sender, BaseEvent evt)
	{
		if(owner.IsDie())
		{
			return false;
		}
		
		if( (evt as AttackEvent) != null )
		{
			AttackEvent _event = evt as AttackEvent;
			
			owner.TakeDamage( sender, _event.damage, _event.damageType, _event.canKnockBack, _event.knockbackForce );
			
		}
		
		return false;
	}
}
