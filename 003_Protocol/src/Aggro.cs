/*
 * Tracks which actors have drawn an owner actor's hostility and picks its current target from
 * them. Each AddTarget call appends an entry to a bounded list. CheckNewTarget then purges dead or
 * inactive entries and sums the rest per target into five slots keyed by instance ID. It chooses
 * by most entries for Viking owners and by highest summed points for others. A cooldown, ticked
 * down in Update and reset on target changes, limits how often the choice is revisited, and
 * changes are reported to the targets and through MessageDispatcher.
 */
using System.Collections.Generic;
using UnityEngine;

public class Aggro
{
	public struct AggroData
	{
		public GameObject	objectInstance;
		public int			aggroPoint;
		public int			overlapCount;
	};
	
	/// <summary>
	/// Capacity of aggroList. The constructor lowers it to 7 for Viking owners, and AddTarget drops
	/// the oldest entry once it is reached.
	/// </summary>
	int					MaxAggroData = 40;
	private BaseActor			ownerActor = null;
	private ActorType			ownerActorType;
	public List<AggroData>	aggroList = new List<AggroData>();
	public BaseActor			targetActor = null;
	private BaseActor			oldTargetActor = null;
	/// <summary>
	/// Per-target totals rebuilt on each CheckNewTarget. Slot i belongs to the object whose
	/// instance ID is stored at instanceIDIndex[i], and 0 there marks a free slot.
	/// </summary>
	private AggroData[]		accumAggro = new AggroData[5];
	private int[]			instanceIDIndex = new int[5];
	/// <summary>
	/// Seconds until the target may be re-evaluated. CheckNewTarget sets it to 3 after a switch and
	/// 10 after losing all targets, and Taunt sets 5.
	/// </summary>
	private float			changeCoolTime = 10.0f;

	public Aggro(BaseActor owner)
	{
		if (owner == null)
		{
			Debug.LogError("i need BaseActor absolutely");
		}
		
		ownerActor = owner;
		ownerActorType = owner.pawnBaseData.actorType;
		if (ownerActorType == ActorType.Viking)
		{
			MaxAggroData = 7;
		}
	}
	
	public void ClearList()
	{
		aggroList.Clear();
	}
	
	public void SetCoolTime( float time )
	{
		changeCoolTime = time;
	}
	
	public void ResetCoolTime()
	{
		changeCoolTime = 0.0f;
	}

	public void Update()
	{
		if (ownerActor.IsDie())
			return;
		
		// Once this goes negative it is only reset when the target changes, so non-Viking owners
		// re-evaluate every frame from then on.
		changeCoolTime -= Time.deltaTime;
		
		// if (changeCoolTime at 0) then checkNewTarget.
		if (changeCoolTime < 0.0f)
		{
			// Viking General tagging is not changing without critical situation.
			if (ownerActorType != ActorType.Viking)
				CheckNewTarget(false);
		}
	}

	public void AddTarget( GameObject target, int aggro )
	{
		// Aggro list is full.
		// Remove earliest data.
		if (MaxAggroData <= aggroList.Count)
		{
			aggroList.RemoveAt(0);
		}

		// Every call adds a separate entry, even for a target already listed; repeated entries are
		// summed later.
		AggroData data;
		data.objectInstance = target;
		data.aggroPoint = aggro;
		data.overlapCount = 0;
		aggroList.Add(data);
		
		CheckNewTarget(false);
	}
	
	public void RemoveTarget( GameObject target )
	{
		aggroList.RemoveAll (delegate(AggroData data) {
			return data.objectInstance == target;
		    } );
		CheckNewTarget(false);
	}
	
	public void RemoveAllExceptOne( GameObject target )
	{
		aggroList.RemoveAll (delegate(AggroData data) {
			return data.objectInstance != target;
		    } );
		
		CheckNewTarget(true);
	}
	
	public void Taunt( GameObject target )
	{
		// Adding before pruning keeps the taunter in the list through RemoveAllExceptOne, which
		// re-evaluates ignoring the cooldown. The 5-second cooldown is set last so the 3 set on a
		// switch does not replace it.
		AddTarget(target, 60);
		RemoveAllExceptOne(target);
		changeCoolTime = 5.0f;
	}
	
	protected void ResetAccumData()
	{
		for(int i=0;i<accumAggro.Length;i++)
		{
			accumAggro[i].objectInstance = null;
			accumAggro[i].aggroPoint = 0;
			accumAggro[i].overlapCount = 0;
			instanceIDIndex[i] = 0;
		}
	}
	
	protected void CleanDiedObejcts()
	{
		aggroList.RemoveAll (delegate(AggroData data) {
			if (data.objectInstance == null)
				return true;
			
			return !data.objectInstance.active || data.objectInstance.GetComponent<BaseActor>().IsDie();
		} );
	}
	
