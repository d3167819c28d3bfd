/*
 * Shows a daily gate-notice popup that pages through notice images in a scroll list. Start fills
 * the labels and wires the delegates, then builds the notice panels and the numbered page buttons,
 * in that order. setNoticePanel keeps only notices that are active now and match this domain and
 * game. Scroll paging calls ShowPage to mark the current page button, and a tapped page button
 * scrolls to its notice. A tap on a notice opens that notice's detail link.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupTypeCyronexGate_Notice : GUIControllerBase {
	private const int MaxLineCount = 2;
	
	public BTButton m_BackGround;
	public BTButton m_ExitButton;
	public UIStateToggleBtn mShowBtn;
	public SimpleSprite mCheckPic;
	public SpriteText mShowTitle;
	public SpriteText mShowTitleBase;// 그림자
	public List<GameObject> mPageButtonList;
	public GateNoticeScroll mNoticeScroll;
	
	void Start() {
		// The title and its shadow copy get the same localized string so the shadow lines up with
		// the text.
		mShowTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.showNoticeAtOnceADay).explanation;
		mShowTitleBase.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.showNoticeAtOnceADay).explanation;
		mCheckPic.gameObject.SetActiveRecursively(false);
		mShowBtn.SetInputDelegate(ToDayShowClick);
		m_ExitButton.SetInputDelegate(ExitButtonClick);
		mNoticeScroll.ShowCurrentPage = ShowPage;
		mNoticeScroll.SetValueChangedDelegate(ScrollClick);
		// Panels must be built first: setPageButton makes one button per scroll item, so it reads
		// mNoticeScroll.Count.
		setNoticePanel();
		setPageButton();
	}

	private void setNoticePanel() {
		mNoticeScroll.ClearList(true);
		foreach(KeyValuePair<long, SceneController.GateNotice> kvp in GlobalSceneController.instance.gateNoticeList) {
			SceneController.GateNotice notice = kvp.Value;
			// The local time is formatted as a 14-digit yyyyMMddHHmmss number and compared
			// inclusively against beginDate and endDate, so both stored dates must use the same
			// numeric form.
			if(double.Parse(System.DateTime.Now.ToString("yyyyMMddHHmmss")) >= notice.beginDate && double.Parse(System.DateTime.Now.ToString("yyyyMMddHHmmss")) <= notice.endDate) {
				// An empty domain or game acts as a wildcard; otherwise the match ignores case.
				if(notice.domain == string.Empty || string.Compare(notice.domain, GlobalSceneController.instance.mDomainCode, true) == 0) {
					if(notice.game == string.Empty || string.Compare(notice.game, GlobalSceneController.instance.mGameCode, true) == 0) {
						GameObject newPanel = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/GateNotice/CyronexNoticePanel")) as GameObject;
						NetworkBase.getInstance().LoadNoticeImage(notice.contents, newPanel.transform.FindChild("Image"));
						BTButton button = newPanel.transform.FindChild("Image/ImageBackground").GetComponent<BTButton>();
						// The notice is stored on the background button so ScrollClick can read it
						// back from LastClickedControl.Data.
						button.data = notice;
						newPanel.GetComponent<CyronexNoticePanel>().detailLink = notice.detailLink;
						mNoticeScroll.AddItem(newPanel);

					}
				}
			}
		}

		// With no matching notice the popup removes itself; Unity defers Destroy, so setPageButton
		// still runs afterwards and creates no buttons.
		if(mNoticeScroll.Count < 1) {
			Destroy(gameObject);
		}
	}
	private void setPageButton() {
		for(int i = 0; i < mNoticeScroll.Count; ++i) {
			GameObject newPageButton = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/GateNotice/PageButton")) as GameObject;
			newPageButton.transform.parent = this.gameObject.transform;
			BTButton pageButton = newPageButton.transform.FindChild("Base").GetComponent<BTButton>();
			// uidx holds the zero-based scroll index that PageButtonClick scrolls to, while the
			// label is one-based.
			pageButton.uidx = (uint)i;
			pageButton.Text = (i + 1).ToString();
			pageButton.SetInputDelegate(PageButtonClick);
			mPageButtonList.Add(newPageButton);
		}

		// Centres the row on x = 0 with 90 between buttons. For 3 buttons posx = -90, giving -90,
		// 0 and 90. For 4 buttons posx = -180 + 45 = -135, giving -135, -45, 45 and 135.
		float posx = 0;
		bool bleft = mNoticeScroll.Count % 2 == 1 ? true : false;
		if(mNoticeScroll.Count > 1) {
			posx -= PageBtnOffset * (mNoticeScroll.Count / 2);
			if(mNoticeScroll.Count % 2 == 0) {
				posx += 45.0f;
			}
		}

		for(int i = 0; i < mPageButtonList.Count; ++i) {
			mPageButtonList[i].transform.position = new Vector3(posx + PageBtnOffset * i, mPageButtonList[i].transform.position.y, mPageButtonList[i].transform.position.z);
		}
	}

	#region button func
	private void ExitButtonClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			mNoticeScroll.DeleteItemsTex();
			Destroy(this.gameObject);
		}
	}
	private void ToDayShowClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			UIStateToggleBtn btn = ptr.targetObj.transform.GetComponent<UIStateToggleBtn>();

			if(btn.StateNum == 0) {
				Singleton<OptionMgr>.instance.SetGateNoticePopup(true);
				mCheckPic.gameObject.SetActiveRecursively(true);
			}
			if(btn.StateNum == 1) {
				Singleton<OptionMgr>.instance.SetGateNoticePopup(false);
				mCheckPic.gameObject.SetActiveRecursively(false);
			}
		}
	}
	/// <summary>
	/// Num is the zero-based page reported by the scroll. It is matched against each button's
	/// one-based label, and the current page's button is disabled while the others are set back to
	/// normal.
	/// </summary>
	private void ShowPage(int Num) {
		foreach(GameObject p in mPageButtonList) {
			BTButton b = p.transform.FindChild("Base").GetComponent<BTButton>();
			if(Num + 1 == int.Parse(b.Text)) {
				b.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			else {
				b.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		}
	}
	private void PageButtonClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			BTButton p = (BTButton)ptr.targetObj;
			// Turns the stored uidx back into an item index; 0.3f is passed through to
			// ScrollToItem.
			mNoticeScroll.ScrollToItem((int)p.uidx, 0.3f);
		}
	}
	private const int PageBtnOffset = 90;
	#endregion

	private void ScrollClick(IUIObject obj) {
		// Controls with no attached notice are ignored.
		if(mNoticeScroll.LastClickedControl.Data == null) return;
		SceneController.GateNotice data = (SceneController.GateNotice)mNoticeScroll.LastClickedControl.Data;
		Application.OpenURL(data.detailLink);
	}
}
