namespace SmartFox
{
	/// <summary>
	/// Quest-condition command codes. Conditions compare them with the packet number of the request
	/// being sent (QuestInfo.AddQuestInfo, IsLinkedPacket), as the conditions written with literals do
	/// (4001, 9003u, 4011u), so each code is the packet number of the action it names.
	/// </summary>
	public enum Command : uint
	{
		STORE_BUILD						= (uint)Protocol.Building.s_save_inven_structure,
		EXPAND_BLDG						= (uint)Protocol.Building.s_techup,
		CROP_INSTANT_FINISH				= (uint)Protocol.Collect.s_usecash,
		CROP_INSTANT_FINISH_CLOUD		= (uint)Protocol.Collect.s_cloud,
		CROP_INSTANT_FINISH_TIME		= (uint)Protocol.Friend.time_leap,
		HURRY_UP_EVERYONE_C_FOR_LAND	= (uint)Protocol.Friend.crop_usercash,	// 친구 농장 즉시 완료
		APPLY_ITEM						= (uint)Protocol.Friend.crop_revival,
		APPLY_ITEM_MULTI				= (uint)Protocol.Friend.make_revival,
		COLLECT_AUTO_BALANCE_PRODUCT	= (uint)Protocol.Friend.s_stamp,		// 술통, 구름공장 도장
		OPEN_BOX						= (uint)Protocol.Friend.s_lotto,		// 보물상자
		FRIEND_FOLLOW					= (uint)Protocol.Friend.s_add,
		JOIN_LAND						= (uint)Protocol.Friend.visit,
		ALBA							= (uint)Protocol.Friend.alba_req,
		INVITE_REQUEST					= (uint)Protocol.Friend.alba_res,		// 알바 신청 수락
		INVITE_ITEM_STORE_DOORWAY		= (uint)Protocol.Friend.send_wish,
		CONNECT_TWITTER					= (uint)Protocol.User.s_sns,
		CONNECT_FACEBOOK				= (uint)Protocol.User.s_sns,
		SET_STATUS_MESSAGE				= (uint)Protocol.User.s_memo,
		SET_AUTOGRAPH					= (uint)Protocol.User.s_board_add,		// 방명록
		SET_BLOG						= (uint)Protocol.User.blog_post_add,
		SET_COMMENT						= (uint)Protocol.User.blog_reply_write,
		PURCHASE_WORKER					= (uint)Protocol.Land.s_worker_add,
		CHOOSE_HERO						= (uint)Protocol.Hero.s_employ,
		LEVEL_UP_HERO					= (uint)Protocol.Hero.s_upgrade,
		UPDATE_GEAR						= (uint)Protocol.Hero.s_item,
		ACCUMULATE_BATTLE_COUNT			= (uint)Protocol.Battle.s_start,
		BOSS_BATTLE_END					= (uint)Protocol.Battle.s_end,
	}
}
