namespace Protocol
{
	/// <summary>
	/// Friend-land commands under the names FriendProtocol uses (aliased there as Cmd). Each member is
	/// the Friend packet number of the same request, so the two names cannot drift apart; Process
	/// switches on these values, so no two members may share a number.
	/// </summary>
	public enum Command : int
	{
		friend_info					= (int)Friend.info,
		friend_memo					= (int)Friend.memo,
		friend_send_wish			= (int)Friend.send_wish,
		friend_recv_gift			= (int)Friend.recv_gift,
		friend_gift					= (int)Friend.list_wish,				// 친구들이 요청한 선물 목록
		friend_add					= (int)Friend.s_add,
		friend_add_bysns			= (int)Friend.s_add_sns,
		friend_del					= (int)Friend.s_del,
		friend_search				= (int)Friend.find,
		friend_link					= (int)Friend.link,
		friend_visit				= (int)Friend.visit,
		friend_list					= (int)Friend.list_follower,
		friend_random				= (int)Friend.list_random,
		friend_low_random			= (int)Friend.list_low_random,
		friend_hero					= (int)Friend.list_hero,
		friend_sns_list				= (int)Friend.list_sns,
		buildingFastFinish			= (int)Friend.bldg_usecash,
		cropFastFinish				= (int)Friend.crop_usercash,
		makedFastFinish				= (int)Friend.union_usercash,
		cropRevival					= (int)Friend.crop_revival,
		makedRevival				= (int)Friend.make_revival,
		buildingFrostStart			= (int)Friend.frost,
		productForAnotherLand		= (int)Friend.s_stamp,
		lottoForAnotherLand			= (int)Friend.s_lotto,
		both						= (int)Friend.both,
		following_list				= (int)Friend.list_following,
		receive_wish_and_pearl		= (int)Friend.gift_pearl,
		each_building_info			= (int)Friend.eachinfo,
		cloud_list					= (int)Friend.list_cloudstamp,
		time_leap					= (int)Friend.time_leap,
		productForMainLand			= (int)Friend.s_self_stamp,
		arbeit_request				= (int)Friend.alba_req,
		arbeit_response				= (int)Friend.alba_res,
		top_rank_friend				= (int)Friend.list_bestfriend,
		lately_visited_friend_list	= (int)Friend.list_latelyvisit,
		lately_accessed_friend_list	= (int)Friend.list_latelyaccess,
		friend_followingList		= (int)Friend.s_add_kuid,			// 카톡 친구 추가: 친구 정보로 답함
		change_kakao_status			= (int)Friend.s_modify,
		arbeit_msg					= (int)Friend.alba_message,
		friend_favorite				= (int)Friend.favorite,
		friend_recv_wish			= (int)Friend.receive_all_present,	// 받은 선물 모두 받기
		friend_kakao_find			= (int)Friend.find_idx,
		candy_list					= (int)Friend.list_candyList,
		invite_window				= (int)Friend.sns_info,
		invite_sns_list				= (int)Friend.sns_wakable,
		invite_sns					= (int)Friend.sns_send,
		profile						= (int)Friend.g_profile,
		user_block					= (int)Friend.s_block,
		block_list					= (int)Friend.list_block,
		profile_random				= (int)Friend.profile_random_list,
		check_visit					= (int)Friend.check_visit,
		friend_visitable			= (int)Friend.check_visit_without_error,
	}
}
