namespace Protocol
{
	// ==========================================================================
	public enum Errno : int 
	{
		not_error		= 0,
		comm_db 		= 1,
		comm_timeout 	= 2,
		comm_dulogin 	= 3,

		user_login_id 	= 101,
		user_login_pw 	= 102,
		user_info_deny	= 111,
		user_sns_fail	= 151,
		user_sns_wrongType	= 152,
		user_sns_exist	= 153,
		user_del_account 	= 154, //	삭제 계정
		
		friend_info_fail = 201,
		
		friend_wish_fail = 211,
		
		friend_memo_fail = 221,
		
		friend_reqwish_fail = 231,
		
		friend_add_fail = 251,
		friend_add_wronguser = 252,
		friend_add_already = 253,
		friend_add_max = 254,
		/// <summary>
		/// Shares 251 with friend_add_fail, so a received 251 cannot tell the two apart and casting
		/// it back yields one name for both.
		/// </summary>
		friend_add_sns_fail = 251,
		
		friend_del_fail = 261,
		friend_del_wronguser = 262,
		friend_del_already = 263,
		
		building_start_other	= 310,
		building_start_fail 	= 311,
		building_start_gold 	= 312,
		building_start_cash 	= 313,
		building_start_exist 	= 314,
		building_start_asset	= 319,
		
		building_techup_fail 	= 331,
    
		building_sale_fail 		= 341,
		
		building_move_fail 		= 351,
		
		building_usecash_fail 	= 361,
		building_usecash_noreturn = 362,

		collect_start_fail 		= 411,
		collect_usecash_fail	= 421,
		collect_usecash_noreturn	= 422,
		collect_end_fail 		= 431,
		collect_gobad_fail 		= 441,
		collect_collect_fail 	= 451,
		collect_union_fail 		= 461,
		collect_heartbox_fail 	= 471,
		
		/// <summary>
		/// The 1000s codes below are interleaved with the grouped three-digit codes; group by
		/// value, not by position, when adding a new one.
		/// </summary>
		collect_noneplant 		= 1057, // 수확물이 존재하지 않음.
		collect_coupon_fail		= 1140,	// 쿠폰 사용 에러
		collect_userAddCoupon	= 1141,	// 업주무료개화쿠폰 지급 	
	        
		item_set_fail 			= 511,
		item_use_fail 			= 521,
		item_sale_fail 			= 531,
		item_combine_fail 		= 541,
		item_combine_start 		= 542,
		item_combine_combine 	= 543,
		
		hero_emproy_fail 		= 611,
		hero_unemploy_fail 		= 621,
		hero_upgrade_fail 		= 631,
		hero_setitem_fail 		= 641,
		hero_setitem_noitem 	= 642,
		
		//--------------------------- 구글 서버 인계 처리에러
		GooglePayment_fail = 1102,	// 구글 결제 실패.
		GooglePayment_Duplicate = 1100,	// 구글 결제 중복 전송
		GooglePayment_Unknown = 1101,	// 구글 결제 모름
		
		//----------------------------- 공통
		middle_Err				= 1001,
		inven_full				= 1007,	// 인벤 FULL
		no_id					= 1009,	// 존재하지 않는 유저
		no_cuid					= 1010,	// 존재하지 않는 계정
		no_uuid					= 1011,	// 존재하지 않는 UUID
		send_letter				= 1030,	// 편지 전송됨
		building_farm_count		= 1041,	// 포장마차 보유숫자 오버
		user_invitedOver		= 1059,	// 이미 초대가 끝남
		alba_count				= 1060,	// 알바 신청 가능한 숫자 유저참조
		alba_building			= 1061,	// 알바 신청 가능한 건물인지 판단
		alba_max				= 1062,	// 건물 최대 알바수 초과
		sale_merchant_fail 		= 1063,	// 떠돌이상인이 아님
		wake					= 1271,	// 오늘 깨우기 가능한 횟수 초과
		twiceMessage			= 1278,	// 2회 이상 온 알림
		kakaoInvite				= 1279,	// 카카오 친구수 초과로 초대불가
		friend_block_friend		= 1300,	// 차단한 유저에게 요청
		friend_blocked_user		= 1301,	// 차단된 유저에게 요청
		friend_inactive_user	= 1302,	// 휴면계정
		
		//----------------------------- 로그인
		no_valvotoId				= 2001,		// 일치하는 ID 없음
		login_Err				= 2002,		// 로그인 오류
		login_block				= 2003,		// 밴 걸림
		
		//---------------------------- 포토
		photoUpload_fail		= 3000,
		
		/// <summary>
		/// 10000 sits above every other code here; lower free ranges remain for new server errors.
		/// </summary>
		ver_err					= 9988,
		server_not_connect 		= 10000,
		
