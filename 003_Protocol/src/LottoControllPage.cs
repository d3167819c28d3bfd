/*
 * Runs a lotto panel through a per-frame delegate that Update calls. A tap spins the pointer and
 * sends a draw request through StandByMgr. On a win, the success callback switches to a 1.3-second
 * reveal phase and rewrites the animation-end notification, so the coin drop, sound and
 * treasure-building animation follow the panel animation. A zero win or a failure stops the spin.
 * layerCheck is set by the close button and cleared by Show, and it keeps the delayed WaitCall
 * from hiding the panel a second time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LottoControllPage : GUIControllerBase {
	
	/// <summary>
	/// <para>rotationButton는 막대 부분 스프라이트를 담는다.</para>
	/// <para>spriteImage는 안에 들어있는 Enum값에 해당하는 스프라이트를 넣어준다.</para>
	/// </summary>
	UIButton rotationButton;
	/// <summary>
	/// Null means idle. It holds LottoAnimProcess while waiting for the server reply and
	/// BoxAnimProcess during the reveal, and either value blocks new taps.
	/// </summary>
	UIButton spriteImage;
	Action UpdateDelegate;
	
	/// <summary>
	/// Countdown for the reveal phase, reset to 1.3 each time a reveal ends.
	/// </summary>
	float time = 1.3f;
	
	public float rotationSpeed = 130.0f;
	
	/// <summary>
	/// Sum of the signed degrees the pointer has turned, set back to 0 on each tap and after each
	/// reveal.
	/// </summary>
	float rotationCount = 0.0f;
	/// <summary>
	/// A value of 0 or below keeps SendLotto from sending any request.
	/// </summary>
	public long bldgIdx;
	
	public UIButton lottonBnt;

	/// <summary>
	/// 레이어를 껐을때 코인 애니메이션을 실행시키면 코인 스프라이트가 다른 레이어에 붙어버리는 현상때문에(나타날때는 가끔 다른데에 붙어있을때가 있었어도 티가 …
	/// </summary>
	bool layerCheck = false;

	/// <summary>
	/// 초기화 작업.
	/// </summary>
	protected void Init()
	{
		// 각각 참조하고
		rotationButton = transform.FindChild("rotationImage").GetComponent<UIButton>();
		spriteImage = transform.FindChild("spriteImage").GetComponent<UIButton>();

		// 버튼 입력 시점 연결시켜주고
		transform.FindChild("lottoButton").GetComponent<UIButton>().SetInputDelegate(LottoButtonClick);
		transform.FindChild("closeButton").GetComponent<UIButton>().SetInputDelegate(CloseButtonClick);
		transform.FindChild("hiddenBall").gameObject.SetActiveRecursively(false);
		transform.FindChild("monsterBall").gameObject.SetActiveRecursively(false);
		// This leaves exactly one notification slot, and SendLotto later overwrites slot 0, so
		// Init must run before any draw.
		base.GetComponentInChildren<SimpleAnimNoty>().AnimNotyDelegateList = new Action[1];
		base.GetComponentInChildren<SimpleAnimNoty>().AnimNotyDelegateList[0] = AnimEndNoty;
		
		GameObject blackSkin = GameObject.Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab_UI/Common/BlackSkin")) as GameObject;
		blackSkin.transform.parent = this.gameObject.transform;
		blackSkin.transform.localPosition = new Vector3(0, 0, 30);
	}
	
	
	protected void _Start()
	{
		Init();
		lottonBnt.Text = LanguageMgr.instance.GetEtc(50216).explanation;
	}

	public void Show()
	{
		layerCheck = false;
	}
	
	public void Hide()
	{
		transform.FindChild("hiddenBall").gameObject.SetActiveRecursively(false);
		transform.FindChild("monsterBall").gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// 이건 애니메이션이 종료될때마다 불러지는(SimpleNotyEnd) 델리게이트임.
	/// </summary>
	private void AnimEndNoty()
	{
	}

	/// <summary>
	/// 메뉴버튼.
	/// </summary>
	/// <param name="ptr"></param>
	private void LottoButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Ignores taps while a spin or a reveal is already in progress.
			if (UpdateDelegate == LottoAnimProcess || UpdateDelegate == BoxAnimProcess) return;

			rotationCount = 0;
			
			// 뽑기 버튼을 누를 때 소리 재생
			SoundMgr.instance.PlayClip( "Sound/se_friend_lot_001" );

			// Set before SendLotto, because its early exits and both callbacks test for
			// LottoAnimProcess to decide whether to stop the spin.
			UpdateDelegate = LottoAnimProcess;

			SendLotto();
		}
	}

	/// <summary>
	/// <para>가챠 화면 닫는 버튼</para>
	/// </summary>
	/// <param name="ptr"></param>
	void CloseButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			//빌딩 못누르게 하는거
			ManagerBase<PickController>.instance.enabled = true;
			if (Camera.main.GetComponent<CameraController>() != null) {
				Camera.main.GetComponent<CameraController>().isFreezed = false;
			}
			// Marks the panel as closed by hand, so a pending WaitCall won't hide it or restore
			// input a second time.
			layerCheck = true;
			
			Hide();
		}
	}
	
	void SendLotto()
	{
		// Only draw when both sides are friends and action slot 5 has not been used yet; otherwise
		// nothing is sent and the wheel stops.
		if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.both > 0 && ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.actionCountList[5] < 1)
		{
			// 뽑기 성공
			Action<long> actionSuccess = (goldCount) =>{
				if( GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
				{
					GameObject actor = GameObject.Find("building_social_treasure_001(Clone)");
					if(actor == null)
						return;

					// If the spin has already been stopped, neither branch runs, but the spot
					// bookkeeping below still does.
					if(UpdateDelegate == LottoAnimProcess && goldCount > 0) 
					{
						SoundMgr.instance.StopClip();
						UpdateDelegate = null;
						spriteImage.SetControlState(global::UIButton.CONTROL_STATE.DISABLED);
						UpdateDelegate = BoxAnimProcess;
						// The replacement captures goldCount and actor, and it runs only when the
						// panel animation ends.
						base.GetComponentInChildren<SimpleAnimNoty>().AnimNotyDelegateList[0] = () => {
							GameObject temp = GameObject.Find ("building_social_treasure_001(Clone)");
							Vector3 tempVector = Vector3.zero;	

							if(temp != null)
							{
								tempVector = temp.transform.position;
							}
							transform.FindChild("monsterBallPanel").animation.Stop();
							transform.FindChild("monsterBallPanel").gameObject.SetActiveRecursively(true);
							GUIControllerBase DropCoinInst = DropItemControllPage.DropCoin(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), (int)goldCount);
							DropItemControllPage tempCoin = DropCoinInst.GetComponent<DropItemControllPage>();
							
							SoundMgr.instance.PlayClip( "Sound/Build/Main/se_effect_lotto" );
							// The delay runs on EZGUIController, so it doesn't depend on this
							// page's object staying active.
							EZGUIController.instance.StartCoroutine(WaitCall(0.5f));
							
							if(actor != null)
							{
								Animation anim = actor.GetComponentInChildren<Animation>();
								if(anim != null) {
									anim.CrossFadeQueued("building_social_treasure_001");
								}
							}
						};
					}
					else if(UpdateDelegate == LottoAnimProcess)
					{
						SoundMgr.instance.StopClip();
						UpdateDelegate = null;
					}
					// This runs whether or not gold was won, as long as the treasure building was
					// found.
					ManagerBase<SpotMgr>.instance.AddCount(ESpotType.Treasure);
					ManagerBase<SpotMgr>.instance.Remove(ESpotType.Treasure, actor);
					if(ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Treasure)){
						TreasureChest chestComp = actor.GetComponent<TreasureChest>();
						if(chestComp != null){
							chestComp.HideEffect();
						}
					}
				}
			};
			
			Action actionFailure = () => {
				// A failure only stops and hides the panel if the spin is still running.
				if(UpdateDelegate == LottoAnimProcess) {
					SoundMgr.instance.StopClip();
					UpdateDelegate = null;
					Hide();
				}
			};
			
			// The && short-circuits, so Add is never called when bldgIdx is 0 or below. If Add
			// returns false, nothing is sent and the spin stops.
			if(bldgIdx > 0 && ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Collect, (int)Protocol.Command.lottoForAnotherLand, bldgIdx, actionSuccess, actionFailure)))
			{
				ProtocolMgr.instance.friendProtocol.ReqLotto(bldgIdx);
			}
			else
			{
				UpdateDelegate = null;
			}
		}
		else
		{
			UpdateDelegate = null;
		}
	}
	
	IEnumerator WaitCall(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(!layerCheck)
		{				
			Hide();
			//빌딩 못누르게 하는거
			ManagerBase<PickController>.instance.enabled = true;
			if (Camera.main.GetComponent<CameraController>() != null) {
				Camera.main.GetComponent<CameraController>().isFreezed = false;
			}
		}
	}

	/// <summary>
	/// 로또 버튼을 누르면 돌아가는 애니메이션/
	/// </summary>
	void LottoAnimProcess()
	{
		// 버튼을 가리키는 오브젝트를 돌린다.
		if (rotationButton != null)
		{
			// At the default speed of 130 and 60 fps, this is about −2.17 degrees per frame.
			float angle = -rotationSpeed * Time.deltaTime;
			rotationCount += angle;
			rotationButton.transform.Rotate(new Vector3(0, 0, 1), angle);
		}
	}

	/// <summary>
	/// 가챠 박스 나타나는 애니메이션
	/// </summary>
	void BoxAnimProcess()
	{
		time -= Time.deltaTime;

		if (time < 0)
		{
			// UpdateDelegate was set to BoxAnimProcess alone, so removing it leaves the delegate
			// null and taps work again.
			UpdateDelegate -= BoxAnimProcess;
			spriteImage.SetControlState(global::UIButton.CONTROL_STATE.NORMAL);
			rotationCount = 0;
			time = 1.3f;
			// At 60 fps, the 1.3-second countdown reaches this after about 78 frames.
			transform.FindChild("monsterBallPanel").animation.Play("monsterBallPanel");
		}
	}
	
	protected override void Update()
	{
		if (UpdateDelegate != null) UpdateDelegate();
	}
}
