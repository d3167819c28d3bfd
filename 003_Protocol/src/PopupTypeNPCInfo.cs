/*
 * Shows a small popup for one index and name. SetObject fills the texts and attaches two handlers:
 * visit records the index as the visit target, and exit only closes. Both handlers destroy the
 * popup.
 */
using UnityEngine;



public class PopupTypeNPCInfo : GUIControllerBase
{
	public UIButton Button1;
	public BTButton ExitButton;
	public SpriteText mTitle;
	public SpriteText Text;
	public SpriteText Name;

	private string name;
	private long fidx = 0;
	
	public PopupTypeNPCInfo SetObject(long _fidx, string _name)
	{
		fidx 					= _fidx;
		name 					= _name;
		SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50278).explanation);
		Button1.Text 		= Singleton<LanguageMgr>.instance.GetEtc(50038).explanation;
		Button1.AddInputDelegate(VisitClick);
		ExitButton.AddInputDelegate(ExitClick);
		Name.Text 				= name;
		Text.Text 				= Singleton<LanguageMgr>.instance.GetEtc(50249).explanation;
		return this;
	}
	
	private void VisitClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(fidx);
			Destroy(gameObject);
		}
	}
	
	private void ExitClick(ref POINTER_INFO ptr)
    {
		// Exit closes without playing a sound, unlike VisitClick.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			Destroy(gameObject);
    }
}
