/*
 * Shows a warning or confirmation popup with up to two buttons and an exit button, configured by
 * chained setters that each return the popup. SetButtonType labels the buttons from the given
 * types and removes or repositions them by how many types were passed. Any tap runs Exit, which
 * restores picking and the camera and invokes the chosen callback. Exit also re-enables and
 * rescales the login panel if Start found one, then destroys the popup.
 */
using UnityEngine;

public class PopupTypeWarning : GUIControllerBase
{
    public UIButton exitButton;
    public UIButton button1;
    public UIButton button2;
    public SpriteText titleName;
    public SpriteText explamation;			// 설명 프리팹
    public SpriteText detailexplanation;	// 세부설명
    /// <summary>
    /// Button callbacks are read only at tap time, so they can be assigned any time before the
    /// player taps; null means the tap only closes the popup.
    /// </summary>
    public System.Action button1Click;
    public System.Action button2Click;
    public System.Action exitClick;
    public BTButton background;
    public SimpleSprite image;

    /// <summary>
    /// Scratch vector reused by Getposition; each return is a copy because Vector3 is a struct.
    /// </summary>
    private Vector3 tempPos = Vector3.one;
    private int tempCount = 0;
    private int iCnt = 0;
    private Vector2 defaultPos;
    private Camera mainCam = null;
    LoginPanel		login;

    /// <summary>
    /// Caches the main camera, which may be null, and looks up the login page so Exit can restore
    /// it.
    /// </summary>
    protected void Start()
    {
        if (Camera.main != null)
            mainCam = Camera.main;
        else
            mainCam = null;

        exitButton.SetInputDelegate(ClickExit);
        button1.SetInputDelegate(ClickButton1);
        button2.SetInputDelegate(ClickButton2);
		
        login			= ManagerBase<UIFullController>.instance.GetPage<LoginPanel>("UI_Prefab/LoginPanel");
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

    public void SetImage(TemplePage.UpgradeType type)
    {
        if (image != null)
        {
            switch(type)
            {
            case TemplePage.UpgradeType.ATK:
                image.SetLowerLeftPixel(926, 229);
                break;
            case TemplePage.UpgradeType.DEF:
                image.SetLowerLeftPixel(926, 335);
                break;
            }
        }
    }

    void Exit(System.Action clickevent)
    {
        // Picking is re-enabled only if it was off; the camera is unfrozen only when it exists,
        // has a CameraController and the scene is not Login.
        if (ManagerBase<PickController>.instance.enabled == false)
        {
            ManagerBase<PickController>.instance.enabled = true;
            if (mainCam != null && mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
            {
                mainCam.GetComponent<CameraController>().isFreezed = false;
            }
        }

        if (clickevent != null)
        {
            clickevent();
            clickevent = null;
        }

        // Runs after the callback and for every button, so the login button is re-enabled and the
        // panel scaled back to full size over half a second whenever a LoginPanel was found.
        XbuttonDelegate();

        Destroy(gameObject);
    }

    public PopupTypeWarning SetTitle(string title)
    {
        SetText_shadow(titleName, title);
        return this;
    }

    public PopupTypeWarning SetExplanation(string explanation)
    {
        SetText_shadow(explamation, explanation);
        return this;
    }

    public PopupTypeWarning SetDetailexplanation(string explanation)
    {
        detailexplanation.Text = explanation;
        return this;
    }

    public PopupTypeWarning SetExplanation(string explanation, Color color)
    {
        explamation.Hide(false);
        explamation.Text = explanation;
        explamation.Color = color;
        return this;
    }

    public PopupTypeWarning SetExplanationRePosition(Vector3 pos)
    {
        explamation.transform.localPosition = pos;
        return this;
    }

    public PopupTypeWarning SetButtonType(params ButtonType[] types)
    {
        // The local tempCount counts the types; the first type labels button1 and every later one
        // labels button2, so a third type overwrites the second's label.
        int tempCount = 0;
        UIButton tempButton = null;

        if (types != null)
        {
            foreach (ButtonType type in types)
            {
                if (tempCount == 0)
                    tempButton = button1;
                else
                    tempButton = button2;

                // Types without a case here keep the button's existing text.
                switch (type)
                {
                    case ButtonType.okay:
                        tempButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
                        break;

                    case ButtonType.cancel:
                        tempButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
                        break;

                    case ButtonType.upgrade:
                        tempButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50164).explanation;
                        break;

                    case ButtonType.buy:
                        tempButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.buy).explanation;
                        break;

                    case ButtonType.dropOut:
                        tempButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50429).explanation;
                        break;

                    case ButtonType.deletePost:
                        tempButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50283).explanation;
                        break;

                    case ButtonType.delete:
                        tempButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50273).explanation;
                        break;
                }
                tempCount++;
            }
        }
        // A null array counts as zero types, which removes both buttons.
        return SetButtonNumber(tempCount);
    }

    PopupTypeWarning SetButtonNumber(int number)
    {
        // One button is centred at x 0 and two are placed at x -110 and 110; counts above two
        // match no case and leave the layout as it is.
        switch (number)
        {
            case 0:
                Destroy(button1.gameObject);
                Destroy(button2.gameObject);
                break;

            case 1:
                button1.transform.localPosition = Getposition(0, -218, -3);
                Destroy(button2.gameObject);
                break;

            case 2:
                button1.transform.localPosition = Getposition(-110, -218, -3);
                button2.transform.localPosition = Getposition(110, -218, -3);
                break;
        }
        return this;
    }

    public PopupTypeWarning SetUseImageBackground(bool used)
    {
        if (!used)
        {
            // Passing false removes the background; true keeps it.
            Destroy(background.gameObject);
        }
        return this;
    }

    Vector3 Getposition(float x, float y, float z)
    {
        tempPos.x = x;
        tempPos.y = y;
        tempPos.z = z;
        return tempPos;
    }

    Vector2 GetVector2(float x, float y)
    {
        defaultPos.x = x;
        defaultPos.y = y;
        return defaultPos;
    }

    void XbuttonDelegate()
    {
        // login is null if Start found no LoginPanel; then nothing is restored.
        if ( login != null )
		{
            login.SetLoginButtonEnable(true);
			iTween.ScaleTo( login.gameObject, Vector3.one, 0.5f);
		}
    }
	
	public		void		Set3DStructure(string keyString)
	{
		// Without a BuildingPos child nothing is built; the key is resolved through the building
		// UI table before the model is created at scale 1.
		Transform		buildingPos		= transform.FindChild("BuildingPos");
		
		if (buildingPos != null)
		{
			TableInfo.BuildUIInfo			info			= Singleton<TableInfo>.instance.GetBuildUIInfo(keyString);
			Singleton<GameInfo>.instance.CreateBuild(buildingPos.transform, info.keyString, 1.0f);
		}
	}
	
	public	void	SetButtonClick(System.Action action)
	{
		button1Click		= action;
	}
	
	public	void	SetButton2Click(System.Action action)
	{
		button2Click		= action;
	}
	
	public	void	SetExitClick(System.Action action)
	{
		exitClick			= action;
	}
}
