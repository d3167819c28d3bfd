/*
 * Routes events between two sides of actors. Actors register by actor type into a Viking list or
 * an enemy list, and Boss and Enemy share the enemy list. BroadCast hands an event to every actor
 * in the list that matches the target type. FindNearEnemy searches the opposite side's list for
 * the closest living actor. One instance, created on first access to Instance, holds the lists
 * that all callers share.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MessageDispatcher : MonoBehaviour
{
    static MessageDispatcher instance;    
    public static MessageDispatcher Instance 
    {
        get 
        {
            // Creates a new GameObject carrying the dispatcher the first time no instance is set.
            if (instance == null)
            {
                var findobject = new GameObject("MessageDispatcher");
                instance = findobject.AddComponent<MessageDispatcher>();
            }
            return instance;
        }
        private set { }
    }
    public List<BaseActor> actorList = new List<BaseActor>();
    
    // 실제로 주인공 진영은 vikingList, 적은 enemyList만 있으면 된다. 다른건 다 미친짓임
    public List<BaseActor> vikingList = new List<BaseActor>();
    public List<BaseActor> enemyList = new List<BaseActor>();

    public void AddReceiver(BaseActor actor)
    {        
        // Actors of any other type are accepted but not stored, and an actor already listed is not
        // added twice.
        ActorType actorType = actor.pawnBaseData.actorType;

        if ( actorType == ActorType.Boss ||
            actorType == ActorType.Enemy)
        {
            if( !enemyList.Contains( actor ) )
                enemyList.Add(actor);
        }
        else if ( actorType == ActorType.Viking ) 
        {
            if( !vikingList.Contains( actor ) )
                vikingList.Add(actor);
        }

    }

    public void RemoveReceiver(BaseActor actor)
    {
        // Removing from both lists needs no type lookup, and a list that lacks the actor is left
        // unchanged.
        vikingList.Remove(actor);
        enemyList.Remove(actor);
    }

    public void Reset()
    {
        vikingList.Clear();
        enemyList.Clear();
    }

    public void BroadCast(ActorType TargetType, BaseActor sender, BaseEvent evt)
    {
        // A target type other than Viking, Boss or Enemy reaches no actor.
        if( TargetType == ActorType.Viking )
        {
            foreach( BaseActor actor in vikingList )
            {
                Discharge(actor, sender, evt);
            }
        }
        else if( TargetType == ActorType.Boss || TargetType == ActorType.Enemy )
        {
            foreach( BaseActor actor in enemyList )
            {
                Discharge(actor, sender, evt);
            }
        }
    }

    public void Discharge(BaseActor to, BaseActor sender, BaseEvent evt)
    {
        // Null entries in a list are skipped instead of dereferenced.
        if( to != null )
        {
            to.HandleMessage(sender, evt);            
        }
    }

    #region UselessFuncs
    public List<BaseActor> GetEnemies()
    {
        // Returns the live list itself, so changes a caller makes alter the dispatcher's registry.
        return enemyList;
    }

    public List<BaseActor> GetVikings()
    {
        return vikingList;
    }

    public BaseActor GetViking(CharClass charClass)
    {
        // Returns the first Viking whose class matches, or null if none does.
        return vikingList.Find(actor => actor.pawnBaseData.charClass == charClass);        
    }
    #endregion
 
    // 적 진영에서 가장 가까운 바이킹을 찾음
    public BaseActor FindNearEnemy(BaseActor myActor)
    {
        ActorType actorType = myActor.pawnBaseData.actorType;

        // Only actors strictly closer than 10000 units can be chosen, and the result stays null if
        // none is alive within that range. For example, living enemies at 12 and 5 units yield the
        // one at 5.
        float minimumDistance = 10000f;
        BaseActor targetActor = null;

        if( actorType == ActorType.Viking )
        {
            foreach( BaseActor enemy in enemyList )
            {
                float instanceDistance = Vector3.Distance( enemy.transform.position, myActor.transform.position );
                if( !enemy.IsDie() && instanceDistance < minimumDistance )
                {
                    minimumDistance = instanceDistance;
                    targetActor = enemy;
                }
            }
        }
        else if( actorType == ActorType.Boss || actorType == ActorType.Enemy )
        {
            foreach( BaseActor viking in vikingList )
            {
                float instanceDistance = Vector3.Distance( viking.transform.position, myActor.transform.position );
                if( !viking.IsDie() && instanceDistance < minimumDistance )
                {
                    minimumDistance = instanceDistance;
                    targetActor = viking;
                }
            }
        }

        return targetActor;
    }
}
