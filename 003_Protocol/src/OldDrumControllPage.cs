/*
 * A notice page with an open button, a title and a message, all localized by Init from Start.
 * While it is open the main camera's MainCameraController is frozen; Close, on a tap, plays the
 * select sound, unfreezes it and destroys the page.
 */
using UnityEngine;

public class OldDrumControllPage : GUIControllerBase
{
	private GameObject backObj;
	private Vector3 tempPos;
	public UIButton OpenBut;
	public UIButton mCloseBtn;
	public SpriteText mTitle;
	
	public SpriteText MessegeText;
	
	public void Init()
	{
		// 오픈 하기 
		OpenBut.Text = Singleton<LanguageMgr>.instance.GetEtc( 50200 ).explanation;  
		
		// 북 주예요 
		SetText_shadow( mTitle, Singleton<LanguageMgr>.instance.GetEtc( 50237 ).explanation );
		
		// 팜을 정하지 앟았어요 
		MessegeText.Text = Singleton<LanguageMgr>.instance.GetEtc( 50238 ).explanation;
	}
	
	public void Close(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}
		
		SoundMgr.instance.StopClip( );
		SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
		
      	if( Camera.main != null )
		{
			MainCameraController cont = Camera.main.GetComponent<MainCameraController>();
			if( cont != null )
			{
				cont.isFreezed = false;
			}
		}	

		Destroy( gameObject );
	}

	// Use this for initialization
	void Start () 
	{
		Init();
        if (Camera.main != null)
        {
            MainCameraController cont = Camera.main.GetComponent<MainCameraController>();
            if (cont != null)
            {
                cont.isFreezed = true;
            }
        }
		
		mCloseBtn.SetInputDelegate(Close);
	}

	/// <summary>
	/// The camera is also unfrozen here, so it is released even when the page is destroyed without
	/// Close.
	/// </summary>
	protected override void OnDestroy()
	{
        if (Camera.main != null)
        {
            MainCameraController cont = Camera.main.GetComponent<MainCameraController>();
            if (cont != null)
            {
                cont.isFreezed = false;
            }
        }

		base.OnDestroy( );
	}
}
