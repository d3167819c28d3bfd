/*
 * Runs a user's guestbook page with a notice box, a scrolling list of board entries and a
 * scrolling list of blog posts, all for the account held in mUidx. Start sets the layout and puts
 * a loading-indicator item at the end of each list. It then requests the notice, the first board
 * page and the first blog page. Each protocol callback reads its results from the UserInfo
 * singleton and inserts built items ahead of the indicator. LateUpdate asks for the next page when
 * a list is dragged past its end. Popups and protocol callbacks handle adding, deleting and
 * editing, then update the lists and their counters.
 */
using UnityEngine;
using System.Linq;

public class BoardPage : GUIControllerBase
{
    /// <summary>
    /// Items asked for per page request; a reply with fewer items than this is treated as the last
    /// page.
    /// </summary>
    private const int MaxPage = 10;
    private const int MaxLine = 2;
    /// <summary>
    /// Once TextuerIncrease has counted this many texture loads, the global indicator is shown for
    /// two seconds.
    /// </summary>
    private const int MaxTexture = 20;
    
    public UIButton mWriteBlogBtn;
    public BTButton mWriteBoardButton;
    public BTButton mExitBtn;
    
    /// <summary>
    /// Indicator components of the loading items that BlogIndicator and BoardIndicator put at the
    /// end of each list; SetStart and End are called on them around page requests.
    /// </summary>
    private ItemIndicator mBlogIndicator;
    private ItemIndicator mBoardIndicator;
    /// <summary>
    /// Account whose page is shown; compared with the logged-in account's uidx to choose owner or
    /// visitor layout and behaviour, so SetUidx must run before Start.
    /// </summary>
    private long mUidx;
    private int mTextureCount;
    
    /// <summary>
    /// False while a page request for that list is pending; LateUpdate only sends a request when it
    /// is true, so each list has at most one request in flight.
    /// </summary>
    private bool mbBlogDataComplete = true;
    public bool mbBoardDataComplete = true;
    /// <summary>
    /// Number of data items in each list, which is also where the next appended item is inserted,
    /// keeping the indicator item last.
    /// </summary>
    private int mBlogCount = 0;
    private int mBoardCount = 0;
    /// <summary>
    /// Cleared when a page comes back shorter than MaxPage; after that LateUpdate stops paging that
    /// list.
    /// </summary>
    private bool mbReadBlog = true;
    public bool mbReadBoard = true;
    /// <summary>
    /// Set by InitNotice: true when the owner views their own page, false on a friend's page; it
    /// picks the notice popup type and who may delete entries.
    /// </summary>
    private bool mbUser;
    /// <summary>
    /// Set after the user adds a board entry, so that the refresh in BoardDataIn leaves the
    /// indicator alone and then clears the flag.
    /// </summary>
    private bool mModify = false;
    
    private string mNotiContents;
    private BTButton mNotiBox;
    
    public BoardPageScroll mBoardScrollList;
    public BoardPageBlogScroll mBlogScrollList;
    
    private void Start()
    {
        // Layout comes first because it depends only on mUidx; InitMemBer then creates the
        // indicators that SetStart below needs.
        SetBoardPageUI();
        mExitBtn.SetInputDelegate(ExitClick);
        
        ButtonTextInit();
        InitMemBer();
        
        transform.GetComponent<ResizeAndMove>().Obj_Init(GUIControlMgr.instance.differWidth);
        // InitNotice, SetBoard and SetBlog are the callbacks for these three requests; each page
        // starts at cursor 0.
        ProtocolMgr.instance.userProtocol.ReqBoardNoti(InitNotice , mUidx);
        mBoardIndicator.SetStart();
        ProtocolMgr.instance.userProtocol.ReqBoardList(SetBoard , mUidx , 0 , MaxPage);
        
        mBlogIndicator.SetStart();
        ProtocolMgr.instance.userProtocol.ReqBlogPostList(SetBlog, mUidx , 0 ,MaxPage);
    }
    /// <summary>
    /// Scales obj by differWidth and shifts it right by half of it, so with differWidth 100 the
    /// object moves 50 to the right.
    /// </summary>
    private void Resize_LeftAnchor(GameObject obj, float differWidth)
    {
        if (obj == null) return;

        SetResolutionSize(obj, differWidth);
        SetRightMove(obj, differWidth / 2.0f);
    }
    
