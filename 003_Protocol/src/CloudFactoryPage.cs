/*
 * Shows the cloud factory stamp board as a popup page and freezes the main camera while it exists.
 * Start freezes the camera; Close and OnDestroy both unfreeze it, so the camera is released
 * however the page goes away. InitText fills the title, message and Open button label from
 * language-table ids, skipping fields that are not assigned. CloudController wires OpenBtn and
 * CloseBtn and finds the slot buttons by child name.
 */
using System;
using UnityEngine;

public class CloudFactoryPage : GUIControllerBase
{
	public const int maxButtonCnt = 16;

	private const string keyString = "cloud_factory";

	private UIButton[] buttons;

	private SimpleSprite[] images;

	private SimpleSprite[] mLocks;

	private SimpleSprite[] friendMark;

	private float yPos;

	public UIButton OpenBtn;

	public UIButton CloseBtn;

	public SpriteText mTitle;

	public SpriteText messegeText;

	/// <summary>
	/// The arguments are ids of the language table's etc entries; the title is drawn with a shadow.
	/// </summary>
	public void InitText(int title, int message, int BtnText)
	{
		if (this.mTitle != null)
		{
			base.SetText_shadow(this.mTitle, Singleton<LanguageMgr>.instance.GetEtc(title).explanation);
		}
		if (this.messegeText != null)
		{
			this.messegeText.Text = Singleton<LanguageMgr>.instance.GetEtc(message).explanation;
		}
		if (this.OpenBtn != null)
		{
			this.OpenBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(BtnText).explanation;
		}
	}

	public void Close()
	{
		if (Camera.main != null)
		{
			MainCameraController component = Camera.main.GetComponent<MainCameraController>();
			if (component != null)
			{
				component.isFreezed = false;
			}
		}
		// Destroy takes effect at the end of the frame, so OnDestroy runs afterwards and unfreezes
		// the camera once more.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Start()
	{
		if (Camera.main != null)
		{
			MainCameraController component = Camera.main.GetComponent<MainCameraController>();
			if (component != null)
			{
				component.isFreezed = true;
			}
		}
	}

	protected override void OnDestroy()
	{
		if (Camera.main != null)
		{
			MainCameraController component = Camera.main.GetComponent<MainCameraController>();
			if (component != null)
			{
				component.isFreezed = false;
			}
		}
		base.OnDestroy();
	}
}