		//-------------- 정리 안됨.
		once_like_err			= 1002,
		go_link_error			= 1050,		// 앞으로 갈 위치 트랜젝션이 미리 실행해버림. 보상 추가 있음
		/// <summary>
		/// 62 is far below every other error group, so range-based grouping by hundreds would
		/// misplace it.
		/// </summary>
		alba_over				= 62,		// 건물 최대 개수 넘어서 알바생을 얻을 수 없다. object 보상추가있음
	}

	// ==========================================================================
	public enum Friend : int
	{
		info			= 2000,		// 친구 정보
		memo			= 2001,		// 쪽지 보내기
		send_wish		= 2002,		
		recv_gift		= 2003,
		list_wish		= 2004,		// 요청 목록
		s_add			= 2005,		// 친구 추가 (친구요청)
		s_add_sns		= 2006,		// 외부에서 친구 추가
		s_del			= 2007,		// 친구 삭제
		find			= 2008,		// 친구 찾기
		link				= 2009,		// 친구 연결
		visit			= 2010,		// 액션하기
		list_follower	= 2011,			// 나를 등록한 사람
		/// <summary>
		/// 2012 is skipped; keep it unused unless the server defines it.
		/// </summary>
		list_random = 2013, 		// 랜덤유저 알파
		list_low_random = 2014,		// 랜덤유저 알파
		list_hero = 2015,			// 선수 승급을 위한 용병 리스트
		list_sns = 2016,			// SNS 친구
		bldg_usecash = 2017,
		crop_usercash = 2018,
		union_usercash = 2019,
		crop_revival = 2020,
		make_revival = 2021,
		frost = 2022,
		s_stamp = 2023,
		s_lotto = 2024,
		both			= 2029, // 친구 요청 (서로 친구 추가하기)
		list_following	= 2030,
		gift_pearl		= 2031,	
		eachinfo = 2032,
		list_cloudstamp = 2033, //시간도둑 리스트
		time_leap = 2034,		// 시간도둑 씀.
		s_self_stamp = 2035,	// 스탬프 적립
		alba_req = 2036,
		alba_res = 2037,		// 알바 응답
		list_bestfriend = 2038,	// 가장 많이 방문한 친구
		list_latelyvisit = 2039,	// 최근 방문한 친구
		list_latelyaccess = 2040,	// 최근 접속한 친구
		s_add_kuid = 2041, // 카톡 친구 추가
		/// <summary>
		/// 2042 is skipped between these two requests.
		/// </summary>
		s_modify = 2043,	// 친구요청기능 Off/On 	Mi2
		alba_message = 2044,
		favorite = 2045,
		receive_all_present = 2052,	// 햇빛 선물보내기
		find_idx = 2053,
		list_candyList = 2054,
		sns_info = 2057,		// sns 친구 리스트 정보
		sns_wakable = 2058,		// 깨우기 가능 SNS 친구리스트
		sns_send = 2059,		// SNS 친구 깨우기
		g_profile = 2060,
		s_block = 2061,			// 친구 차단 할 때
		list_block = 2062,		// 차단 리스트를 볼 때
		profile_random_list = 2063,	//프로필 슬라이드 show 랜덤 친구	
		check_visit = 2064,		// 방문하기위한 방문조건 확인 Mi2
		check_visit_without_error = 2065,	// 방문하기위한 방문조건 확인 Mi2
	}
	// ==========================================================================
	public enum Hero : int
	{	
		heros					= 6000,	// HeroDataTable
		s_employ				= 6001,	
		s_unemploy				= 6002,	
		s_upgrade				= 6003,	
		s_item					= 6004,
	}
	// ==========================================================================
	public enum Item : int
	{
		items			 	= 5000,		// 영역 sel
		s_item			 	= 5001, 	// 영역 set
		s_use				= 5002,
		s_sale				= 5003,
		storelist			= 5004,		// 상점 보기
		s_combine   		= 5005,		// 조합
		s_uselanditem		= 5006,
		s_info				= 5007,		// 지인 정보 보기
		s_refresh_info		= 5008,		// ItemTable
		s_open_tbox			= 5009,		// 상자 열기
		s_sale_merchant		= 5010,
		buy					= 5011,
		purchase_History	= 5012,
	}
	// ==========================================================================
	public enum Land : int
	{
		info			  	= 9000,		// 랜드 정보 보기
		landmob_info = 9001,	// 몹 종류
		s_landmob_add		= 9002,
		s_landmob_kill		= 9003,
		worker_info		= 9004,
		s_worker_add		= 9005,
	}
	// ==========================================================================
	public enum PType : int
	{	
		Error 				= 0,
		User 				= 1,	// UserDataTable
		Friend 				= 2,	// U
		Building 			= 3,	// U
		Collect 			= 4,	// U, D
		Item 				= 5,	// U, D
		Hero 				= 6,	// D
		Battle 				= 7,		// U, D
		Quest				= 8,
		Land				= 9,		
		/// <summary>
		/// Comes after every real category at 10, so no request range maps to it.
		/// </summary>
		NotType			= 10,	// 타입이 없음
	}
	// ==========================================================================
	public enum Quest : int
	{	
		quest_get_list				= 8000,	// QuestTable
		quest_set_start				= 8001,
		quest_set_complete			= 8002,
		quest_set_pearl_complete	= 8003,
	}
	// ==========================================================================
	public enum User : int
	{
		login			= 1000,
		info			= 1001,
		s_picture		= 1002,
		s_memo			= 1003,
		s_password		= 1004,
		s_sns			= 1005,
		s_sns_del		= 1006,
		wish			= 1007,
		s_wish			= 1008,
		recv_gift		= 1009,		//	선물 받음
		s_gold			= 1010,		// 돈 number
		s_exp			= 1011,		// U
		s_heart			= 1012,		// 하트 number
		s_pearl			= 1013,		// 진주 number
		lvup			= 1014,		// U
		board_info		= 1015,		// 방명록 읽어오기
		s_board_add		= 1016,		// 방명록에 메모 추가
		s_board_del		= 1017,		// 방명록 삭제
		irecv_gift		= 1018,		//	선물 받음 (개별)
		buy_gold		= 1019,		// 진주로 골드 사기
		buy_heart		= 1020,		// 진주로 하트 사기
		add_inven		= 1021,
		buy_item		= 1022,
		id_check		= 1024,	
		id_change		= 1025,	
		gift_read		= 1026,
		gift_pearl		= 1027,
		s_board_other_del= 1028,
		visit_cnt		 = 1029,
		stamp_list		= 1030,	// 스탬프 리스트
		alba_read		= 1031,	// 알바 편지함 읽기
		event_apply		= 1032,	//이벤트 라인입성 신청
		s_message_add	= 1033, // 메시지 남기기
		s_message_del	= 1034,	// 내 메시지 삭제
		s_message_headline=1035,// 메시지확인
		s_message_list	= 1036,	// 메시지 리스트 불러오기
		event_albacoment= 1037, // 이벤트 라인 입장 평가
		buy_alba_ex		= 1038, // 알바생 편지함 확장
		asset_info		= 1039,
		noti_add		= 1040,	// 소식 추가.
		blog_post_list =1041,
		blog_post_add = 1042,
		blog_post_modify = 1043,
		blog_post_del = 1044,
		blog_reply_list = 1045,
		blog_reply_write = 1046,
		blog_reply_del = 1047,
		blog_like=1048,
		/// <summary>
		/// Out of numeric order: 1053 sits between 1048 and 1049; 1053 must not be reused.
		/// </summary>
		blog_is_like = 1053,		// 좋아요 한지 안한지
		blog_post_copy = 1049,
		noti = 1050,			// 하트 보낸 소식리스트
		blog_Create = 1051,		// 블로그 만들기
		board_new_info	= 1052,	// 방명록 새글 체크 올해프렌즈	
		
