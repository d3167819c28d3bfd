/*
 * Shows a board popup (notice, guest board or reply) set up through chained setters that return
 * this. SetObject must come first: it caches the main camera, binds both buttons and sets mType.
 * mType decides whether SetExplanation fills an editable text field (Add) or a scrolling read-only
 * text (Okay). SetNameType picks the title and the empty-content hint. A tap on either button
 * plays the select sound, re-enables picking, unfreezes the camera outside the Login scene, runs
 * that button's callback once and destroys the popup.
 */
using UnityEngine;

public class PopupTypeBoard : GUIControllerBase
{

	private int tempCount = 0;

	public System.Action button1Click;
	
	public System.Action exitClick;

	public UIButton exitButton;
	public UIButton button1;
	
	public SpriteText titleName;
	public SpriteText explamation;
	public SpriteText buttonName;
	
	public BTButton backgroudField;
	
	public UITextField mTextField;
	
	/// <summary>
	/// Getposition and GetVector2 write into these fields and return them. Vector3 and Vector2 are
	/// structs, so callers receive copies.
	/// </summary>
	private Vector3 tempPos = Vector3.one;
	private Vector2 defaultPos;
	
	private PopUpBoardType mType;
	private PopUpBoardNameType mNameType;
	
	/// <summary>
	/// Captured in SetObject and used by both click handlers. It is null if no main camera existed
	/// at that time.
	/// </summary>
	private Camera mainCam;
	
	private string resHour;
	private string resMin;
	private string resSec;

	public UIScrollList scrolllist;
	public UIListItemContainer itemcontainer;

	public SimpleSprite basepic;
	
	public SpriteText mEmptyText;
	
	public void SetNameType(PopUpBoardNameType nameType)
	{
		mNameType = nameType;
		
		// A value that matches none of these three types leaves the title and the empty hint
		// unchanged.
		if(mNameType == PopUpBoardNameType.Notice)
		{
			SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(50638).explanation);
			mEmptyText.Text = Singleton<LanguageMgr>.instance.GetEtc(50639).explanation;
		}
		else if(mNameType == PopUpBoardNameType.GuestBoard)
		{
			SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(50157).explanation);
			
