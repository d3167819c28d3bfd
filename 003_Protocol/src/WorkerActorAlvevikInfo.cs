/*
 * Builds a debug label for a worker actor. It shows the work list size, path node count, current
 * path index, old and new bound indices, and the patrol manager's bound values, refreshing every
 * third frame.
 */
using System;
using UnityEngine;

public class WorkerActorAlvevikInfo : ProfilerInfoBase
{
    public BaseActor baseActor;
    WorkerActor workerActor;

    public override void Init( Component component, TextMesh txtMesh )
    {
        base.Init( component, txtMesh );
        updateIntervalFrame = 2;

        baseActor = component as BaseActor;
        // This is null when the component is a different kind of BaseActor, and then only the name
        // lines are shown.
        workerActor = baseActor as WorkerActor ;
    }

    protected override void UpdateInfo()
    {
        base.UpdateInfo();
        if( baseActor.IsDie() )
            return;

        textBuilder.AppendLine("GO : " + baseActor.name);

        if ( workerActor != null )
        {
            textBuilder.AppendLine("WorkList : " + workerActor.workList.Count);
            // nodeList may be unset, so its length line is written only when it exists.
            if (workerActor.nodeList != null)
                textBuilder.AppendLine("nodeList : " + workerActor.nodeList.Length);
            
            textBuilder.AppendLine("CurPathIndex : " + workerActor.currentPathIndex);
            textBuilder.AppendLine("OldBound : " + workerActor.oldBoundIndex + " NewBound : " + workerActor.newBoundIndex);
            textBuilder.AppendLine("GetAdjustBound : " + Singleton<RandomPatrolMgr>.instance.GetAdjustBound() );
            textBuilder.AppendLine("GetBoundIndexs : " + Singleton<RandomPatrolMgr>.instance.GetBoundIndex( baseActor.transform.position ) );
        }
        
        // Together with the base unit, this places the label six units above the owner.
        AddedPos.y += 5f;
    }
}
