/*
 * Fills a row of up to five friend buttons and handles taps on them, in two modes.
 * setActionForSelectList2 shows a friend's photo, level, name and mutual-friend mark. On tap it
 * passes that friend and the photo's material to a caller-supplied action stored on the button.
 * SetActionForSelectList shows photo, level, name, memo and a status icon, and turns taps into a
 * multi-select that adds or removes the friend's fIdx in a list shared with the caller. That
 * selection is capped by a count kept in GameInfo across all rows. Both modes find child widgets
 * by their GameObject names, so the prefab must use those names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemContainerGroup : UIListItemContainer 
{
	private int calcHp;
	private int calcAtk;
	private int calcDef;
	
	/// <summary>
	/// Slots for the five buttons of this row. Both setup methods ignore any number outside 0 to 4
	/// and index this array directly, so the used slots must be filled before either is called.
	/// </summary>
	public BTButton[] buttons = new BTButton[5];
	public UserInfo.FriendInfo[] friendInfo = new UserInfo.FriendInfo[5];
	
	private UIButton[] addButtons = new UIButton[5];
	private UIButton[] inviteButtons = new UIButton[5];

    /// <summary>
    /// Upper bound on GameInfo.selectTotalFriendCount, checked in ClickAction. With 9 already
    /// selected, tapping a tenth unselected friend shows an error and changes nothing.
    /// </summary>
    private int DEF_SELECT_FRIEND_MAX = 9;

    /// <summary>
    /// Reference to the selection list the caller passes in, so every add or remove in ClickAction
    /// changes the caller's list. Each call to SetActionForSelectList replaces it for all five
    /// buttons at once.
    /// </summary>
    private List<double> mSelectInfos;

    /// <summary>
    /// The action is stored on the button itself and read back in disableClickAndRunAction, so each
    /// of the five buttons can carry its own callback.
    /// </summary>
    public void setActionForSelectList2(int number, UserInfo.FriendInfo friendInfo, System.Action<UserInfo.FriendInfo, Material> runAction)    
    {
        if ( 0 <= number && number < 5 )
        {
            buttons[number].Data = runAction as System.Action<UserInfo.FriendInfo, Material>;

            //get child objects included button
            SimpleSprite[] sprites = buttons[number].GetComponentsInChildren<SimpleSprite>(true);
            // Only the first child sprite named "Picture" receives the photo, because the break
            // ends the search there.
            for ( int i = 0; i < sprites.Length; ++i ) 
            {
                if ( sprites[i].name == "Picture" )
                {
                    //load user photo.
                    NetworkBase.getInstance().LoadImage(friendInfo.fIdx, sprites[i].transform);
                    break;
                }
            }
            // Child buttons named "empty" are hidden by scaling them to zero rather than being
            // deactivated.
            BTButton[] btns = buttons[number].GetComponentsInChildren<BTButton>();
            for ( int i = 0; i < btns.Length; ++i ) 
            {
                if( btns[i].name == "empty" )
                {
                    btns[i].GetComponent<BTButton>().transform.localScale = new Vector3(0,0,0);
                }
            }

            SpriteText[] sprTexts = buttons[number].GetComponentsInChildren<SpriteText>(true);
            for ( int i = 0; i < sprTexts.Length; ++i ) 
            {
                //has user info.
                if( sprTexts[i].name == "LevelText" )
                {
                    if( friendInfo.level.ToString() != string.Empty )
                    {
                        sprTexts[i].GetComponent<SpriteText>().Text = friendInfo.level.ToString();
                    }
                    else
                    {
                        sprTexts[i].GetComponent<SpriteText>().Hide(true);
                    }
                }
                //has user info.
                if( sprTexts[i].name == "Name" )
                {
                    sprTexts[i].GetComponent<SpriteText>().Text = friendInfo.name;

                    //1;RGB(255, 172, 32)
                    if( TempUtil.IsTodayVisit(friendInfo.fIdx) )
                        sprTexts[i].GetComponent<SpriteText>().SetColor( TempUtil.RGB255ToFloat(255, 172, 32, 255));
                }
            }
            // The mutual-friend mark depends on friendInfo.both; see BoxBaseCheck.
            BoxBaseCheck(buttons[number].gameObject, friendInfo.both);
            // The anonymous delegate captures this call's friendInfo. A later tap therefore
            // reports the friend assigned to this button, even after other buttons have been set
            // up.
            buttons[number].SetInputDelegate(delegate(ref POINTER_INFO ptr) 
            {
                disableClickAndRunAction(ref ptr, friendInfo);
            });
        }
    }

    /// <summary>
    /// Shows the "FriendMark" child only when the status is 2 and hides it for every other value.
    /// The lookup assumes the child exists.
    /// </summary>
    private void BoxBaseCheck(GameObject obj, int frinedStatus)
    {
        Transform friendObj = obj.transform.FindChild("FriendMark");

        switch(frinedStatus)
        {
            case 2:
            {
                friendObj.gameObject.SetActiveRecursively(true);
                break;
            }
            default:
            {
                friendObj.gameObject.SetActiveRecursively(false);
                break;
            }
        }
    }

	public void SetActionForSelectList(int number, UserInfo.FriendInfo friendInfo, List<double> selectInfos)
	{
		if( 0 <= number && number < 5)
		{
			//get child objects included button
            SimpleSprite[] sprites = buttons[number].GetComponentsInChildren<SimpleSprite>(true);
            for ( int i = 0; i < sprites.Length; ++i ) 
            {
                if ( sprites[i].name == "Picture" )
                {
                    //load user photo.
                    NetworkBase.getInstance().LoadImage(friendInfo.fIdx, sprites[i].transform);
                    break;
                }
            }
			
			SpriteText[] sprTexts = buttons[number].GetComponentsInChildren<SpriteText>(true);
            for(int i = 0 ; i < sprTexts.Length; ++i)
			{
				//has user info.
				if( sprTexts[i].name == "LevelText" )
				{
					UserInfo.FriendInfo friendInfoTemp = Singleton<UserInfo>.instance.GetFollowingByIdx(friendInfo.fIdx);
					if(friendInfo.level.ToString() != string.Empty)
					{
						sprTexts[i].GetComponent<SpriteText>().Text = "LV " +friendInfo.level.ToString();
					}
					else
					{
						sprTexts[i].GetComponent<SpriteText>().Hide(true);
					}
				}
				//has user info.
				if( sprTexts[i].name == "IDText" )
				{
					sprTexts[i].GetComponent<SpriteText>().Text = friendInfo.name;

                    //1;RGB(255, 172, 32)
                    if( TempUtil.IsTodayVisit(friendInfo.fIdx) )
                        sprTexts[i].GetComponent<SpriteText>().SetColor( TempUtil.RGB255ToFloat(255, 172, 32, 255));
				}
				if( sprTexts[i].name == "MemoText" )
				{
					sprTexts[i].GetComponent<SpriteText>().Text = friendInfo.memo;
					// Memos of 20 or more characters are cut to their first 17 and given "...", so
					// the shown text is at most 20 characters. For example, a 25-character memo
					// becomes 17 characters plus the dots.
					if( sprTexts[i].GetComponent<SpriteText>().Text.Length >= 20 )
					{
						sprTexts[i].GetComponent<SpriteText>().Text = sprTexts[i].GetComponent<SpriteText>().Text.Substring(0, 17) + "...";
					}
					sprTexts[i].GetComponent<SpriteText>().SetCharacterSize(11);
				}
			}
            // Reduces the statuses of this friend's masters to one value. The result is HIRE if
            // any master is hired, else STANDBY if any is on standby, else the status of the last
            // valid master, and -1 when every ID is -1. Example: STANDBY then HIRE gives HIRE,
            // because the STANDBY case only moves up to HIRE and the HIRE case never changes
            // again.
            int masterStatus = -1;
            int[] masterIDs = Singleton<UserInfo>.instance.FindMasterIDs(friendInfo.fIdx);
            for(int i=0; i<masterIDs.Length; ++i)
            {
                // An ID of -1 marks an empty slot and is skipped.
                if(masterIDs[i] != -1)
                {
                    if(masterStatus != Singleton<UserInfo>.instance.Alba_MasterList[masterIDs[i]].Status)
                    {
                        switch(masterStatus)
                        {
                            case (int) UserInfo.ALBA_STATUS.HIRE:
                                break;
                            case (int) UserInfo.ALBA_STATUS.STANDBY:
                                if(Singleton<UserInfo>.instance.Alba_MasterList[masterIDs[i]].Status == (int)UserInfo.ALBA_STATUS.HIRE)
                                    masterStatus = Singleton<UserInfo>.instance.Alba_MasterList[masterIDs[i]].Status;
                                break;
                            default:
                                masterStatus = Singleton<UserInfo>.instance.Alba_MasterList[masterIDs[i]].Status;
                                break;
                        }
                    }
                }
            }

			SimpleSprite[] heartSprites = buttons[number].GetComponentsInChildren<SimpleSprite>(true);
            for(int i = 0 ; i < heartSprites.Length; ++i)
			{
				if( heartSprites[i].name == "HeartBox" )
				{
                    // Standby and hired statuses pick different pixel origins in the sprite's
                    // atlas. Any other status, including -1, shrinks the box to zero size. The
                    // count text is cleared in every case.
                    switch (masterStatus)
                    {
                        case (int)UserInfo.ALBA_STATUS.STANDBY:
                            heartSprites[i].GetComponent<SimpleSprite>().SetLowerLeftPixel(new Vector2(493, 951));
                            heartSprites[i].transform.FindChild("AlbaCount").GetComponent<SpriteText>().Text = string.Empty;
                            break;
                        case (int)UserInfo.ALBA_STATUS.HIRE:
                            heartSprites[i].GetComponent<SimpleSprite>().SetLowerLeftPixel(new Vector2(452, 951));
                            heartSprites[i].transform.FindChild("AlbaCount").GetComponent<SpriteText>().Text = string.Empty;
                            break;
                        default:
                            heartSprites[i].SetSize(0, 0);
                            heartSprites[i].transform.FindChild("AlbaCount").GetComponent<SpriteText>().Text = string.Empty;
                            break;
                    }
				}
				// These two icon sprites are always hidden by zero size in this mode.
				if( heartSprites[i].name == "KakaoIcon" )
				{
                    heartSprites[i].SetSize(0, 0);
				}
				if( heartSprites[i].name == "VikingIcon" )
				{
                    heartSprites[i].SetSize(0, 0);
				}
			}

			// Unlike setActionForSelectList2, the tap handler here is one shared method that reads
			// the friend back from the tapped button's data.
			buttons[number].SetInputDelegate(ClickAction);
            this.mSelectInfos = selectInfos;
		}
	}

    private void disableClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIStateToggleBtn btn = ptr.targetObj as UIStateToggleBtn;
            if ( btn.StateNum == 0 )
            {
                btn.ToggleState();
                btn.ToggleState();
            }
        }
    }

    /// <summary>
    /// Acts on taps only. It reads the action stored by setActionForSelectList2 and, if set, calls
    /// it with the friend captured at setup and the shared material of the button's "Picture"
    /// child.
    /// </summary>
    private void disableClickAndRunAction(ref POINTER_INFO ptr, UserInfo.FriendInfo friendInfo)
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            BTButton btn = ptr.targetObj as BTButton;
            System.Action<UserInfo.FriendInfo, Material> data = (System.Action<UserInfo.FriendInfo, Material>)btn.data;
            if (data != null)
            {
                Transform pic = btn.transform.FindChild("Picture");
                data(friendInfo, pic.renderer.sharedMaterial);
            }
        }
    }

    /// <summary>
    /// Toggles membership of the tapped friend's fIdx in mSelectInfos. The button's data must hold
    /// a UserInfo.FriendInfo, and the index is cast to double to match the list's element type.
    /// ToggleState is called twice in both branches, and the visible selection mark comes from
    /// ShowCheck.
    /// </summary>
    private void ClickAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIStateToggleBtn btn = ptr.targetObj as UIStateToggleBtn;
			
            if(!mSelectInfos.Contains((double)((UserInfo.FriendInfo)btn.data).fIdx))
            {
                btn.ToggleState();
                btn.ToggleState();
                // The cap counts selections across every row sharing GameInfo, not just this row.
                if( Singleton<GameInfo>.instance.selectTotalFriendCount >= DEF_SELECT_FRIEND_MAX )
                {
                    GUIPopupController.instance.CreateErrorMessageBox(
                        Singleton<LanguageMgr>.instance.GetEtc(50231).explanation,
                        Singleton<LanguageMgr>.instance.GetEtc(50373).explanation, null, null, null);
                }
                else
                {
                    ShowCheck(true, btn.gameObject);
                    Singleton<GameInfo>.instance.selectTotalFriendCount++;
                    mSelectInfos.Add((double)((UserInfo.FriendInfo)btn.data).fIdx);
                }
            }
            else
            {
                btn.ToggleState();
                btn.ToggleState();
                ShowCheck(false, btn.gameObject);
                // The count and the list shrink together, so selectTotalFriendCount stays equal to
                // selections added minus selections removed.
                Singleton<GameInfo>.instance.selectTotalFriendCount--;
                mSelectInfos.Remove((double)((UserInfo.FriendInfo)btn.data).fIdx);
            }
		}
	}
	/// <summary>
	/// Looks for "checkImage" on the object, then on its parent, and returns without change if
	/// neither has it. Only the z of its local position changes: -5 when shown, +5 when hidden. x
	/// and y keep their values.
	/// </summary>
	public void ShowCheck(bool IsShow, GameObject obj)
	{
		Transform imageObj = obj.transform.FindChild("checkImage") as Transform;
		
		if(imageObj == null )
			imageObj= obj.transform.parent.FindChild("checkImage") as Transform;

        if (imageObj == null)
            return;

		float offset = 5;
        Vector3 t = imageObj.localPosition;
		if(IsShow)
            t.z = offset * -1;
		else
            t.z = offset ;
        imageObj.localPosition = t;
	}
	
}