		/// <summary>
		/// 1054 is skipped here.
		/// </summary>
		buy_item_bygold	= 1055,	// 골드로 구매	올해프렌즈.
		alba_read_all	= 1056,	// 올해프렌즈 알바생 편지함 모두 읽음 처리 miv2
		s_profile		= 1057,	// 프로필 셋팅 mi2
		s_board_del_blockuser = 1058,
		s_buy_miniprofile = 1059,
		g_miniprofile_list = 1060,
		s_miniprofile = 1061,
		
		/// <summary>
		/// 1063–1065 are skipped.
		/// </summary>
		s_invitecode	= 1062,	// 초대코드 입력
		s_check_attendance = 1066,	// 출석체크 리스트 애니 재상영 보기 여부
		s_attendance	= 1067,	// 출석체크 

		//-----------------------------
		join			= 1100,	// U
		
		//-----------------------------	미 사용중
		
		token_info		= 1200,	// U
		token_status	= 1201,	// U	
		
		//-----------------------------
		
		item_info		= 1300,	// U, D, ItemTable
		item_transaction= 1301,	// U
		tstore_tid		= 1310,	// U
		tstore_payment	= 1311,	// U

		google_payment = 1320,			// 구글 결제.
		google_paymentEnable = 1321,	// 구글 결제 가능여부.

		cyronex_login		= 1401,	// U
		/// <summary>
		/// Listed after 1401 though its value is lower.
		/// </summary>
		kakao_login		= 1400,
		merchant_info   = 1500,		// 떠돌이 상인 정보 가져오기
		timesync		= 1995,
		kakao_del_account=1996,		// 삭제 계정에 사용
		change_platformcode = 1997, 
		logout			= 1998,	// 모바일에서 보내는 로그 아웃 타임
		init			= 1999,	// 한번만 사용 될것이지 TOP3 사용중
	}
	// ==========================================================================
}
