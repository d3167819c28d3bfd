/*
 * Shows a maintenance screen whose background fills the screen height at 768 units and stretches
 * with the aspect ratio. The extra width beyond 4:3 shifts a left-anchored object. An image
 * downloaded from mUrl is put onto the Background child. A tap on the button ends the app process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaintenanceScene : GUIControllerBase
{
	private const float mBaseWidth = 1024f;

	private const float mBaseHeight = 768f;

	public Action button1Click;

	public UIButton button1;

	public SpriteText explanation;

	public SimpleSprite background;

	public string mUrl;

	private float differWidth;

	private float ratio;

	public void Start()
	{
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);

		// Order matters: SetDiffer reads the width set here, and SetLeftMove uses the offset from
		// SetDiffer.
		ScreenReSize();
		SetDiffer();
		SetLeftMove();

		button1.SetInputDelegate(ClickButton1);
		LoadMaintenance(mUrl, base.transform.FindChild("Background"));

		GlobalSceneController.instance.IsMaintenanceStatus = true;
	}

	private void ScreenReSize()
	{
		if(background == null)
		{
			return ;
		}
		// For 1920x1080 the width is 1920 * 768 / 1080 ≈ 1365.3.
		background.SetSize((float)Screen.width * (768f / (float)Screen.height), 768f);
		background.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
	}

	private void SetDiffer()
	{
		ratio = background.width / background.height;
		// Half the width beyond 4:3. For 1365.3 x 768: (1.7778 - 1.3333) * 384 ≈ 170.7, which is
		// (1365.3 - 1024) / 2.
		differWidth = (ratio - 1.33333337f) * 384f;
	}

	private void SetLeftMove()
	{
		if(MoveLeftObj == null)
		{
			return ;
		}
		MoveLeftObj.transform.position += differWidth * Vector3.left;
	}
	
	private void SetRightMove()
	{
		if(MoveRightObj == null)
		{
			return ;
		}
		
		MoveRightObj.transform.localPosition += differWidth * Vector3.right;
	}

	public void LoadMaintenance(string url, Transform trans)
	{
		// Compares with the literal text "null", not a null reference.
		if("null" != url)
		{
			StartCoroutine(LoadMaintenanceImage(url, trans));
		}
		else
		{
			return ;
		}
	}
	
	private IEnumerator LoadMaintenanceImage(string url, Transform trans)
	{
		WWW www = new WWW(url);

		yield return www;

		if (www.isDone && www.error == null)
		{
			if (trans != null && trans.renderer != null)
			{
				trans.renderer.material.mainTexture = www.texture;
				
				if(trans != null)
				{
					// Resets the sprite origin and UVs so the new texture is drawn.
					trans.GetComponent<SimpleSprite>().SetLowerLeftPixel(0, 0);
				}
				
				if(trans.GetComponent<SpriteRoot>() != null)
				{
					trans.GetComponent<SpriteRoot>().SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
				}
					
				if(trans != null)
				{
					trans.GetComponent<SimpleSprite>().UpdateUVs();
				}
			}
		}
		else
		{
			// On failure the old texture stays, and the request is still disposed below.
			Debug.Log("LoadNoticeImage Exception !! ");
		}
		
		www.Dispose();
		www = null;
	}

	private void ClickButton1(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			EtceteraBindingAndroid.killProcess();
		}
	}
}
