/*
 * Displays one received gift or pearl described by info and marks it read when the page is closed.
 * Awake finds the main camera's CameraController and fills three parallel lists of sprite-atlas
 * coordinates, one entry per image kind. Start runs after index and info are set; it picks an
 * entry by info.type, fills the texts and freezes the camera. The exit tap undoes the freeze,
 * reports the gift as read to the server, removes it from the shared GameInfo gift lists and
 * destroys the page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PresentPage : GUIControllerBase
{
	//size
	private List<Vector2>	mObjSize;
	
	//lower left pixel
	private List<Vector2>	mImageLowerLeft;
	
	//pixel size
	private List<Vector2>	mImagePixelSize;
	
	public SimpleSprite mPicture;
	
	public UIButton mExitBtn;
	
	public SpriteText mTitle;
	
	public SpriteText mUserMentTxt;
	public SpriteText mPearlMentTxt;
	public SpriteText mFriendName;	
	public SpriteText mDate;		
	
	public SimpleSprite mPresentImage;	
	
	private CameraController camController = null;
	
	private string str;
	
	public int index;
	public GameInfo.GIFT_PEARL_INFO info;
	
	private Vector2 pearlPos = Vector2.zero;
	private Vector2 giftPos  = Vector2.zero;

	private bool isInit = false;

	protected override void Awake ()
	{
		base.Awake();

		// Without a main camera, camController stays null and every freeze or unfreeze below is
		// skipped.
		if( Camera.main != null && Camera.main.gameObject != null){
            camController = Camera.main.gameObject.GetComponent<CameraController>();
        }else{
            camController = null;
        }

		// The three lists are parallel: one index gives the lower-left atlas pixel, pixel size and
		// on-screen size of one image, in the order pearl, gift success, gift fail, egg, heart
		// (indexes 0 to 4).
		mObjSize 		= new List<Vector2>();
		mImageLowerLeft = new List<Vector2>();
		mImagePixelSize = new List<Vector2>();
		
		mExitBtn.SetInputDelegate( ExitButtonClick );
		
		//pearl
		mImageLowerLeft.Add( new Vector2( 719.0f, 347.0f ) );
		mImagePixelSize.Add( new Vector2( 126.0f, 108.0f ) );
		mObjSize.Add( new Vector2( 189.0f, 162.0f ) );
		//gift - success, kakao
		mImageLowerLeft.Add( new Vector2( 617.0f, 126.0f ) );
		mImagePixelSize.Add( new Vector2( 101.0f, 101.0f ) );
		mObjSize.Add( new Vector2( 170.0f, 170.0f ) );
		//gift - fail, kakao
		mImageLowerLeft.Add( new Vector2( 723.0f, 126.0f ) );
		mImagePixelSize.Add( new Vector2( 101.0f, 101.0f ) );
		mObjSize.Add( new Vector2( 170.0f, 170.0f ) );
		//gift - egg
		mImageLowerLeft.Add( new Vector2( 135.0f, -444.0f ) );
		mImagePixelSize.Add( new Vector2( 68.0f, 68.0f ) );
		mObjSize.Add( new Vector2( 165.0f, 165.0f ) );
		
		//gift - heart
		mImageLowerLeft.Add( new Vector2(3030.0f, 822.0f) );
		mImagePixelSize.Add( new Vector2(45.0f, 41.0f));
		mObjSize.Add( new Vector2( 110.0f, 100.0f ) );
	}
	
	
	/// <summary>
	/// Freezes the camera each time the page is enabled, so the scene behind it stays still while
	/// it is open.
	/// </summary>
	public override void OnEnable()
	{
		if(camController != null)
		{
			camController.isFreezed = true;
		}
	}
	
	
	// Use this for initialization
	void Start ()
	{
		//친구 사진은 서버에서 받는다
		if( info.type == 1 ){
			// Type 1 is a friend's pearl gift; the friend's picture is loaded from the server into
			// mPicture using the friend index.
			NetworkBase.getInstance().LoadImage( info.fidx, mPicture.transform, false, 0 );
		}
		
		pearlPos = new Vector2(204f, 347f);
		giftPos  = new Vector2( 17f, 504f);

		mPresentImage.gameObject.name = info.type.ToString();
		
		if( info.type == 1 )
		{
			SetText_shadow (mTitle , Singleton<LanguageMgr>.instance.GetEtc(50240).explanation);
			mFriendName.Text = info.fNickName;
			SetDate( info.time, mDate);
			mUserMentTxt.Text = info.userMsg;
			mPearlMentTxt.Text = info.giftMent;
			mPresentImage.width  = mImageLowerLeft[0].x;
			mPresentImage.height = mImageLowerLeft[0].y;
			mPresentImage.SetLowerLeftPixel( mImageLowerLeft[0] );
			mPresentImage.SetPixelDimensions( mImagePixelSize[0] );
			mPresentImage.SetSize( mObjSize[0].x , mObjSize[0].y );

		}
		else if ( info.type >= 2 )
		{
			// Types from 2 upward map onto the lists by subtracting 2: type 2 uses entry 0, type 3
			// uses entry 1, and type 6 uses entry 4, the heart.
			int type = info.type - 2;
		
			SetText_shadow (mTitle,  info.userMsg);

			mUserMentTxt.Text = info.giftMent;
			// These types carry no pearl message, so the whole pearl text object is hidden.
			mPearlMentTxt.gameObject.SetActiveRecursively(false);

			SetDate(info.time, mDate);
			mFriendName.Text = info.fNickName;

			mPresentImage.SetLowerLeftPixel( mImageLowerLeft[type] );
			mPresentImage.SetPixelDimensions( mImagePixelSize[type] );
			// The on-screen size stays that of entry 0 (189x162) unless the type is 6.
			mPresentImage.SetSize(mObjSize[0].x, mObjSize[0].y );

			if( info.type == 6 )
			{
				// Type 6 uses its own size of 110x100 and a fixed local position.
				mPresentImage.SetSize(mObjSize[type].x, mObjSize[type].y );
				mPresentImage.transform.localPosition = new Vector3(-7.0f, -129.0f, -10.0f);
			}


		}

		if(camController != null)
		{
			camController.isFreezed = true;
		}

        // UVs are refreshed after the pixel coordinates change so that the new atlas region is
        // shown.
        mPresentImage.UpdateUVs();
	}
	

	/// <summary>
	/// Freezes the camera once: isInit is set only when a camera controller exists, so later calls
	/// do nothing.
	/// </summary>
	private void BlackClick(ref POINTER_INFO ptr)
	{
		if( isInit == false)
		{
			if(camController != null)
			{
				isInit = true;
				camController.isFreezed = true;
			}
		}
	}

	
	private void ExitButtonClick( ref POINTER_INFO ptr )
	{		
		if( ptr.evt !=  POINTER_INFO.INPUT_EVENT.TAP )
		{
			return;
		}		

		// Picking is turned back on only if it was disabled, and the camera stays frozen while the
		// Login scene is current.
		if(!ManagerBase<PickController>.instance.enabled)
		{
			ManagerBase<PickController>.instance.enabled = true;
			
			if(camController != null && GlobalSceneController.instance.currentScene != SceneType.Login)
			{
				camController.isFreezed = false;
			}
		}	

		// The read request is sent with no callback, and the gift is dropped locally right away
		// from both the gift list and the index list.
		ProtocolMgr.instance.userProtocol.ReqGiftRead( info.index, null );
		Singleton<GameInfo>.instance.giftList.Remove( info );
		Singleton<GameInfo>.instance.giftIndexList.Remove( info.index );

		Destroy( gameObject );
	}
	
	void SetDate(long Totaltime, SpriteText date)
	{
		string time = Date(Totaltime);
		date.Text = time;
	}
	
	/// <summary>
	/// Converts the Unix timestamp and fills the localized date template with year, month and day
	/// as format arguments 0, 1 and 2.
	/// </summary>
	string Date(long Totaltime)
	{
		DateTime dtDateTime = CustomTimer.ConvertFromUnixTimestamp(Totaltime);
		return string.Format(Singleton<LanguageMgr>.instance.GetEtc(50093).explanation, dtDateTime.Year.ToString(), dtDateTime.Month.ToString(), dtDateTime.Day.ToString());
	}
}
