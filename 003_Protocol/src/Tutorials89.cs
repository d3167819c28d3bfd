/*
 * In AnotherLand, entering state 0 puts a marker at offset (0, 0, -10) on every OldDrum spot in
 * SpotMgr's list that has none yet. OnEvent skips the base handler, and CheckStatus and NextQuest
 * are empty, so nothing here moves the state on.
 */
using static CustomQuest;

public class Tutorials89 : TutorialBase
{
	public override void CheckStatus ()
	{
		
	}
	
	private void State0 (ref QuestEvent evt)
	{
		switch (evt.eventID) {
		case GameEventID.StateEnter :
			if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
			{
				for(int i=0; i<ManagerBase<SpotMgr>.instance.spotList[(int)ESpotType.OldDrum].Count;i++)
				{
					UnityEngine.GameObject go = ManagerBase<SpotMgr>.instance.spotList[(int)ESpotType.OldDrum][i] as UnityEngine.GameObject;
					if(null == FindHelpUI(go) )
					{
						CreateHelpUI(go, new UnityEngine.Vector3(0f, 0f, -10f));
					}
				}
			}			
			break;
		}		
	}
	
	protected override void OnEvent (ref QuestEvent evt)
	{
		switch( state ) 
		{ 
		case 0 :
			State0(ref evt);
			break;
		}				
	}
	
	protected override void NextQuest()
	{
			
	}	
}
