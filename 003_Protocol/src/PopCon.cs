/*
 * Reacts to clicks on its own GameObject, but only while LandMgr reports its none state, choosing
 * behaviour by the object's name. For the guest board building it first resolves whose board is
 * meant, the local account in the Main scene or otherwise the visited friend's index, and then
 * opens the board page for that index. CreateMark shows an exclamation marker over the building
 * while there are unread board messages in the Main scene, and removes an existing marker
 * otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 건물 별 작동 스크립트
/// </summary>
public class PopCon : MonoBehaviour
{
    public GameObject mark;
    long mUidx;

    private static Dictionary<string, int> boardLevel = new Dictionary<string, int>() { { "building_base_guest_001", 4 } };
    private static Dictionary<string, int> favorLevel = new Dictionary<string, int>() { { "building_base_guest_001", 3 } };

    private static System.Action boardFunc = () =>
    {
        
    };

    void Awake()
    {
        StructureController str = GetComponent<StructureController>();
        InitUI();
    }

    void InitUI()
    {
        switch (name)
        {
            case "building_base_guest_001":
                break;

            default:
                break;
        }
    }


	void Update ()
	{
        if (ManagerBase<LandMgr>.instance.IsNoneState())
        {
            // isClick is checked each frame, so one click opens the page once.
            if (ManagerBase<PickController>.instance.isClick(gameObject))
            {
                // 건물을 클릭하면 캐릭터 컨트롤러에 있는 Target Pos를 갱신해줘야 된다.
                ManagerBase<PickController>.instance.GetClickObj();
                switch (name)
                {
                    case "building_base_guest_001":
                        // Must run before ShowBoardPage, which reads mUidx.
                        CheckUidx();
                        ManagerBase<UIFullController>.instance.ShowBoardPage(mUidx);
                        break;


                    default:
                        break;
                }
            }
        }
	}

    void CheckUidx()
    {
        // Any scene other than Main is treated as a friend's visit.
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            // 본인꺼
            mUidx = UserInfo.instance.account.uidx;
        }
        else
        {
            // 친구꺼 
            mUidx = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx;
        }
    }

    /// <summary>
    /// 건물 위에 마크 생성
    /// </summary>
    public void CreateMark()
    {
        // Both unread messages and the Main scene are required, so a visit to a friend never
        // creates the marker.
        if (UserInfo.instance.newBoardCount > 0 && GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            GUIControllerBase guiManager = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/ExclamationPopup", this, ATTACHTYPE.Exclamation);
            mark = guiManager.gameObject;
            mark.name = "new_message_popup";

            ExclamationUIPage exclamationUIPage = mark.GetComponent<ExclamationUIPage>();
            exclamationUIPage.enabled = true;

            exclamationUIPage.SetMarkImage(new Vector2(320f, -192f), 3);

            // Opens the local account's board, not mUidx, and clears the unread count, so the next
            // CreateMark call takes the destroy branch.
            exclamationUIPage.markClick = () =>
            {
                long uidx = UserInfo.instance.account.uidx;
                ManagerBase<UIFullController>.instance.ShowBoardPage(uidx);

                UserInfo.instance.newBoardCount = 0;
            };

        }
        else if (mark != null)
        {
            // The mark field keeps the reference; Unity's null check reports it as null once it
            // has been destroyed.
            Destroy(mark);
        }
    }
}
