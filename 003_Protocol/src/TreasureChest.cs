/*
 * Makes the chest clickable. In the main scene, a click opens the heart box page unless the
 * inventory has no empty slot. In other scenes, a click queues a lotto request with StandByMgr and
 * sends it to the server. The reply callback drops coins, counts one use in SpotMgr and hides the
 * chest effect once the spot limit is reached. Awake caches the effect child that ShowEffect and
 * HideEffect switch on and off.
 */
using UnityEngine;
using System.Collections.Generic;



public class TreasureChest : MonoBehaviour {

	GameObject effObj;

	void Awake()
	{

		Transform effTrs = transform.FindChild("fx_ranch_make_001");
		
		if(effTrs == null)
		{
			Debug.Log("effTrs is null");
			// If the effect child is missing, effObj stays null and both ShowEffect and HideEffect
			// return without doing anything.
			return;
		}
		
		effObj = effTrs.gameObject;

	}

	// Update is called once per frame
	void Update () 
	{
		if(ManagerBase<LandMgr>.instance.IsNoneState() && ManagerBase<PickController>.instance.isClick(gameObject))
		{
			ManagerBase<PickController>.instance.GetClickObj();
			if(GlobalSceneController.instance.currentScene == SceneType.Main) {

				if(!Singleton<InventoryMgr>.instance.GetEmptySlotCheck()) {
					// 꽉찬 상태
					GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, null, null);
					return ;
				}
				GUIPopupController.instance.GetHeartBoxPage();
				
			}else{
					if(ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Treasure) == true)
						return ;
					StructureController strCon = GetComponent<StructureController>();
					// A lotto request that is still pending for the same building index blocks a
					// second one, so repeated clicks don't queue duplicate requests.
					if(ManagerBase<StandByMgr>.instance.Find((int)Protocol.Command.lottoForAnotherLand, strCon.mBldgIdx) != null)
						return ;
					
	
					// Called with the gold amount from the reply. It acts only if the scene is
					// still AnotherLand. It drops that many coins, counts the use, removes this
					// chest from the Treasure spot list and hides the effect when the limit check
					// passes.
					System.Action<long> OnPacketOpenPopup = delegate(long goldCount) {
						if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand) {
							// dropObj 
							GUIControllerBase ac = DropItemControllPage.DropCoin(this, (int)goldCount, 0);
							DropItemControllPage di = ac as DropItemControllPage;
							ManagerBase<SpotMgr>.instance.AddCount(ESpotType.Treasure);
							ManagerBase<SpotMgr>.instance.Remove(ESpotType.Treasure, this.gameObject);
							if(ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Treasure) == true)
							{
								HideEffect();
							}
						}
					};
					
					System.Action OnPacketError = delegate() {
						
					};
					
					// The packet is sent only if StandByMgr accepts the new entry.
					if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Lotto, this, (int)Protocol.Command.lottoForAnotherLand, strCon.mBldgIdx, OnPacketOpenPopup, OnPacketError))) {
						// 서버에 패킷을 보낸다.
						ProtocolMgr.instance.friendProtocol.ReqLotto(strCon.mBldgIdx);
					}

			}
		}
	}

	public void ShowEffect()
	{
		if(effObj == null)
			return ;

		int childCount = effObj.transform.GetChildCount();

		if(effObj.renderer != null)
			effObj.renderer.enabled = true;

		// Only the effect root and its direct children are switched. Deeper descendants keep their
		// renderer state.
		for(int i = 0; i < childCount; ++i)
		{
			if(effObj.transform.GetChild(i).renderer != null)
				effObj.transform.GetChild(i).renderer.enabled = true;
		}
	}

	/// <summary>
	/// Mirrors ShowEffect, disabling the renderers instead.
	/// </summary>
	public void HideEffect()
	{
		if(effObj == null)
			return ;

		int childCount = effObj.transform.GetChildCount();

		if(effObj.renderer != null)
			effObj.renderer.enabled = false;

		for(int i = 0; i < childCount; ++i)
		{
			if(effObj.transform.GetChild(i).renderer != null)
				effObj.transform.GetChild(i).renderer.enabled = false;
		}
	}
}
