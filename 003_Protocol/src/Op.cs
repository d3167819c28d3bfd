/// <summary>
/// Packet numbers under which StandByMgr keeps pending land actions (StandByMgr's constructor and
/// SpotMgr.SpotStandByCheck look them up); they are the numbers the standbys are added with.
/// </summary>
public enum Op
{
	CROP_HARVEST_REQ		= (int)Protocol.Collect.s_collect,		// 수확 (LandMgr.SendCollect: 4005)
	BLDG_RESURRECTION		= (int)Protocol.Friend.crop_revival,		// 되살리기 (LandMgr.SendRevival: 2020)
	DELAYED_RESOURCES_REQ	= (int)Protocol.Friend.frost,			// 냉동 (LandMgr.SendFrost: 2022)
}
