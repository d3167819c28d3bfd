/*
 * Shows one blog post with its replies in a scrolling list and handles the actions on that post.
 * ShowBlogDetail fills the header, picks the buttons by whether the viewer owns the blog, and
 * requests the first page of replies. Each reply-list response goes to ResultReplyListType2, which
 * builds rows through ResultReplyList and the BlogReplyDataIn coroutine, then moves the paging
 * cursor m_ReplyFirst. LateUpdate asks for the next page when loading1 is among the visible items.
 * WaitForRequest(true) clears the list and resets the cursor before a full reload, and results are
 * passed back to the caller through ModifyEvent and DelEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class NewBoardPage : GUIControllerBase
{
	/// <summary>
	/// Page size for every reply-list request, and the threshold below which a returned page is
	/// taken as the last one.
	/// </summary>
	private const int DEF_REPLY_LIST_NUM = 10;
	/// <summary>
	/// Reply text longer than this is cut to this many characters before it is sent.
	/// </summary>
	private const int DEF_MAX_REPLY_WORD_LENGTH = 95;

	/// <summary>
	/// Minimum background height of the header row; DEF_TITLE_LINE is added to the measured text
	/// depth before comparing.
	/// </summary>
	private const int DEF_DEFAULT_TITLE_LINE_HEIGHT = 280;
	private const int DEF_DEFAULT_TITLE_FONT_SIZE = 23;
	private const int DEF_TITLE_LINE = 10;

	/// <summary>
	/// Minimum background height of a reply row; the measured depth plus DEF_DESC_LINE is
	/// multiplied by the font size before comparing.
	/// </summary>
	private const int DEF_DEFAULT_DESC_LINE_HEIGHT = 93;
	private const int DEF_DEFAULT_DESC_FONT_SIZE = 23;
	private const int DEF_DESC_LINE = 3;
	
	/// <summary>
	/// Added to reply row heights; DEF_APPEND_LINE is added to header heights and to both separator
	/// line offsets.
	/// </summary>
	private const int DEF_APPEND_LINE_TITLE = 10;
	private const int DEF_APPEND_LINE = 50;

	/// <summary>
	/// Assigned in ShowBlogDetail: 1 reply, 2 modify, 3 delete, 4 like, 5 copy, 6 friend list.
	/// </summary>
	private UIButton btn1;
	private UIButton btn2;
	private UIButton btn3;
	private UIButton btn4;
	private UIButton btn5;
	private UIButton btn6;
    /// <summary>
    /// Set by ShowBlogDetail and passed on to the selected-friend page.
    /// </summary>
    public GameObject mBoardObj;
	
	/// <summary>
	/// content is the template for reply rows, contentMain for the header row, and content1 holds
	/// the reply background sprite.
	/// </summary>
	public GameObject content;
	public GameObject contentMain;
	public GameObject content1;
	
	private GameObject guestTab;
	private GameObject socialBookTab;
	
	public BoardScrollList boardScrollList;
	
	public bool bBoardBtnClick = false;

	/// <summary>
	/// True while a paging request is pending, so LateUpdate sends only one; ResultReplyListType2
	/// clears it.
	/// </summary>
	private bool m_requestScroll = false;

	/// <summary>
	/// m_myIdx is the logged-in account and m_myBlogIdx the owner of the viewed blog; when they are
	/// equal the viewer owns the blog.
	/// </summary>
	private long m_myIdx;
	private long m_myBlogIdx;
	/// <summary>
	/// The post on screen; ResultBlogModify replaces it with the edited version.
	/// </summary>
	private UserInfo.BlogInfo p;

	private Action< UserInfo.BlogInfo > ModifyEvent;
	private Action< long > DelEvent;

	/// <summary>
	/// Index of the last reply received, sent as the first index of the next request;
	/// WaitForRequest(true) sets it back to 0.
	/// </summary>
	private long m_ReplyFirst = 0;

	/// <summary>
	/// Becomes false once a page returns fewer than DEF_REPLY_LIST_NUM replies, which stops
	/// LateUpdate from asking for more.
	/// </summary>
	private bool mScrollAddable = true;
	
	private BoardItemLoading loading1;

	/// <summary>
	/// m_loadCount cycles 0 to 3 and sets how many dots follow the loading text.
	/// </summary>
	private int m_loadCount = 0;
	private int m_loadNumber = 0;

	/// <summary>
	/// Stops the current sound, plays the select sound and asks ResourceMgr to unload assets for
	/// this object.
	/// </summary>
	public void exitWindow()
	{
		SoundMgr.instance.StopClip(); 
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select); 
		Singleton<ResourceMgr>.instance.UnloadUnusedAssets( gameObject );
	}
	
	// Use this for initialization
	void Start () 
	{
        // Clears the list, resets paging and locks input before setup.
        WaitForRequest(true);
		
		// Removes any existing object named new_message_popup.
		if( GameObject.Find("new_message_popup") != null )
			Destroy( GameObject.Find("new_message_popup") );
		
        transform.Find("RightObjs/ExitButton").GetComponent<UIButton>().SetInputDelegate(OnExitButton);

		// Advances the dot counter every 0.3 seconds.
		InvokeRepeating("decreaseTimeRemaining",0.3f, 0.3f); 

		m_loadCount = 0;
	}

	/// <summary>
	/// Produces 0, 1, 2, 3, 0, ... so the dots grow and then reset.
	/// </summary>
	private void decreaseTimeRemaining()
	{
		m_loadCount++;

		if(m_loadCount > 3)
			m_loadCount=0;
	}

	void LateUpdate()
	{
		if(loading1)
		{
			string cnttxt = string.Empty;
			// Adds a dot for each i from 1 to m_loadCount: a count of 0 gives no dots and a count
			// of 3 gives three.
			for(int i=0;i<=m_loadCount;i++)
			{
				if(i>0)
					cnttxt += ".";
			}

			// The text is the number, then the localized text, then the dots; with m_loadNumber 0
			// and m_loadCount 2 this is "0", the text, and "..".
			loading1.GetTextElement("Description").Text = m_loadNumber+Singleton<LanguageMgr>.instance.GetEtc(50309).explanation + cnttxt;
		}



		// Paging runs only while more pages may exist, the list is not empty and loading1 is on
		// screen.
		if( mScrollAddable && boardScrollList.Count > 0 && loading1 && boardScrollList.VisibleItems.Exists( obj => obj == loading1 ) )
		{
			Debug.LogWarning("scroll test.........2");
			// Waits until scrolling has stopped and no page request is already pending.
			if( !boardScrollList.isScroll && !m_requestScroll )
			{
				Debug.LogWarning("scroll test........3");
				WaitForRequestNoReset();
				
				// Passes false so the header row is not added again, and the cursor is cast to int
				// for the request.
				ProtocolMgr.instance.userProtocol.ReqBlogReplyList( () => ResultReplyListType2(false),
						  								m_myBlogIdx,
						  								p.blogIndex,
						  								(int)m_ReplyFirst,
						  								DEF_REPLY_LIST_NUM ); // uidx, blogidx, first, count
				
				Debug.LogWarning("request replay list....................." + m_ReplyFirst);

				// Set after the request is sent so later frames do not repeat it before the
				// response arrives.
				m_requestScroll = true;
			}
		}
	}
	
	/// <summary>
	/// uidx is the owner of the blog being viewed; the two actions are stored and called after a
	/// modify, an exit or a delete.
	/// </summary>
	public void ShowBlogDetail( UserInfo.BlogInfo bloginfo, long uidx, Material mat, Action<UserInfo.BlogInfo> ReqmodifyBlog, Action< long > ReqDelBlog, GameObject obj )
	{
        mBoardObj = obj;
		m_myBlogIdx = uidx;
        m_myIdx = Singleton<UserInfo>.instance.account.uidx;
		p = bloginfo;
		ModifyEvent = ReqmodifyBlog;
		DelEvent = ReqDelBlog;
		
		Debug.Log("reply list" + m_myIdx + ":" + p.blogFirstidx + ":" + p.blogIndex + ":" + m_ReplyFirst + ":" + DEF_REPLY_LIST_NUM);
		
		SimpleSprite photo = transform.FindChild("LeftObjs/Photo").GetComponent<SimpleSprite>();
		
		NetworkBase.getInstance().LoadImage( m_myBlogIdx, photo.transform );
		
		SimpleSprite sp1 = transform.FindChild("LeftObjs/left_image").GetComponent<SimpleSprite>();
		
		sp1.SetMaterial(mat);
		// The material is always applied; the shared UV rect is applied only when the post has an
		// image index above zero.
		if (bloginfo.ImageIndex > 0)
		{
			sp1.SetMaterial( mat );
			sp1.SetUVs( GUIControlMgr.instance.mUVRect );
		}
		// Turns the image object off and then on again after the material change.
		sp1.gameObject.SetActiveRecursively( false );
		sp1.gameObject.SetActiveRecursively( true );

		// The friend mark is hidden by setting its size to zero unless the blog owner is a mutual
		// friend.
		if( !Singleton<UserInfo>.instance.IsBothFriend( m_myBlogIdx ) )
		{
			SimpleSprite fsp = transform.FindChild("LeftObjs/FriendMark").GetComponent<SimpleSprite>();
			fsp.SetSize( 0f, 0f );
		}
		
		Debug.LogWarning("photo_idx:" + p.blogFirstidx);
		
		SpriteText name	= transform.FindChild("LeftObjs/Name").GetComponent<SpriteText>();
        // Shows the viewer's own nickname on their own blog, otherwise the name from the last
        // friend-visit result; getUserName swaps names that start with an underscore.
        name.Text	= m_myBlogIdx == m_myIdx ? getUserName(Singleton<UserInfo>.instance.account.nickname) : getUserName(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.name);
        SpriteText name2 = transform.FindChild("LeftObjs/Name2").GetComponent<SpriteText>();
        name2.Text = m_myBlogIdx == m_myIdx ? getUserName(Singleton<UserInfo>.instance.account.nickname) : getUserName(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.name);

		// name2 is then overwritten with a localized suffix and moved to start where name's
		// rendered text ends.
		name2.Text = " " + Singleton<LanguageMgr>.instance.GetEtc( 50150 ).explanation;
		Vector3 npos = name2.transform.localPosition;
		npos.x = name.transform.localPosition.x + name.GetWidth( name.Text );
		name2.transform.localPosition = npos;


        transform.FindChild("LeftObjs/Date").GetComponent<SpriteText>().Text 	= TimeDate(p.timeStamp);
        transform.FindChild("LeftObjs/Like").gameObject.GetComponent<SpriteText>().Text = p.LikeCount.ToString();
        transform.FindChild("LeftObjs/Reply").gameObject.GetComponent<SpriteText>().Text = p.replyCount.ToString();
		
		btn1	= transform.FindChild("RightObjs/PostButton1").GetComponent<UIButton>();
		btn2	= transform.FindChild("RightObjs/PostButton2").GetComponent<UIButton>();
		btn3	= transform.FindChild("RightObjs/PostButton3").GetComponent<UIButton>();
        btn4	= transform.FindChild("RightObjs/PostButton4").GetComponent<UIButton>();
        btn5	= transform.FindChild("RightObjs/PostButton5").GetComponent<UIButton>();
        btn6	= transform.FindChild("LeftObjs/PostButton6").GetComponent<UIButton>();
		btn1.Text = Singleton<LanguageMgr>.instance.GetEtc( 50311 ).explanation;
        
		btn2.Text = Singleton<LanguageMgr>.instance.GetEtc( 50155 ).explanation;
		
		btn3.Text = Singleton<LanguageMgr>.instance.GetEtc( 50273 ).explanation;
		
		btn4.Text = Singleton<LanguageMgr>.instance.GetEtc( 50313 ).explanation;
		btn5.Text = Singleton<LanguageMgr>.instance.GetEtc( 50314 ).explanation;
		btn6.Text = Singleton<LanguageMgr>.instance.GetEtc( 50375 ).explanation;

		// The owner gets reply, modify and delete. A visitor gets reply, moved to btn2's x
		// position, plus like, which stays disabled until RequestIsAddLike is answered.
		if( m_myIdx ==  m_myBlogIdx )
		{
			btn1.SetInputDelegate(AddReply);
			btn2.SetInputDelegate(BlogModify);
			btn3.SetInputDelegate(DeleteBlog);
			btn4.Hide(true);
			btn5.Hide(true);
		}
		else
		{
			btn1.SetInputDelegate(AddReply);
			btn1.transform.position = new Vector3(btn2.transform.position.x, btn1.transform.position.y, btn1.transform.position.z);

			btn2.Hide(true);
			btn3.Hide(true);
			btn4.SetInputDelegate(AddLike);
			btn5.SetInputDelegate(GetBlog);

			btn4.controlIsEnabled = false;
			btn5.controlIsEnabled = false;
			
			RequestIsAddLike();
		}
		
        // In both branches btn5 ends up disabled and hidden.
        btn5.controlIsEnabled = false;
        btn5.Hide(true);
		
		Debug.Log("NewBoardPage...................");


		// Clears the list and resets the cursor to 0, so this request fetches the first page and
		// adds the header row.
		WaitForRequest(true);

		// 20130305 상의후 서버에 무조건 list를 요구 하는 형태로 진행 하기로 함. 
			ProtocolMgr.instance.userProtocol.ReqBlogReplyList( () => ResultReplyListType2(true),
						  									m_myBlogIdx,
						  									p.blogIndex,
						  									(int)m_ReplyFirst,
						  									DEF_REPLY_LIST_NUM ); // uidx, blogidx, first, count

		checkAllowUserList();
	}

	/// <summary>
	/// Shows the friend-list button only when readType is 2; it runs again after a modify because
	/// the post may have changed.
	/// </summary>
	public void checkAllowUserList()
	{
		UIButton btn6 = transform.FindChild("LeftObjs/PostButton6").GetComponent<UIButton>();

		if( p.readType == 2 )
		{
			btn6.SetInputDelegate(clickShowFriends);
			btn6.Hide(false);
		}
		else 
		{
			btn6.Hide(true);
		}
	}



	/// <summary>
	/// When bShowTitle is true, the header row is built from contentMain first, so the post stays
	/// above the replies. Input is unlocked here while the coroutine is still adding rows, and the
	/// coroutine unlocks it again when it finishes.
	/// </summary>
	protected void ResultReplyList(bool bShowTitle)
	{
		Debug.Log("ResultReplyList...................");
		// 20130305 title는 맨 위에 게시물 양식으로 붙이게 됨. 
		if( bShowTitle )
		{
			string desc = p.contents;
			
			//	처음 보내는 메세지 내용 확인 .
			Debug.LogWarning(desc);

			{
				SimpleSprite bg1 = contentMain.transform.FindChild( "left_image" ).GetComponent<SimpleSprite>();
				SpriteText tmp1	= contentMain.transform.FindChild( "Description" ).GetComponent<SpriteText>();
					
				// Two leading newlines are added when the post's author is not the blog owner.
				if( p.blogFirstidx != m_myBlogIdx )
				{
					desc = "\n\n" + desc;					
				}
				
				tmp1.Text	= desc;

				// BottomRight.y is negative below the text's origin, so its negation is the text
				// depth. A depth of 300 gives 310, above the 280 minimum, so the height is 360; a
				// depth of 100 gives 110, so the height is 280 plus 50, which is 330.
				int calHeight =  DEF_TITLE_LINE + (int)(-tmp1.BottomRight.y);
				bg1.height = ( DEF_DEFAULT_TITLE_LINE_HEIGHT <= calHeight ? calHeight : DEF_DEFAULT_TITLE_LINE_HEIGHT ) + DEF_APPEND_LINE;

				SimpleSprite line0 = contentMain.transform.FindChild( "Line" ).GetComponent<SimpleSprite>();
				Vector3 newPos0 = line0.transform.position;
				// Puts the separator line at the bottom of the background, raised by
				// DEF_APPEND_LINE.
				newPos0.y = bg1.transform.position.y + -bg1.height + (DEF_APPEND_LINE); // 보정값.
				line0.transform.position = newPos0;

			}
            // The template is sized before CreateItem is called with it, and the description is
            // set again on the new item.
            UIListItemContainer newItem = boardScrollList.CreateItem(contentMain) as UIListItemContainer;
            newItem.GetComponent<ResizeAndMove>().Obj_Init(ManagerBase<GUIControlMgr>.instance.differWidth*2);

            newItem.GetTextElement("Description").Text = desc;
		}
		
		StartCoroutine( BlogReplyDataIn()  );

		WaitForRequest(false);
    }
	
	/// <summary>
	/// Reads the page from UserInfo.replyInfo. A page shorter than DEF_REPLY_LIST_NUM ends paging,
	/// and an empty page leaves the cursor as it was.
	/// </summary>
	protected void ResultReplyListType2( bool bShowTitle )
	{
		Debug.LogWarning("ResultReplyListType2.........................");
		ResultReplyList( bShowTitle );

		mScrollAddable = true;
		m_requestScroll = false;
		
		if( Singleton<UserInfo>.instance.replyInfo.Count < DEF_REPLY_LIST_NUM )
		{
			mScrollAddable = false;
		}

		if( Singleton<UserInfo>.instance.replyInfo.Count > 0 )
		{
			m_ReplyFirst = Singleton<UserInfo>.instance.replyInfo[ Singleton<UserInfo>.instance.replyInfo.Count - 1 ].Index;
		}
	}
	
	#region ClickEvent
	/// <summary>
	/// Opens the profile of the post's author p.blogFirstidx; the tapped row only supplies the
	/// material of its sibling Photo.
	/// </summary>
	protected void GoUserLink(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {	
			Transform photoTrans = ptr.targetObj.transform.parent.FindChild("Photo");	
			ManagerBase<UIFullController>.instance.CreateProfilePage(p.blogFirstidx, p.blogFirstName, photoTrans.renderer.sharedMaterial, false, null);
			
        }
	}
	
	/// <summary>
	/// Adds one row per reply in UserInfo.replyInfo and waits a frame after each one before
	/// ResizeAndMove initializes it. Input is unlocked at the end.
	/// </summary>
	protected IEnumerator BlogReplyDataIn()
	{
		foreach ( UserInfo.ReplyInfo LIST in Singleton<UserInfo>.instance.replyInfo)
		{
			SimpleSprite bg0 = content1.transform.FindChild( "middle_image" ).GetComponent<SimpleSprite>();
			SimpleSprite newBg0 = ((Component)boardScrollList.CreateItem(content)).GetComponent<SimpleSprite>();
			
			SimpleSprite photoSprite = newBg0.transform.FindChild("Photo").gameObject.GetComponent<SimpleSprite>();
            SpriteText dateText = newBg0.transform.FindChild("Date").gameObject.GetComponent<SpriteText>();
			SpriteText nameText = newBg0.transform.FindChild("Name").gameObject.GetComponent<SpriteText>();
			SpriteText nameText2 = newBg0.transform.FindChild("Name2").gameObject.GetComponent<SpriteText>();
			BTButton photoBtn = newBg0.transform.FindChild("Photo").gameObject.GetComponent<BTButton>();
			BTButton nameBtn = newBg0.transform.FindChild("Name").gameObject.GetComponent<BTButton>();

            // For an inactive user a placeholder name is shown, and no photo is loaded or attached
            // to the buttons.
            if( Singleton<PictureManager>.instance.IsInactiveUser( LIST.uidx ) )
            {
				nameText.Text = Singleton<LanguageMgr>.instance.GetEtc( 50598 ).explanation;
            }
            else
            {
                NetworkBase.getInstance().LoadImage(LIST.uidx, photoSprite.transform);
        			
    			photoBtn.userDatas = photoSprite.transform;
                nameText.Text = LIST.Name;
    			nameText.userDatas = photoSprite.transform;
            }
			
			dateText.Text = TimeDate( LIST.Time );
			nameText2.Text = " " + Singleton<LanguageMgr>.instance.GetEtc( 50188 ).explanation;
			photoBtn.SetInputDelegate(GoUserLink);
			nameText.SetInputDelegate(GoUserLink);
			
			Vector3 npos = nameText2.transform.localPosition;
			npos.x = nameText.transform.localPosition.x + nameText.GetWidth( LIST.Name );
			nameText2.transform.localPosition = npos;
			
			if( !Singleton<UserInfo>.instance.IsBothFriend( LIST.uidx ) )
			{
				SimpleSprite fsp = newBg0.transform.FindChild("FriendMark").GetComponent<SimpleSprite>();
				fsp.SetSize( 0f, 0f );
			}
			
			// When the reply's author wrote the post, the same suffix as the header's author line
			// is used.
			if( p.blogFirstidx == LIST.uidx )
			{
				nameText2.Text = " " + Singleton<LanguageMgr>.instance.GetEtc( 50150 ).explanation;
			}
			
			// Moves the background template under content1 and restores its world position, which
			// the parent change would otherwise shift.
			Vector3 pos = bg0.transform.position; // 중심 체크 포지션
			bg0.transform.parent = content1.transform;
			bg0.transform.position = pos;
			
			string OrigString = LIST.Text;
			string CutString = OrigString;
			
			SpriteText textDesc	= newBg0.transform.FindChild("Description/Description").GetComponent<SpriteText>();
			
			textDesc.Text	= CutString;
			
			
            // The depth plus 3 lines is multiplied by 23. A depth of 20 gives 529, so the height
            // is 539; a depth of 0 gives 69, below 93, so the height is 93 plus 10, which is 103.
            int calHeight = DEF_DESC_LINE + (int)(-textDesc.BottomRight.y);
			calHeight = calHeight * DEF_DEFAULT_DESC_FONT_SIZE;
			bg0.height = (DEF_DEFAULT_DESC_LINE_HEIGHT <= calHeight ? calHeight : DEF_DEFAULT_DESC_LINE_HEIGHT ) + DEF_APPEND_LINE_TITLE;
			
			SimpleSprite line0 = bg0.transform.FindChild( "Line" ).GetComponent<SimpleSprite>();
			Vector3 newPos0 = line0.transform.position;
			bg0.transform.position = pos;
			newPos0.y = bg0.transform.position.y + -bg0.height + DEF_APPEND_LINE; // 맨끝 
			line0.transform.position = newPos0;
				
			newBg0.transform.parent = content.transform;
			
			// The delete button carries the ReplyInfo, which DelReplyButtonClick reads back when
			// it is tapped.
			BTButton button = newBg0.transform.FindChild("Delete").GetComponent<BTButton>();
			button.userDatas = LIST;

            button.SetInputDelegate(DelReplyButtonClick);

			yield return null;
			
			newBg0.GetComponent<ResizeAndMove>().Obj_Init(ManagerBase<GUIControlMgr>.instance.differWidth*2);
		}

        WaitForRequest(false);
	}

	private void ResultDeleteReplyByPopup()
	{

	}

	/// <summary>
	/// screenIndex is the row's position in the scroll list and dbIndex the reply's server index;
	/// the result handler removes the row at screenIndex.
	/// </summary>
	private void DeleteReplayProcess( int screenIndex, long dbIndex )
	{
		Debug.LogWarning("DeleteReplayProcess...................");
		
		WaitForRequestNoReset();		
		ProtocolMgr.instance.userProtocol.ReqBlogReplyDel(
							() => ResultDeleteReply(screenIndex), 
							m_myBlogIdx,
							dbIndex, 
							p.blogIndex);
	}

    private void clickShowFriends(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip(); 
        	SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			ManagerBase<UIFullController>.instance.ShowSelectedFriendPage( p, m_myBlogIdx, gameObject, mBoardObj);
        }

    }

    /// <summary>
    /// Gets the reply from the button's userDatas and the row position from the parent list
    /// container.
    /// </summary>
    private void DelReplyButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip(); 
        	SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            UserInfo.ReplyInfo list = (UserInfo.ReplyInfo)ptr.targetObj.transform.GetComponent<BTButton>().userDatas;
            int screenIndex = ptr.targetObj.transform.parent.GetComponent<UIListItemContainer>().Index;
			
			DeleteReplayProcess( screenIndex, list.Index );
        }
    }
		
	#endregion
	
    /// <summary>
    /// The OK handler trims the text and ignores an empty result. A longer text is cut to 95
    /// characters, so 120 characters keep the first 95. The text is then word-filtered and sent,
    /// and ResultAddReply reloads the list.
    /// </summary>
    private void AddReply(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip(); 
        	SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			Debug.LogWarning("AddReply");
			var popup = GUIPopupController.instance.CreateBoardPopup(PopUpBoardType.Add);
        	popup.SetNameType(PopUpBoardNameType.Reply);
        	popup.SetButtonNumber(1);
        	popup.SetButtonType(ButtonType.okay);
        	popup.SetExplanation(string.Empty);
			
        	popup.button1Click = () =>
				{
					popup.mTextField.Text = popup.mTextField.Text.Trim();
					popup.mTextField.Text.TrimEnd();
					popup.mTextField.Text.TrimStart();
					
					if( popup.mTextField.Text.Length == 0 )
					{
						return;
					}
					
					if( popup.mTextField.Text != null && popup.mTextField.Text.Length > DEF_MAX_REPLY_WORD_LENGTH)
						popup.mTextField.Text = popup.mTextField.Text.Substring(0, DEF_MAX_REPLY_WORD_LENGTH);
					
					if( popup.mTextField.Text != null )
						popup.mTextField.Text = Singleton<LanguageMgr>.instance.ReplaceFilterWord( popup.mTextField.Text );
					
					Debug.LogWarning(popup.mTextField.Text);
					
					ProtocolMgr.instance.userProtocol.ReqBlogReplyWrite(	ResultAddReply,
									m_myBlogIdx, p.blogIndex, popup.mTextField.Text );
					
					WaitForRequestNoReset();
				};
        }
		
    }

    /// <summary>
    /// Editing goes ahead only when the blog owner is also the post's author; otherwise a message
    /// is shown. The current texture, image index and contents are passed to the edit page.
    /// </summary>
    private void BlogModify(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip(); 
        	SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			if( m_myBlogIdx != p.blogFirstidx )
			{
				ShowPopupNormalMsg( 50231, 50281 );
				return;
			}
			
			ManagerBase< UIFullController >.instance.ShowBlogPage( m_myBlogIdx,
																   p.blogIndex, 
																   new Action< UserInfo.BlogInfo >( ResultBlogModify ),
																   true, transform.FindChild("LeftObjs/left_image").renderer.material.mainTexture,
																   p.ImageIndex, p.contents );
        }
    }

	/// <summary>
	/// Asks for confirmation; the delete request is sent only from the popup's button, and
	/// DelBlogResult handles the answer.
	/// </summary>
	private void DeleteBlog(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip(); 
        	SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			var popup = GUIPopupController.instance.CreateMessageBox(
					Singleton<LanguageMgr>.instance.GetEtc( 50273 ).explanation,
                    Singleton<LanguageMgr>.instance.GetEtc( 50658 ).explanation );

			popup.SetButtonType( ButtonType.delete, ButtonType.cancel );
			popup.SetButtonClick(
				() => ProtocolMgr.instance.userProtocol.ReqBlogPostDel(DelBlogResult, p.blogIndex));
        }
	}
	
    /// <summary>
    /// Disables the like button as soon as the request is sent, so each tap sends one request;
    /// ResultAddLike updates the count.
    /// </summary>
    private void AddLike(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip(); 
        	SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			
			ProtocolMgr.instance.userProtocol.ReqBlogPostLike(ResultAddLike, m_myBlogIdx, p.blogIndex);
			btn4.controlIsEnabled = false;
        }
    }
    /// <summary>
    /// ResultIsAddLike enables the like button only when the server returns 0.
    /// </summary>
    private void RequestIsAddLike()
    {
		Debug.Log("is add like: " + m_myIdx + ":" + p.blogFirstidx  + ":" + p.blogIndex );
		ProtocolMgr.instance.userProtocol.ReqBlogPostIsLike(ResultIsAddLike, m_myBlogIdx, p.blogIndex);
    }

    /// <summary>
    /// Asks for confirmation; on OK the post's author name and contents are sent as a copy request.
    /// </summary>
    private void GetBlog(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip(); 
        	SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			ShowNormalPopup( 50231, 50280, ()=>
			                 {
				ProtocolMgr.instance.userProtocol.ReqBlogPostCopy(ResultGetBlog,
														m_myBlogIdx, 
				                                        p.blogFirstName, 
														p.contents);
				
			} );
			
			Debug.LogWarning("get blog....." + Singleton<UserInfo>.instance.account.uidx + ":" + p.blogFirstidx + ":" + p.blogFirstName + ":" + p.blogIndex + ":" + p.contents );
		}
    }

    /// <summary>
    /// Replaces the post, checks the friend-list button again, clears the list and reloads the
    /// image and the first reply page. It uses p.blogFirstidx, which equals m_myBlogIdx because
    /// BlogModify only goes on in that case, and then calls ModifyEvent.
    /// </summary>
    protected void ResultBlogModify(UserInfo.BlogInfo info)
    {
		p = info;
		checkAllowUserList();

        WaitForRequest(true);

		SimpleSprite sp1 = transform.Find("LeftObjs/left_image").GetComponent<SimpleSprite>();

		NetworkBase.getInstance().LoadBlogImage( p.blogFirstidx, p.blogIndex, sp1.transform, p.ImageIndex );

		ProtocolMgr.instance.userProtocol.ReqBlogReplyList( ()=> ResultReplyListType2(true),
									p.blogFirstidx,
									p.blogIndex,
									(int)m_ReplyFirst,
									DEF_REPLY_LIST_NUM ); // uidx, blogidx, first, count
		
		ModifyEvent( info );
    }

    /// <summary>
    /// Uses the index returned for the copy to start the image copy, with the ids sent as strings.
    /// </summary>
    protected void ResultGetBlog(int index)
    {
		StartCoroutine( NetworkBase.getInstance().SendToCopyBlogImage( m_myBlogIdx.ToString(), p.blogIndex.ToString(), index.ToString() ) );
		
		ShowPopupNormalMsg( 50231, 50327 );
    }

    protected void ResultIsAddLike(int result)
    {
		UnityEngine.Debug.Log( "you can add like" );
		btn4.controlIsEnabled = result == 0 ? true : false;
    }
	
    protected void ResultAddLike()
    {
		UnityEngine.Debug.Log( "add like success" );
		p.LikeCount++;
		
		transform.FindChild("LeftObjs/Like").gameObject.GetComponent<SpriteText>().Text = p.LikeCount.ToString();
    }
    		
	/// <summary>
	/// Removes the row, then lowers p.replyCount and the label separately; the label is parsed with
	/// Convert.ToInt32, which throws on text that is not a number.
	/// </summary>
	protected void ResultDeleteReply( int index )
	{
		boardScrollList.RemoveItem( index, true );
		
		p.replyCount--;
		int replyCount = System.Convert.ToInt32(transform.FindChild("LeftObjs/Reply").gameObject.GetComponent<SpriteText>().Text) - 1;
		transform.FindChild("LeftObjs/Reply").gameObject.GetComponent<SpriteText>().Text = replyCount.ToString();
		
        WaitForRequest(false);
	}

	/// <summary>
	/// Reloads the list from the first page with the header, then sets the count to the label's
	/// value plus one.
	/// </summary>
	protected void ResultAddReply()
	{
		UnityEngine.Debug.LogWarning("ResultAddReply..................");
		WaitForRequest(true);
		
		ProtocolMgr.instance.userProtocol.ReqBlogReplyList(  ()=> ResultReplyListType2(true), m_myBlogIdx,
															p.blogIndex,
															(int)m_ReplyFirst,
															DEF_REPLY_LIST_NUM ); // uidx, blogidx, first, count
		
		p.replyCount = System.Convert.ToInt32( transform.FindChild("LeftObjs/Reply").gameObject.GetComponent<SpriteText>().Text ) + 1;
		transform.FindChild("LeftObjs/Reply").gameObject.GetComponent<SpriteText>().Text = p.replyCount.ToString();
	}

	/// <summary>
	/// Reports the deleted index to the caller before leaving the window.
	/// </summary>
	protected void DelBlogResult()
	{
		DelEvent( p.blogIndex );
		exitWindow();
	}

    /// <summary>
    /// After 3 seconds unlocks input and hides the indicator whether or not the response has
    /// arrived; each WaitForRequestNoReset starts its own timer.
    /// </summary>
    public IEnumerator Unlock()
    {
        yield return new WaitForSeconds(3.0f);
        UIManager.instance.UnlockInput();
		EZGUIController.instance.IsIndiCator(false);
    }
	public void WaitForRequestNoReset()
	{
		EZGUIController.instance.IsIndiCator(true);
		UIManager.instance.LockInput();
		
		StartCoroutine(Unlock());
	}
	
    /// <summary>
    /// true clears the list, resets paging and locks input; false unlocks input and hides the
    /// indicator at once.
    /// </summary>
    public void WaitForRequest(bool bUse)
    {
        if (bUse)
        {
	        boardScrollList.ClearList(true);
			
			m_ReplyFirst = 0;
			mScrollAddable = true;
		
            WaitForRequestNoReset();
        }
        else
        {
			UIManager.instance.UnlockInput();
			EZGUIController.instance.IsIndiCator(false);
        }
    }

    /// <summary>
    /// Returns the text between the first begin and the next end after it. For "a[b]c" with "[" and
    /// "]" it returns "b". With no end it returns everything after begin; with no begin, or a null
    /// or empty str, it returns null.
    /// </summary>
    public static string GetMiddleString(string str, string begin, string end)
    {
        if (string.IsNullOrEmpty(str))
            return null;

        string result = null;
        if (str.IndexOf(begin) > -1)
        {
            str = str.Substring(str.IndexOf(begin) + begin.Length);
            if (str.IndexOf(end) > -1)
                result = str.Substring(0, str.IndexOf(end));
            else
                result = str;
        }
        return result;
    }
	
	/// <summary>
	/// A name starting with an underscore is replaced by a localized text; a null name throws.
	/// </summary>
	private string getUserName( string userName )
	{
		if( userName.StartsWith("_") ) 
		{
			return Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
		}
		
		return userName;
	}

    /// <summary>
    /// Counts newline characters plus one, so "" gives 1 and "a\nb" gives 2.
    /// </summary>
    public int GetDisplayLineCount(string str)
    {
        int lineCnt = 1;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == '\n')
                lineCnt++;
        }
        return lineCnt;
    }

    /// <summary>
    /// Shows an okay/cancel box whose button click runs reAction.
    /// </summary>
    private void ShowNormalPopup(int title1Num, int title2Num, Action reAction)
    {
         SoundMgr.instance.StopClip(); 
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select); 

        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(  
                    Singleton<LanguageMgr>.instance.GetEtc(title1Num).explanation,
                    Singleton<LanguageMgr>.instance.GetEtc(title2Num).explanation );

        popup.SetButtonType( ButtonType.okay, ButtonType.cancel);
        popup.SetButtonClick( () => reAction() );
    }
	
	/// <summary>
	/// Shows an error box with no callback.
	/// </summary>
	private void ShowPopupNormalMsg(int title1Num, int title2Num)
	{
		PopupTypeWarning popup = GUIPopupController.instance.CreateErrorMessageBox(  
                    Singleton<LanguageMgr>.instance.GetEtc(title1Num).explanation,
                    Singleton<LanguageMgr>.instance.GetEtc(title2Num).explanation );
	}
	
    /// <summary>
    /// For today's date it formats a 12-hour time: 15:07 gives "3" and "07" with one text, 12:30
    /// gives "12" with the same text, 00:05 gives "12" and 9:45 gives "9" with the other. Any other
    /// day gives year, month and day.
    /// </summary>
    private string TimeDate(long Totaltime)
    {
        DateTime ConvertstmpToTime = CustomTimer.ConvertFromUnixTimestamp(Totaltime);
        DateTime now = DateTime.Today;
		
		if( now.Year == ConvertstmpToTime.Year && now.DayOfYear == ConvertstmpToTime.DayOfYear )
		{
			if( ConvertstmpToTime.Hour > 12 )
			{
				return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50090).explanation,
					(ConvertstmpToTime.Hour - 12).ToString(),
				 	ConvertstmpToTime.ToString("mm") );
			}
			else if( ConvertstmpToTime.Hour == 12 )
			{
				return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50090).explanation,
					ConvertstmpToTime.Hour.ToString(),
				 	ConvertstmpToTime.ToString("mm") );
			}
			else if( ConvertstmpToTime.Hour == 0 )
			{
				return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50089).explanation,
					(ConvertstmpToTime.Hour + 12).ToString(),
				 	ConvertstmpToTime.ToString("mm") );
			}
			else
			{
				return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50089).explanation,
					ConvertstmpToTime.Hour.ToString(),
				 	ConvertstmpToTime.ToString("mm") );
			}
		}
		
		return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50093).explanation,
                    ConvertstmpToTime.Year.ToString(),
                    ConvertstmpToTime.Month.ToString(),
                    ConvertstmpToTime.Day.ToString() );
    }

    /// <summary>
    /// Passes the current post to ModifyEvent before exiting, so the caller gets like and reply
    /// counts changed on this page.
    /// </summary>
    private void OnExitButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ModifyEvent( p );
			
            exitWindow();
        }
    }
}
