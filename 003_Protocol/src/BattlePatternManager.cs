/*
 * Runs a sequence of section conditions one at a time. Callers invoke UpdateFunc, which checks the
 * current condition and executes it once it holds, moving on only when Execute returns true. After
 * the last one succeeds, or after Clear, UpdateFunc becomes a no-op and the list is emptied.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePatternManager 
{
	public delegate void UpdateHandler();
	
	public UpdateHandler UpdateFunc;
	
	private List<ISectionCondition> conditionList;
	
	private int				conditionCount;
	private int				conditionIndex;
	
	public BattlePatternManager()
	{
		conditionList = new List<ISectionCondition>();
		conditionCount = 0;
		conditionIndex = 0;
		UpdateFunc = new UpdateHandler(OnUpdate);
	}
	
	public void AddCondition( ISectionCondition condition)
	{
		conditionList.Add(condition);
		conditionCount = conditionList.Count;
	}
	
	public void AddCondition( params ISectionCondition[] conditions)
	{
		conditionList.AddRange(conditions);
		conditionCount = conditionList.Count;
	}
	
	public void OnUpdate()
	{
		// At least one condition must be added before UpdateFunc first runs, since the current
		// index is read directly.
		ISectionCondition condition = conditionList[conditionIndex];
		
		if(condition.Condition() == false)
			return;

		if( condition.Execute() )
		{
			++conditionIndex;
			if(conditionCount == conditionIndex)
			{
				UpdateFunc = delegate() 
				{ };
				
				conditionList.Clear();
			}	
		}
	}

	public void Clear()
	{
		conditionList.Clear();
		UpdateFunc = delegate() 
		{ };
	}

}
