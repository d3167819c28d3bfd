/*
 * Shows a confirmation popup stating the pearl count from the given PearlInfo. On OK it sends a
 * pearl-complete request through the quest protocol with the stored info and result callback, then
 * closes. SetCondition must run first, because it stores both values and attaches the tap
 * handlers. Exit and cancel only play the select sound and destroy the popup.
 */
using System;
using UnityEngine;

public class PopupTypeQuestAlert : GUIControllerBase
{
	public SpriteText mTitle;
	public BTButton OKButton;
	public BTButton CancelButton;
	public BTButton ExitButton;
	public SpriteText pearlText;

	/// <summary>
	/// Passed unchanged to ReqSetPearlComplete on OK; the popup never calls it itself.
	/// </summary>
	private System.Action<PopupTypeQuestInfo.PearlInfo> func;
	private PopupTypeQuestInfo.PearlInfo mInfo;


	public void SetCondition(PopupTypeQuestInfo.PearlInfo info, System.Action<PopupTypeQuestInfo.PearlInfo> resultFunc)
	{
		mInfo = info;

		func =  resultFunc;

		SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50815).explanation);

		pearlText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50148).explanation, info.pearlCount.ToString());

		OKButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		CancelButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;

		ExitButton.AddInputDelegate(exitFunc);
		OKButton.AddInputDelegate(okFunc);
		CancelButton.AddInputDelegate(cancelFunc);
	}

	public void exitFunc(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			Destroy(this.gameObject);
		}
	}

	public void okFunc(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			ProtocolMgr.instance.questProtocol.ReqSetPearlComplete(mInfo, func);
			Destroy(this.gameObject);
		}
	}

	public void cancelFunc(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			Destroy(this.gameObject);
		}
	}
}
