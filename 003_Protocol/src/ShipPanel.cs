/*
 * Holds a scroll list of ship items and opens the gift or wish page. It fetches the matching list
 * from the server only when it was never fetched or when the last fetch completed more than
 * timeInterval ago by UserInfo.timestamp. Otherwise the list already held by the protocol is
 * reused. Both paths turn the loading indicator on, and OpenGiftGUI or OpenWishGUI turns it off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipPanel : MonoBehaviour
{
    /// <summary>
    /// Example: a fetch completed at timestamp 1000 is reused at 1060, because the difference of 60
    /// is not greater. At 1061 it is requested again.
    /// </summary>
    private const double timeInterval = 60;

    public UIScrollList scrollList;
    public GameObject shipPrefab;
    [HideInInspector]
    public ShipActor giftShip;
    [HideInInspector]
    public ShipActor wishShip;

    /// <summary>
    /// 0 means never fetched. Each value is set only inside its request's completion callback.
    /// </summary>
    private double timeReqFriendGiftList = 0;
    private double timeReqRecvGift = 0;
	
	private void Start()
    {
		// Creates 100 list items named "0" to "99", and none when shipPrefab is unset.
		for(int i = 0; i < 100; i++)
		{			
			if(shipPrefab != null)
			{
				UIListItemContainer item = scrollList.CreateItem(shipPrefab) as UIListItemContainer;	
				item.gameObject.name = i.ToString();
			}
		}	
	}
	
	private void Update () {
	
	}

    public void OpenCurrentPage(ShipActor.ShipType type)
    {
        switch (type)
        {
            case ShipActor.ShipType.Gift:
                EZGUIController.instance.IsIndiCator(true);

                if (timeReqFriendGiftList == 0 || Singleton<UserInfo>.instance.timestamp - timeReqFriendGiftList > timeInterval)
                {
                    ProtocolMgr.instance.friendProtocol.ReqFriendGiftList( () =>
                        {
                            timeReqFriendGiftList = Singleton<UserInfo>.instance.timestamp;
                            OpenGiftGUI();
                        });
                }
                else
                {
                    OpenGiftGUI();
                }
                break;
            case ShipActor.ShipType.Wish:
                EZGUIController.instance.IsIndiCator(true);

                if (timeReqRecvGift == 0 || Singleton<UserInfo>.instance.timestamp - timeReqRecvGift > timeInterval)
                {
                    ProtocolMgr.instance.userProtocol.ReqRecvGift(1, () =>
                    {
                        timeReqRecvGift = Singleton<UserInfo>.instance.timestamp;
                        OpenWishGUI();
                    });
                }
                else
                {
                    OpenWishGUI();
                }

                break;
            default:
                UnityEngine.Debug.LogWarning("ShipPage OpenCurrentPage() : Wrong ShipType!!! " + type);
                break;
        }
    }

    public void OpenGiftGUI()
    {
        EZGUIController.instance.IsIndiCator(false);
        List<FriendProtocol.FriendGiftListResult> friendGift = ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult;
        if (friendGift.Count > 0)
        {
        }
    }

    public void OpenWishGUI()
    {
        EZGUIController.instance.IsIndiCator(false);
        List<UserProtocol.UserRecvGiftResult> wishGift = ProtocolMgr.instance.userProtocol.recievedUserRecvGiftListResult;

        if (wishGift.Count > 0)
        {
        }
        else if (Singleton<UserInfo>.instance.timestamp - Singleton<UserInfo>.instance.wish.Key < (60 * 60 * 24) )
        {
        }
    }
}
