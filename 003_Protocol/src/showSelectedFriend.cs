/*
 * Popup listing the users allowed on one blog entry. showPage finds the entry in UserInfo.blogInfo
 * by blogIndex, parses its allowUserIdx, and starts makeFriendList. makeFriendList locks input,
 * builds three rows of ItemContainerGroup and asks the server for the friends. When the answer
 * arrives, USerinfoAction fills the rows three friends each, wires each tap to open that friend's
 * profile, and unlocks input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class showSelectedFriend : GUIControllerBase
{
    public GameObject itemObj;

    public SocialFriendScrollList friendScroll;
	GameObject backSkin;
    
    GameObject mDelObj1 = null;
    GameObject mDelObj2 = null;

    private List<double> m_userList = new List<double>();

	public ItemContainerGroup[] m_itemCon;
	/// <summary>
	/// Local y positions of the three rows, set in showPage: 3, -139 and -281, which are 142 units
	/// apart.
	/// </summary>
	int[] mItemHeight = new int[3];
	
	long mBlogUidx = 0;

    UserInfo.BlogInfo mBlogData;
    
	/// <summary>
    /// show friend list
    /// </summary>
    /// <param name="data">summary list's data</param>
    /// <param name="uidx">user's key</param>
    public void showPage(UserInfo.BlogInfo data, long uidx, GameObject delObj1, GameObject delObj2)
    {
		mItemHeight[0] = 3;
		mItemHeight[1] = -139;
		mItemHeight[2] = -281;
 		
        mDelObj1 = delObj1;
        mDelObj2 = delObj2;
		mBlogUidx = uidx;

        foreach (UserInfo.BlogInfo info in Singleton<UserInfo>.instance.blogInfo)
        {
            if (info.blogIndex == data.blogIndex)
            {
                mBlogData = info;
                break;
            }
        }

        // Returns before any rows are built if the entry has no allow list. mBlogData keeps its
        // earlier value when no blogIndex matches.
        if (mBlogData.allowUserIdx == null)
            return;

        // allowUserIdx is colon-separated and empty pieces are skipped, so "12::34:" yields 12 and
        // 34. int.Parse throws on any non-numeric piece. The parsed ints are stored as double.
        string[] uStr = mBlogData.allowUserIdx.Split(new Char [] {':'});
        m_userList.Clear();
 
        foreach (string c in uStr)
        {
            if (c.Length > 0)
            {
                m_userList.Add(int.Parse(c));
            }
        }


        m_itemCon = new ItemContainerGroup[3];

        StartCoroutine(makeFriendList());


        SpriteText title = gameObject.transform.FindChild("Title").GetComponent<SpriteText>();
        SetText_shadow(title, (Singleton<LanguageMgr>.instance.GetEtc(50375)).explanation);

        UIButton exitButton = gameObject.transform.FindChild("ExitButton").GetComponent<UIButton>();
    }

	private void ExitClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            Destroy(gameObject);
		}
	}

	private void USerinfoAction()
	{
		List<UserInfo.FriendInfo> searchFriend = ProtocolMgr.instance.friendProtocol.recievedFriendSearchResult;

        int i = 0;
        foreach (UserInfo.FriendInfo ifi in searchFriend)
        {
            // Three friends go in each row: the row is i / 3 and the column is i % 3. For example,
            // the fifth friend (i = 4) goes to row 1, column 1. The i == 0 case gives the same 0
            // as i / 3.
            int row = ((i == 0) ? 0 : (i / 3));
            int col = (i % 3);

            m_itemCon[row].setActionForSelectList2(col, ifi,
                (info, sharedMat) =>
                {
                    GoUserLink(info, sharedMat);
                });

            i++;
        }
        UnityEngine.Debug.Log("friend count : " + i);

		WaitForRequest(false);
	}

	private IEnumerator makeFriendList()
	{
        int count = 0;

        int maxCount = m_userList.Count;

        UnityEngine.Debug.LogWarning("max item count=" + maxCount);

        WaitForRequest(true);

        // Waits one frame after locking input before instantiating the rows.
        yield return null;

        for ( ; count < 3; ++count)
        {
            GameObject obj = Instantiate(itemObj) as GameObject;
            ItemContainerGroup itemCon = obj.GetComponent<ItemContainerGroup>();
            m_itemCon[count] = itemCon;

            itemCon.transform.parent = this.transform;
            itemCon.transform.localPosition = new Vector3(0, mItemHeight[count], -2);
		}

        //firendList request.
        UnityEngine.Debug.LogWarning("send ReqFriendFindByIdx...................");
        ProtocolMgr.instance.friendProtocol.ReqFriendFindByIdx(mBlogUidx, mBlogData.blogIndex, () => {

            USerinfoAction();            
        });
	}

    private void Start()
	{
        UIButton exitButton = gameObject.transform.FindChild("ExitButton").GetComponent<UIButton>();
        exitButton.SetInputDelegate(ExitClick);
	}

    #region Touch

	public void GoUserLink(UserInfo.FriendInfo friendInfo, Material texture)
	{
   		ManagerBase<UIFullController>.instance.CreateProfilePage(friendInfo, texture);
	}

    #endregion
    /// <summary>
    /// Names starting with "_" are replaced by a localized text.
    /// </summary>
    private string getUserName(string userName)
    {
        return userName.StartsWith("_") ? (Singleton<LanguageMgr>.instance.GetEtc(50669)).explanation : userName;
    }
	
	/// <summary>
	/// Passing true shows the indicator, locks input and starts Unlock, which frees input after 5
	/// seconds even if no answer has arrived. Passing false frees input at once. The Unlock
	/// coroutine is not stopped, so it still unlocks 5 seconds after the request.
	/// </summary>
	public void WaitForRequest(bool bUse){
		if(bUse)
		{
			EZGUIController.instance.IsIndiCator(true);
			UIManager.instance.LockInput();
			StartCoroutine(Unlock());
		}
		else
		{
			UIManager.instance.UnlockInput();
			EZGUIController.instance.IsIndiCator(false);
		}
	}

	public IEnumerator Unlock()
	{
		yield return new WaitForSeconds(5);
		UIManager.instance.UnlockInput();
		EZGUIController.instance.IsIndiCator(false);
	}
}
