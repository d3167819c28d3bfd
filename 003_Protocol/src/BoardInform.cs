/*
 * Edits the message shown on a board object placed in the land. SetBoardObject receives the board
 * and its current text, builds a scaled preview from the prefab for the board's type, and mirrors
 * the input into the preview's text. Both the send button and the keyboard's commit go through a
 * filtered confirm popup, whose okay runs SendMessageText to check the text and pass it to
 * LandMgr. Leaving through exit or a successful send re-enables PickController and unfreezes the
 * camera controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoardInform : GUIControllerBase
{
    private GameObject blackSkin;

    public UIButton sendButton;
    public UIButton exitButton;
    public UITextField contentText;
    public SpriteText m_SampleText;

    private GameObject boardObject;
    public GameObject obj;
    public GameObject descText;
    private string descTextMsg1;
    private string descTextMsg2;

    private static System.Action wi;

    void Start()
    {
        sendButton.SetInputDelegate(SendButtonClick);
        exitButton.SetInputDelegate(ExitButtonClick);
        contentText.SetCommitDelegate(SendMessageByDone);
        // The field accepts 28 characters, but the validation delegate added in SetBoardObject
        // keeps only the first 14.
        contentText.maxLength = 28;

        descText.transform.FindChild("Text1").GetComponent<SpriteText>().Text = descTextMsg1 = Singleton<LanguageMgr>.instance.GetEtc(50333).explanation;
        descText.transform.FindChild("Text2").GetComponent<SpriteText>().Text = descTextMsg2 = Singleton<LanguageMgr>.instance.GetEtc(50334).explanation;

        SetText_shadow(transform.FindChild("Title").GetComponent<SpriteText>(), Singleton<LanguageMgr>.instance.GetEtc(50356).explanation);
        sendButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50357).explanation;
    }

    /// <summary>
    /// If tmpStr equals the board's default notice text, the field starts empty, so editing begins
    /// from a blank message.
    /// </summary>
    public void SetBoardObject(GameObject _obj, string tmpStr)
    {
        obj = _obj;
        if (Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.boardText).explanation == tmpStr)
        {
            contentText.Text = string.Empty;
        }
        else
        {
            contentText.Text = tmpStr;
        }

        // Any earlier preview is destroyed so that a repeated call leaves a single preview.
        if (boardObject != null)
            DestroyObject(boardObject);

        BoardTooltipPage boarddata = obj.GetComponent<BoardInfo>().boardTooltip;

        int InitBoard = (int)boarddata.BoardType;

        // The prefab name is built from the board type, e.g. type 3 loads UI_Prefab/board_3.
        string boardfile = "board_" + InitBoard;
        Debug.Log("BoardPrefab_UI  =   " + boardfile);


        boardObject = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/" + boardfile)) as GameObject;
        boardObject.transform.parent = gameObject.transform;
        boardObject.transform.localPosition = new Vector3(0, 51, -6);
        boardObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        // The preview and its Background and Text children move to the page's layer so they are
        // drawn with the page.
        boardObject.layer = gameObject.layer;
        boardObject.transform.Find("Background").gameObject.layer = gameObject.layer;
        boardObject.transform.Find("Text").gameObject.layer = gameObject.layer;

        m_SampleText = boardObject.transform.Find("Text").GetComponent<SpriteText>();
        contentText.AddValidationDelegate(HandleHandleValidationDelegatedel);
        contentText.AddFocusDelegate(FocusDelegate);
        m_SampleText.Text = contentText.Text;
    }

    /// <summary>
    /// Runs on each edit: text of 14 or more characters is cut to its first 14 (e.g. 20 typed
    /// characters keep 14), and the preview shows the result.
    /// </summary>
    private string HandleHandleValidationDelegatedel(UITextField field, string text, ref int insertionPoint)
    {
        string resultString = string.Empty;
        if (text.Length >= 14)
        {
            resultString = text.Substring(0, 14);
        }
        else
        {
            resultString = text;
        }

        m_SampleText.Text = resultString;
        Debug.Log("string = " + resultString);
        return resultString;
    }

    /// <summary>
    /// Hides the two description lines once the field gets focus.
    /// </summary>
    private void FocusDelegate(UITextField field)
    {
        descText.SetActiveRecursively(false);
    }

    /// <summary>
    /// Re-enables PickController and unfreezes the camera controller, then destroys the preview and
    /// the page.
    /// </summary>
    private void ExitButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!ManagerBase<PickController>.instance.enabled && Camera.main.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
                Camera.main.GetComponent<CameraController>().isFreezed = false;

            ManagerBase<PickController>.instance.enabled = true;
            Camera.main.GetComponent<CameraController>().isFreezed = false;
            DestroyObject(boardObject);

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Send taps and keyboard commits both open the confirm popup, passing the text length read at
    /// that moment.
    /// </summary>
    private void SendButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            CreateSetTextPopup(contentText.Text.Length);
        }
    }

    private void SendMessageByDone(IKeyFocusable field)
    {
        CreateSetTextPopup(field.Content.Length);
    }

    /// <summary>
    /// Replaces filtered words in the field, refreshes the preview and asks for confirmation. Only
    /// okay calls SendMessageText, with the length captured before filtering.
    /// </summary>
    private void CreateSetTextPopup(int nTextLength)
    {
        contentText.Text = Singleton<LanguageMgr>.instance.ReplaceFilterWord(contentText.Text);
        m_SampleText.Text = contentText.Text;

        PopupTypeMakeWarning_BoardConfirm popup = GUIPopupController.instance.CreateBoardConfirm(Singleton<LanguageMgr>.instance.GetEtc(50356).explanation, Singleton<LanguageMgr>.instance.GetEtc(50332).explanation, ()=> SendMessageText(nTextLength), null, null);
        popup.SetButtonType(new ButtonType[] { ButtonType.okay, ButtonType.cancel });
        popup.SetBoardMsg(contentText.Text);
    }

    private void ResetMessageText()
    {
    }

    /// <summary>
    /// Runs after the user confirms; text with quotes is rejected before input is locked.
    /// </summary>
    void SendMessageText(int nTextLength)
    {
        if (!IsValid(contentText.Text))
        {
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50331).explanation, () => { }, null, null);
            return;
        }

		// Input is locked and a coroutine unlocks it after 0.5 s. This blocks repeated taps, and
		// the error branches and the closing branch also unlock it at once.
		UIManager.instance.LockInput();
		StartCoroutine (this.Unlock());

        // An empty message shows an error and keeps the page open.
        if (nTextLength == 0)
        {
			UIManager.instance.UnlockInput();
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50592).explanation, null, null, null);
        }
        else if (contentText.spriteText.GetDisplayLineCount() < 3)
        {
            // Text that lays out in fewer than 3 lines is sent to LandMgr with the board object,
            // then the page closes; 3 or more lines reach the error below instead.
            EZGUIController.instance.IsIndiCator(true);
			if (!ManagerBase<PickController>.instance.enabled && Camera.main.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
			{
				Camera.main.GetComponent<CameraController>().isFreezed = false;
			}

            ManagerBase<LandMgr>.instance.SendBoardText(obj, contentText.text);
			ManagerBase<PickController>.instance.enabled = true;
			Camera.main.GetComponent<CameraController>().isFreezed = false;
			UIManager.instance.UnlockInput();
            Destroy(gameObject);
        }
        else
        {
			UIManager.instance.UnlockInput();
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50671).explanation, null, null, null);
        }
    }

    /// <summary>
    /// Rejects any text holding a double or single quote, e.g. it's fails.
    /// </summary>
    public bool IsValid(string value)
    {
        if (value.Contains("\"") || value.Contains("'"))
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Coroutine started by SendMessageText. A coroutine stops when its GameObject is destroyed,
	/// which the success branch does right after unlocking.
	/// </summary>
	public IEnumerator Unlock()
	{
		yield return new WaitForSeconds (0.5f);
		UIManager.instance.UnlockInput ();
	}
}
