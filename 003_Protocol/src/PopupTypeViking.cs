/*
 * Builds the popup shown for a tapped viking object. SetObject stores the friend index, name and
 * hero type, labels the buttons, and fills class, level, name and points from children of the
 * passed object rather than the popup. It then wires the exit, letter and visit buttons. Exit
 * re-enables picking and closes the popup. Letter opens a talk letter box for the stored friend
 * and leaves the popup open. Visit sends a visit request, closes the popup and unfreezes the
 * camera. FoFAdd is labelled but always disabled.
 */
using UnityEngine;

public class PopupTypeViking : GUIControllerBase 
{
	const int MaxHero = 5;
	GameObject obj;
	GameObject FriendLatterPage;
	
	long fidx;
	string objName;
	int heroType;
	public UIButton 		exitButton;

	public UIButton 		letterbutton;
	public UIButton 		visit;
	public UIButton 		FoFAdd;

	public SimpleSprite		photoImage;
	
	public SpriteText		classText;

	/// <summary>
	/// 바이킹 오브젝트를 눌렀을때 팝업
	/// </summary>
	public PopupTypeViking SetObject(GameObject _obj, long _fidx, int _heroType, string _name, int lv,int both, int point )
	{	
		
		// The object must be stored before the setters below, because each one searches obj's
		// children.
		obj = _obj;
		fidx = _fidx;
		objName = _name;
		heroType = _heroType;
		
		InitBtn(both);
		SetClass(heroType);
		SetLevel(lv);
		SetName(objName);
		SetPoint(point);
		
		// FoFAdd gets no input delegate.
		exitButton.SetInputDelegate(ExitClick);
		
		letterbutton.SetInputDelegate(LetterClick);
		
		visit.SetInputDelegate(VisitClick);
		
		return this;
	}
	
	void InitBtn(int both)
	{
		SetText(letterbutton, 50220);
		SetText(visit, 50038);
		SetText(FoFAdd, 50221);
		// The letter button is enabled only when both is 2; any other value disables it.
		if( both == 2 )
			letterbutton.controlIsEnabled = true;
		else
			letterbutton.controlIsEnabled = false;
		FoFAdd.controlIsEnabled = false;
	}
	
	void SetText( UIButton btn, int number )
	{
		btn.Text = Singleton<LanguageMgr>.instance.GetEtc(number).explanation;
	}
	
	public void SetClass( int _HeroType )
	{
		// "classImage" is searched under obj, not under this popup.
		UIStateToggleBtn obj_HeroType = obj.transform.FindChild("classImage").gameObject.GetComponent<UIStateToggleBtn>();

		GetHeroText( _HeroType );

		// A hero type of zero or less disables the class toggle; otherwise the toggle state is the type
		// minus one, so type 1 selects state 0.
		if(_HeroType <= 0)
		{
			obj_HeroType.controlIsEnabled = false;
		}
		else
		{
			obj_HeroType.controlIsEnabled = true;
			obj_HeroType.SetToggleState( _HeroType - 1 );
			GetHeroText( _HeroType );
		}
	}
	public void SetName(string _name)
	{
		SpriteText obj_name = obj.transform.FindChild("IdText").gameObject.GetComponent<SpriteText>();
		obj_name.Text = _name;
	}
	public void SetPoint(int point)
	{
		BTButton obj_pt = obj.transform.FindChild("Pointbase").gameObject.GetComponent<BTButton>();
		// For example, a point value of 30 shows the localized prefix followed by "30".
		obj_pt.Text = Singleton<LanguageMgr>.instance.GetEtc(50222).explanation + point.ToString();
	}
	
	public void SetLevel(int _lv)
	{
		SpriteText obj_lv = obj.transform.FindChild("LevelText").gameObject.GetComponent<SpriteText>();
		// For example, 12 shows "LV.12".
		obj_lv.Text = "LV."+_lv.ToString();
	}
	
	void ExitClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if( !ManagerBase<PickController>.instance.enabled ) 
			{
				// Unlike the visit handler, exit does not unfreeze the camera.
				ManagerBase<PickController>.instance.enabled = true;
			}

			Destroy(gameObject);
		}
	}
	
	void LetterClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			// The popup stays open; the letter box gets the stored fidx and name.
			ManagerBase<UIFullController>.instance.CreateLatterBox(LatterPageType.TalkLatterPage, fidx, objName);
		}
	}
	
	void VisitClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Sends the index held in GameInfo's friendIdx; the fidx given to SetObject is used
			// only by the letter box.
			ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(Singleton<GameInfo>.instance.friendIdx);
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so this camera unfreeze still runs.
			if(Camera.main != null && Camera.main.GetComponent<CameraController>() != null)
				Camera.main.GetComponent<CameraController>().isFreezed = false;
		}
	}
	
	void GetHeroText( int Count )
	{

		// Values outside 0–5 leave the class text unchanged, and 0 sets a single space.
		switch ( Count ) 
		{
		case 0 :
			classText.Text = " ";
			break;
		case 1 :
			classText.Text = Singleton<LanguageMgr>.instance.GetEtc(50137).explanation;
			break;
		case 2 :
			classText.Text = Singleton<LanguageMgr>.instance.GetEtc(50122).explanation;
			break;
		case 3 :
			classText.Text = Singleton<LanguageMgr>.instance.GetEtc(50142).explanation;
			break;
		case 4 :
			classText.Text = Singleton<LanguageMgr>.instance.GetEtc(50132).explanation;
			break;
		case 5 :
			classText.Text = Singleton<LanguageMgr>.instance.GetEtc(50127).explanation;
			break;
		}	
	}
	
}
