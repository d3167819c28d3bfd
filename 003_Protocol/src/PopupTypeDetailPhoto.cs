/*
 * Displays a given photo material with a caption; SetPhoto assigns it and wires the exit button,
 * which plays a click sound and destroys the popup.
 */
using UnityEngine;

public class PopupTypeDetailPhoto : GUIControllerBase {

	public UIButton mExitBtn;
	
	public SimpleSprite mPhoto;
	public SpriteText mText;


	public void SetPhoto(Material mtrl)
		{

		mPhoto.SetMaterial(mtrl);

		mExitBtn.SetInputDelegate(ExitClick);
		SetText_shadow(mText, Singleton<LanguageMgr>.instance.GetEtc(50817).explanation);

}
	void ExitClick(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Destroy( gameObject );
		}
	}
}
