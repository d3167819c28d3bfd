/*
 * Scroll list for SNS friend rows that loads a photo when a row scrolls into view and puts back a
 * placeholder when the row leaves. Each LateUpdate compares the base class's visibleItems with
 * VisibleItems, the snapshot taken on the previous frame. The show flag on each row's Friend data
 * keeps the load and the reset from repeating.
 */
using UnityEngine;
using System.Collections.Generic;

public class SNSPageScroll : UIScrollList
{
	private SNSInvitePage.Friend mSNSInfo;
	public List<IUIListObject> VisibleItems = new List<IUIListObject>( );
	private System.Action textureAdd;

	/// <summary>
	/// Stores a callback that runs each time a row's photo is replaced by the placeholder.
	/// </summary>
	public void TextureADD (System.Action picAdd)
	{
		textureAdd = picAdd;
	}

	public override void LateUpdate()
	{
		base.LateUpdate();	
		
		foreach (IUIListObject button in visibleItems)
		{		
			if(button.Data == null)				
				continue;
			
			// Removing rows that are still visible leaves VisibleItems holding only the rows that
			// left view since the last frame.
			if(VisibleItems.Contains(button))
			{
				VisibleItems.Remove(button);	
			}
						
			mSNSInfo = (SNSInvitePage.Friend)button.Data;

			if(mSNSInfo.show == true)
				continue;
			
			mSNSInfo.show = true;

			// A row with no photo URL returns from LateUpdate, so the reset loop and the snapshot
			// refresh are skipped for this frame.
			if(mSNSInfo.photoUrl == null || mSNSInfo.photoUrl.Length <1)
			{
				return;
			}

			NetworkBase.getInstance().LoadPhotoImage(mSNSInfo.photoUrl,button.transform.FindChild("Photo"));

			button.Data = mSNSInfo;
		}

		foreach (IUIObject button in VisibleItems)
		{		
			if(button.Data == null)				
				continue;
			
			mSNSInfo = (SNSInvitePage.Friend)button.Data;

			if(mSNSInfo.show == false)
				continue;
				
			mSNSInfo.show = false;
			
			SimpleSprite photo = button.transform.FindChild("Photo").GetComponent<SimpleSprite>();
			photo.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex ( 0 ,1);
			
			button.Data = mSNSInfo;

			if(textureAdd != null)
				textureAdd.Invoke ();
		}

		// Replaces the snapshot with this frame's visible rows for the next comparison.
		VisibleItems.Clear();
		VisibleItems.InsertRange(0, visibleItems);
	}
}
