/*
 * Shows a confirmation popup with a title, an explanation and one or two buttons whose labels and
 * layout come from the chosen state. While the popup is open it freezes the main camera's
 * CameraController. Every close path goes through Exit, which unfreezes the camera, runs the
 * callback tied to the tapped control if one was set, and destroys the popup. Callers assign
 * button1Click, button2Click and exitClick and call SetState. The labels fill button1 first and
 * then button2, and SetButtonNumber removes or repositions the buttons to match the count.
 */
using UnityEngine;

public class PopupTypeHero : GUIControllerBase {
    public enum PopupHeroState
    {
		None = 0,
        Hire,
        Fire,
    }

	#region [Field]
	private int tempCount;
	private int iCnt;
    public System.Action button1Click = null;
    public System.Action button2Click = null;
    public System.Action exitClick = null;

    public SimpleSprite image;  
	public UIButton exitButton;
	public UIButton button1;
	public UIButton button2;
	public SpriteText titleName;
	public SpriteText explamation;

	private Material mat;
    private Camera mainCam;
	private Vector3 tempPos = Vector3.one;
	#endregion

	#region [MonoOverride]
	void Start ()
    {

            if (true != EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed)
            {
                EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
            }

            exitButton.SetInputDelegate(ClickExit);
            this.button1.SetInputDelegate(ClickButton1);
            this.button2.SetInputDelegate(ClickButton2);
	}


	#endregion
	#region [Method]
	/// <summary>
	/// Fire loads a material for the image and uses two buttons. Hire uses two buttons and leaves
	/// the image unchanged. None shows a single OK button.
	/// </summary>
	public void SetState(PopupHeroState state)
	{
		switch (state)
		{
			case PopupHeroState.Fire:
				mat = Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/EquipMtrl0") as Material;
				SetExplanation(Singleton < LanguageMgr>.instance.GetEtc(50602).explanation);
				SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50603).explanation);
				SetImage(mat, new Vector2(128,128));
				SetButtonType(ButtonType.fireHero,ButtonType.cancel);
				break;
			case PopupHeroState.Hire:
				SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50604).explanation);
				SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50605).explanation);
				SetButtonType(ButtonType.okay, ButtonType.cancel);
				break;
			case PopupHeroState.None:
				SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50613).explanation);
				SetTitle(Singleton<LanguageMgr>.instance.GetEtc(51052).explanation);
				SetButtonType(ButtonType.okay);
				break;
		}
	}

	void ClickButton1(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Exit(button1Click);
		}
	}
	
	void ClickButton2(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Exit(button2Click);
		}
	}

	void ClickExit(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Exit(exitClick);
		}
	}

	public void SetImage(Material mat , Vector2 pos)
	{
		image.SetMaterial(mat);
		image.SetLowerLeftPixel(pos);
	}

	void Exit(System.Action clickevent)
	{
        if (EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed)
        {
            EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = false;
        }

        if (clickevent != null)
        {
            clickevent();
            clickevent = null;
        }

		Destroy(gameObject);
	}

	void SetTitle(string title)
	{
		SetText_shadow(titleName, title);
	}

	void SetExplanation(string explanation)
	{
		SetText_shadow(explamation, explanation);
	}

	/// <summary>
	/// Unlike the one-argument overload, this unhides the text and sets plain text and colour
	/// rather than shadowed text.
	/// </summary>
	void SetExplanation(string explanation , Color color)
	{
		explamation.Hide(false);
		explamation.Text = explanation;
		explamation.Color = color;
	}

	void SetExplanationRePosition(Vector3 pos)
	{
		explamation.transform.localPosition = pos;
	}

	/// <summary>
	/// The first type labels button1 and every later type labels button2, then the count is passed
	/// on. With no types both buttons are destroyed. With three or more types each later label
	/// overwrites button2, and the count matches no layout case, so both buttons stay where they
	/// are.
	/// </summary>
	void SetButtonType(params ButtonType[] types)
	{
		int i = 0;
		UIButton btn = null;

		if (types != null)
		{
			foreach (var data in types)
			{
				if (i == 0)
				{
					btn = button1;
				}
				else
				{
					btn = button2;
				}

				switch (data)
				{
					case ButtonType.okay:
						btn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
						break;
					case ButtonType.cancel:
						btn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
						break;
					case ButtonType.fireHero:
						btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50160).explanation;
						break;
				}
				i++;
			}
		}
		SetButtonNumber(i);
	}

	/// <summary>
	/// With one button, button1 is centred at x 0 and button2 is destroyed; with two, they are
	/// spread to x -110 and 110, all at y -218 and z -3.
	/// </summary>
	void SetButtonNumber(int number)
	{
		switch(number)
		{
			case 0:
				Destroy(button1.gameObject);
				Destroy(button2.gameObject);
			break;
			case 1:
				button1.transform.localPosition = Getposition(0.0f, -218.0f, -3.0f);
				Destroy(button2.gameObject);
			break;
			case 2:
				button1.transform.localPosition = Getposition(-110, -218.0f, -3.0f);
				button2.transform.localPosition = Getposition(110, -218.0f, -3.0f);
			break;
		}
	}

	/// <summary>
	/// Vector3 is a value type, so each caller receives its own copy and reusing tempPos carries
	/// nothing between calls.
	/// </summary>
	Vector3 Getposition(float x , float y , float z)
	{
		tempPos.x = x; tempPos.y = y; tempPos.z = z;
		return tempPos;
	}
	#endregion
}
