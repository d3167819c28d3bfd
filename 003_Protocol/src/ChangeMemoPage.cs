/*
 * Lets the player edit the short account memo. Start fills the field and labels from the stored
 * account memo and from localized text. A commit in the field and a tap on the change button both
 * go through SendMemo. SendMemo filters the text and sends it to the server; when the reply
 * callback runs, it updates the local account, refreshes an open profile page and destroys this
 * page.
 */
using UnityEngine;

public class ChangeMemoPage : GUIControllerBase 
{
	string nowMemo;
	
	public UITextField memoField;
	public BTButton background;
	public BTButton changeBtn;
	public BTButton exitBtn;
	public SpriteText firstShowText;
	/// <summary>
	/// Cleared on the first focus, so FocusDelegate overwrites the field only once and later
	/// focuses keep what the player typed.
	/// </summary>
	bool isFirstEdit = true;
	
	void Start()
	{
		UserInfo.UserAccountInfo info = UserInfo.instance.account;
		nowMemo = info.memo;
		
		exitBtn.SetInputDelegate(CloseMemoPage);
		
		SpriteText shadowText = background.spriteText.transform.FindChild("shadow").GetComponent<SpriteText>();
		EtcLocale titleLocale = Singleton<LanguageMgr>.instance.GetEtc(50271);
		string title = titleLocale.explanation;
		background.Text = title;
		shadowText.Text = title;
		changeBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50155).explanation;
		
		changeBtn.SetInputDelegate(SendChangeMemo);
		
		memoField.SetCommitDelegate(CommitDelegate);
		memoField.maxLength = 30;
		memoField.Text = UserInfo.instance.account.memo;
		memoField.controlIsEnabled = true;
		
		// An empty or whitespace-only memo puts localized hint text on the field's sprite text
		// instead.
		if(memoField.Text.Trim().Length<1)
			memoField.spriteText.Text = Singleton<LanguageMgr>.instance.GetEtc(50225).explanation;
		
		memoField.AddFocusDelegate(FocusDelegate);
	}
	
	void CommitDelegate(IKeyFocusable control)
	{
		SendMemo();
	}
	
	void SendChangeMemo(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		else
		{
			SendMemo();
		}
	}

	private void SendMemo()
	{
		//길이 체크
		if(memoField.Content.Trim().Length > 30)	
		{
			return;
		}
		
		// Input over 30 trimmed characters has already returned above without feedback, before the
		// busy indicator is turned on.
		EZGUIController.instance.IsIndiCator(true);
		
		// 욕설  필터링 
		memoField.Text = Singleton<LanguageMgr>.instance.ReplaceFilterWord(memoField.Text); 
		
        ProtocolMgr.instance.userProtocol.ReqSetMemo(memoField.Content.Trim(), 
        delegate{
            UserInfo.instance.account.memo = memoField.Content;
			
			// 비고 부분 갱신 
			ProfilePage profilePage = ManagerBase<UIFullController>.instance.GetPage<ProfilePage>("UI_Prefab/PopupObject_Profile");
			if(profilePage !=null) {
				profilePage.SetMemoData(memoField.Content);
			}
			
			// Destroy is deferred to the end of the frame, so the indicator is still hidden by the
			// next line.
			Destroy(gameObject);
            EZGUIController.instance.IsIndiCator(false);

			}
		);
	}

	string ValidationDelegate(UITextField field, string text, ref int insertionPoint)
	{		
		field.Text = string.Empty;
		return text;
	}
	
	void FocusDelegate(UITextField field)
	{
		if(isFirstEdit){
			field.Text = nowMemo;
			isFirstEdit = false;
		}	
	}
	
	void CloseMemoPage(ref POINTER_INFO ptr)
	{
		if(ptr.evt!=POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		else
		{
			Destroy(gameObject);		
		}
	}
}
