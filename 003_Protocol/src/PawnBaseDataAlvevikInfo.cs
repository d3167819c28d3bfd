/*
 * Builds debug label text for an actor's PawnBaseData: the aggro system's current target, plus the
 * battle actor's target, distance and move-away flag. It refreshes every fourth frame.
 */
using UnityEngine;

public class PawnBaseDataAlvevikInfo : ProfilerInfoBase
{
    public Aggro aggro;
    public PawnBaseData pawnBaseData;
    public BaseActor baseActor;
    BattleActor battleActor;

    public override void Init( Component component, TextMesh txtMesh )
    {
        base.Init( component, txtMesh );
        updateIntervalFrame = 3;
        
        // The actor is reached through the data component, and the aggro system through that actor
        // viewed as a BattleActor.
        pawnBaseData = component as PawnBaseData;
        baseActor = pawnBaseData.ActorOwner;
        battleActor = baseActor as BattleActor ;
        aggro = battleActor.aggroSys;
    }	

    protected override void UpdateInfo()
    {
        base.UpdateInfo();
        if( baseActor.IsDie() )
            return;

        textBuilder.AppendLine("CurTarget : " + aggro.targetActor);        

        if( battleActor != null )
        {
            textBuilder.AppendLine("Target : " + battleActor.targetActor + "- Distance : " + battleActor.targetDistance + " : " + battleActor.canMoveAway);
        }
        // Added to the base step, this lifts the label four units above the owner.
        AddedPos.y += 3f;
    }
}
