/*
 * Marks the structure returned by GetStructureOne(1) with a 3D help marker when state 0 starts,
 * and clears help UI when a worker is created or the state exits.
 */
using UnityEngine;

public class Tutorials4 : TutorialBase
{
	///////////////////////////////////////////////
	// private / protected methods / variables
	
	public override void CheckStatus()
	{
		int count = Singleton<UserInfo>.instance.totalWorkerCount;
	}
	
	protected override void OnEvent( ref QuestEvent evt )
	{
		Debug.Log("jdoe quest ! Tutorials4 OnEvent : " + state + ", " + evt.eventID );
		
		switch( state )
		{
		case 0:
			State0(ref evt);
			break;
		}
	}
	
	void State0(ref QuestEvent evt)
	{
		switch( evt.eventID )
		{
		case GameEventID.StateEnter:
			{
				Watch(GameEventID.WorkerCreated, true);
				
				Watch(GameEventID.UI_Show_Panel, true);
				Watch(GameEventID.UI_Close_Panel, true);
				
				
				StructureController needyCenter = GetStructureOne(1);
				
				if( needyCenter)
				{
					CreateHelpUIOn3D(0f, 0f, needyCenter);
				}
			}
			break;
			
		case GameEventID.WorkerCreated:
			{
				ClearUI();
			}
			break;
			
		case GameEventID.StateExit:
			{
				ClearUI();
			}
			break;
		}
	}
	
	/// <summary>
	/// Replaces the base NextQuest with an empty body.
	/// </summary>
	protected override void NextQuest()
	{
	}
}