			mEmptyText.Text = Singleton<LanguageMgr>.instance.GetEtc(50726).explanation;
		}
		else if(mNameType == PopUpBoardNameType.Reply)
		{
			SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(50311).explanation);
			
			mEmptyText.Text = Singleton<LanguageMgr>.instance.GetEtc(50677).explanation;
		}
	}
	
	public PopupTypeBoard SetObject(PopUpBoardType type)
	{
		if(Camera.main != null )
		{
			mainCam = Camera.main;
		}
		else
		{
			mainCam = null;
		}
		mType = type;
		
		button1.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		
		exitButton.SetInputDelegate (onExitClick);
		button1.SetInputDelegate (onButton1Click);
		
		switch(mType)
		{
		// Add shows the editable background field and hides the scroll list. Okay does the
		// opposite.
		case PopUpBoardType.Add:
			backgroudField.gameObject.SetActiveRecursively (true);
			scrolllist.gameObject.SetActiveRecursively (false);
			itemcontainer.gameObject.SetActiveRecursively (false);
			break;
		case PopUpBoardType.Okay:
			backgroudField.gameObject.SetActiveRecursively (false);
			scrolllist.gameObject.SetActiveRecursively (true);
			itemcontainer.gameObject.SetActiveRecursively (true);
			break;
		}

		// The empty hint starts hidden. SetExplanation shows it only when Add mode receives empty
		// text.
		mEmptyText.gameObject.SetActiveRecursively(false);

		return this;
	}
	
	void Start ()
	{
		
	}

	public PopupTypeBoard SetTitle( string title )
	{
		SetTitle(title, new Color(73.0f, 56.0f, 40.0f, 1.0f));
		return this;
	}

	public PopupTypeBoard SetTitle( string title, Color color )
	{
		titleName.Hide (false);
		titleName.Text = title;

		titleName.Color = color;
		return this;
	}

	public PopupTypeBoard SetExplanation( string explanation )
	{
		
		// Relies on mType from SetObject. If SetObject was never called, mType keeps its default
		// value.
		switch(mType)
		{
		case PopUpBoardType.Add:
			mTextField.Text = explanation;
			
			// An empty explanation shows the hint. FocusDelegate hides it on focus, and
			// CommitDelegate shows it again if the committed content is empty.
			if(explanation == string.Empty)
			{
				mEmptyText.gameObject.SetActiveRecursively(true);
			}
			
			mTextField.AddFocusDelegate( FocusDelegate );
			mTextField.SetCommitDelegate( CommitDelegate );
			break;
		case PopUpBoardType.Okay:
			explamation.Text = explanation;
			
			// Scales the background's current height by the displayed line count, so three lines
			// triple it. A second call would scale the already enlarged height.
			basepic.SetSize(basepic.width ,  basepic.height * explamation.GetDisplayLineCount ());
			
			// The container rescans its children after the text change, and is then added to the
			// scroll list before the camera is refreshed.
			itemcontainer.ScanChildren();
			scrolllist.AddItem(itemcontainer);
			
			scrolllist.UpdateCamera();
			break;
		}
		
		return this;
	}

	void FocusDelegate( UITextField field )
	{
		if(mEmptyText.gameObject.active)
			mEmptyText.gameObject.SetActiveRecursively (false);
	}

	void CommitDelegate (IKeyFocusable field )
	{

		if(field.Content == string.Empty)
			mEmptyText.gameObject.SetActiveRecursively (true);
	}
	
	public PopupTypeBoard SetButtonType (ButtonType type)
	{	
		if(type == ButtonType.add)
		{
			buttonName.Text =Singleton<LanguageMgr>.instance.GetEtc(50223).explanation;
		}
		
		if(type == ButtonType.okay)
		{
			buttonName.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		}
		
		// Replaces any callback assigned earlier. This one only restores picking and camera input,
		// and it reads Camera.main directly instead of the cached mainCam.
		button1Click = () => {
			
			if (!PickController.instance.enabled)
			{
				PickController.instance.enabled = true;
				if (Camera.main.GetComponent<CameraController>()!=null && GlobalSceneController.instance.currentScene != SceneType.Login)
				{
					Camera.main.GetComponent<CameraController>().isFreezed=false;
				}
			}
			
			return;
		};
		
		return this;
	}
	
	public PopupTypeBoard SetButtonNumber (int number)
	{
		// Numbers other than 0 and 1 leave the button's visibility unchanged.
		switch(number)
		{

		case 0:	
			button1.Hide(true);
			
			buttonName.Hide(true);
			break;
		case 1:
			
			button1.Hide (false);
			
			buttonName.Hide(false);
			break;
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

	Vector2 GetVector2(float x ,float y)
	{
		defaultPos.x = x;
		defaultPos.y = y;
		
		return defaultPos;
	}

	private void onExitClick(ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			if (!PickController.instance.enabled)
			{
				PickController.instance.enabled = true;
				if ( null != mainCam  && mainCam.GetComponent<CameraController>()!=null && GlobalSceneController.instance.currentScene != SceneType.Login)
				{
					mainCam.GetComponent<CameraController>().isFreezed=false;
				}
			}
			
			// The callback runs before Destroy and is then cleared, so it fires at most once.
			if (exitClick != null)
			{
				exitClick();
				exitClick = null;
			}
			GameObject.Destroy(this.gameObject);
		}
	}
	
	void onButton1Click(ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			if (!PickController.instance.enabled)
			{
				PickController.instance.enabled = true;
				if ( null != mainCam && mainCam.GetComponent<CameraController>()!=null && GlobalSceneController.instance.currentScene != SceneType.Login)
				{
					mainCam.GetComponent<CameraController>().isFreezed=false;
				}
			}
			
			if (button1Click != null)
			{
				button1Click();
				button1Click = null;
			}
			
			GameObject.Destroy(this.gameObject);
		}
	}
}