	public void CheckNewTarget(bool ignoreCool)
	{
		// change probability is blocked until changeCoolTime is over.
		if (0.0f < changeCoolTime && ignoreCool == false)
			return;
		
		int biggestOverlop = 0;
		int biggestAggroPoint = 0;
		int newTargetIndex = -1;
		CleanDiedObejcts();
		
		// for Viking
		ResetAccumData();
		foreach( AggroData data in aggroList )
		{
			// Entries for the same object land in one slot, so entries of 30 and 40 for one target
			// give aggroPoint 70 and overlapCount 2.
			int removeIndex = GetIndexByInstanceID(data.objectInstance.GetInstanceID());
			accumAggro[removeIndex].objectInstance = data.objectInstance;
			accumAggro[removeIndex].aggroPoint += data.aggroPoint;
			accumAggro[removeIndex].overlapCount += 1;
		}
		
		if (ownerActorType == ActorType.Viking)
		{
			// The strict comparison keeps the lower slot on a tie in entry count.
			for(int i=0; i<accumAggro.Length; ++i)
			{
				if (accumAggro[i].overlapCount > biggestOverlop)
				{
					newTargetIndex = i;
					biggestAggroPoint = accumAggro[i].aggroPoint;
					biggestOverlop = accumAggro[i].overlapCount;
				}
			}
			
			if (aggroList.Count == 0)
				newTargetIndex = -1;
		}
		else // !ViKing
		{
			for(int i=0; i<accumAggro.Length; ++i)
			{
				// Starting from 0 with a strict comparison, a slot is chosen only if its total is
				// positive.
				if (accumAggro[i].aggroPoint > biggestAggroPoint)
				{
					newTargetIndex = i;
					biggestAggroPoint = accumAggro[i].aggroPoint;
				}
			}
		}
		
		if (newTargetIndex == -1)
		{
			// set Default state
			if (targetActor != null && ownerActor != null)
			{
				BattleActor targetActorTemp = targetActor as BattleActor;
				if (targetActorTemp != null )
					targetActorTemp.LostAggroNotify(ownerActor.gameObject);
			}
			
			changeCoolTime = 10.0f;
			oldTargetActor = targetActor;
			targetActor = null;

			// 타겟이 사라졌다는 정보 전송
			MessageDispatcher.Instance.Discharge(ownerActor, ownerActor, new NotifyTargetEvent(null));
			
			return;
		}
		
		BaseActor newTarget = accumAggro[newTargetIndex].objectInstance.GetComponent<BaseActor>();
		if (newTarget != targetActor) 
		{
			bool changeTarget = false;
			bool notFound = true;
			if (targetActor == null)
			{
				changeTarget = true;
			}
			else
			{
				for(int i=0; i<accumAggro.Length; ++i)
				{
					if (accumAggro[i].objectInstance == targetActor.gameObject)
					{
						notFound = false;
						// The current target is kept unless the challenger's total exceeds 1.3
						// times the current total, truncated to int. Against 100 the threshold is
						// 130, so 131 switches and 130 does not.
						if (accumAggro[newTargetIndex].aggroPoint > (int)(accumAggro[i].aggroPoint * 1.3f))
						{
							changeTarget = true;
						}
						break;
					}
				}
				if (notFound)
					changeTarget = true;
			}
			
			if (changeTarget == true)
			{
				oldTargetActor = targetActor;
				// changeTarget!!!
				targetActor = newTarget;
				changeCoolTime = 3.0f;
				Debug.Log(ownerActor.name + " : Aggro.CheckNewTarget() : Target : " + targetActor.name);
				
				if (oldTargetActor != null)
				{
					BattleActor oldTargetTemp = oldTargetActor as BattleActor;
					oldTargetTemp.LostAggroNotify(ownerActor.gameObject);
				}
				
				BattleActor newTargetTemp = targetActor as BattleActor;
				newTargetTemp.GotAggroNotify(ownerActor.gameObject);
				
				// 타겟이 바뀌었다는 신호 전송
				MessageDispatcher.Instance.Discharge(ownerActor, ownerActor, new NotifyTargetEvent(targetActor));
			}
		}
	}
	
	/// <summary>
	/// Returns the slot already holding this ID, otherwise claims the first free slot. When all
	/// five slots hold other IDs it returns 0, so that object's points are added into slot 0.
	/// </summary>
	private int GetIndexByInstanceID(int instanceID)
	{
		for(int i=0;i<5;++i)
		{
			if (instanceIDIndex[i] == instanceID)
			{
				return i;
			}
		}
		
		for(int i=0;i<5;++i)
		{
			if (instanceIDIndex[i] == 0)
			{
				instanceIDIndex[i] = instanceID;
				return i;
			}
		}
		
		return 0;
	}

	public void PrintLog ()
	{
		Debug.Log ("AggroSystem - " + ownerActor.name + " : MaxAggro : " + MaxAggroData + " : aggroList : " + aggroList.Count);
		for(int i=0; i<aggroList.Count; ++i)
		{
			Debug.Log("AggroList(" + i + ") : " + aggroList[i].objectInstance + " : " + aggroList[i].aggroPoint);
		}
	}
}
