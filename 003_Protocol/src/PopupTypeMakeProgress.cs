/*
 * Animates a crafting result: two progress bars follow a CreateSimulator's success and fail counts
 * until one of them fills. The popup then reports success or failure, deducts the recipe
 * ingredients unless cash was used, and runs the complete callback. SetInfo must come before
 * Start, which reads the recipe for its text and creates the simulator; SimulatItem must come
 * after Start, since it initialises that simulator and starts the updates. The OK button stays
 * disabled until the result is shown, and Exit restores picking and camera control before running
 * button1Click and destroying the popup.
 */
using UnityEngine;

public class PopupTypeMakeProgress : GUIControllerBase {

	#region [Field]
	public SpriteText titleText;
	public SpriteText titlebaseText;
	public SpriteText explainText;
	public SpriteText successstext;
	public SpriteText failtext;
	public SimpleSprite image;
	public BTButton button1;
	public BTButton background;
	
	public UIProgressBar successbar;
	public UIProgressBar failbar;
	
	private Camera mainCam;

	private CreateSimulator sim;
	private bool IsSuccess;
	private bool IsCash;
	private bool IsUpdate;
	
	TableInfo.ProductRecipeInfo info;
	private int price;
	
	private float prevSuccess;
	private float prevFail;
	private float delay = 0.3f;
	
	public System.Action complete;
	public System.Action button1Click;
	#endregion
	
	#region [MonoOverride]
	// Use this for initialization
	void Start()
	{
		if (Camera.main != null) {
			mainCam = Camera.main;
		} else {
			mainCam = null;
		}
		SetTextInit();
		Init();
		
		button1.SetInputDelegate(ClickButton1);
		
		sim = new CreateSimulator(0, 0);
		
		successbar.Value = 0.0f;
		failbar.Value = 0.0f;
	}
	
	void ClickButton1(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Exit(button1Click);
		}
	}
	
	/// <summary>
	/// Picking is re-enabled only if it was off, and the camera is unfrozen only inside that branch
	/// and never in the Login scene.
	/// </summary>
	void Exit(System.Action clickevent)
	{
		if (PickController.instance.enabled != true)
		{
			PickController.instance.enabled = true;
			if (mainCam != null) {
				if(mainCam.GetComponent<CameraController>() != null) {
					if(GlobalSceneController.instance.currentScene != SceneType.Login) {
						mainCam.GetComponent<CameraController>().isFreezed = false;
					}
				}

			}
		}
		
		if (clickevent != null)
		{
			clickevent();
			clickevent = null;
		}
		
		Destroy(gameObject);
	}
	
	
	#endregion
	#region [Method]
	
	void Init()
	{
		titleText.Text = Singleton<LanguageMgr>.instance.GetEtc(50022).explanation;
		titlebaseText.Text = Singleton<LanguageMgr>.instance.GetEtc(50022).explanation;
		explainText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50058).explanation, Singleton<LanguageMgr>.instance.GetItem(info.productItemIndex).name);
		button1.controlIsEnabled = false;
		
		
	}
	
	public void SetInfo(TableInfo.ProductRecipeInfo recipeinfo , bool Isbuild)
	{
		info = recipeinfo;

		if (Isbuild)
		{
			image.renderer.enabled = false;
			Singleton<GameInfo>.instance.CreateBuild(image.transform, info.keyString, 0.7f);
		}
		else
		{
			image.renderer.enabled = true;
			image.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetEquipmentImageSize(image.transform, info.productItemIndex));
		}
	}
	
	public void UseCash(bool tf)
	{
		IsCash = tf;
	}
	
	public void SetTitle(string title)
	{
		titleText.Text = title;
		titlebaseText.Text = title;
	}
	
	public void SetImage(Vector2 pos)
	{
		image.SetLowerLeftPixel(pos);
	}
	
	public void SetItemName(string itemname)
	{
		// Renames the GameObject; no displayed text changes.
		this.name = itemname;
	}
	
	public void SetTextInit()
	{
		button1.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		successstext.Text = Singleton<LanguageMgr>.instance.GetEtc(50062).explanation;
		failtext.Text = Singleton<LanguageMgr>.instance.GetEtc(50063).explanation;
	}
	
	public void SetUseImageBackground(bool used)
	{
		background.Hide(used);
	}
	
	
	
	public void SimulatItem(int successCount, int failCount)
	{
		sim.Init(successCount, failCount);
		IsUpdate = true;
	}
	
	protected override void Update()
	{
		if (IsUpdate == false)
		{
			return;
		}
		else
		{
			// Each simulator count is a tenth of a bar, so 3 successes give 0.3 and 10 fill it; a
			// change since the last frame plays the matching sound.
			float successPercent = sim.success / 10.0f;
			float failPercent = sim.fail / 10.0f;
			
			if (successPercent != prevSuccess)
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.success);
				prevSuccess = successPercent;
			}
			
			if (failPercent != prevFail)
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.fail);
				prevFail = failPercent;
			}
			
			
			// If both bars are full in the same frame, success wins because it is tested first.
			if (successbar.Value >= 1.0f || failbar.Value >= 1.0f)
			{
				if (successbar.Value >= 1.0f)
				{
					IsSuccess = true;
				}
				else if (failbar.Value >= 1.0f)
				{
					IsSuccess = false;
				}
				IsUpdate = false;
				SwapExplain();
			}
			else if (successbar.Value < successPercent)
			{
				
				
				// Bars rise at 0.2 per second and are clamped to their target, so going from 0.1
				// to 0.3 takes about a second. The fail bar only moves once the success bar has
				// caught up.
				if (successbar.Value + (Time.deltaTime * 0.2f) >= successPercent)
				{
					
					successbar.Value = successPercent;
				}
				else
				{
					successbar.Value = successbar.Value + (Time.deltaTime * 0.2f);
				}
			}
			else if (failbar.Value < failPercent)
			{
				
				if (failbar.Value + (Time.deltaTime * 0.2f) >= failPercent)
				{
					failbar.Value = failPercent;
				}
				else
				{
					failbar.Value = failbar.Value + (Time.deltaTime * 0.2f);
				}
				
			}
			else if (delay <= 0.0f)
			{
				delay = 0.1f;
				sim.Step();
			}
			else
			{
				delay = delay - Time.deltaTime;
			}
		}
	}
	#endregion
	
	
	void SwapExplain()
	{
		SoundMgr.instance.StopClip();

		if (IsSuccess == true)
		{
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.makeSuccess);
			explainText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50006).explanation, Singleton<LanguageMgr>.instance.GetItem(info.productItemIndex).name);
		}
		else
		{
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.makeFail);
			explainText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50007).explanation, Singleton<LanguageMgr>.instance.GetItem(info.productItemIndex).name);
		}
		// OK is enabled only now, so the popup cannot be closed before the result is shown.
		button1.controlIsEnabled = true;
		
		if (IsCash == false)
		{
			// Ingredients are removed by adding negative counts, so an item1Count of 3 becomes
			// AddItem(item1Index, -3).
			Singleton<InventoryMgr>.instance.AddItem(info.item1Index, info.item1Count * -1);
			Singleton<InventoryMgr>.instance.AddItem(info.item2Index, info.item2Count * -1);
			Singleton<InventoryMgr>.instance.AddItem(info.item3Index, info.item3Count * -1);
		}

		if (complete != null)
		{
			complete();
		}

		MainHud.instance.coinInfo.SetCoinInfo();
	}
}
