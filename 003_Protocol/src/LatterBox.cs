/*
 * Shows a message box with two modes: a one-to-one conversation with one user (talk) and a list of
 * message headlines (group). SetLatterPage must run before Start, because Start reads mPageType
 * and the talk path fills mMessageList, which only SetLatterPage creates. In talk mode the page
 * asks the server for messages, merges the sent and received lists into mMessageList newest first,
 * then adds date bars and balloons to mScroll oldest first. In group mode it asks for headlines
 * and builds up to 30 items; tapping one switches to talk mode for that user, and remove buttons
 * send a delete request and then rebuild the list. The busy indicator is turned on before each
 * request and turned off in that request's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LatterBox : GUIControllerBase
{
    /// <summary>
    /// One merged message; bMytext is true for entries taken from the sent list, and time is a Unix
    /// timestamp that is later passed to CustomTimer.ConvertFromUnixTimestamp.
    /// </summary>
    class MessageNameData
    {
        public long time;
        public string contens;
        public bool bMytext;
    }

    /// <summary>
    /// Height the scroll base loses when entering talk mode, which makes room for the input field,
    /// and regains when returning to group mode.
    /// </summary>
    const int mBaseDiffer       = 70;
    /// <summary>
    /// Padding added to a single-line text width when deciding whether, and by how much, to widen a
    /// balloon.
    /// </summary>
    const int mMessageDiffer    = 35;
    /// <summary>
    /// Fixed balloon width used for every multi-line message.
    /// </summary>
    const int mMaxBalloonSize   = 650;
    const int mRevisionSize     = 20;

    public BTButton mScrollBase;
    public BTButton mBtn;
    public BTButton mExitBtn;
    public BTButton mSendBtn;
    public BTButton mFieldBase;
    public UIScrollList mScroll;
    public UITextField mField;
    public UIStateToggleBtn mStateBtn;
    public SpriteText mTitle;
    public SpriteText mTitleShadow;
    public SpriteText mFieldText;

    /// <summary>
    /// Holds mScrollBase.height as it was in Start, before SetBase resized it; the group case
    /// compares against it to decide whether the lost height must be restored.
    /// </summary>
    float mScrollWidth;


    /// <summary>
    /// Created in SetLatterPage and refilled by MessageDataSort on every talk-mode load.
    /// </summary>
    List<MessageNameData> mMessageList;

    LatterPageType mPageType;

    /// <summary>
    /// Index of the other user in talk mode, set by SetLatterPage or ScrollClick; used for the
    /// friend check, the message request, photo loading and sending.
    /// </summary>
    long mFidex;
    string mUserName;

    /// <summary>
    /// Date text of the last date bar added; CompareTime adds a new bar only when a message's date
    /// text differs from this.
    /// </summary>
    string mBoxCurrentTime;
    
    
    public LatterBox() {}

    /// <summary>
    /// Must be called before Start. It also replaces mMessageList, so any earlier messages are
    /// dropped.
    /// </summary>
    public void SetLatterPage( LatterPageType type, long uidx, string _name )
    {
        mPageType = type;

        mUserName = _name;
        mFidex = uidx;

        mMessageList = new List<MessageNameData>();
    }
    
    /// <summary>
    /// mScrollWidth is read after Init and before SetBase, so it holds the unshrunk height even
    /// when the page opens in talk mode.
    /// </summary>
    void Start()
    {
        Init();
        mScrollWidth = mScrollBase.height;

        SetBtn();
        SetBase();
    }

    void Init()
    {
        mTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50220).explanation;
        mTitleShadow.Text = Singleton<LanguageMgr>.instance.GetEtc(50220).explanation;

        mSendBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50503).explanation;

        mExitBtn.SetInputDelegate( ExitClick );
        mSendBtn.SetInputDelegate( SendClcik );

        mScroll.SetValueChangedDelegate( ScrollClick );

        mField.SetCommitDelegate( CommitDelegate );

        mFieldText.transform.position += Vector3.left * ManagerBase<GUIControlMgr>.instance.differWidth;
    }
    
    /// <summary>
    /// Builds the current mode from scratch. It runs from Start, after a mode change and after a
    /// delete. Each branch leaves the indicator on until its server callback (ShowMessage or
    /// ShowHeadList) turns it off.
    /// </summary>
    void SetBase()
    {
        EZGUIController.instance.IsIndiCator( true );

        switch( mPageType )
        {
            case LatterPageType.TalkLatterPage:
                // Example: a base height of 500 becomes 430, and ReSizeScroll then gives the list
                // a viewable height of 410.
                SetSize( mScrollBase.width, mScrollBase.height - mBaseDiffer, true );

                
                mField.gameObject.SetActiveRecursively( true );
                mSendBtn.gameObject.SetActiveRecursively( true );
                mFieldBase.gameObject.SetActiveRecursively( true );

                // Runs before the request so the field and send button already show the friend
                // state while messages load.
                CheckFriend( mFidex );

                ProtocolMgr.instance.userProtocol.ReqdMessage( mFidex, TalkLatterPageSucess );
                
                break;
            case LatterPageType.GroupLatterPage:
                mField.Text = string.Empty;
                mField.gameObject.SetActiveRecursively( false );
                mSendBtn.gameObject.SetActiveRecursively( false );
                mFieldBase.gameObject.SetActiveRecursively( false );

                // ScrollClick only opens a conversation while mStateBtn is not in state 1, so this
                // state decides whether taps on list items are acted on.
                mStateBtn.SetState( 1 );

                // Grows the base only if it differs from the height captured at Start. A page that
                // opened in talk mode gets its 70 back, and a page that opened in group mode is
                // not enlarged.
                if( mScrollWidth != mScrollBase.height ) {
                    SetSize( mScrollBase.width, mScrollBase.height + mBaseDiffer, false );
                }


                GroupLatterPageSgow();

                break;
        }
    }
    //자신과 글쓴이가 친구인지를 판단하여 텍스트 필드 활성화 여부를 판단.
    void CheckFriend(long mFidex)
    {
        //자신과 글쓴이와 친구 상태아닌 경우//
        if (!Singleton<UserInfo>.instance.IsBothFriend(mFidex) )
        {
            mField.controlIsEnabled = false;
            mSendBtn.controlIsEnabled = false;
            //친구가 아닙니다.
            mField.Text = Singleton<LanguageMgr>.instance.GetEtc(50736).explanation;
        }
        else
        {
            mField.controlIsEnabled = true;
            mSendBtn.controlIsEnabled = true;
            mField.Text = string.Empty;
        }
    }
    
    /// <summary>
    /// Registers the toggle handler once and labels mBtn for the starting mode; later mode changes
    /// relabel mBtn themselves.
    /// </summary>
    void SetBtn()
    {
        mStateBtn.SetInputDelegate( ChangStateClick );

        switch( mPageType )
        {
            case LatterPageType.TalkLatterPage:
                mBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50498).explanation;

                break;
            case LatterPageType.GroupLatterPage:
                mBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50273).explanation;


                break;
        }
    }

    void BtnActive( UIButton.CONTROL_STATE state )
    {
        mBtn.SetControlState( state );
    }

    /// <summary>
    /// Acts only on taps. State 0 runs the mode action; any other state restores the group label,
    /// hides the remove buttons and returns mBtn to normal.
    /// </summary>
    void ChangStateClick( ref POINTER_INFO ptr )
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
            
            if( mStateBtn.StateNum == 0 ) {
                ChangStateBtnAction();
            }else{
                mBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50273).explanation;
                ListItemDelBtnShow( false );

                BtnActive( UIButton.CONTROL_STATE.NORMAL );
            }
        }
    }
    //메시지 창에서 그룹 메시지 창으로 변경하는 버튼 액션.//
    void ChangStateBtnAction()
    {
        // Both branches end with the group label, because the talk branch switches the page to
        // group mode.
        mBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50273).explanation;

        switch( mPageType ) 
        {
            case LatterPageType.TalkLatterPage:
                EZGUIController.instance.IsIndiCator( true );
                // mPageType must change before SetBase, which branches on it; ToggleState keeps
                // the toggle in step with the new mode.
                mPageType = LatterPageType.GroupLatterPage;
                mStateBtn.ToggleState();
                SetBase();
                break;
            case LatterPageType.GroupLatterPage:
                ListItemDelBtnShow( true );

                BtnActive( UIButton.CONTROL_STATE.SELECTED );
                break;
        }
    }

    //리스트안의 아이템들의 삭제버튼 스텐스 변경//
    void ListItemDelBtnShow( bool Show )
    {
        IUIListObject userData;
        BTButton removeBtn;
        Transform leftTr;
        for( int i=0; i<mScroll.Count; i++ )
        {
            userData = mScroll.GetItem( i );

            leftTr = userData.transform.FindChild( "RightObj" ).transform;
            removeBtn = leftTr.transform.FindChild( "ReMoveBtn" ).GetComponent<BTButton>();
            
            Vector3 scale = removeBtn.transform.localPosition;

            if( Show ) {
                scale.z = -5.0f;
            }else{
                scale.z = 5.0f;
            }

            removeBtn.transform.localPosition = scale;
        }
    }

    //모드 변경에 따른 스크롤, 아웃배경 크기변경.//
    void SetSize( float width, float height, bool textFiedHide)
    {
        mScrollBase.SetSize( width, height );
        ReSizeScroll( width, height );

        mField.gameObject.SetActiveRecursively( textFiedHide );
        mSendBtn.gameObject.SetActiveRecursively( textFiedHide );
        mFieldBase.gameObject.SetActiveRecursively( textFiedHide );
    }

    /// <summary>
    /// The collider and the viewable area are set 20 smaller than the given width and height. The
    /// list is cleared, so the caller must add items again afterwards.
    /// </summary>
    void ReSizeScroll( float width, float height )
    {
        Vector2 oldSize = mScroll.viewableArea;
        Vector2 newSize;
        BoxCollider col = mScroll.GetComponent<BoxCollider>();

        newSize.x = width - 20.0f;
        newSize.y = height - 20.0f;

        if( col != null ) {
            col.size = newSize;
        }

        mScroll.ClearList( true );

        mScroll.viewableArea = newSize;

        if( col != null ) {
            col.size = newSize;
        }

        // Moves the list by half the height change. Example: an old viewable height of 480 and a
        // new one of 410 move it up 35; growing moves it down by the same rule.
        mScroll.transform.position += (Vector3.up) * ( (oldSize.y - newSize.y) *0.5f );

        mScroll.UpdateCamera();
    }

    /// <summary>
    /// Server callback for the message request; it reads the sent and received lists that the
    /// request left in UserInfo.
    /// </summary>
    void TalkLatterPageSucess()
    {
        MessageDataSort( Singleton<UserInfo>.instance.sendMessage, Singleton<UserInfo>.instance.recvMessage );
        ShowMessage();
    }

    //서버 데이터들을 메시지 리스트화.//
    void MessageDataSort( List<UserInfo.Messagelist> mytext, List<UserInfo.Messagelist> friendtext )
    {
        mMessageList.Clear();
        // Resets the last date so the first message shown is compared against no earlier date.
        mBoxCurrentTime = string.Empty;

        // Groups entries by timestamp. The two branches differ only in creating the list for a new
        // key, and the groups are flattened and sorted again below, so only the final sort sets
        // the order.
        Dictionary<long,List<MessageNameData>> nameDataList = new Dictionary<long,List<MessageNameData>>();

        MessageNameData nameData;

        foreach( UserInfo.Messagelist data in mytext )
        {
            if(nameDataList.ContainsKey( data.timeStamp )) {
                nameData = new MessageNameData();

                nameData.time = data.timeStamp;
                nameData.contens = data.contents;
                nameData.bMytext = true;

                nameDataList[data.timeStamp].Add( nameData );
            }else{
                nameDataList.Add( data.timeStamp, new List<MessageNameData>() );
                nameData = new MessageNameData();

                nameData.time = data.timeStamp;
                nameData.contens = data.contents;
                nameData.bMytext = true;

                nameDataList[data.timeStamp].Add( nameData );
            }
        }

        foreach( UserInfo.Messagelist data in friendtext )
        {
            if(nameDataList.ContainsKey( data.timeStamp )) {
                nameData = new MessageNameData();

                nameData.time = data.timeStamp;
                nameData.contens = data.contents;
                nameData.bMytext = false;

                nameDataList[data.timeStamp].Add( nameData );
            }else{
                nameDataList.Add( data.timeStamp, new List<MessageNameData>() );
                nameData = new MessageNameData();

                nameData.time = data.timeStamp;
                nameData.contens = data.contents;
                nameData.bMytext = false;

                nameDataList[data.timeStamp].Add( nameData );
            }
        }

        // Example: sent at 100 and received at 100 and 90 give {100:[sent, received],
        // 90:[received]}, which flattens to three entries and sorts to 100, 100, 90.
        foreach( List<MessageNameData> list in nameDataList.Values )
        {
            foreach( MessageNameData message in list )
            {
                mMessageList.Add( message );
            }
        }

        // Sorts newest first. Equal times compare as equal, so the order of same-second messages
        // is not fixed.
        mMessageList.Sort(delegate(MessageNameData x, MessageNameData y) {
            return y.time.CompareTo(x.time);
        });
    }

    /**
     * 메시지를 생성함.
     */
    public void ShowMessage()
    {
        // count is the last index, capped at 30. With 50 messages the loop covers indices 30 down
        // to 0, so the 31 newest are added, oldest of them first. An empty list gives -1 and adds
        // nothing.
        int count = mMessageList.Count - 1;
        if (count > 30) // 30개까지만 보여주기로 함
            count = 30;

        for( int i=count; i>=0; i-- )
        {
            // Must run before SetBalloon so a date bar lands above the first message of each new
            // day.
            CompareTime( mMessageList[i].time );
            
            SetBalloon( mMessageList[i].contens, mMessageList[i].bMytext, CustomTimer.ConvertFromUnixTimestamp( mMessageList[i].time )  );
        }

        EZGUIController.instance.IsIndiCator( false );
    }
    
    /// <summary>
    /// The default of -1 means no timestamp was given, and today's date is used; SendComplete
    /// relies on this for a message that was just sent.
    /// </summary>
    void CompareTime( long Totaltime = -1 )
    {
        string date = string.Empty;

        if( Totaltime != -1 ) {
            date = Date( Totaltime );
        }else{
            date = Date( System.DateTime.Now );
        }

        if( mBoxCurrentTime != null && mBoxCurrentTime.CompareTo( date ) == 0 ) {
            return;
        }
        
        mBoxCurrentTime = date;
 
        CreateDataBar();
    }

    void CreateDataBar()
    {
        GameObject obj = Instantiate(Singleton<ResourceMgr>.instance.Load( "UI_Prefab/MessageDayBox" ) ) as GameObject;
        obj.GetComponent<GUIControllerBase>().Obj_Init();
        obj.GetComponentInChildren<SpriteText>().Text = mBoxCurrentTime;
        mScroll.AddItem( obj );
    }

    /// <summary>
    /// Picks the prefab by sender. A message from the other user shows a hidden photo and a
    /// replacement name when PictureManager reports that user as inactive; otherwise it loads the
    /// photo for mFidex and makes it open the profile. SetBalloonSize adds the item to the list, so
    /// it must run last.
    /// </summary>
    void SetBalloon( string comment, bool bMyMessage, DateTime time )
    {
        GameObject itemObj = null;
        if( bMyMessage ) {
            itemObj = Instantiate(Singleton<ResourceMgr>.instance.Load( "UI_Prefab/MessageMyBox" ) ) as GameObject;
        }else{
            itemObj = Instantiate(Singleton<ResourceMgr>.instance.Load( "UI_Prefab/MessageBox" ) ) as GameObject;
        }

        itemObj.GetComponent<GUIControllerBase>().Obj_Init();
        
        Transform obj   = itemObj.transform.FindChild( "MoveObj" );

        Transform picture  = obj.transform.FindChild( "Photo" );

        if( bMyMessage == false ) {
            if( Singleton<PictureManager>.instance.IsInactiveUser( mFidex ) ) {
                //탈퇴한 사람의 경우 숨겨진 사진출력//
                if( picture != null ) {
                    SimpleSprite optionPicture = picture.GetComponent<SimpleSprite>();
                    optionPicture.renderer.material = (Singleton<PictureManager>.instance.GetPhotoTex( 0, 4 ));
                    optionPicture.SetUVs( ManagerBase<GUIControlMgr>.instance.mUVRect );
                }

                SetText<SpriteText>( obj.gameObject, "Name", Singleton<LanguageMgr>.instance.GetEtc(50397).explanation );
            }else{
                if( picture != null ) {
                    SimpleSprite optionPicture = picture.GetComponent<SimpleSprite>();
                    
                    NetworkBase.getInstance().LoadImage( mFidex, optionPicture.transform, false, 0 );

                    obj.transform.FindChild( "UserPicBase" ).GetComponent<UIButton>().SetInputDelegate( UserPicClick );
                }

                SetText<SpriteText>( obj.gameObject, "Name", mUserName );
            }
        }else{
            SetText<SpriteText>( obj.gameObject, "Name", Singleton<UserInfo>.instance.account.nickname );
        }

        SpriteText text     = obj.transform.FindChild( "talkText" ).GetComponent<SpriteText>();
        SpriteText ti       = obj.transform.FindChild( "Time" ).GetComponent<SpriteText>(); //SetText는 한꺼번에 테스트를 하기에 따로 적용시킴

        text.Text = comment;

        ti.Text = MessageBoxDate( time );

        SetBalloonSize( text, ti, itemObj, bMyMessage );

        // Set after every item, including each pass of ShowMessage's loop.
        mScroll.ScrollPosition = 1;
    }

    //메시지 길이에 따른 배경 크기 조정.//
    void SetBalloonSize( SpriteText commet, SpriteText time, GameObject obj, bool bMyMessage )
    {
        Transform moveObj   = obj.transform.FindChild( "MoveObj" );
        BTButton balloon    = moveObj.transform.FindChild( "Balloon" ).GetComponent<BTButton>();
        Transform nameTr    = moveObj.transform.FindChild( "Name" );
        SimpleSprite line   = moveObj.transform.FindChild( "Line" ).GetComponent<SimpleSprite>();

        int     lineCount   = commet.GetDisplayLineCount();
        float   textWidth   = commet.TotalWidth;
        float   balloonSize = balloon.width;
        float   balloonHeight;
        float   diff;

        if( textWidth + mMessageDiffer > balloon.width && lineCount == 1 ) {
            diff = (textWidth + mMessageDiffer) - balloonSize;
            balloon.SetSize( textWidth + mMessageDiffer, balloon.height );
            
            line.SetSize( line.width + diff, line.height );
            MoveObj( time.transform, diff, bMyMessage );

            // For own messages the text and name shift as well, because MoveObj moves them left,
            // toward where the wider balloon grows.
            if( bMyMessage ) {
                MoveObj( commet.transform, diff, bMyMessage );
                MoveObj( nameTr, diff, bMyMessage );
            }
        }else if( lineCount > 1 ) {
            balloonHeight = balloon.height + (commet.characterSize * (lineCount - 1) );

            diff = mMaxBalloonSize - balloonSize;

            balloon.SetSize( mMaxBalloonSize, balloonHeight );
            line.SetSize( line.width + diff, line.height );
            
            SetBalloonBaseSIze( obj, balloonHeight );
            
            MoveObj( time.transform, diff, bMyMessage );

            if( bMyMessage ) {
                MoveObj( commet.transform, diff, bMyMessage );
                MoveObj( nameTr, diff, bMyMessage );
            }
        }

        mScroll.AddItem( obj );
    }

    /// <summary>
    /// Own messages move left and the other user's move right by the same amount.
    /// </summary>
    void MoveObj( Transform tr, float move, bool bMyMessage )
    {
        if( bMyMessage ) {
            tr.position += Vector3.left * move;
        }else{
            tr.position += Vector3.right * move;
        }
    }
    
    /// <summary>
    /// Gives the ScalObj background the same height as the balloon so the list row grows with it.
    /// </summary>
    void SetBalloonBaseSIze( GameObject obj, float height )
    {
        Transform baseTr    = obj.transform.FindChild( "ScalObj" );
        UIButton back       = baseTr.FindChild( "Background" ).GetComponent<UIButton>();

        back.SetSize( back.width, height );
    }

    /// <summary>
    /// The tapped UserPicBase and Photo share a parent; the photo's shared material is passed to
    /// the profile page with the current user's index and name.
    /// </summary>
    void UserPicClick( ref POINTER_INFO ptr )
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            Transform parent = ptr.targetObj.transform.parent.FindChild("Photo");

            ManagerBase<UIFullController>.instance.CreateProfilePage( mFidex, mUserName, parent.renderer.sharedMaterial, false, null );
        }
    }

    void GroupLatterPageSgow()
    {
        ProtocolMgr.instance.userProtocol.ReqHeadLine( ShowHeadList );
    }

    /// <summary>
    /// Clears the list and recounts newMessageCount from zero: SetData adds one for each unread
    /// headline. At most 30 headlines are added, in headLineInfo order.
    /// </summary>
    void ShowHeadList()
    {
        mScroll.ClearList( true );
        int i = 0;

        Singleton<UserInfo>.instance.newMessageCount = 0;

        foreach( UserInfo.HeadLineInfo info in Singleton<UserInfo>.instance.headLineInfo )
        {
            if( i >= 30 ) break;
            
            GameObject itemObj = Instantiate(Singleton<ResourceMgr>.instance.Load( "UI_Prefab/LatterItem" ) ) as GameObject;
            itemObj.GetComponent<GUIControllerBase>().Obj_Init();

            SetData( itemObj, info );

            ++i;
        }

        EZGUIController.instance.IsIndiCator( false );
    }
    
    void SetData( GameObject item, UserInfo.HeadLineInfo info )
    {
        Transform leftTr    = item.transform.FindChild( "LeftObj" ).transform;
        Transform rightTr   = item.transform.FindChild( "RightObj" ).transform; 
        Transform scalTr    = item.transform.FindChild( "ScalObj" ).transform; 

        SimpleSprite photo      = leftTr.transform.FindChild( "Photo" ).GetComponent<SimpleSprite>();
        SpriteText Comment      = leftTr.transform.FindChild( "Name" ).GetComponent<SpriteText>();
        BTButton looking        = scalTr.transform.FindChild( "Background" ).GetComponent<BTButton>();

        // The background button carries its headline, which ScrollClick reads back through
        // LastClickedControl.
        looking.data = info;

        if( Singleton<PictureManager>.instance.IsInactiveUser( info.fIdx ) ) {
            photo.renderer.material = (Singleton<PictureManager>.instance.GetPhotoTex( 0, 4 ));
            photo.SetUVs( ManagerBase<GUIControlMgr>.instance.mUVRect );

            Comment.Text = Singleton<LanguageMgr>.instance.GetEtc(50397).explanation;
        }else{
            Comment.Text = info.nickname;
            NetworkBase.getInstance().LoadImage( info.fIdx, photo.transform, false, 0 );
        }

        if( info.isRead == true ) {
            // Read entries hide the new-message icon by scaling it to zero instead of deactivating
            // it.
            leftTr.transform.FindChild( "NIcon" ).transform.localScale = Vector3.zero;
        }else{
            leftTr.transform.FindChild( "NIcon" ).transform.localScale = Vector3.one;
            ++Singleton<UserInfo>.instance.newMessageCount;
        }

        Comment = leftTr.transform.FindChild( "talkText" ).GetComponent<SpriteText>();
        Comment.Text = info.contents;

        // Text is cut to two lines first, then the background grows one characterSize for each
        // displayed line after the first.
        CheckString( Comment );
        looking.height += (Comment.GetDisplayLineCount() -1) * Comment.characterSize;

        rightTr.transform.FindChild( "Time" ).GetComponent<SpriteText>().Text = TimeDate( info.time );

        looking = rightTr.transform.FindChild( "ReMoveBtn" ).GetComponent<BTButton>();
        looking.Text = Singleton<LanguageMgr>.instance.GetEtc(50168).explanation;
        looking.SetInputDelegate( RemoveAction );
        // RemoveAction reads the headline back from this Data.
        looking.data = info;

        mScroll.AddItem( item );
    }

    void RemoveAction( ref POINTER_INFO ptr )
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );

            EZGUIController.instance.IsIndiCator( true );

            // The headline is read from the tapped button's data and checked against the current
            // headLineInfo list before the delete is requested.
            UserInfo.HeadLineInfo info = (UserInfo.HeadLineInfo)((IEZDragDrop)ptr.targetObj).Data;

            if( Singleton<UserInfo>.instance.headLineInfo.Contains( info ) ) {
                ProtocolMgr.instance.userProtocol.ReqdelMessage( info.fIdx, info.index, DeleteAction );
            }
        }
    }

    /// <summary>
    /// Delete callback: resets the label, button and toggle, then SetBase, still in group mode,
    /// requests and rebuilds the headline list.
    /// </summary>
    void DeleteAction()
    {
        mBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50273).explanation;
        BtnActive( UIButton.CONTROL_STATE.NORMAL );
        mStateBtn.ToggleState();
        SetBase();
    }

    /// <summary>
    /// Only text showing more than 2 lines is changed: it is cut just before the second newline in
    /// DisplayString. Example: "a\nb\nc" becomes "a\nb".
    /// </summary>
    void CheckString( SpriteText text )
    {
        string str;
        int count = 0;
        if( text.GetDisplayLineCount() > 2 ) {
            for( int i=0; i < text.DisplayString.Length; i++ )
            {
                if( text.DisplayString[i] == '\n' ) {
                    ++count;
                    if( count > 1 ) {
                        str = new string(text.DisplayString.ToCharArray(), 0, i);
                        text.Text = str;
                        return;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Hours above 12 use one template with the hour minus 12, and all other hours use the other
    /// template unchanged. Example: 15:07 gives "3" and "07"; 0:05 gives "0" and "05".
    /// </summary>
    string MessageBoxDate( DateTime time )
    {
        if(time.Hour > 12) {
            return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50090).explanation,
                                                (time.Hour-12).ToString(), time.ToString("mm") );
        }else{
            return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50089).explanation,
                                                time.Hour.ToString(), time.ToString("mm") );
        }
    }
    
    /// <summary>
    /// Today's times are shown as a time and other days as a date. Unlike MessageBoxDate, hour 12
    /// uses the same template as later hours with "12", and hour 0 is shown as "12" in the other
    /// template.
    /// </summary>
    string TimeDate( long Totaltime )
    {
        DateTime timeDate = CustomTimer.ConvertFromUnixTimestamp( Totaltime );

        if(System.DateTime.Today.Year == timeDate.Year && System.DateTime.Today.DayOfYear == timeDate.DayOfYear ) {
            if(timeDate.Hour > 12) {
                return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50090).explanation,
                                                    (timeDate.Hour-12).ToString(), timeDate.ToString("mm") );
            }else if(timeDate.Hour  == 12) {
                return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50090).explanation,
                                                    timeDate.Hour.ToString(), timeDate.ToString("mm") );
            }else if(timeDate.Hour  == 0) {
                return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50089).explanation,
                                                    (timeDate.Hour+12).ToString(), timeDate.ToString("mm") );
            }else{
                return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50089).explanation,
                                                    timeDate.Hour.ToString(), timeDate.ToString("mm") );
            }
        }
        
        return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50093).explanation,
                                            timeDate.Year.ToString(), timeDate.Month.ToString(), timeDate.Day.ToString() );
    }

    string Date( long Totaltime )
    {
        DateTime timeDate = CustomTimer.ConvertFromUnixTimestamp( Totaltime );

        return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50093).explanation,
                                                timeDate.Year.ToString(), timeDate.Month.ToString(), timeDate.Day.ToString() );
    }

    string Date( DateTime time )
    {
        return string.Format( Singleton<LanguageMgr>.instance.GetEtc(50093).explanation,
                                                time.Year.ToString(), time.Month.ToString(), time.Day.ToString() );
    }

    //리스트 클릭 이벤트//    
    void ScrollClick( IUIObject obj )
    {
        // Acts only in group mode with the toggle not in state 1, so taps are ignored in talk mode
        // and while in state 1.
        if( mStateBtn.StateNum != 1 && mPageType != LatterPageType.TalkLatterPage ) {
            mPageType = LatterPageType.TalkLatterPage;
            
            UserInfo.HeadLineInfo data = (UserInfo.HeadLineInfo)((IEZDragDrop)mScroll.LastClickedControl).Data;
            mFidex = data.fIdx;
            mUserName = data.nickname;
            mBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50498).explanation;

            // Unread headlines lower the count here, because opening the conversation is taken as
            // reading it.
            if( data.isRead == false ) {
                --Singleton<UserInfo>.instance.newMessageCount;
            }
            
            // mFidex and mUserName must be set before SetBase, which checks the friend state and
            // requests messages for them.
            SetBase();
        }
    }

    void SendClcik( ref POINTER_INFO ptr )
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
            SendMessageAction();
        }
    }

    //엔터키 이벤트//
    void CommitDelegate(IKeyFocusable control)
    {
        SendMessageAction();
    }

    /// <summary>
    /// Whitespace-only text turns the indicator back off and sends nothing. Longer text is cut to
    /// its first 100 characters and then filtered, and the result is written back to the field
    /// because SendComplete shows the field text.
    /// </summary>
    void SendMessageAction()
    {
        EZGUIController.instance.IsIndiCator( true );

        if( mField.Text.Trim().Length < 1 ) {
            EZGUIController.instance.IsIndiCator( false );
            return;
        }

        //100자 이상일경우//
        if( mField.Text.Length > 100 ) {
            mField.Text = mField.Text.Substring( 0, 100 );
        }

        //폭언 변경.//
        mField.Text = Singleton<LanguageMgr>.instance.ReplaceFilterWord(mField.Text);

        ProtocolMgr.instance.userProtocol.ReqSendMessage( mUserName, mFidex, mField.Text, SendComplete );
    }

    /// <summary>
    /// Server callback for a send: a date bar for today if needed, then the balloon built from the
    /// field text; the field is cleared only afterwards because the balloon reads it.
    /// </summary>
    void SendComplete()
    {
        CompareTime();
        SetBalloon( mField.Text, true, System.DateTime.Now );
        mField.Text = string.Empty;

        EZGUIController.instance.IsIndiCator( false );
    }
    
    void ExitClick( ref POINTER_INFO ptr )
    {
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );

            ClosePage();
        }
    }
    
    /// <summary>
    /// Refreshes the letter indicators on the current scene's HUD before the page is unloaded, so
    /// they reflect reads and deletes made here; DestoryEvent is passed on to UnloadUnusedAssets.
    /// </summary>
    void ClosePage(Action DestoryEvent = null)
    {
        if(GlobalSceneController.instance.currentScene == SceneType.Main) {
            if( MainHud.instance != null ){
                MainHud.instance.navi.CheckLetter();
                MainHud.instance.statusInfo.SetNicon();
            }
        }else if( GlobalSceneController.instance.currentScene == SceneType.AnotherLand ) {
            if(Singleton<GameInfo>.instance.otherLandHud != null) {
                Singleton<GameInfo>.instance.otherLandHud.CheckLetter();
            }
        }
        
        Singleton<ResourceMgr>.instance.UnloadUnusedAssets(gameObject, DestoryEvent );
    }
}
