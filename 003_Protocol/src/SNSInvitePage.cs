/*
 * Builds a paged invite list of the player's friends from one social source and lets the player
 * invite, wake, befriend or visit them; the source is chosen by SetInviteType before Start runs.
 * Start fills mFriendList through a loader for that source, sorts it by name and sends the server
 * pages of up to ShowMax ids. When the server answers, SetScrolldata turns the returned entries
 * into list rows. Update asks for the next page only while mIsSetting is true; ReqFriendInfo
 * clears that flag and SetScrolldata sets it again. Sending goes through the platform or a web
 * request, then a server call records it and a reward popup is shown, with mInfoWaitFromFBCallBack
 * carrying the friend between those steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SNSInvitePage : GUIControllerBase
{
    /// <summary>
    /// Friend whose invite is awaiting server confirmation. The completion handlers read it again
    /// inside the server callback, so it must still name the same friend when that answer arrives.
    /// </summary>
    private Friend mInfoWaitFromFBCallBack = null;
    public enum SNSInviteType
    {
        KaKaoList = 1,
        FaceBook,
        Twitter = 4,
        Line,
        Unkonw
    }

    /// <summary>
    /// Kind of message a row sends. Setdata stores it on Friend.IsType, and it is sent as an int
    /// (Invite 1, Wake 2) with the server message request.
    /// </summary>
    public enum InviteType
    {
        Invite = 1,
        Wake,
    }
    /////////////////////////////////////////////////////////////
    // member
    private const int ShowMax = 30;

    public BTButton mExitBtn;

    public UIProgressBar mProgress;
    public SpriteText mTitle;
    public SpriteText mFriendAddText;
    public SpriteText mEventText;
    public SpriteText mExplanation;

    public SpriteText mCurrentText;
    public SpriteText mCurrentInviteCount;
    public SpriteText mInviteText;

    /// <summary>
    /// Each friend gets one row in this list. Its Count is the insert index for the next page, and
    /// its ScrollPosition drives paging in Update.
    /// </summary>
    public SNSPageScroll mScroll;

    /// <summary>
    /// The first entry is the invite-count panel, and each later entry i shows giftList[i - 1], so
    /// the gift list needs at least Length - 1 entries.
    /// </summary>
    public GameObject[] mEventItemObj;

    private SNSInviteType mSNSInviteType;

    /// <summary>
    /// Paging gate: it is true only after a page has been shown and unrequested friends remain.
    /// ReqFriendInfo clears it so Update cannot fire a second request while one is pending.
    /// </summary>
    private bool mIsSetting = false;

    /// <summary>
    /// Index into mFriendList of the first friend not yet sent to the server; it only grows, one
    /// page at a time.
    /// </summary>
    private int mNextFriendIndex = 0;

    /// <summary>
    /// Holds every loaded friend, sorted by name before the first page request; each page is a
    /// consecutive slice of this list.
    /// </summary>
    private List<Friend> mFriendList;
    /// <summary>
    /// Building models created for gift panels, kept so ClearModelObject can destroy them before
    /// CheckEventItem builds new ones.
    /// </summary>
    private List<GameObject> mModelObj;

    /////////////////////////////////////////////////////////////
    // function

    #region FacebookDelegateTest
    private void completionHandler(string error, object result)
    {
        // Logs the result object when there is no error, otherwise logs the error text.
        if (error == null)
        {
            Prime31.Utils.logObject(result);
        }
        else
        {
            Debug.LogError(error);
        }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // The lists must exist before SetFriendList, because the loaders add to mFriendList
        // straight away.
        InitList();
        mIsSetting = false;
        // Loads friends for the type given through SetInviteType, so that call has to happen
        // before Start.
        SetFriendList();
        mFriendAddText.Text = Singleton<LanguageMgr>.instance.GetEtc(50118).explanation;
        mEventText.Text = Singleton<LanguageMgr>.instance.GetEtc(50476).explanation;
        mExitBtn.SetInputDelegate(ExitClick);

        if (mExplanation != null)
        {
            mExplanation.Text = Singleton<LanguageMgr>.instance.GetEtc(51058).explanation;
            // The empty-list explanation starts hidden; SetScrolldata shows it only when no
            // friends were loaded.
            mExplanation.gameObject.active = false;
        }

        // Fills the reward panels, progress bar and invite count from snsInfo.
        CheckEventItem();
    }

    /// <summary>
    /// Creates each list only when it is missing, so calling this again keeps existing entries.
    /// </summary>
    private void InitList()
    {
        if (mFriendList == null)
        {
            mFriendList = new List<Friend>();
        }

        if (mModelObj == null)
        {
            mModelObj = new List<GameObject>();
        }
    }

    private void SetFriendList()
    {
        // Each case sets the title and starts loading. KaKaoList loads at once and requests the
        // first page directly, while FaceBook and Twitter load in coroutines that sort and request
        // when their responses arrive.
        switch (mSNSInviteType)
        {
            case SNSInviteType.KaKaoList:
                {
                    SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50471).explanation);
                    // Reads two platform lists, states 0 and 1, into the same mFriendList so that
                    // one sort covers both.
                    SetKaKaoFriendList(EtceteraBindingAndroid.PlatformFriendListCount(0), 0);
                    SetKaKaoFriendList(EtceteraBindingAndroid.PlatformFriendListCount(1), 1);
                    NameSort();
                    ReqFriendInfo();
                    break;
                }
            case SNSInviteType.FaceBook:
                {
                    SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50754).explanation);
                    StartCoroutine(SetFaceBookFriendList());
                    break;
                }
            case SNSInviteType.Twitter:
                {
                    SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50953).explanation);
                    SetTwitterFriendList();
                    break;
                }
        }
    }

    //TStore 친구 Json 파싱
    private void TStoreDataParse(VK.JSONObject j)
    {
        // A missing or mistyped field throws inside the try, so that friend is logged and skipped
        // while the other friends still load.
        try
        {
            Friend friendinfo = new Friend();
            // The record's mdn value becomes idx, the key later matched against the server's
            // snsidx.
            friendinfo.idx = j["mdn"].str;
            friendinfo.name = j["name"].str;
            friendinfo.photoUrl = j["imageUrl"].str;
            friendinfo.storeID = j["id"].str;
            friendinfo.blocked = j["blocked"].b;
            friendinfo.show = false;

            mFriendList.Add(friendinfo);

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    private IEnumerator SetFaceBookFriendList()
    {
        // Asks the Graph API for the user's friends with id, name, picture and devices, authorised
        // by the stored access token.
        WWW www = new WWW("https://graph.facebook.com/me/friends?fields=id,name,picture,devices&access_token=" + PlatformMgr.instance.FacebookAuth.accessToken);
        yield return www;
        // On failure only a log line is written, so no page is requested and the list stays empty
        // with no explanation shown.
        if (www.error != null)
        {
            Debug.Log("get facebook me request fail !!");
        }
        else if (www.isDone)
        {
            Boomlagoon.JSON.JSONObject jsonObj = Boomlagoon.JSON.JSONObject.Parse(www.text);
            Boomlagoon.JSON.JSONArray list = jsonObj.GetArray("data");
            // Each entry in the data array becomes one Friend; optional fields missing from an
            // entry are left null.
            for (int i = 0; i < list.Length; i++)
            {
                Friend friendinfo = new Friend();
                friendinfo.idx = list[i].Obj.GetString("id");
                // The name is decoded and then round-tripped through UTF-8 bytes before use.
                friendinfo.name = LanguageMgr.DecodeEncodeNonAsciiChars(list[i].Obj.GetString("name"));
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(friendinfo.name);
                friendinfo.name = System.Text.Encoding.UTF8.GetString(byteArray);

                if (list[i].Obj.ContainsKey("devices"))
                {
                    Boomlagoon.JSON.JSONArray deviceList = list[i].Obj.GetArray("devices");
                    // Only the os of the first listed device is kept.
                    friendinfo.devices = deviceList[0].Obj.GetString("os");
                }

                if (list[i].Obj.ContainsKey("picture"))
                {
                    friendinfo.photoUrl = list[i].Obj.GetObject("picture").GetObject("data").GetString("url");
                    // Backslashes are stripped from the picture URL before it is stored.
                    friendinfo.photoUrl = friendinfo.photoUrl.Replace("\\", string.Empty);
                    Debug.Log("friendinfo.photoUrl " + friendinfo.photoUrl);
                }
                friendinfo.show = false;
                mFriendList.Add(friendinfo);
            }
            // Sorting before the request keeps every page in name order.
            NameSort();
            ReqFriendInfo();

            print("facebook me request success");
        }
        // The response object is released one frame after handling, on both the error and the
        // success path.
        yield return new WaitForEndOfFrame();

        www.Dispose();
        www = null;
    }
    private void SetTStoreFriendList()
    {
        try
        {
            // The friend count comes from the store game center, and each index is fetched as one
            // JSON string.
            int totalCount = TStoreGameCenter.instance.GetFriendCount();
            for (int i = 0; i < totalCount; i++)
            {
                string friendlist = string.Empty;

                friendlist = TStoreGameCenter.instance.GetFriendList(i);
                // An empty string for an index is logged and skipped, so the number of parsed
                // friends can be lower than totalCount.
                if (friendlist == string.Empty)
                {
                    Debug.Log("count = " + totalCount + " , index = " + i);
                    continue;
                }

                VK.JSONObject j = new VK.JSONObject(friendlist);
                TStoreDataParse(j);
            }
            NameSort();
            ReqFriendInfo();
        }
        catch (System.Exception ex)
        {
            // Any exception, including one thrown by NameSort or ReqFriendInfo, stops the loop and
            // is only logged.
            Debug.LogError(ex.Message);
        }
    }
    /// <summary>
    /// state picks which platform list is read, and count is that list's size. Empty entries are
    /// skipped, and sorting and the page request are left to the caller.
    /// </summary>
    private void SetKaKaoFriendList(int count, int state)
    {
        try
        {
            for (int i = 0; i < count; i++)
            {
                string friendlist = string.Empty;
                friendlist = EtceteraBindingAndroid.PlatformGetFriendList(state, i);
                if (friendlist == string.Empty)
                {
                    Debug.Log("count = " + count + " , index = " + i);
                    continue;
                }

                VK.JSONObject j = new VK.JSONObject(friendlist);
                KaKaoDataParse(j);
            }
        }
        catch (System.Exception ex)
        {
            // An exception ends the loop, so entries after the failing one are not read.
            Debug.LogError(ex.Message);
        }
    }

    private void KaKaoDataParse(VK.JSONObject j)
    {

        try
        {
            // Any parse error drops this friend with no log line.
            Friend friendinfo = new Friend();
            // user_id is read as a long and stored as text so it compares as a string with the
            // server's snsidx.
            friendinfo.idx = j["user_id"].ln.ToString();
            friendinfo.name = j["nickname"].str;
            friendinfo.photoUrl = j["profile_image_url"].str;
            friendinfo.blocked = j["message_blocked"].b;
            friendinfo.show = false;

            mFriendList.Add(friendinfo);

        }
        catch (System.Exception)
        {
        }
    }

    private void ReqFriendInfo()
    {

        // The next page starts at the first friend index not yet requested, so each call asks for
        // at most ShowMax (30) friends; with 75 friends and 60 already requested it asks for 60..74.
        int startCount = mNextFriendIndex;

        // Cleared before the request so Update stops asking while this page is pending.
        mIsSetting = false;

        int endCount;

        // With an empty list, start and end are both 0, so an empty id list is still sent and
        // SetScrolldata then shows the explanation.
        if (startCount + ShowMax >= mFriendList.Count)
        {
            endCount = mFriendList.Count;
        }
        else
        {
            endCount = startCount + ShowMax;
        }

        mNextFriendIndex = endCount;
        List<string> idxList = CheckList(startCount, endCount);

        EZGUIController.instance.IsIndiCator(true);
        // Tells the server which source the ids belong to.
        int state = (int)mSNSInviteType;

        // The loading indicator turned on above stays visible until this callback runs
        // SetScrollDataStart.
        ProtocolMgr.instance.friendProtocol.ReqSNSFriendsInfo(state, idxList
            , () => { SetScrollDataStart(); }
        );
    }

    //message 받을 수 있는 유저인지 맥스 카운트만큼 체크
    private List<string> CheckList(int startCount, int endCount)
    {
        // Collects the idx of friends in [startCount, endCount), skipping any index past the end
        // of the list.
        List<string> idxList = new List<string>();

        for (int i = startCount; i < endCount; i++)
        {
            if (i < mFriendList.Count)
            {
                idxList.Add(mFriendList[i].idx);
            }
        }
        return idxList;
    }

    private void SetScrollDataStart()
    {
        // 로딩 끄기
        EZGUIController.instance.IsIndiCator(false);

        // Rows are built over several frames inside a coroutine.
        StartCoroutine(SetScrolldata());
    }
    private void ShowFriendEmptyExplanation(bool bShow)
    {
        if (mExplanation != null)
        {
            mExplanation.gameObject.active = bShow;
        }
    }
    /// <summary>
    /// Builds rows from the friend entries held in UserInfo's snsInfo after the server answered,
    /// then decides whether another page may be requested.
    /// </summary>
    private IEnumerator SetScrolldata()
    {
        // Starting at the scroll's current Count appends this page's rows after the earlier pages.
        int count = mScroll.Count;
        // UI 셋팅
        if (Singleton<UserInfo>.instance.snsInfo.friendList != null)
        {
            // Every entry is passed to Setdata with the next slot. Setdata may skip an entry, yet
            // count still grows.
            foreach (KeyValuePair<string, UserInfo.SNSInfoData.SNSFriendInfo> data in Singleton<UserInfo>.instance.snsInfo.friendList)
            {
                Debug.Log(" SetScrolldata " + count);
                Setdata(data.Value, count);
                count++;
                // Yields one frame per row to spread the creation cost.
                yield return 0;
            }
        }

        ShowFriendEmptyExplanation(false);

        // An empty friend list shows the explanation text; otherwise paging stays on only while
        // the list holds friends that have not been requested yet.
        if (mFriendList.Count == 0)
        {
            ShowFriendEmptyExplanation(true);
        }
        else if (mFriendList.Count > mNextFriendIndex)
        {
            mIsSetting = true;
        }
    }

    //해당 친구의 UI
    private void Setdata(UserInfo.SNSInfoData.SNSFriendInfo info, int count)
    {
        // Finds the loaded Friend whose idx equals the server's snsidx. The loop does not stop
        // early, so if two friends share an idx the later one is used.
        Friend user = null;
        foreach (Friend f in mFriendList)
        {
            if (f.idx == info.snsidx)
            {
                user = f;
            }
        }

        // 친구 정보가 없거나, 관리자를 차단했을경우 커넥트 리스트에 보여주지 않는다.
        if (user == null || Singleton<UserInfo>.instance.IsBlockUser(info.uidx))
        {
            Debug.Log("Setdata user == null       count ");
            return;
        }

        // Each row is a fresh copy of the list item prefab, and AppNotInstall and AppInstall are
        // its two button groups.
        GameObject obj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/KaKaoListItem")) as GameObject;
        UIListItemContainer con = obj.GetComponent<UIListItemContainer>();

        Transform pos1 = obj.transform.FindChild("AppNotInstall");
        Transform pos2 = obj.transform.FindChild("AppInstall");

        // Copies of both positions are edited per case and written back at the end.
        Vector3 appUninstall = pos1.localPosition;
        Vector3 appInstall = pos2.localPosition;

        SpriteText nameText = obj.transform.FindChild("Name").GetComponent<SpriteText>();
        SpriteText message = obj.transform.FindChild("Message").GetComponent<SpriteText>();
        nameText.Text = user.name;
        message.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50493).explanation, user.name);
        SimpleSprite photo = obj.transform.FindChild("Photo").GetComponent<SimpleSprite>();

        UserInfo.SNSInfoData.SNSFriendInfo recvData = info;

        //타입이 앱을 설치하지 않았을때의 상황
        if (recvData.type == 0)
        {
            // Type 0 moves the AppNotInstall group to z -5 and AppInstall to z 5; types 1 and 2
            // swap these values.
            appUninstall.z = -5f;
            appInstall.z = 5f;

            //timer 가 0이면 신규 유저
            if (recvData.time == 0)
            {
                // A time of 0 enables the invite button. A nonzero time shows a disabled button,
                // with one fixed text for 1 and otherwise a text formatted with the time value,
                // e.g. time 3 fills the placeholder with 3.
                BTButton messageBtn = pos1.FindChild("MessageBtn").GetComponent<BTButton>();
                messageBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.inviteFriend).explanation; //14 - 친구초대하기; 
                messageBtn.SetInputDelegate(MessageClick);
                messageBtn.controlIsEnabled = true;
                // The block check runs after enabling so it can turn the button back off for
                // blocked KaKaoList friends.
                CheckKakaoBlockMessage(user, messageBtn);
                // IsType is set only on rows whose button was enabled, and MessageClick reads it.
                user.IsType = InviteType.Invite;
            }
            else if (recvData.time != 0)
            {
                BTButton messageBtn = pos1.FindChild("MessageBtn").GetComponent<BTButton>();

                if (recvData.time == 1)
                {
                    messageBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50246).explanation;
                }
                else
                {
                    messageBtn.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50646).explanation, recvData.time);
                }
                messageBtn.controlIsEnabled = false;
            }
        }
        else if (recvData.type == 1)
        {
            Debug.Log("recvData.type : " + recvData.type);
            Debug.Log("recvData.time : " + recvData.time);
            // Type 1 uses the AppInstall group with both a message button and a friend-state
            // button.
            appInstall.z = -5f;
            appUninstall.z = 5f;

            BTButton messageBtn = pos2.FindChild("MessageBtn").GetComponent<BTButton>();
            BTButton friendBtn = pos2.FindChild("FriendStateBtn").GetComponent<BTButton>();

            if (recvData.time == 0)
            {
                // Here time 0 means a wake message may be sent now, with the same block check as
                // invites.
                user.IsType = InviteType.Wake;
                messageBtn.controlIsEnabled = true;
                CheckKakaoBlockMessage(user, messageBtn);
                messageBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50167).explanation;
                messageBtn.SetInputDelegate(MessageClick);
            }
            else
            {
                Debug.Log("recvData.time : " + recvData.time);
                messageBtn.controlIsEnabled = false;
                if (recvData.time == 1)
                {
                    messageBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50246).explanation;
                }
                else
                {
                    messageBtn.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50646).explanation, recvData.time);
                }
            }
            //친구 Check
            if (Singleton<UserInfo>.instance.GetFollowingByIdx(recvData.uidx).fIdx > 0)
            {
                // A following entry with fIdx above 0 means the player already follows this user,
                // so the button visits; otherwise it sends a friend request.
                friendBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50166).explanation;
                friendBtn.SetInputDelegate(VisitClick);
            }
            else
            {
                friendBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50118).explanation;
                friendBtn.SetInputDelegate(FriendAdd);
            }
        }
        else if (recvData.type == 2)
        {
            // Type 2 shows the same group as type 1, but its message button is always disabled.
            appInstall.z = -5f;
            appUninstall.z = 5f;

            BTButton messageBtn = pos2.FindChild("MessageBtn").GetComponent<BTButton>();
            BTButton friendBtn = pos2.FindChild("FriendStateBtn").GetComponent<BTButton>();
            messageBtn.controlIsEnabled = false;
            messageBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50167).explanation;

            //친구 Check
            if (Singleton<UserInfo>.instance.GetFollowingByIdx(recvData.uidx).fIdx > 0)
            {
                friendBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50166).explanation;
                friendBtn.SetInputDelegate(VisitClick);
            }
            else
            {
                friendBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50118).explanation; ;
                friendBtn.SetInputDelegate(FriendAdd);
            }
        }

        // Any type other than 0, 1 or 2 leaves both positions as they were in the prefab.
        pos1.localPosition = appUninstall;
        pos2.localPosition = appInstall;

        user.uidx = info.uidx; // UI에 SET한 친구의 uidx를 KEY로 확인하도록 SET
        // The Friend is stored on the row's container, and the click handlers climb from the
        // button to this container to get it back.
        con.data = user;
        mScroll.InsertItem(con, count);
    }

    //카톡은 4명 이상 초대시 우선 메시지 차단이 이루어지기에
    private void CheckKakaoBlockMessage(Friend user, BTButton bt)
    {
        // Only the KaKaoList source disables blocked friends; for other sources blocked has no
        // effect here.
        if (mSNSInviteType == SNSInviteType.KaKaoList && user.blocked)
        {
            bt.controlIsEnabled = false;
        }
    }

    /// <summary>
    /// Rebuilds the reward panels and progress bar from snsInfo. It runs at Start and after each
    /// confirmed invite, so old building models are destroyed first.
    /// </summary>
    private void CheckEventItem()
    {
        ClearModelObject();
        for (int i = 0; i < mEventItemObj.Length; i++)
        {
            if (i == 0)
            {
                SetEventItem1(mEventItemObj[i]);
            }
            else
            {
                // Panel i shows gift i - 1, because panel 0 is the invite panel.
                SetEventItem2(mEventItemObj[i], Singleton<UserInfo>.instance.snsInfo.giftList[i - 1]);
            }
        }

        // The bar's maximum is the itemGrade of the last gift, e.g. 7 points against a last grade
        // of 10 gives a value of 0.7.
        SetProgress(Singleton<UserInfo>.instance.snsInfo.point, Singleton<UserInfo>.instance.snsInfo.giftList[Singleton<UserInfo>.instance.snsInfo.giftList.Count - 1].itemGrade);
        SetCurrentInviteCount(Singleton<UserInfo>.instance.snsInfo.inviteTotalCount);
    }

    //초대 하기 한페이지 아이템
    private void SetEventItem1(GameObject obj)
    {
        SpriteText message = obj.transform.FindChild("Message").GetComponent<SpriteText>();

        //신규 유저일 경우
        if (Singleton<UserInfo>.instance.snsInfo.status == 1)
        {
            // snsInfo.status 1 shows a text formatted with inviteCount and inviteMonthCount; any
            // other status shows a fixed text.
            message.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50802).explanation, Singleton<UserInfo>.instance.snsInfo.inviteCount, Singleton<UserInfo>.instance.snsInfo.inviteMonthCount);
        }
        else
        {
            message.Text = Singleton<LanguageMgr>.instance.GetEtc(50474).explanation;
        }
    }

    //별빛 지급 아이템
    private void SetEventItem2(GameObject obj, UserInfo.SNSGiftData data)
    {
        SpriteText message = obj.transform.FindChild("Message").GetComponent<SpriteText>();
        SpriteText count = obj.transform.FindChild("Count").GetComponent<SpriteText>();
        SpriteText nameText = obj.transform.FindChild("Name").GetComponent<SpriteText>();

        Transform modelBase = obj.transform.FindChild("ModelBase");
        Transform pic = obj.transform.FindChild("Pic");
        SimpleSprite picSprite = pic.GetComponent<SimpleSprite>();
        // The count text is built first and then embedded in the message text.
        count.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50791).explanation, data.itemGrade.ToString());
        message.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50475).explanation, count.Text);
        nameText.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50792).explanation, Singleton<TableInfo>.instance.GetItemName(data.itemIndex), data.itemCount.ToString());

        // Items with a 3D building show a model under ModelBase and hide the picture. Other items
        // hide the model base and point the sprite at the item's image.
        if (Singleton<TableInfo>.instance.Check3DBuilding(data.itemIndex))
        {
            modelBase.gameObject.SetActiveRecursively(true);
            pic.gameObject.SetActiveRecursively(false);
            // The created model is tracked so the next CheckEventItem destroys it.
            mModelObj.Add(Singleton<GameInfo>.instance.CreateBuild(modelBase, Singleton<TableInfo>.instance.Get3DBuildingKeyString(data.itemIndex), 1f));
        }
        else
        {
            modelBase.gameObject.SetActiveRecursively(false);
            pic.gameObject.SetActiveRecursively(true);
            // Sets the sprite's lower-left pixel from the item's image, and refreshes the UVs so
            // the new region shows.
            picSprite.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(pic.transform, data.itemIndex));
            picSprite.UpdateUVs();
        }
    }
    private void ClearModelObject()
    {
        foreach (GameObject obj in mModelObj)
        {
            Destroy(obj);
        }
        mModelObj.Clear();

    }

    private void SetProgress(int grade, int max)
    {
        // With max 0 the float division yields infinity or NaN instead of throwing.
        mProgress.Value = (float)grade / (float)max;
        mProgress.Text =
            Singleton<LanguageMgr>.instance.GetEtc(50787).explanation
            + string.Format(Singleton<LanguageMgr>.instance.GetEtc(50788).explanation, grade.ToString(), max.ToString());
    }

    private void SetCurrentInviteCount(int inviteCount)
    {
        mInviteText.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.inviteFriend).explanation;
        mCurrentText.Text = Singleton<LanguageMgr>.instance.GetEtc(50473).explanation;
        mCurrentInviteCount.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50789).explanation, inviteCount.ToString());
        // Places the label to the left of the count once the count text's width is known.
        MoveSpriteText(mCurrentText.transform, mCurrentInviteCount);
    }

    // 초대하기 텍스트 조절 x좌표 이동
    private void MoveSpriteText(Transform tr, SpriteText text)
    {
        // Puts tr 5 units plus the text's width to the left of text, keeping text's y and z; with
        // TotalWidth 40 and text at x 100, tr lands at x 55.
        tr.localPosition = (text.TotalWidth + 5f) * Vector3.left + text.transform.localPosition;
    }

    void Update()
    {
        // While mIsSetting is true, scrolling past position 1 requests the next page.
        // ReqFriendInfo clears the flag, so this fires once per page.
        if (!mIsSetting)
        {
            return;
        }
        if (mScroll.ScrollPosition > 1f)
        {
            ReqFriendInfo();
        }
    }

    private void MessageClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            EZGUIController.instance.IsIndiCator(true);
            // The button sits two levels below the row, so parent.parent reaches the container
            // holding the Friend set by Setdata.
            Friend user = (Friend)ptr.targetObj.transform.parent.parent.GetComponent<UIListItemContainer>().data;
            print(" " + user);

            if (user.IsType == InviteType.Invite)
            {
                // Invites are limited only when snsInfo.status is 1 and inviteCount has reached 0,
                // while wakes are limited by wakeCount whatever the status.
                if (Singleton<UserInfo>.instance.snsInfo.status == 1 && Singleton<UserInfo>.instance.snsInfo.inviteCount <= 0)
                {
                    PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50479).explanation, Singleton<LanguageMgr>.instance.GetEtc(50800).explanation);
                    popup.SetButtonType(ButtonType.okay);
                    EZGUIController.instance.IsIndiCator(false);
                    return;
                }
            }

            if (user.IsType == InviteType.Wake)
            {
                if (Singleton<UserInfo>.instance.snsInfo.wakeCount <= 0)
                {
                    PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50479).explanation, Singleton<LanguageMgr>.instance.GetEtc(50799).explanation);
                    popup.SetButtonType(ButtonType.okay);
                    EZGUIController.instance.IsIndiCator(false);
                    return;
                }
            }

            BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();
            // The button is disabled before sending and is not re-enabled here, so one tap sends
            // at most one message from this row.
            btn.controlIsEnabled = false;
            StartCoroutine(SendInviteMessageAction(user));
        }
    }

    private void SendInviteMessage(Friend info, int point, List<PopupTypeSNSRewardItem.SNSRewardItem> rewarditem)
    {
        string message = GetMessage(50784, 50501, info);
        // Only KaKaoList is handled here; other types reaching this method send nothing.
        switch (mSNSInviteType)
        {
            case SNSInviteType.KaKaoList:
                {
                    // The platform sends the message. Its completion callback hides the indicator,
                    // refreshes the panels and shows the reward popup with the points and items
                    // the server returned earlier.
                    EtceteraBindingAndroid.PlatformSendMassge(info.idx, message);
                    EtceteraManager.OnKakaoSendMessageCallBack = () =>
                    {
                        EZGUIController.instance.IsIndiCator(false);
                        CheckEventItem();
                        InviteEvent(info.name, info.IsType, point, rewarditem);
                    };
                    break;
                }
        }
    }

    /// <summary>
    /// Posts an app request for one friend through the Graph API, with the given token appended as
    /// a raw query part. On success the response text goes to FBDialogCompletedEvent.
    /// </summary>
    private IEnumerator SendFacebookInviteMessage(string appAccesToke, Friend info)
    {
        string requestUrl = "https://graph.facebook.com/apprequests";
        string message = GetMessage(50784, 50501, info);
        string linkUrl = PlatformMgr.instance.MarketUrl();
        string requestFormat = "ids={0}&message={1}&{2}";
        string requestQuery = string.Format(requestFormat, info.idx.ToString(), message, appAccesToke);
        Debug.Log("==================== req message : " + message);

        // now request the app requests dialog from facebook
        WWWForm form = new WWWForm();
        byte[] data = new System.Text.UTF8Encoding().GetBytes(requestQuery);
        WWW www = new WWW(requestUrl, data, form.headers);
        yield return www;

        // The indicator is hidden before the result check, and FBDialogCompletedEvent turns it
        // back on while its server call runs.
        EZGUIController.instance.IsIndiCator(false);

        if (www.error != null)
        {
            Debug.Log("get facebook apprequests fail !! " + www.error);
            FBDialogFailEvent(null);
        }
        else if (www.isDone)
        {
            Debug.Log("get facebook apprequests ok !! " + www.text);
            mInfoWaitFromFBCallBack = info;
            FBDialogCompletedEvent(www.text);
        }
        yield return new WaitForEndOfFrame();
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Sends the invite according to the source. FaceBook opens a dialog and Twitter posts a
    /// mention; any other type asks the server first and sends through the platform in the
    /// callback.
    /// </summary>
    private IEnumerator SendInviteMessageAction(Friend info)
    {
        //페이스북
        if (mSNSInviteType == SNSInviteType.FaceBook)
        {
            string requestUrl = "https://www.facebook.com/dialog/apprequests?";
            byte[] utf8byte = System.Text.Encoding.UTF8.GetBytes(GetMessage(50784, 50501, info));
            string message = System.Text.Encoding.UTF8.GetString(utf8byte);
            string AppID = "YOUR_FACEBOOK_APP_ID";
            string redirectUrl = "http://game.example";
            string requestFormat = "app_id={0}&to={1}&redirect_uri={2}&message={3}";
            string requestQuery = string.Format(requestFormat, AppID, info.idx.ToString(), WWW.EscapeURL(redirectUrl), WWW.EscapeURL(message));
            requestUrl += requestQuery;

            // The dialog opens in a web view. After a fixed two-second wait the request URL itself
            // goes to FBDialogCompletedEvent, so the server call does not depend on what the user
            // did in the dialog.
            EtceteraBindingAndroid.showWebView(requestUrl);
            Debug.Log("facebook invite req : " + requestUrl);
            yield return new WaitForSeconds(2f);
            EZGUIController.instance.IsIndiCator(false);
            print("friends device:" + info.devices);
            mInfoWaitFromFBCallBack = info;
            FBDialogCompletedEvent(requestUrl);
        }
        //트위터
        else if (mSNSInviteType == SNSInviteType.Twitter)
        {
            string url = "https://api.twitter.com/1.1/statuses/update.json";
            string marketUrl = "http://game.example/game/game_info.asp?GmCode=1";

            // The status mentions the friend's screen name, followed by the message and a market
            // link.
            Dictionary<string, string> query = new Dictionary<string, string>() { { "status", "@" + info.snsID + " " + GetMessage(50784, 50501, info) + " " + marketUrl } };
            Debug.Log("-------- twitter message : " + query["status"]);

            // The OAuth signature covers the same status parameter that is sent as the form body.
            string signatureString = TwitterHelper.CreateOAuthSignature(url, "POST", query);
            string authorizationHeaderParams = TwitterHelper.CreateOAuthorizationHeader(signatureString, TwitterHelper.oauth_timestamp);

            Hashtable headers = new Hashtable();
            headers["Authorization"] = authorizationHeaderParams;

            // The body is the status escaped with Uri.EscapeDataString, the same escaping used for
            // the signed parameters.
            var formData = System.Text.Encoding.ASCII.GetBytes("status=" + System.Uri.EscapeDataString(query["status"]));

            var www = new WWW(url, formData, headers);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(string.Format("get twitter apprequests - failed. {0}", www.error));
                TWDialogFailEvent(www.error);
            }
            else if (www.isDone)
            {
                // Stored before the completion handler, which reads it inside its server callback.
                mInfoWaitFromFBCallBack = info;
                TWDialogCompletedEvent(www.text);
                Debug.Log(string.Format("get twitter apprequests - success. {0}", www.text));
            }

            yield return new WaitForEndOfFrame();

            www.Dispose();
            www = null;
        }
        else
        {
            // For other sources the server records the message first. Its callback supplies the
            // points and reward items, and then the platform send happens.
            ProtocolMgr.instance.friendProtocol.ReqSNSMessage((int)mSNSInviteType, info.idx, (int)info.IsType
                , (int point, List<PopupTypeSNSRewardItem.SNSRewardItem> rewarditem) =>
                {
                    SendInviteMessage(info, point, rewarditem);
                }
            );
        }
    }

    private string GetMessage(int WakeMessageNum, int InviteMessageNum, Friend info)
    {

        // Returns the language text for Wake or Invite; any other IsType gives an empty string.
        switch (info.IsType)
        {
            case InviteType.Wake:
                {
                    // 깨우기 메시지
                    return Singleton<LanguageMgr>.instance.GetEtc(50501).explanation;
                }
            case InviteType.Invite:
                {
                    // 초대 메시지
                    return Singleton<LanguageMgr>.instance.GetEtc(50501).explanation;
                }
            default: break;
        }
        return string.Empty;
    }

    private void FBDialogFailEvent(string empty)
    {
        // Hides the indicator and shows a generic error box.
        EZGUIController.instance.IsIndiCator(false);
        GUIPopupController.instance.CreateErrorMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(70023).explanation);
    }

    private void TWDialogFailEvent(string empty)
    {
        EZGUIController.instance.IsIndiCator(false);
        GUIPopupController.instance.CreateErrorMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(70023).explanation);
    }

    private void FBDialogCompletedEvent(string url)
    {
        EZGUIController.instance.IsIndiCator(true);
        // Empty input ends the flow with the indicator off.
        if (url == string.Empty)
        {
            EZGUIController.instance.IsIndiCator(false);
            return;
        }
        // Any occurrence of "error_code" in the text counts as a failure, so no server message is
        // recorded.
        if (url.IndexOf("error_code") != -1)
        {
            EZGUIController.instance.IsIndiCator(false);
        }
        else
        {
            // On success the server records the message for the waiting friend, and the callback
            // refreshes the reward panels and opens the reward popup for that friend.
            ProtocolMgr.instance.friendProtocol.ReqSNSMessage((int)mSNSInviteType, mInfoWaitFromFBCallBack.idx
            , (int)mInfoWaitFromFBCallBack.IsType
                , (int point, List<PopupTypeSNSRewardItem.SNSRewardItem> rewarditem) =>
                    {
                        EZGUIController.instance.IsIndiCator(false);
                        CheckEventItem();
                        InviteEvent(mInfoWaitFromFBCallBack.name, mInfoWaitFromFBCallBack.IsType
                        , point, rewarditem);
                    }
                );
        }
    }

    private void VisitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Coroutines stop before the page is destroyed. The visit target set next is the uidx
            // that Setdata copied from the server entry.
            StopAllCoroutines();
            Object.Destroy(gameObject);
            Friend user = (Friend)ptr.targetObj.transform.parent.parent.GetComponent<UIListItemContainer>().data;
            ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(user.uidx);
            Object.Destroy(gameObject);
        }
    }
    private void FriendAdd(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            EZGUIController.instance.IsIndiCator(true);
            // The button and Friend are captured now because the server callback runs later.
            BTButton btn = ptr.targetObj.transform.GetComponent<BTButton>();
            Friend info = (Friend)ptr.targetObj.transform.parent.parent.GetComponent<UIListItemContainer>().data;
            // After the server adds the friend, the button becomes a visit button and an open
            // friend list page, if any, is refreshed.
            ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd(info.uidx, () =>
            {
                EZGUIController.instance.IsIndiCator(false);
                CheckAddList(info.uidx, btn);
                FriendListPage page = GUIControlMgr.instance.GetFullComponent<FriendListPage>("UI_Prefab/FriendListPage");
                if (page != null)
                {
                    page.Refresh();
                }
            }
        );
        }
    }

    private void CheckAddList(long fidx, BTButton btn)
    {
        // Reads the new following entry to get the name shown in the popup.
        UserInfo.FriendInfo follow = Singleton<UserInfo>.instance.GetFollowingByIdx(fidx);

        // Popup
        FriendAddPopup(follow.name);

        // 추가되있으니 방문하기로 버튼 변경
        btn.Text = Singleton<LanguageMgr>.instance.GetEtc(50166).explanation;//166 - 방문하기
        // The row now behaves like one for an existing friend.
        btn.SetInputDelegate(VisitClick);
    }

    void FriendAddPopup(string name)
    {
        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50239).explanation
            , string.Format(Singleton<LanguageMgr>.instance.GetEtc(50732).explanation, name));
        popup.SetButtonType(ButtonType.okay);
    }

    private void ExitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Stops the loaders and row builders before destroying the page so none of them keeps
            // running.
            StopAllCoroutines();
            Object.Destroy(gameObject);
        }
    }

    private void FBLogoutClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            FacebookAndroid.logout();
        }
    }

    private void InviteEvent(string name, InviteType type, int point, List<PopupTypeSNSRewardItem.SNSRewardItem> rewarditem)
    {
        // Shows the reward popup with the name, type, points and items from the server.
        GUIPopupController.instance.CreateSNSRewardItem(name, type, point, rewarditem);
    }

    /////////////////////////////////////////////////////////////
    // controll
	public void SetInviteType(SNSInviteType type)
	{
		// Must be called before Start, because Start reads this value to pick the loader.
		mSNSInviteType = type;
	}
    //친구이름으로 정렬
    private void NameSort()
    {
        if (mFriendList == null)
        {
            return;
        }
        if (mFriendList.Count > 1)
		{
			// Sorts in place by name with string.CompareTo, a culture-sensitive comparison; lists
			// of 0 or 1 friends are left as they are.
			mFriendList.Sort(delegate(Friend x, Friend y) {
				return x.name.CompareTo(y.name);
			});
		}
    }

    /// <summary>
    /// One friend from a social source. idx is the source's id and matches the server's snsidx,
    /// while uidx is the server's user index copied in by Setdata. IsType and blocked decide the
    /// message button, and snsID holds the Twitter screen name.
    /// </summary>
    public class Friend
    {
        public string name;
        public string idx;
        public string storeID;
        public string photoUrl;
        public string devices;
        public InviteType IsType;
        public bool blocked;
        public bool show;
        public long uidx;

        public string snsID;
    }


    private void SetTwitterFriendList()
    {
        // A cursor of "-1" asks for the first page of the Twitter friends list.
        StartCoroutine(AddTwitterFriendList("-1"));
    }


    /// <summary>
    /// Fetches one page of Twitter friends and chains itself for the next page; only the final page
    /// sorts the list and requests the first server page.
    /// </summary>
    private IEnumerator AddTwitterFriendList(string cursor)
    {
        //요청 URL
        string url = "https://api.twitter.com/1.1/friends/list.json";

        Dictionary<string, string> query = new Dictionary<string, string>() { { "cursor", cursor } };
        // Signs the GET request, including the cursor parameter.
        string signatureString = TwitterHelper.CreateOAuthSignature(url, "GET", query);

        //요청 URL에 OAuthTokens정보 & query정보 넣어줌
        string authHeader = url + "?";
        // The OAuth values go in the query string rather than a header, each escaped. The leading
        // "?&" produces an empty first parameter.
        authHeader += "&oauth_consumer_key=" + System.Uri.EscapeDataString(TwitterHelper.oauth_consumer_key);
        authHeader += "&oauth_nonce=" + System.Uri.EscapeDataString(TwitterHelper.oauth_nonce);
        authHeader += "&oauth_signature=" + System.Uri.EscapeDataString(signatureString);
        authHeader += "&oauth_signature_method=" + System.Uri.EscapeDataString(TwitterHelper.oauth_signature_method);
        authHeader += "&oauth_timestamp=" + System.Uri.EscapeDataString(TwitterHelper.oauth_timestamp);
        authHeader += "&oauth_token=" + System.Uri.EscapeDataString(TwitterHelper.oauth_token);
        authHeader += "&oauth_version=" + System.Uri.EscapeDataString(TwitterHelper.oauth_version);

        if (query != null)
        {
            foreach (KeyValuePair<string, string> q in query)
            {
                // Query parameters are appended after the OAuth ones, with their values escaped.
                authHeader += string.Format("&{0}={1}", q.Key, System.Uri.EscapeDataString(q.Value));
            }
        }

        WWW www = new WWW(authHeader);
        yield return www;

        // A failed page ends the chain without sorting or requesting, so friends from earlier
        // pages are never shown.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(string.Format("twitter friend request[cursor:{0}] - failed. {1}", cursor, www.error));
            yield return new WaitForEndOfFrame();
            www.Dispose();
            www = null;
        }
        else if (www.isDone)
        {
            Debug.Log(string.Format("twitter friend request[cursor:{0}] - success. {1}", cursor, www.text));

            Boomlagoon.JSON.JSONObject jsonObj = Boomlagoon.JSON.JSONObject.Parse(www.text);
            string strNextPageCursor = jsonObj.GetString("next_cursor_str");

            Boomlagoon.JSON.JSONArray list = jsonObj.GetArray("users");

            for (int i = 0; i < list.Length; i++)
            {
                Friend friendinfo = new Friend();
                // id_str becomes idx, and screen_name is saved for the mention in the invite
                // tweet.
                friendinfo.idx = list[i].Obj.GetString("id_str");
                friendinfo.name = LanguageMgr.DecodeEncodeNonAsciiChars(list[i].Obj.GetString("name"));
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(friendinfo.name);
                friendinfo.name = System.Text.Encoding.UTF8.GetString(byteArray);
                friendinfo.photoUrl = list[i].Obj.GetString("profile_image_url");
                friendinfo.photoUrl = friendinfo.photoUrl.Replace("\\", string.Empty);
                friendinfo.snsID = list[i].Obj.GetString("screen_name");
                friendinfo.show = false;
                mFriendList.Add(friendinfo);

                Debug.Log(string.Format("friend[{0}] - id :  [{1}] name : [{2}] photo : [{3}] screen : [{4}]", i, friendinfo.idx, friendinfo.name, friendinfo.photoUrl, friendinfo.snsID));
            }

            yield return new WaitForEndOfFrame();
            www.Dispose();
            www = null;

            // A cursor of "0" or a missing cursor marks the last page. Any other value starts a
            // new coroutine for that page, e.g. "1234" leads to AddTwitterFriendList("1234") one
            // frame later.
            if (!string.IsNullOrEmpty(strNextPageCursor))
            {
                if (strNextPageCursor.Equals("0"))
                {
                    NameSort();
                    ReqFriendInfo();
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                    StartCoroutine(AddTwitterFriendList(strNextPageCursor));
                }
            }
            else
            {
                NameSort();
                ReqFriendInfo();
            }
        }
    }

    /// <summary>
    /// Same flow as FBDialogCompletedEvent, except that the Twitter type is always sent to the
    /// server.
    /// </summary>
    public void TWDialogCompletedEvent(string url)
    {
        EZGUIController.instance.IsIndiCator(true);
        Debug.Log("FBDialogCompletedEvent " + url);
        if (url == string.Empty)
        {
            EZGUIController.instance.IsIndiCator(false);
            return;
        }
        // Any "error_code" in the response is treated as a failed post and nothing is recorded.
        if (url.IndexOf("error_code") != -1)
        {
            EZGUIController.instance.IsIndiCator(false);
        }
        else
        {
            int message = (int)SNSInviteType.Twitter;

            ProtocolMgr.instance.friendProtocol.ReqSNSMessage(message, mInfoWaitFromFBCallBack.idx
            , (int)mInfoWaitFromFBCallBack.IsType
                , (int point, List<PopupTypeSNSRewardItem.SNSRewardItem> rewarditem) =>
                {
                    EZGUIController.instance.IsIndiCator(false);
                    CheckEventItem();
                    InviteEvent(mInfoWaitFromFBCallBack.name, mInfoWaitFromFBCallBack.IsType
                    , point, rewarditem);
                }
                );
        }
    }
}
