/*
 * Shows a popup that lists responses grouped under integer keys. ListAdd stores the dictionary and
 * rebuilds it in ascending key order. Start then goes through each group, sorts it by master name,
 * skips inactive users, builds one row per response, pads the list to five rows and adds the OK
 * button's row last. Closing through OK, the exit button or a BlackSkin tap re-enables the camera
 * and picking, sends a read-all request, prunes the UserInfo singleton's list and destroys the
 * popup. AlbaResponseList must be set before Start runs, because Start enumerates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupTypeAlbaReport : GUIControllerBase
{

	public AlbaReportScroll scroll;

	public BTButton btn;

	public BTButton exitBtn;
	
	public SpriteText mTitle;
	
	/// <summary>
	/// Maps each group key to its responses, and is kept in ascending key order by ReportSort.
	/// </summary>
	public Dictionary<int,List<UserInfo.AlbaResponseInfo>> AlbaResponseList;
	
	public void ListAdd(Dictionary<int,List<UserInfo.AlbaResponseInfo>> info)
	{
		if(AlbaResponseList == null)
			AlbaResponseList = new Dictionary<int, List<UserInfo.AlbaResponseInfo>> ();
		
		// The field now refers to the caller's own dictionary, so the Clear inside ReportSort
		// empties that dictionary.
		AlbaResponseList = info;
		ReportSort ();
	}
	
	private void Start()
	{
		SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50811).explanation);
		
		int itemCount = 0;
		foreach (List<UserInfo.AlbaResponseInfo> inforList in AlbaResponseList.Values)
		{
			// Sorts the group in place, so the caller's lists are reordered too.
			ReportListSort(inforList);
			foreach (UserInfo.AlbaResponseInfo info in inforList)
			{
				// Inactive users get no row and are not counted toward the five-row minimum.
				if (Singleton<PictureManager>.instance.IsInactiveUser(info.MasterId))
					continue;

				// SetAlbaReportItem can return null when the prefab lacks AlbaReportItem, and the
				// result is added without a check.
				scroll.AddItem(SetAlbaReportItem(info));
				itemCount++;
			}
		}
		
		// Pads the list with spacer rows up to five. For example, three real rows get two spacers.
		if(itemCount <5)
		{
			for(int i = 0; i < (5-itemCount);i++)
			{
				scroll.AddItem(GameObject.Instantiate( Singleton<ResourceMgr>.instance.Load("UI_Prefab/AlbaRePortItem_space") ) as GameObject);
			}
		}
		
		CreateBlackSkin ();

		btn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		btn.SetInputDelegate(OkClick);
		// The OK button's parent is added after the rows and spacers, so it always sits at the end
		// of the list.
		scroll.AddItem (btn.transform.parent.gameObject);

		scroll.SetValueChangedDelegate (ScrollClick);
	}
	
	private void CreateBlackSkin()
	{
		GameObject obj = transform.FindChild ("BlackSkin").gameObject;
		
		UIButton button = obj.GetComponent<UIButton> ();
		
		if(button != null)
		{
			button.SetInputDelegate (closeClick);
		}
		
		exitBtn.SetInputDelegate (closeClick);
	}
	
	private void closeClick (ref POINTER_INFO ptr)
	{
		// Ignores every pointer event except a tap, so presses and drags do not close the popup.
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		ClickEvent ();			
	}
	
	private void CaemrOn ()
	{
		if(Camera.main != null )
		{
			// Re-enables the main camera if it was disabled and unfreezes its CameraController.
			if(!Camera.main.GetComponent<Camera>().enabled)
			{
				Camera.main.GetComponent<Camera>().enabled = true;
			}
			Camera.main.GetComponent<CameraController>().isFreezed=false;
		}
	}
	
	
	private void OkClick (ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		ClickEvent ();
	}
	
	private void ClickEvent()
	{
		CaemrOn ();
		
		ManagerBase<PickController>.instance.enabled=true;
		
		// 난전붙이기 수락 리스트 읽음
		ProtocolMgr.instance.userProtocol.ReqAlbaReadAll ();
		
		foreach(List<UserInfo.AlbaResponseInfo> info in AlbaResponseList.Values)
		{
			// Skips the group stored under key 2, found by comparing references. Its entries stay
			// in UserInfo.AlbaResponseList.
			if(AlbaResponseList.ContainsKey ( 2 ) && AlbaResponseList [2] == info)
				continue;
			
			foreach(UserInfo.AlbaResponseInfo rinfo in info)
			{
				// Responses with status 4 are also kept in the singleton list.
				if (4 == rinfo.Status)
					continue;
				
				for(int i = 0; i < Singleton<UserInfo>.instance.AlbaResponseList.Count; i++)
				{
					// Matches on No, so every singleton entry with the same No as a shown response
					// is a removal candidate.
					if(Singleton<UserInfo>.instance.AlbaResponseList [i].No == rinfo.No)
					{
						Singleton<UserInfo>.instance.AlbaResponseList.RemoveAt (i);
					}
				}
			}
		}
		
		GameObject.Destroy(this.gameObject);			
	}

	private void ScrollClick(IUIObject obj)
	{
		// Rows without attached Data are ignored. SetAlbaReportItem attaches the response to the
		// item and to its BackGround.
		if ( scroll.LastClickedControl.Data == null)
		{
			return;
		}
		UserInfo.AlbaResponseInfo _info = (UserInfo.AlbaResponseInfo)scroll.LastClickedControl.Data;
		// The profile page gets the material of the sibling named "Photo" under the clicked
		// control's parent, so it reuses the row's thumbnail.
		Transform thumb = scroll.LastClickedControl.transform.parent.FindChild("Photo");
		ManagerBase<UIFullController>.instance.CreateProfilePage(_info.MasterId, _info.MasaterName, thumb.renderer.sharedMaterial, false);
	}

	private GameObject SetAlbaReportItem(UserInfo.AlbaResponseInfo AlbaInfo)
	{
		GameObject obj = GameObject.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/AlbaRePortItem")) as GameObject;
		AlbaReportItem inv = obj.GetComponent<AlbaReportItem>();
		if(null == inv)
		{
			Destroy(obj);
			return null;
		}
		// The status chooses the icon's sprite offset and the explanation text. Only status 3
		// fills the three reward fields. Any other value leaves the prefab's defaults.
		switch(AlbaInfo.Status)
		{
		case 1:
			inv.mTypeIcon.SetLowerLeftPixel(new Vector2(183.0f, 300.0f));
			inv.explain.Text = Singleton<LanguageMgr>.instance.GetEtc(50631).explanation;
			break;
		case 2:
			inv.mTypeIcon.SetLowerLeftPixel(new Vector2(146.0f, 300.0f));
			inv.explain.Text = Singleton<LanguageMgr>.instance.GetEtc(50388).explanation;
			break;
		case 3:
			inv.mTypeIcon.SetLowerLeftPixel(new Vector2(73.0f, 300.0f));
			inv.explain.Text = Singleton<LanguageMgr>.instance.GetEtc(50389).explanation;
			inv.reward1.Text = AlbaInfo.RewardExp.ToString();
			inv.reward2.Text = AlbaInfo.RewardGold.ToString();
			inv.reward3.Text = AlbaInfo.Rewardheart.ToString();
			break;
		case 4:
			inv.mTypeIcon.SetLowerLeftPixel(new Vector2(110.0f, 300.0f));
			inv.explain.Text = Singleton<LanguageMgr>.instance.GetEtc(50387).explanation;
			break;
		case 5://답변요청
			inv.mTypeIcon.SetLowerLeftPixel(new Vector2(183.0f, 300.0f));
			inv.explain.Text = Singleton<LanguageMgr>.instance.GetEtc(50738).explanation;
			break;
		}
		
		
		// For every status except 3, moves the explanation down to y -15 and pushes the reward
		// group's parent back to z 3.
		if(AlbaInfo.Status != 3)
		{
			Vector3 inputValue = inv.explain.transform.localPosition;
			inputValue.y = -15.0f;
			inv.explain.transform.localPosition = inputValue;
			
			inputValue = inv.reward1.transform.parent.localPosition;
			inputValue.z = 3.0f;
			inv.reward1.transform.parent.localPosition = inputValue;
		}
		
		// Takes the level from the first friend whose name equals MasaterName.
		List<UserInfo.FriendInfo> list = Singleton<UserInfo>.instance.GetFriendList();
		foreach(UserInfo.FriendInfo info in list)
		{
			if(info.name == AlbaInfo.MasaterName)
			{
				inv.mLevel.Text = info.level.ToString();
				break;
			}
		}
		
		// Looks up the level again by MasterId. This later value decides what the level texts
		// under mLevel finally show.
		UserInfo.FriendInfo info2 = Singleton<UserInfo>.instance.GetFollowingByIdx (AlbaInfo.MasterId);
		
		int num = info2.level;
		
		foreach(SpriteText spr in inv.mLevel.GetComponentsInChildren<SpriteText> ())
		{
			
			// When the level is positive, the "Level" child gets the number and the "LV" child
			// gets its label. When it is zero or less, every SpriteText under mLevel is blanked.
			if(num > 0)
			{
				if(spr.name == "Level")
				{
					spr.Text = num.ToString();
				}
				if(spr.name == "LV")
				{
					spr.Text = Singleton<LanguageMgr>.instance.GetEtc(50434).explanation;
				}
			}
			else
			{
				spr.Text = string.Empty;
			}
		}
		
		inv.mName.Text = AlbaInfo.MasaterName;
		// Both references carry the response, so ScrollClick can read it back from
		// LastClickedControl.Data.
		inv.data = AlbaInfo;
		inv.BackGround.data = AlbaInfo;
		
		return obj;
	}

	public void ReportListSort(List<UserInfo.AlbaResponseInfo> info)
	{
		info.Sort((UserInfo.AlbaResponseInfo x, UserInfo.AlbaResponseInfo y) =>
		          {
			// Orders by master name with string.CompareTo, which compares using the current
			// culture.
			return x.MasaterName.CompareTo(y.MasaterName);
		});
	}
	
	public void ReportSort()
	{
		// Copies the keys into a list, because they have to be sorted before the dictionary is
		// rebuilt.
		List<int> sortKeyList = new List<int> (AlbaResponseList.Keys);
		
		Dictionary<int,List<UserInfo.AlbaResponseInfo>> SortAlbaReportList = new Dictionary<int,List<UserInfo.AlbaResponseInfo>> ();
		
		// Sorts the keys ascending. For example, keys 3, 1, 2 become 1, 2, 3.
		sortKeyList.Sort ((int x, int y) =>
		                  {
			if(x > y)
				return 1;
			else if(x < y)
				return -1;
			else
				return 0;

		});
		
		foreach(int key in sortKeyList)
		{
			// Filling a fresh dictionary in sorted key order lets Start enumerate the groups in
			// that order.
			SortAlbaReportList.Add(key,AlbaResponseList [key]);
		}
		
		// Empties the dictionary that ListAdd received. The lists themselves survive in
		// SortAlbaReportList.
		AlbaResponseList.Clear();
		
		AlbaResponseList = SortAlbaReportList;
		
	}
	
}
