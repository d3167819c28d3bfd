/*
 * Shows a popup of numbered radio buttons and preselects the number stored under the "SortType"
 * key, or 0 when none is stored. On close it saves the chosen number back and reports it. Taps
 * update mClickBtnNum, and value changes swap a child button's highlight. The exit and OK buttons
 * run the same close path.
 */
using UnityEngine;

public class PopUpTypeRange : GUIControllerBase {
	private int mClickBtnNum;
	public SpriteText mTitle;
	public UIRadioBtn[] mRangeBtn;
	public BTButton mExitBtn;
	public BTButton mOKbtn;

	public System.Action<int> mActionEvent;

	void Start () {
		SetText_shadow( mTitle, Singleton< LanguageMgr >.instance.GetEtc( 50317 ).explanation );
		mOKbtn.Text = Singleton< LanguageMgr >.instance.GetEtc( EtcData.EtcIdx.ok ).explanation;

		mClickBtnNum = TempUtil.GetInt( "SortType", 0 );

		mExitBtn.SetInputDelegate( ExitClick );
		mOKbtn.SetInputDelegate( ExitClick );

		SetBtn();

	}

	void SetBtn() {
		foreach( UIRadioBtn rdBtn in mRangeBtn ) {
			rdBtn.SetInputDelegate( BtnClick );
			rdBtn.SetValueChangedDelegate( BtnAction );

			// Each radio button's GameObject name must be an integer string, because int.Parse
			// throws otherwise. That number picks the label and is matched against the stored
			// choice.
			rdBtn.Text = GetBtnName( int.Parse( rdBtn.name ) );

			if( int.Parse( rdBtn.name ) == mClickBtnNum ) {
				rdBtn.Value = true;
			}
		}
	}

	/// <summary>
	/// Numbers 0 to 3 map to fixed localized texts, and any other number yields an empty label.
	/// </summary>
	string GetBtnName( int btnNum ) {
		switch( btnNum ) {
		case 0:
			return Singleton< LanguageMgr >.instance.GetEtc( 50315 ).explanation;

		case 1:
			return Singleton< LanguageMgr >.instance.GetEtc( 50316 ).explanation;

		case 2:
			return Singleton< LanguageMgr >.instance.GetEtc( 50727 ).explanation;

		case 3:
			return Singleton< LanguageMgr >.instance.GetEtc( 50676 ).explanation;
		}

		return string.Empty;
	}

	void BtnClick( ref POINTER_INFO ptr ) {
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			// The tapped number is only held in memory here; it is persisted when the popup
			// closes.
			mClickBtnNum = int.Parse( ptr.targetObj.name );
		}
	}

	void BtnAction( IUIObject obj ) {
		UIRadioBtn rdbtn = (UIRadioBtn)obj;
		BTButton clickbtn = rdbtn.transform.FindChild( "RadionBtn" ).GetComponent< BTButton >();

		if( rdbtn.Value ) {
			clickbtn.SetControlState( UIButton.CONTROL_STATE.HIGHLIGHTED );
		} else {
			clickbtn.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		}
	}

	void ExitClick( ref POINTER_INFO ptr ) {
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );

			Exit();
		}
	}

	void Exit() {
		// The choice is stored before mActionEvent fires and before the popup is destroyed, even
		// when it did not change.
		TempUtil.SetInt( "SortType", mClickBtnNum );

		if( mActionEvent != null )
			mActionEvent( mClickBtnNum );

		Destroy( this.gameObject );
	}
}