    /// <summary>
    /// Shows the notice text cut to two lines, works out whose page this is, loads the owner's
    /// photo and lays out the name labels.
    /// </summary>
    private void InitNotice(string contents)
    {
        mNotiContents = contents;
        
        Transform notice = gameObject.transform.FindChild("GuestBookPanel").FindChild("Notice");
        mNotiBox = notice.FindChild("NotiBox").GetComponent<BTButton>();
        SimpleSprite mNotiPhoto = notice.FindChild("Photo").GetComponent<SimpleSprite>();
        bool mbnotice = false;
        string mstrName = null;
        
        // A null or whitespace-only notice empties the box and skips truncation.
        if ((mNotiContents != null) && (mNotiContents.Trim().Length > 0))
        {
            CheckNoti(mNotiContents);
            mbnotice = true;
        }
        else
        {
            mNotiBox.Text = string.Empty;
            mbnotice = false;
        }

        // Owner viewing their own page uses their own nickname; otherwise the name comes from the
        // last friend-visit result when its fIdx matches. If neither matches, mbUser keeps its
        // previous value and the name labels stay unchanged.
        if (mUidx == Singleton<UserInfo>.instance.account.uidx)
        {
            mstrName = getUserName(Singleton<UserInfo>.instance.account.nickname);
            mbUser = true;
        }
        else if (mUidx == ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx)
        {
            mstrName = getUserName(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.name);
            mbUser = false;
        }
            
        NetworkBase.getInstance().LoadImage(mUidx , mNotiPhoto.transform , false, 0);
        // Tapping the notice opens NoticeDetailClick, which is read-only for visitors and editable
        // for the owner.
        mNotiBox.SetInputDelegate(NoticeDetailClick);
        SpriteText text = notice.FindChild("Name").GetComponent<SpriteText>();
        SpriteText text2 = notice.FindChild("Name2").GetComponent<SpriteText>();
        if (mstrName != null)
        {
            text.Text = mstrName;
            text2.Text = " " + LanguageMgr.instance.GetEtc(50150).explanation;
            Vector3 txtLoc = text2.transform.localPosition;
            // Places Name2 right after Name by adding the rendered width of the name to Name's x
            // position.
            txtLoc.x = text.transform.localPosition.x + text.GetWidth(text.Text);
            text2.transform.localPosition = txtLoc;
        }
    }
    private void ButtonTextInit()
    {
        Transform guestBookPanel = gameObject.transform.Find("GuestBookPanel");
        mWriteBlogBtn.Text = LanguageMgr.instance.GetEtc(50158).explanation;
        
        // Only the owner gets the write-blog button; visitors have it hidden.
        if (mUidx == Singleton<UserInfo>.instance.account.uidx)
        {
            mWriteBlogBtn.gameObject.SetActiveRecursively(true);
            mWriteBlogBtn.SetInputDelegate(WriteBlogButtonClick);
        }
        else
        {
            mWriteBlogBtn.gameObject.SetActiveRecursively(false);
        }   
    }
    private void InitMemBer()
    {
        Transform guestBookPanel = gameObject.transform.FindChild("GuestBookPanel");
        mBlogScrollList.SetValueChangedDelegate(BlogClick);
        // Both lists report each texture load to TextuerIncrease; the blog list also receives the
        // page owner's uidx.
        mBlogScrollList.TextureADD(TextuerIncrease , mUidx);
        
        guestBookPanel = guestBookPanel.FindChild("Board");
        mBoardScrollList.TextureADD(TextuerIncrease);
        mWriteBoardButton.Text = LanguageMgr.instance.GetEtc(50157).explanation;
        mWriteBoardButton.SetInputDelegate(SendBoardButtonClick);
        Resize_LeftAnchor(mBoardScrollList.gameObject, GUIControlMgr.instance.differWidth);
        // Puts an indicator item at index 0 of each empty list; later data is inserted before it.
        SetListItemIndicator(0);
    }
    
