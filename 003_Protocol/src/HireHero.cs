/*
 * Each frame, if the land is in its normal build state, this object was clicked and the Main scene
 * is active, it calls GetClickObj and opens the hero selection page.
 */
using UnityEngine;

public class HireHero : MonoBehaviour {
	void Update () {
		if ( ManagerBase<LandMgr>.instance.state == LandMgr.EBuildState.BuildState_Normal && ManagerBase<PickController>.instance.isClick(this.gameObject) ) {
			if(GlobalSceneController.instance.currentScene == SceneType.Main) {
				ManagerBase<PickController>.instance.GetClickObj();
				ManagerBase<LandMgr>.instance.OpenHeroSelectPage();
			}
		}
	}
}
