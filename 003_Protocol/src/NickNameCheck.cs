/*
 * A nickname dialog. Each edit of the text field passes through SetFieldText, which lowercases the
 * text, disables the OK button, and enables the search button only for 3 to 10 characters that
 * pass GameInfo's character check. The search button or a keyboard commit sends an ID check, and
 * IDCheckComplete enables OK only when the server result is 0 and the text has no space. OK sends
 * the change request. IDChange then stores the new nickname, saves login data locally, shows a
 * message whose callback is NickEvent, and destroys the dialog.
 */
using System;


public class NickNameCheck : GUIControllerBase
{
	#region const
	/// <summary>
	/// Longest nickname accepted. The shortest, 3, is written inline in SetFieldText and
	/// SearchCommit.
	/// </summary>
	const int MaxLength = 10;
	#endregion

	#region EXPLICIT PROPERTIES
	public UIButton searchButton;
	public UIButton okayButton;

	public UITextField searchTextField;
	public SpriteText enableNick;
	public SpriteText title;
	public SpriteText shadow;
	public SpriteText explanation;
	public SpriteText nickExplain;

    /// <summary>
    /// Handed to the confirmation message in IDChange. It stays null unless a caller sets it before
    /// the change completes.
    /// </summary>
    public System.Action NickEvent = null;
	#endregion
	
    #region MONOBEHAVIOUR METHODS
    void init()
    {
        enableNick.Text = string.Empty;

        title.Text = (Singleton<LanguageMgr>.instance.GetEtc(50469)).explanation;
        shadow.Text = (Singleton<LanguageMgr>.instance.GetEtc(50469)).explanation;

		searchButton.SetInputDelegate(SearchButtonClick);
        searchTextField.SetCommitDelegate(SearchCommit);
		searchTextField.SetValidationDelegate(SetFieldText);

        okayButton.SetInputDelegate(OkayButtonClick);
    }

    /// <summary>
    /// Both buttons start disabled, so nothing can be sent until SetFieldText has seen valid text.
    /// </summary>
    void Start()
    {
        init();

        // Assumes the scene holds a GameObject named "EtceteraManager" with an
        // EtceteraEventCallBack component.
        UnityEngine.GameObject.Find("EtceteraManager").GetComponent<EtceteraEventCallBack>().StopTimeOver();

        nickExplain.Text = (Singleton<LanguageMgr>.instance.GetEtc(50182)).explanation;
        searchButton.Text = (Singleton<LanguageMgr>.instance.GetEtc(50183)).explanation;
        explanation.Text = (Singleton<LanguageMgr>.instance.GetEtc(50184)).explanation;
        okayButton.Text = (Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok)).explanation;

		okayButton.controlIsEnabled = false;
		searchButton.controlIsEnabled = false;
    }

    private void ExitClick(ref POINTER_INFO ptr)
    {
        if ( ptr.targetObj.gameObject == ManagerBase<PickController>.instance.firstUI )
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                Destroy(this.gameObject);
            }
        }
    }
    #endregion
	
	#region StarterMethods
	public void SearchButtonClick(ref POINTER_INFO ptr)
	{

		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			EZGUIController.instance.IsIndiCator(true);
            // Sends without rechecking the text, since only SetFieldText enables this button, and
            // only after the text passes its checks.
            ProtocolMgr.instance.userProtocol.ReqIDCheck(searchTextField.GetComponent<UITextField>().spriteText.Text, IDCheckComplete);
        }
	}

	public void SearchCommit(IKeyFocusable field)
	{
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        // Commit from the keyboard skips the request for text that fails the character or length check.
        string commitText = searchTextField.GetComponent<UITextField>().spriteText.Text;
        if(commitText.Length < 3 || commitText.Length > MaxLength || !Singleton<GameInfo>.instance.IdCharacterCheck(commitText))
        {
            return;
        }
		EZGUIController.instance.IsIndiCator(true);
        ProtocolMgr.instance.userProtocol.ReqIDCheck(searchTextField.GetComponent<UITextField>().spriteText.Text, IDCheckComplete);		
	}
	
	/// <summary>
	/// Called when the ID check answers, and reads the result the protocol stored. The indicator
	/// turned on by the search is turned off in both branches.
	/// </summary>
	void IDCheckComplete()
	{
		int resultValue = ProtocolMgr.instance.userProtocol.idCheckResult;
		if (resultValue == 0 && !searchTextField.Text.Contains(" "))
		{
			enableNick.Text = (Singleton<LanguageMgr>.instance.GetEtc(50596)).explanation;
			okayButton.controlIsEnabled = true;
        }
		else
		{
			enableNick.Text = (Singleton<LanguageMgr>.instance.GetEtc(50595)).explanation;
			okayButton.controlIsEnabled = false;
		}
		
		EZGUIController.instance.IsIndiCator(false);
	}

	
	public void OkayButtonClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			EZGUIController.instance.IsIndiCator(true);
			ProtocolMgr.instance.userProtocol.ReqIDChange(searchTextField.Text, IDChange);
		}
	}
	
	void IDChange()
	{
        Singleton<UserInfo>.instance.account.nickname = this.searchTextField.spriteText.Text;
       
        // Saves the protocol's username and password joined by a comma.
        UserInfo.SetLoginDataFromLocal(ProtocolMgr.instance.userProtocol.username + "," + ProtocolMgr.instance.userProtocol.passwd);
				
		PopupTypeWarning popup = GUIPopupController.instance.CreateErrorMessageBox((Singleton<LanguageMgr>.instance.GetEtc(50470)).explanation, (Singleton<LanguageMgr>.instance.GetEtc(50609)).explanation, NickEvent, null, null);
        Destroy(popup.exitButton.gameObject);
		
		EZGUIController.instance.IsIndiCator(false);
        Destroy(this.gameObject);
	}

	/// <summary>
	/// Validation delegate for the field: it runs on each change and returns the text the field
	/// keeps. Any edit disables OK, so a name must be checked again after it changes. Text over 10
	/// characters, or text failing the character check, shows the same message as a failed ID
	/// check. Text under 3 characters only disables search. Example: "Abcd" enables search and is
	/// returned as "abcd".
	/// </summary>
	private string SetFieldText(UITextField field, string text, ref int insertionPoint)
	{
        if (okayButton.controlIsEnabled)
            okayButton.controlIsEnabled = false;
		
		if(text.Length > MaxLength)
		{		
            if (searchButton.controlIsEnabled)
                searchButton.controlIsEnabled = false;

            enableNick.Text = (Singleton<LanguageMgr>.instance.GetEtc(50595)).explanation;
		}
		else if(text.Length < 3)
		{
            if (searchButton.controlIsEnabled)
                searchButton.controlIsEnabled = false;
		}
        else if (!Singleton<GameInfo>.instance.IdCharacterCheck(text))
        {
            if (searchButton.controlIsEnabled)
                searchButton.controlIsEnabled = false;

            enableNick.Text = (Singleton<LanguageMgr>.instance.GetEtc(50595)).explanation;
        }
		else
		{
            if (!searchButton.controlIsEnabled)
                searchButton.controlIsEnabled = true;

			enableNick.Text = string.Empty;
		}

        // translated string to lower
        text = text.ToLower();
        return text;
	}
	#endregion
   
}
