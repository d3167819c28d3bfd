using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily attendance page (NewGUI/FullUINew/CheckAttendance). It shows the attendance list (1066) that
/// UserInfo.TodayCheckAttendance asked for, whose reply also handed out today's reward: the day count
/// and the reward; OK confirms the attendance (1067) and closes the page.
/// </summary>
public class CheckAttendance : GUIControllerBase
{
	public class CheckAttendaceDayInfo
	{
		public int itemIndex;
		public int itemCount;
	}

	public class CheckAttendacRewardItem
	{
		public int index;
		public int count;
		public int rewardType;
	}

	public class CheckAttendaceInfo
	{
		public int dayCount;
		// 출석일 -> 그날의 보상
		public Dictionary<int, CheckAttendaceDayInfo> dayInfo = new Dictionary<int, CheckAttendaceDayInfo>();
		// 이번에 받은 보상
		public List<CheckAttendacRewardItem> RewardInfo = new List<CheckAttendacRewardItem>();
	}

	private const string pagePath = "NewGUI/FullUINew/CheckAttendance";

	public SpriteText dayCountText;
	public SpriteText rewardText;
	public UIButton okButton;
	public CheckAttendaceInfo info;

	protected override void Awake()
	{
		base.Awake();
		okButton.SetInputDelegate(ClickOk);
	}

	public void SetInfo(CheckAttendaceInfo _info)
	{
		info = _info;
		dayCountText.Text = _info.dayCount.ToString();
		foreach (CheckAttendacRewardItem reward in _info.RewardInfo)
			rewardText.Text = Singleton<TableInfo>.instance.GetItemName(reward.index) + " " + string.Format(Singleton<LanguageMgr>.instance.GetEtc(50456).explanation, reward.count);
	}

	void ClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ProtocolMgr.instance.userProtocol.ReqCheckAttendanceRewardInfo(delegate()
			{
				GUIControlMgr.instance.RemoveFullObj(pagePath);
			});
		}
	}
}
