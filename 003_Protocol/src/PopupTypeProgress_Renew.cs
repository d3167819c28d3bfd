/*
 * Drives a progress-style popup for a timed production. SetObject picks one of three layouts:
 * slider, the 2D crop base or the 3D building base. It destroys the unused bases, loads the
 * default time message and wires the four buttons, and SetButtonType then removes either the
 * action button or the instant-finish buttons. The caller fills text, images and pearl counts
 * through the setters after SetObject, because the explanation label and the base that
 * Set3DStructure builds into exist only in the layout that was kept. Every button tap plays the
 * select sound, may unfreeze the main camera, runs its stored callback and destroys the popup.
 */
using UnityEngine;
using System;

public class PopupTypeProgress_Renew : GUIControllerBase
{
	#region delegate
	/// <summary>
	/// Callbacks run by the matching button tap just before the popup is destroyed; each may be
	/// null, in which case the tap only closes the popup.
	/// </summary>
	public System.Action					button1Click;
	public System.Action					immediateClick;
	public System.Action					exitClick;
	public System.Action					allImmediateClick;
	#endregion

	#region inspectorFields
	public UIProgressBar					progressBar;
	#endregion

	#region HideInInspectorFields
	[HideInInspector]
	public int								prevCount;
	[HideInInspector]
	public int								currentCount;
	[HideInInspector]
	public int								maxCount;
	[HideInInspector]
	public int								price;
	#endregion

	#region privateFields
	private float							progress				= 0f;
	private float							thumbThreshold;
	private int								tempCount				= 0;
	private bool							isPercentOriented		= false;
	#endregion

	#region UIfields
	public UIButton							exitButton;
	public UIButton							button1;
	public UIButton							immediatelyButton;
	public UIButton							allimmediatelyButton;

	public SpriteText						immediatelyText;			// 즉시 업그레이드 펄 개수
	public SpriteText						allimmediatelyText;			// 모두 즉시 펄 값
	public SpriteText						timeText2;					// 시간 값
	public SpriteText						titleName;					// 팝업창 이름
	public SimpleSprite						image64;

	public SimpleSprite						clock;						// 시계 이미지
	public bool								isOnlyImmediately;			// 도전과제에서만 모두즉시버튼이 없어짐.
	#endregion

	private bool							showPage				= false;			// 지금 out screen인가?

	public Transform						mBuildingBase;				// 건물 베이스
	public Transform						mCropBase;					// 농작물 베이스

	private ProductType						productType;				// 건물인지, 주문인지 아이템인지

	/// <summary>
	/// Suffix appended by SetTimeText; SetObject sets the default and SetProductType may replace it
	/// for some product types.
	/// </summary>
	private string							mTimeMsg;					// 시간 계산 메시지

	private ProgressType_R					progressType;

	private SpriteText						mNowExplanation			= null;

	public	bool IsShow()
	{
		return showPage;
	}

	/// <summary>
	/// Must be the first setup call: it chooses the layout and installs the tap handlers, and its
	/// default time message would overwrite one already set by SetProductType.
	/// </summary>
	public void SetObject(ProgressType_R _progressType)
	{
		SetProgressType(_progressType);

		mTimeMsg = Singleton<LanguageMgr>.instance.GetEtc(50433).explanation;

		// The main camera is captured once here and reused by every handler below, so a camera
		// swapped in later is not the one that gets unfrozen.
		Camera cam = Camera.main;
		exitButton.SetInputDelegate((ref POINTER_INFO ptr) =>
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
				// The camera is unfrozen only when picking is disabled and the scene is not Login;
				// the CameraController lookup is checked because the component may be absent.
				if (ManagerBase<PickController>.instance.enabled == false)
				{
					if (cam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
					{
						cam.GetComponent<CameraController>().isFreezed = false;
					}
				}

				if (exitClick != null)
				{
					exitClick();
				}
				// Hide also just destroys the game object, so exit and all-immediate close the
				// popup the same way as the other two buttons.
				Hide();
			}
		});

