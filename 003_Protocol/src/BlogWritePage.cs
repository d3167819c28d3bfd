/*
 * Edits the text, photo and visibility of one blog post and sends the result to the server. The
 * caller fills the page through SetIndex. Start then reads those fields to lay out either the
 * modify view, with the existing texture and text, or the empty new-post view, so SetIndex has to
 * run before Start. The three radio buttons store a read type of 0, 1 or 2 in m_readType, and type
 * 2 also keeps a user list picked on the friend selection page. WriteClick checks and trims the
 * input, replaces the post's cached entry in UserInfo.blogInfo, sends ReqBlogPostModify with the
 * caller's callback and closes the page.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BlogWritePage : GUIControllerBase
{
	private const int MaxText = 1000;
	
	private long mUidx;
	/// <summary>
	/// Both counts start equal in SetIndex. WriteClick sends a request when mPicCount exceeds
	/// mCurrentPicCount, and PhotoClick asks the picker for picture number mCurrentPicCount + 1.
	/// </summary>
	public long mPicCount = 0;
	public long mCurrentPicCount = 0;
	private long mBlogIndex;
	private bool mbModify;
	private string mContets;
	public UITextField mFiled;
	public SpriteText mDefaultTxt;
	public BTButton mPhotoBase;
	public SimpleSprite mPhoto;
	public SpriteText mPhotoPicExplanation;
	private Action<UserInfo.BlogInfo> mAfterEvent;
	private Texture mTex;
	public UIRadioBtn mAllTypeBtn;
	public UIRadioBtn mOnlyBtn;
	public UIRadioBtn mSpecialBtn;
	/// <summary>
	/// Visibility of the post: 0, 1 or 2 for the all, only and special radio buttons; SetIndex
	/// resets values outside 0..2 to 0.
	/// </summary>
	private int m_readType;
	private UserInfo.BlogInfo m_info;
	/// <summary>
	/// Allowed-user list sent with read type 2; it is kept non-null so WriteClick can check its
	/// length.
	/// </summary>
	private string m_userList = string.Empty;
	
	private void Start()
	{
		Init();
		// Freezes the main camera's controller while the page is open, except in the login scene.
		if (Camera.main.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
			Camera.main.GetComponent<CameraController>().isFreezed = true;
		
		UIButton write = gameObject.transform.FindChild("RightObjs/WriteBtn").GetComponent<UIButton>();
		UIButton cancel = gameObject.transform.FindChild("RightObjs/CancelBtn").GetComponent<UIButton>();
		
		mPhotoBase.SetInputDelegate(PhotoClick);
		write.SetInputDelegate(WriteClick);
		cancel.SetInputDelegate(ExitClick);
		mFiled.SetInputDelegate(FieldClick);
		mAllTypeBtn.SetValueChangedDelegate(allTypeBtnClick);
		mOnlyBtn.SetValueChangedDelegate(onlyBtnClick);
		mSpecialBtn.SetValueChangedDelegate(SpecialBtnChange);
		mSpecialBtn.SetInputDelegate(SpecialBtnClick);
		
		mAllTypeBtn.transform.FindChild("Base/buttonTxt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50378).explanation;
		mOnlyBtn.transform.FindChild("Base/buttonTxt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50379).explanation;
		mSpecialBtn.transform.FindChild("Base/buttonTxt").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50380).explanation;
		SetTypeAllowBtn();
		// mbModify, mTex and mContets come from SetIndex. In the modify view the existing photo is
		// shown with UVs held by GUIControlMgr, and the placeholder text shows only when the saved
		// content is empty or null.
		if (mbModify)
		{
			mPhotoPicExplanation.Hide(true);
			mPhoto.transform.renderer.material.mainTexture = mTex;
			mPhoto.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
			write.Text = Singleton<LanguageMgr>.instance.GetEtc(50223).explanation;
			
			mFiled.Text = mContets;
			if (mFiled.Text != string.Empty && mFiled.Text != null)
			{
				mDefaultTxt.Text = string.Empty;
			}
			else
			{
				mDefaultTxt.Text = Singleton<LanguageMgr>.instance.GetEtc(50225).explanation;
			}
		}
		else
		{
			mPhotoPicExplanation.Text = Singleton<LanguageMgr>.instance.GetEtc(50681).explanation;
			mFiled.Text = string.Empty;
			write.Text = Singleton<LanguageMgr>.instance.GetEtc(50224).explanation;
			mDefaultTxt.Text = Singleton<LanguageMgr>.instance.GetEtc(50225).explanation;
		}
		
		cancel.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
	}
	
	private void showAlloeListBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			
		}
	}
	
	private void Init()
	{
	}
	
	/// <summary>
	/// Runs when the button's value changes either way. Only turning on changes m_readType; turning
	/// off just returns the inner Base button to its normal look. The only and special handlers
	/// below follow the same pattern.
	/// </summary>
	private void allTypeBtnClick(IUIObject obj)
	{
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
		
		UIRadioBtn uiBtn = (UIRadioBtn)obj;
		BTButton btn = obj.transform.FindChild ("Base").GetComponent<BTButton> ();

		if (uiBtn.Value == true)
		{
			btn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			m_readType = 0;
		}
		else
		{
			btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}
	
	
	private void onlyBtnClick(IUIObject obj)
	{
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
		
		UIRadioBtn uiBtn = (UIRadioBtn)obj;
		BTButton btn = obj.transform.FindChild ("Base").GetComponent<BTButton> ();

		if (uiBtn.Value == true)
		{
			btn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			m_readType = 1;
		}
		else
		{
			btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}
	
	
	private void SpecialBtnChange(IUIObject obj)
	{
		SoundMgr.instance.StopClip();
		SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

		UIRadioBtn uiBtn = (UIRadioBtn)obj;
		BTButton btn = obj.transform.FindChild ("Base").GetComponent<BTButton> ();
		if (uiBtn.Value == true)
		{
			btn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);

			m_readType = 2;
		}
		else
		{
			btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}
	
	/// <summary>
	/// A tap on the special button also opens the friend selection page with the current list, and
	/// its callback replaces m_userList with what that page returns.
	/// </summary>
	private void SpecialBtnClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			m_readType = 2;
			ManagerBase<UIFullController>.instance.ShowSelectFriendPage((string getUserList) => { m_userList = getUserList; }, m_userList);
		}
	}
	
	private void SetTypeAllowBtn()
	{
		
	}
	
	/// <summary>
	/// Packs the post index, the next picture number (mCurrentPicCount + 1, e.g. 2 for a post with
	/// one picture) and the account uidx into a JSON string. It hands that string with localized
	/// labels to the Android photo picker and pauses the background music.
	/// </summary>
	private void PhotoClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			
			mPhotoPicExplanation.Hide(true);
			VK.JSONObject data = new VK.JSONObject();
			data.AddField("type", "Blog");
			data.AddField("index", mBlogIndex.ToString());
			data.AddField("CurrentPicCount", (mCurrentPicCount+1).ToString());
			data.AddField("uidx", Singleton<UserInfo>.instance.account.uidx.ToString());
			EtceteraBindingAndroid.OpenPhotoPicker(data.ToString(), Singleton<LanguageMgr>.instance.GetEtc(50816).explanation, Singleton<LanguageMgr>.instance.GetEtc(50817).explanation, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation);
			
			SoundMgr.instance.PauseBGM ();
		}
	}

	/// <summary>
	/// Loads the post to edit: stores the caller's values and callback, takes the cached BlogInfo
	/// with the same index from UserInfo.blogInfo, and selects the radio button for its saved read
	/// type.
	/// </summary>
	public void SetIndex(long uidx, long index, bool bModify, Action<UserInfo.BlogInfo> BlogPostModifyAfterEvent, long picCount, string Contets, Texture tex)
	{
		mUidx = uidx;
		mPicCount = picCount;
		mCurrentPicCount = picCount;
		mBlogIndex = index;
		mContets = Contets;
		mbModify = bModify;
		mAfterEvent = BlogPostModifyAfterEvent;
		mTex = tex;

		foreach (UserInfo.BlogInfo blogInfo in Singleton<UserInfo>.instance.blogInfo)
		{
			if (index == blogInfo.blogIndex)
			{
				this.m_info = blogInfo;
				break;
			}
		}
		
		this.m_info.blogIndex = index;
		// Starts the buttons and WriteClick from the post's stored visibility and allowed users.
		this.m_readType = this.m_info.readType;
		this.m_userList = this.m_info.allowUserIdx;

		// Clears all three buttons, then turns on the one for the read type. An unknown type
		// leaves mAllTypeBtn on, matching the reset to 0 below; e.g. a stored 5 shows the all
		// button and becomes 0.
		this.mAllTypeBtn.Value = false;
		this.mOnlyBtn.Value = false;
		this.mSpecialBtn.Value = false;

		UIRadioBtn radioBtn = mAllTypeBtn;
		if(this.m_readType == 0) { radioBtn = mAllTypeBtn; }
		else if(this.m_readType == 1) { radioBtn = mOnlyBtn; }
		else if(this.m_readType == 2) { radioBtn = mSpecialBtn; }

		radioBtn.Value = true;
		BTButton btn = radioBtn.transform.FindChild ("Base").GetComponent<BTButton> ();
		btn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);

		// A null list becomes empty so the Length check in WriteClick works.
		if(this.m_userList == null) { this.m_userList = string.Empty; }
		if(this.m_readType > 2 || this.m_readType < 0) { this.m_readType = 0; }

		Debug.LogWarning("read_type:" + this.m_readType + "/blogindex=" + this.m_info.blogIndex + "/wantindex:" + index + "/userlist=" + this.m_info.allowUserIdx);



		Debug.LogWarning("get modify contents2:" + mContets);


	}
	
	private void WriteClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			// Special visibility needs at least one chosen user; without one, an error box is
			// shown and the page stays open.
			if (m_readType == 2 && m_userList.Length == 0)
			{
				GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50374).explanation, null, null, null);
				return;
			}
			
			// Input over MaxText is cut, e.g. 1200 characters become the first 1000.
			if (mFiled.Text.Length > MaxText)
			{
				mFiled.Text = mFiled.Text.Substring(0, MaxText);
			}

			// A request is sent if any of these hold: the read type changed, the text is not
			// blank, the text differs from the original ignoring trailing whitespace (TrimEnd with
			// an empty array trims whitespace), or mPicCount exceeds mCurrentPicCount.
			if (m_readType != this.m_info.readType || mFiled.Text.Trim().Length > 0 || mFiled.Text.TrimEnd(new char[] {}) != this.mContets.TrimEnd(new char[] {}) || mPicCount > mCurrentPicCount)
			{
				EZGUIController.instance.IsIndiCator(true);
				Debug.Log("#####  pic Count : "+mPicCount);
				Debug.LogWarning("write_data............................." + this.m_readType + ":" + this.m_userList + ":USERIDX=" + this.m_info.blogIndex);
				
				// The allowed-user list is sent only for read type 2; other types send an empty
				// string.
				string userList = this.m_readType == 2 ? this.m_userList : string.Empty;
				// Removes the old cached entry for this index before adding the updated m_info.
				// The break is needed because changing the list while foreach enumerates it would
				// throw.
				foreach (UserInfo.BlogInfo blogInfo in Singleton<UserInfo>.instance.blogInfo)
				{
					if (blogInfo.blogIndex == this.m_info.blogIndex)
					{
						Singleton<UserInfo>.instance.blogInfo.Remove(blogInfo);
						break;
					}
				}
				
				this.m_info.readType = this.m_readType;
				this.m_info.allowUserIdx = userList;
				Singleton<UserInfo>.instance.blogInfo.Add(this.m_info);
				
				// Filtered words are replaced before the text goes out; the reply is handled by
				// the callback given to SetIndex.
				string filterMessage = Singleton<LanguageMgr>.instance.ReplaceFilterWord(mFiled.Text);
				
				ProtocolMgr.instance.userProtocol.ReqBlogPostModify(mAfterEvent, mBlogIndex, filterMessage, mPicCount, this.m_readType, userList);
			}
			
			// The page closes whether or not a request was sent.
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Tapping the field hides the placeholder text.
	/// </summary>
	private void FieldClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			if (mDefaultTxt.Text != string.Empty)
			{
				mDefaultTxt.Text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Closes the page without sending or changing the cached post.
	/// </summary>
	private void ExitClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			Destroy(gameObject);
		}
	}
}