    private void CheckNoti(string contents)
    {
        mNotiBox.Text = contents;
        CheckString(mNotiBox.GetComponentInChildren<SpriteText>(), 2);
    }
    /// <summary>
    /// Cuts the text to `index` lines and appends "..." when it shows more lines than that. It
    /// scans DisplayString for newlines and cuts at the one that closes line `index`. Example:
    /// index 2, second newline at position 40, so j = 37 and characters 0 to 36 plus "..." are
    /// kept.
    /// </summary>
    private void CheckString(SpriteText text , int index)
    {
        string str;
        int cntnewline = 0;
        if (text.GetDisplayLineCount() > index)
        {
            for (int i = 0; i < text.DisplayString.Length; i++)
            {
                if (text.DisplayString[i] == '\n')
                {
                    cntnewline++;
                    if (cntnewline >= index)
                    {
                        // Three characters are dropped to make room for "..." unless the cut point
                        // is 4 or less, in which case the whole first part is kept.
                        int j = (i > 4 ? i - 3 : i);
                        str = new string(text.DisplayString.ToCharArray(), 0, j) + "...";

                        text.Text = str;
                        return;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Must be called before Start runs, because layout, button visibility and every request read
    /// mUidx.
    /// </summary>
    public void SetUidx(long uidx)
    {
        mUidx = uidx;
    }
    private void SetBoardPageUI()
    {
        Transform guestBookPanel = transform.FindChild("GuestBookPanel");
        // Visitor layout: enlarges the background to 526 by 728, moves the notice to y -20, and
        // makes the blog list taller (558) and moves it to y -74.
        if (mUidx != Singleton<UserInfo>.instance.account.uidx)
        {
            Transform back = transform.FindChild("ImageBackground");
            BTButton backButton = back.GetComponent<BTButton>();
            
            backButton.SetSize(526 , 728);
            Vector3 newpos = backButton.transform.localPosition;
            newpos.y = 364f;
            backButton.transform.localPosition = newpos;

            //alert
            Transform notice = guestBookPanel.FindChild("Notice");
            newpos = notice.localPosition;
            newpos.y = -20;
            notice.localPosition = newpos;
            
            Vector2 area = mBlogScrollList.viewableArea;
            area.y = 558f;
            mBlogScrollList.viewableArea = area;
            
            newpos = mBlogScrollList.transform.localPosition;
            newpos.y = -74;
            mBlogScrollList.transform.localPosition = newpos;
        }
    }
    private void SetListItemIndicator(int count)
    {
        BoardIndicator(count);
        BlogIndicator(count);
    }
    /// <summary>
    /// Instantiates an indicator list item, scales it, and inserts it into the board list at
    /// position count.
    /// </summary>
    private void BoardIndicator(int count , bool bStart = false)
    {
        
        GameObject obj = Instantiate(ResourceMgr.instance.Load("UI_Prefab/BoarditemIndicator")) as GameObject;
        obj.GetComponent<ResizeAndMove>().Obj_Init(GUIControlMgr.instance.differWidth);

        mBoardScrollList.InsertItem(obj.GetComponent(typeof( IUIListObject )) as IUIListObject, count);
        
        // The bStart path only restarts the existing indicator and needs mBoardIndicator to be set
        // already; the default path stores the new one.
        if (bStart == true)
        {
            mBoardIndicator.GetComponentInChildren<ItemIndicator>().SetStart();
        }
        else
        {
            mBoardIndicator = obj.GetComponentInChildren<ItemIndicator>();
        }
    }
    private void BlogIndicator(int count)
    {
        GameObject obj = Instantiate(ResourceMgr.instance.Load("UI_Prefab/BlogItemIndicator")) as GameObject;
        obj.GetComponent<ResizeAndMove>().Obj_Init(GUIControlMgr.instance.differWidth);
        
        mBlogIndicator = obj.GetComponentInChildren<ItemIndicator>();
        mBlogScrollList.InsertItem(obj.GetComponent(typeof(IUIListObject)) as IUIListObject, count);
    }
    
    //blog
    protected void SetBlog()
    {
        // Marks the blog list busy and fills it; if the list is null, the flag stays false and
        // LateUpdate never pages the blog list again.
        mbBlogDataComplete = false;
        if (mBlogScrollList != null)
            BlogDataIn();
    }
    protected void SetBoard(bool tf = false)
    {
        // Hides the global indicator that BoardAdd shows while its request runs.
        EZGUIController.instance.IsIndiCator(false);
        
        mbBoardDataComplete = false;
        if (mBoardScrollList != null)
            BoardDataIn(tf);
    }
    /// <summary>
    /// Appends the received blog page ahead of the indicator. Example: 7 posts arrive, which is
    /// below MaxPage, so mbReadBlog turns false and the indicator is ended and removed as the last
    /// item.
    /// </summary>
    protected void BlogDataIn()
    {
        if (Singleton<UserInfo>.instance.blogInfo != null)
        {
            if (Singleton<UserInfo>.instance.blogInfo.Count < MaxPage) mbReadBlog = false;
            foreach (UserInfo.BlogInfo blog in Singleton<UserInfo>.instance.blogInfo)
            {
                mBlogScrollList.InsertItem(SetBlogDataIn(blog), mBlogCount);
                mBlogCount ++;
            }
        }

        if (mbReadBlog == false)
        {
            mBlogIndicator.End();
            // The indicator is the last item because data is always inserted at mBlogCount, before
            // it.
            mBlogScrollList.RemoveItem(mBlogScrollList.Count - 1, true);
        }
        else
        {
            mBlogIndicator.End();
        }
      
        // Re-enables paging in LateUpdate once the page is in place.
        mbBlogDataComplete = true;
    }
    
    /// <summary>
    /// Builds a new BlogBoxItem, or refills blogobj when BlogModify passes an existing row, from
    /// one blog post. Read state is checked through a BoardInfo made from the post's blogIndex and
    /// blogFirstidx.
    /// </summary>
    private IUIListObject SetBlogDataIn(UserInfo.BlogInfo blog , GameObject blogobj = null)
    {
        GameObject newBlog = null;
        
        if (blogobj == null)
        {
            newBlog = Instantiate(ResourceMgr.instance.Load("UI_Prefab/BlogBoxItem")) as GameObject;
            newBlog.GetComponent<ResizeAndMove>().Obj_Init(GUIControlMgr.instance.differWidth);
        }
        else
        {
            newBlog = blogobj;
        }

        Transform CommentInfo = newBlog.transform.FindChild("BottomPanel");
        UIButton CommentBtn =  newBlog.transform.FindChild("Base").GetComponent<UIButton>();
        SimpleSprite newPhotoSprite = newBlog.transform.FindChild("Photo").GetComponent<SimpleSprite>();

        UserInfo.BoardInfo info = new UserInfo.BoardInfo();
        info.idx = blog.blogIndex;
        info.fIdx = blog.blogFirstidx;

        SpriteText Comment = newBlog.transform.FindChild("Comment").GetComponent<SpriteText>();
        if (Singleton<GameInfo>.instance.IsReadBlogData(info) == true)
        {
            SetText(Comment, blog.contents , true , 2);
        }
        else
        {
            // Unread post: shows a placeholder photo, tints and moves the comment, moves both icon
            // sprites' lower-left pixel down by 16, and shows one of two fixed messages chosen by
            // readType instead of the content.
            newPhotoSprite.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0 , 3);
            newPhotoSprite.UpdateUVs();
            Comment.Color = GetColor(212.0f, 194.0f, 183.0f);
            Comment.transform.localPosition = new Vector3(-340.0f , 7 , -1);
            SimpleSprite replyPic = newBlog.transform.Find("BottomPanel/ReplyPic").GetComponent<SimpleSprite>();
            replyPic.SetLowerLeftPixel(new Vector2(replyPic.lowerLeftPixel.x , replyPic.lowerLeftPixel.y - 16.0f));
            SimpleSprite likePic = newBlog.transform.Find("BottomPanel/LikePic").GetComponent<SimpleSprite>();
            likePic.SetLowerLeftPixel(new Vector2(likePic.lowerLeftPixel.x , likePic.lowerLeftPixel.y - 16.0f));
            
            if (blog.readType == 1)
                SetText(Comment, LanguageMgr.instance.GetEtc(50382).explanation, true , 2);
            else
                SetText(Comment, LanguageMgr.instance.GetEtc(50381).explanation, true , 2);
        }

        
        // Both the button and the container carry the post; BlogClick, BlogModify, BlogRemove and
        // LateUpdate read it back through Data.
        CommentBtn.data = blog;
        
        foreach (SpriteText text in CommentInfo.GetComponentsInChildren<SpriteText>())
        {
            if (text.name == "LikeCount")
            {
                SetText(text, blog.LikeCount.ToString(),  false , 0);
            }
                
            else if (text.name == "ReplyCount")
            {
                SetText(text, blog.replyCount.ToString(), false , 0);
            }
                
            else if (text.name == "Time")
            {
                SetText(text, TimeDate(blog.timeStamp), false , 0);
            }   
        }
        newBlog.GetComponent<UIListItemContainer>().data = blog;

        return newBlog.GetComponent(typeof(IUIListObject)) as IUIListObject;
    }
    //board
    protected void BoardDataIn(bool tf = false)
    {
        // When tf is false, the page is appended at mBoardCount and the indicator is handled as in
        // BlogDataIn. When tf is true, the results are inserted at the top in received order
        // (positions 0, 1, 2…), and mBoardCount still rises so appends stay ahead of the
        // indicator.
        if (tf == false)
        {
            int count = 0;
            if (Singleton<UserInfo>.instance.boardInfo != null)
            {
                if(Singleton<UserInfo>.instance.boardInfo.Count < MaxPage) mbReadBoard = false;
                foreach (UserInfo.BoardInfo board in Singleton<UserInfo>.instance.boardInfo)
                {
                    mBoardScrollList.InsertItem(SetBoardDataIn(board), mBoardCount);
                    mBoardCount ++;
                }
            }
            // After an add (mModify), the indicator is neither ended nor removed; the flag is just
            // cleared.
            if (mModify == false)
            {
                if(mbReadBoard == false)
                {
                    mBoardIndicator.End();
                    mBoardScrollList.RemoveItem(mBoardScrollList.Count - 1, true);
                }
                else
                {
                    mBoardIndicator.End();
                }
            }
            else
            {
                mModify = false;
            }
        }
        else
        {
            int i = 0;
            foreach (UserInfo.BoardInfo board in Singleton<UserInfo>.instance.boardInfo)
            {
                Debug.Log(i);
                mBoardScrollList.InsertItem(SetBoardDataIn(board), i);
                mBoardCount ++;
                i ++;
            }
            
            if (mModify == true)
                mModify = false;
        }
        
        mbBoardDataComplete = true;
    }
    /// <summary>
    /// Builds one BoardBoxItem from a board entry and sizes it for the screen width and the comment
    /// length.
    /// </summary>
    private IUIListObject SetBoardDataIn(UserInfo.BoardInfo board)
    {
        int cnt = 0;
        GameObject NewScroll = null;
      
        NewScroll = Instantiate(ResourceMgr.instance.Load("UI_Prefab/BoardBoxItem")) as GameObject;

        BTButton SpeechBG = NewScroll.transform.FindChild("SpeechBG").GetComponent<BTButton>();
        SetResolutionSize(SpeechBG.gameObject , GUIControlMgr.instance.differWidth);
        SimpleSprite photo = NewScroll.transform.FindChild("Photo").GetComponent<SimpleSprite>();
        UIButton delbtn = NewScroll.transform.FindChild("DeleteButton").GetComponent<UIButton>();
        SetResolutionSize(delbtn.gameObject , GUIControlMgr.instance.differWidth);
        foreach (SpriteText stext in NewScroll.GetComponentsInChildren<SpriteText>())
        {
            if (stext.name == "Name")
            {
                // For an inactive author, a placeholder photo and a fixed localized name replace
                // the real ones.
                if (Singleton<PictureManager>.instance.IsInactiveUser(board.fIdx) == true)
                {
                    photo.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0 , 4);
                    photo.SetUVs(GUIControlMgr.instance.mUVRect);
                  
                    stext.Text = LanguageMgr.instance.GetEtc(50397).explanation;
                }
                else
                {
                    SetText(stext, getUserName(board.name));
                    // Another user who visited today gets a yellow name; the viewer's own entries
                    // never do.
                    if (board.fIdx != Singleton<UserInfo>.instance.account.uidx && TempUtil.IsTodayVisit(board.fIdx))
                    {
                        stext.SetColor(Singleton<UIColorMgr>.instance.mFriendVisitYellow);
                    }
                }
            }
            else if (stext.name == "Comment")
            {
                stext.maxWidth += GUIControlMgr.instance.differWidth;
                SetText(stext , board.contents);
                cnt = stext.GetDisplayLineCount();
                // Each displayed line beyond two grows the delete button and speech bubble by
                // characterSize; for example, 4 lines with characterSize 20 adds 40 to both.
                if (cnt > 2)
                {
                    int a = cnt - 2;
                    delbtn.SetSize(delbtn.width, delbtn.height + a * stext.characterSize);
                    SpeechBG.SetSize(SpeechBG.width, SpeechBG.height + a * stext.characterSize);
                }
            }
            else if (stext.name == "Time")
            {
                SetText(stext, TimeDate(board.timeStamp));
                SetRightMove(stext.gameObject , GUIControlMgr.instance.differWidth);
            }
        }
        // The friend mark is hidden by shrinking it to zero size unless the author is a mutual
        // friend.
        if (Singleton<UserInfo>.instance.IsBothFriend(board.fIdx) == false)
        {
            SimpleSprite FriendMark = NewScroll.transform.FindChild("FriendMark").GetComponent<SimpleSprite>();
            FriendMark.SetSize(0 , 0);
        }
        delbtn.SetInputDelegate(DelButtonClick);
       
        // DelButtonClick reads the entry back from the button's data.
        delbtn.data = board;
        NewScroll.GetComponent<UIListItemContainer>().data = board;
        return NewScroll.GetComponent(typeof(IUIListObject)) as IUIListObject;
    }
    /// <summary>
    /// A ScrollPosition above 1 means the list was dragged past its end. The next page is requested
    /// with the idx of item Count - 2, the last data item, because the indicator sits at Count - 1.
    /// For example, 10 entries plus the indicator give Count 11, and entry 9 supplies the cursor.
    /// </summary>
    private void LateUpdate()
    {
        if (mBoardScrollList.ScrollPosition > 1.0f && mbReadBoard == true && mbBoardDataComplete == true)
        {
            mbBoardDataComplete = false;
            // Before each page request, unused assets are unloaded and the texture counter is
            // reset.
            Resources.UnloadUnusedAssets();
            mTextureCount = 0;
            mBoardIndicator.SetStart();
            UserInfo.BoardInfo board = (UserInfo.BoardInfo)((IEZDragDrop)mBoardScrollList.GetItem(mBoardScrollList.Count - 2)).Data;
            ProtocolMgr.instance.userProtocol.ReqBoardList(SetBoard , mUidx, (int)board.idx ,MaxPage);
        }
        
        if (mBlogScrollList.ScrollPosition > 1.0f && mbReadBlog == true && mbBlogDataComplete == true)
        {
            mbBlogDataComplete = false;
            Resources.UnloadUnusedAssets();
            mTextureCount = 0;
            mBlogIndicator.SetStart();
            UserInfo.BlogInfo blog = (UserInfo.BlogInfo)((IEZDragDrop)mBlogScrollList.GetItem(mBlogScrollList.Count - 2)).Data;
            ProtocolMgr.instance.userProtocol.ReqBlogPostList(SetBlog, mUidx, (int)blog.blogIndex ,MaxPage);
        }
    }
    
    //BoardButton
    private void DelButtonClick(ref POINTER_INFO ptr)
    {
        // A tap on an entry's delete button. The list index is taken from the parent container at
        // tap time and captured by the delete callbacks below.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            int index = 0;
            long uid = 0;
            index = ptr.targetObj.transform.parent.GetComponent<UIListItemContainer>().Index;
            UserInfo.BoardInfo info = (UserInfo.BoardInfo)ptr.targetObj.transform.GetComponent<UIButton>().Data;
            
            // Entries by inactive users can only be deleted by the page owner; visitors' taps do
            // nothing.
            if (Singleton<PictureManager>.instance.IsInactiveUser(info.fIdx) == true)
            {
                if (mbUser == false)
                {
                    return;
                }
                CreateBoardDeletePopUp(info , index);
                return;
            }
            
            // The viewer's own entry opens the delete confirmation directly.
            if (info.fIdx == Singleton<UserInfo>.instance.account.uidx)
            {
                CreateBoardDeletePopUp(info , index);
                return;
            }
            else
            {
                // Someone else's entry opens their profile. Only the owner's profile page gets a
                // callback that deletes the entry and removes its row.
                Transform mphoto = ptr.targetObj.transform.parent.FindChild("Photo");
                SimpleSprite photo = mphoto.GetComponent<SimpleSprite>();
                if (mbUser == false)
                {
                    ManagerBase<UIFullController>.instance.CreateProfilePage(info.fIdx , info.name , photo.renderer.sharedMaterial , false , null);
                    return;
                }
                else
                {
                    ManagerBase<UIFullController>.instance.CreateProfilePage(info.fIdx , info.name,  photo.renderer.sharedMaterial , true , delegate() {
                    EZGUIController.instance.IsIndiCator(true);
                    ProtocolMgr.instance.userProtocol.ReqDelBoard(mUidx , info.idx , delegate ()
                    {
                        mBoardScrollList.RemoveItem(index, true);
                        mBoardCount --;
                        EZGUIController.instance.IsIndiCator(false);
                    });
                    } 
                    );
                    return;
                }
            }
        }
    }
    /// <summary>
    /// On okay, the owner deletes with the entry idx alone and a visitor sends mUidx as well. Both
    /// callbacks remove the row at the captured index and decrease mBoardCount.
    /// </summary>
    private void CreateBoardDeletePopUp(UserInfo.BoardInfo info , int index)
    {
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(LanguageMgr.instance.GetEtc(50227).explanation, LanguageMgr.instance.GetEtc(50336).explanation);
        popup.SetButtonType(new ButtonType [] { ButtonType.okay, ButtonType.cancel });
        popup.SetButtonClick (delegate() {
            EZGUIController.instance.IsIndiCator(true);
            if (mbUser)
            {
                ProtocolMgr.instance.userProtocol.ReqDelBoard(info.idx , delegate()
                {
                    mBoardScrollList.RemoveItem(index, true);
                    mBoardCount --;
                    EZGUIController.instance.IsIndiCator(false);
                });
            }
            else
            {
                ProtocolMgr.instance.userProtocol.ReqDelBoard(mUidx , info.idx , delegate()
                {
                    mBoardScrollList.RemoveItem(index, true);
                    mBoardCount --;
                    EZGUIController.instance.IsIndiCator(false);
                });
            }
             
        });
    }
    /// <summary>
    /// Sets the text and, when blimit is set, cuts it to limitcount lines through CheckString.
    /// </summary>
    private void SetText(SpriteText stext , string comment , bool blimit = false , int limitcount = 0)
    {
        stext.Text = comment;
        if(blimit == true)
            CheckString(stext , limitcount);
    }//text
    private void CheckComplete()
    {
        EZGUIController.instance.IsIndiCator(false);
    }
    /// <summary>
    /// Formats a Unix timestamp. Times from today use a 12-hour clock with one of two localized
    /// formats: hours 12 to 23 use 50090 (15:07 gives "3" and "07", 12:05 gives "12"), and hours 0
    /// to 11 use 50089 (0:30 gives "12"). Other days give year, month and day through 50093.
    /// </summary>
    private string TimeDate(long Totaltime)
    {
        System.DateTime time = CustomTimer.ConvertFromUnixTimestamp((long)Totaltime);
        // "Today" means the same day-of-year and year as the local DateTime.Today.
        if (System.DateTime.Today.DayOfYear == time.DayOfYear && System.DateTime.Today.Year == time.Year)
        {
            if (time.Hour > 12)
            {
                return string.Format(LanguageMgr.instance.GetEtc(50090).explanation , (time.Hour - 12).ToString(), time.ToString("mm"));
            }
            else if (time.Hour == 12)
            {
                return string.Format(LanguageMgr.instance.GetEtc(50090).explanation , time.Hour.ToString(), time.ToString("mm"));
            }
            else if (time.Hour == 0)
            {
                return string.Format(LanguageMgr.instance.GetEtc(50089).explanation , (time.Hour + 12).ToString(), time.ToString("mm")); 
            }
            else
            {
                return string.Format(LanguageMgr.instance.GetEtc(50089).explanation , time.Hour.ToString(), time.ToString("mm")); 
            }
        }
        else
        {
            return string.Format(LanguageMgr.instance.GetEtc(50093).explanation , time.Year.ToString(), time.Month.ToString() , time.Day.ToString());
        }
    }
    
    //InputDelegate
    private void NoticeDetailClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Visitors get a read-only popup with the notice; the owner gets an editable one whose
            // add button saves the notice.
            if (mbUser == false)
            {
                SoundMgr.instance.StopClip();
                SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
                PopupTypeBoard popup = GUIPopupController.instance.CreateBoardPopup(PopUpBoardType.Okay);
                popup.SetNameType(PopUpBoardNameType.Notice);
                if (mNotiContents != null)
                    popup.SetExplanation(mNotiContents);
                else
                    popup.SetExplanation(string.Empty);
                popup.SetButtonNumber(0);
                popup.SetButtonType(ButtonType.okay);
            }
            else
            {
                PopupTypeBoard popup = GUIPopupController.instance.CreateBoardPopup(PopUpBoardType.Add);
                popup.SetNameType(PopUpBoardNameType.Notice);
                if (mNotiContents != null)
                    popup.SetExplanation(mNotiContents);
                else
                    popup.SetExplanation(string.Empty);
                popup.SetButtonNumber(1);
                popup.SetButtonType(ButtonType.add);
                popup.button1Click = delegate()
                {
                    // The notice is cut to 100 characters and sent through the word filter; on
                    // success the local copy keeps the popup text and the box is refreshed.
                    if (popup.mTextField.Text != null && popup.mTextField.Text.Length > 100)
                    {
                        popup.mTextField.Text = popup.mTextField.Text.Substring(0, 100);
                    }
                    ProtocolMgr.instance.userProtocol.ReqBoardNotiAdd(delegate
                    {
                        mNotiContents = popup.mTextField.Text;
                        CheckNoti ( popup.mTextField.Text);
                        PickController.instance.enabled = false;
                    } , LanguageMgr.instance.ReplaceFilterWord(popup.mTextField.Text));
                };
                popup.exitClick = delegate()
                {
                    PickController.instance.enabled = false;
                };
            }
        }
    }//notice
    private void SendBoardButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            BoardAdd();
        }
    }//board
    /// <summary>
    /// Creates a blog post on the server first; CreateBlog then opens the editor with the new
    /// post's index.
    /// </summary>
    private void WriteBlogButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            //new write
            ProtocolMgr.instance.userProtocol.ReqBlogCreate(CreateBlog , Singleton<UserInfo>.instance.account.nickname);
        }
    }//blogbutton
    
    private void CreateBlog(long index)
    {
         // The editor calls BlogAdd with the saved post.
         ManagerBase<UIFullController>.instance.ShowBlogPage(mUidx , index , BlogAdd , false , null , 0 ,string.Empty);
    }
    /// <summary>
    /// Finds the row whose post has the same blogIndex and refills it in place; only the first
    /// match is updated.
    /// </summary>
    private void BlogModify(UserInfo.BlogInfo info)
    {
        for (int i = 0; i < mBlogScrollList.Count; i++)
        {
            if (((UserInfo.BlogInfo)((IEZDragDrop)mBlogScrollList.GetItem(i)).Data).blogIndex == info.blogIndex)
            {
                SetBlogDataIn(info , ((IUIObject)mBlogScrollList.GetItem(i)).gameObject);
                EZGUIController.instance.IsIndiCator(false);
                return;
            }
        }
    }
    /// <summary>
    /// A new post goes to the top, and mBlogCount rises so later appends still land before the
    /// indicator.
    /// </summary>
    private void BlogAdd(UserInfo.BlogInfo info)
    {
        mBlogScrollList.InsertItem(SetBlogDataIn(info) , 0);
        mBlogCount ++;
        EZGUIController.instance.IsIndiCator(false);
    }
    /// <summary>
    /// Opens the guestbook write popup. Text must be non-blank and at most 100 characters before it
    /// is filtered and sent.
    /// </summary>
    private void BoardAdd()
    {
        PopupTypeBoard popup = GUIPopupController.instance.CreateBoardPopup(PopUpBoardType.Add);
        popup.SetNameType(PopUpBoardNameType.GuestBoard);
        popup.SetExplanation(string.Empty);
        popup.SetButtonNumber(1);
        popup.SetButtonType(ButtonType.okay);
        popup.exitClick = delegate()
        {
            PickController.instance.enabled = false;
        };
        popup.button1Click = delegate()
        {
            if (popup.mTextField.Text.Length < 101 && popup.mTextField.Text.Trim().Length > 0)
            {
                EZGUIController.instance.IsIndiCator(true);
                // After the entry is saved, mModify is set and either newer entries are requested
                // from the first row's idx or, if the list is empty, the first page is reloaded;
                // both replies arrive in SetBoard.
                ProtocolMgr.instance.userProtocol.ReqAddBoard(mUidx, Singleton<UserInfo>.instance.account.nickname , LanguageMgr.instance.ReplaceFilterWord(popup.mTextField.spriteText.text) , delegate()
                {
                    mModify = true;
                    if (mBoardScrollList.Count > 0)
                    {
                        UserInfo.BoardInfo info = (UserInfo.BoardInfo) ((IEZDragDrop)mBoardScrollList.GetItem(0)).Data;
                        ProtocolMgr.instance.userProtocol.ReqBoardNewList(SetBoard , mUidx , (int)info.idx ,MaxPage);
                    }
                    else
                    {
                        ProtocolMgr.instance.userProtocol.ReqBoardList(SetBoard , mUidx , 0 , MaxPage);
                    }
                });
                EventSystem.instance.Notify(GameEventID.WriteGuestBook, 0, 0, 0);
            }
            else if(popup.mTextField.Text.Trim().Length < 1)
            {
                UIManager.instance.UnlockInput();
                PopupTypeWarning warning = GUIPopupController.instance.CreateErrorMessageBox(LanguageMgr.instance.GetEtc(50074).explanation , LanguageMgr.instance.GetEtc(50592).explanation);
            }
            else if(popup.mTextField.Text.Trim().Length > 100)
            {
                UIManager.instance.UnlockInput();
                PopupTypeWarning warning = GUIPopupController.instance.CreateErrorMessageBox(LanguageMgr.instance.GetEtc(50074).explanation , LanguageMgr.instance.GetEtc(50670).explanation);
            }

        };
    }
    /// <summary>
    /// Opens the detail page only for posts already read, passing BlogModify and BlogRemove so
    /// edits and deletes there update this list.
    /// </summary>
    private void BlogClick(IUIObject obj)
    {
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
        
        UserInfo.BlogInfo blog = (UserInfo.BlogInfo)((IEZDragDrop)mBlogScrollList.LastClickedControl).Data;
        UserInfo.BoardInfo binfo = new UserInfo.BoardInfo();
        binfo.idx = blog.blogIndex;
        binfo.fIdx = blog.blogFirstidx;
        if (Singleton<GameInfo>.instance.IsReadBlogData(binfo) == true)
        {
            ManagerBase<UIFullController>.instance.ShowBoardPageDetail(mUidx , blog , mBlogScrollList.LastClickedControl.transform.parent.FindChild("Photo").renderer.material, BlogModify, BlogRemove , gameObject);
        }
    }
    /// <summary>
    /// Removes the first row whose blogIndex equals index and decreases mBlogCount; nothing happens
    /// if no row matches.
    /// </summary>
    private void BlogRemove(long index)
    {
        if (mBlogScrollList.Count > 0)
        {
            for (int i = 0; i < mBlogScrollList.Count; i++)
            {
                double blogindex = ((UserInfo.BlogInfo)((IEZDragDrop)mBlogScrollList.GetItem(i)).Data).blogIndex;
                if (blogindex == index)
                {
                    mBlogScrollList.RemoveItem(i, true);
                    mBlogCount --;
                    return;
                }
            }
        }
        
    }
    /// <summary>
    /// Names starting with "_" are shown as a fixed localized string.
    /// </summary>
    private string getUserName(string userName)
    {
        if (userName.StartsWith("_"))
            return LanguageMgr.instance.GetEtc(50669).explanation;
        return userName;

    }
    /// <summary>
    /// Counts texture loads from both lists. At MaxTexture, the indicator is shown and TextureReSet
    /// is scheduled two seconds later to hide it and reset the count.
    /// </summary>
    private void TextuerIncrease()
    {
        ++mTextureCount;
        if (mTextureCount >= MaxTexture)
        {
            EZGUIController.instance.IsIndiCator(true);
            Invoke("TextureReSet", 2.0f);
        }
    }
    private void TextureReSet()
    {
        EZGUIController.instance.IsIndiCator(false);
        mTextureCount = 0;
    }
    /// <summary>
    /// Re-enables PickController, destroys any popup named new_message_popup, and destroys this
    /// page after half a second.
    /// </summary>
    private void ExitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
        PickController.instance.enabled = true;
        if (GameObject.Find("new_message_popup") != null)
        {
            Destroy(GameObject.Find("new_message_popup"));
        }
        Invoke("DestoryObj", 0.5f);
    }
    private void DestoryObj()
    {
        Destroy(gameObject);
    }
   
}