		button1.SetInputDelegate((ref POINTER_INFO ptr) =>
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
				if (ManagerBase<PickController>.instance.enabled == false)
				{
					if (cam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
					{
						cam.GetComponent<CameraController>().isFreezed = false;
					}
				}

				if (button1Click != null)
				{
					button1Click();
				}
				Destroy(gameObject);
			}
		});

		immediatelyButton.SetInputDelegate((ref POINTER_INFO ptr) =>
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
				if (ManagerBase<PickController>.instance.enabled == false)
				{
					if (cam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
					{
						cam.GetComponent<CameraController>().isFreezed = false;
					}
				}

				if (immediateClick != null)
				{
					immediateClick();
				}
				Destroy(gameObject);
			}
		});

		allimmediatelyButton.SetInputDelegate((ref POINTER_INFO ptr) =>
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
				if (ManagerBase<PickController>.instance.enabled == false)
				{
					if (cam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
					{
						cam.GetComponent<CameraController>().isFreezed = false;
					}
				}

				if (allImmediateClick != null)
				{
					allImmediateClick();
				}
				Hide();
			}
		});
	}

	// 텍스트 내용 채우기
	public void SetTitle(string title)
	{
		titleName.Hide(false);
		titleName.Text = title;

		Transform shadow = titleName.transform.FindChild("shadow");
		if (shadow != null)
		{
			SpriteText shadowText = shadow.GetComponent<SpriteText>();
			shadowText.Text = title;
		}

	}

	public void SetExplanation(string _str)
	{
		// mNowExplanation is assigned only in the progress2D and progress3D layouts, so this and
		// SetExplanationMaxWidth rely on SetObject having chosen one of them.
		mNowExplanation.Text = _str;
	}

	public	void	SetExplanationMaxWidth(int width)
	{
		mNowExplanation.maxWidth = width;
		mNowExplanation.UpdateCamera();
	}

	// 타입별로 이미지를 변경해줌 정확한 픽셀수치를 입력 받아서
	public void SetImagePixelSize(Vector2 pos)
	{
		image64.Hide(false);
		// Sets the sampled pixel area, refreshes the UVs from it, then sizes the sprite to the
		// same x by y.
		image64.SetPixelDimensions(pos);
		image64.UpdateUVs();
		image64.SetSize(pos.x, pos.y);
	}

	public void SetImmediateClick(System.Action immediate)
	{
		immediateClick = immediate;
	}

	public void SetAllImmediateClick(Action allImmediate)
	{
		allImmediateClick = allImmediate;
	}

	/// <summary>
	/// Only true has an effect: both instant buttons are deactivated, while false leaves them in
	/// whatever state they are in.
	/// </summary>
	public void HideImmediate(bool hide)
	{
		if (hide == true)
		{
			immediatelyButton.gameObject.SetActiveRecursively(false);
			allimmediatelyButton.gameObject.SetActiveRecursively(false);
		}
	}

	public void SetButtonClick(System.Action button1)
	{
		button1Click = button1;
	}

	public void SetExitClick(System.Action exit)
	{
		exitClick = exit;
	}

	// 진행 방식에 따라 만들 베이스 구분
	private void SetProgressType(ProgressType_R type)
	{
		progressType = type;

		// Each branch keeps at most one base: slider destroys both and relabels button1,
		// progress2D keeps the crop base and progress3D the building base, moving the kept base to
		// the local origin and taking its Explanation label.
		if (progressType == ProgressType_R.slider)
		{
			Destroy(mCropBase.gameObject);
			Destroy(mBuildingBase.gameObject);

			button1.Text = Singleton<LanguageMgr>.instance.GetEtc(50159).explanation;		// 다시만들기 버튼
		}
		else if (progressType == ProgressType_R.progress2D)
		{
			Destroy(mBuildingBase.gameObject);
			mCropBase.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

			mNowExplanation = mCropBase.FindChild("Explanation").GetComponent<SpriteText>();
		}
		else if (progressType == ProgressType_R.progress3D)
		{
			mBuildingBase.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			Destroy(mCropBase.gameObject);

			mNowExplanation = mBuildingBase.FindChild("Explanation").GetComponent<SpriteText>();
		}
	}

	public void SetButtonType(ButtonType type)
	{
		// Any type other than immediately removes both instant buttons and keeps button1;
		// immediately removes button1 instead and labels the two instant buttons.
		if (type != ButtonType.immediately)
		{
			Destroy(immediatelyButton.gameObject);
			Destroy(allimmediatelyButton.gameObject);
		}
		else
		{
			Destroy(button1.gameObject);

			immediatelyButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.immediate).explanation;		// 즉시 버튼
			allimmediatelyButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.allimmediate).explanation;		// 모두 즉시 버튼

			// isOnlyImmediately is read here, so SetOnlyImmediate must run before SetButtonType;
			// the single remaining button is moved to x 0.
			if (isOnlyImmediately)
			{
				Vector3 vec = immediatelyButton.transform.localPosition;
				immediatelyButton.transform.localPosition = new Vector3(0f, vec.y, vec.z);
				Destroy(allimmediatelyButton.gameObject);
			}
		}

		// For okay, button1's label and callback are replaced, so a SetButtonClick made before
		// this call is lost, while one made after replaces this closing handler.
		if (type == ButtonType.okay)
		{
			button1.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
			button1Click = () =>
			{
				// The picker and the camera found by name are restored only while EZGUIController
				// reports itself visible; Hide runs in every case.
				if (EZGUIController.instance.isVisible)
				{
					ManagerBase<PickController>.instance.enabled = true;
					GameObject g = GameObject.Find("Main Camera");
					g.GetComponent<MainCameraController>().isFreezed = false;
				}

				Hide();
			};
		}
	}

	// 타입별로 이미지를 변경해줌. 픽셀단위의 사이즈를 입력 받아서
	public void SetImageLowleftSize(Vector2 pos)
	{
		image64.Hide(false);
		image64.SetLowerLeftPixel(pos);
		image64.UpdateUVs();
	}

	public void SetImageLowleftSize(int itemIndex)
	{
		// Looks the item's sprite coordinates up in TableInfo and sets only the lower-left pixel.
		image64.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(image64.transform, itemIndex));
	}

	public void SetPearlNumber(int number)
	{
		immediatelyText.Hide(false);
		immediatelyText.Text = number.ToString();
	}

	public void SetPearlNumber(double remainTime)
	{
		// The cast applies to remainTime before the integer division by 14400, the seconds in four
		// hours, and one is added, so for non-negative times the count is at least one: 10000
		// gives 1 + 0 = 1, 30000 gives 1 + 2 = 3.
		int tempCalc = 1 + (int)remainTime / (4 * 60 * 60);
		immediatelyText.Hide(false);
		immediatelyText.Text = tempCalc.ToString();
	}

	public void SetAllPearlNumber(int number)
	{
		allimmediatelyText.Hide(false);
		allimmediatelyText.Text = number.ToString();

		// A zero total is hidden right after being written.
		if (number == 0)
			allimmediatelyText.Hide(true);
	}

	/// <summary>
	/// Unlike SetPearlNumber there is no plus one, so anything under 14400 seconds yields 0 and
	/// hides the label; 30000 gives 2.
	/// </summary>
	public void SetAllPearlNumber(double remainTime)
	{
		// 최초 시간을 4시간으로 나눠서 1보다 크면 그 몫을 가진다
		int tempCalc = (int)remainTime / (4 * 60 * 60);

		allimmediatelyText.Hide(false);
		allimmediatelyText.Text = tempCalc.ToString();

		if (tempCalc == 0)
			allimmediatelyText.Hide(true);
	}

	public void SetProductType(ProductType pType)
	{
		productType = pType;

		// Only etc and oldDrum change the message; every other type keeps the one already in
		// mTimeMsg.
		if (pType == ProductType.etc)
		{
			mTimeMsg = Singleton<LanguageMgr>.instance.GetEtc(50645).explanation;
		}
		else if (pType == ProductType.oldDrum)
		{
			mTimeMsg = Singleton<LanguageMgr>.instance.GetEtc(50500).explanation;
		}
	}

	public void SetTimeText(string time)
	{
		// The time string comes first, then a space and mTimeMsg.
		timeText2.Text = time + " " + mTimeMsg;
	}

	/// <summary>
	/// Returns a value from 0 to 9 unchanged and the tens digit of 10 to 99, so 7 gives 7 and 47
	/// gives 4; negatives and 100 or more fall through to 0.
	/// </summary>
	public int GetValueCalc(int value)
	{
		int _value = 0;

		// 1의 자리 계산
		if (value >= 0 && value < 10)
		{
			_value = (value % 10);
			return _value;
		}
		// 2의 자리 계산
		else if (value >= 10 && value < 100)
		{
			_value = (int)(value / 10);
			return _value;
		}
		return _value;
	}

	public	void	SetUVs(Rect uvs)					// 선택한 무언가를 셋한다
	{
		image64.SetUVs(uvs);
		// The size is fixed at 64 by 64 whatever the UV rectangle covers.
		image64.SetSize(64, 64);
	}

	public void Hide()
	{
		Destroy(gameObject);
	}

	public void SetOnlyImmediate(bool isOnlyImmediate)
	{
		isOnlyImmediately = isOnlyImmediate;
	}

	/// <summary>
	/// mBuildingBase is kept only by the progress3D layout, so this needs SetObject with
	/// progress3D; the 2D icon is turned off once the model is created.
	/// </summary>
	public void Set3DStructure(string keyString)
	{
		Singleton<GameInfo>.instance.CreateBuild(mBuildingBase.transform.FindChild("BuildingPos").transform, keyString, 1);
		image64.gameObject.SetActiveRecursively(false);
	}
}
