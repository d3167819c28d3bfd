/// <summary>
/// Ids of texts in the Etc sheet of the language file, for LanguageMgr.GetEtc(int).
/// </summary>
public static class EtcData
{
	// Each is named by its text.
	public static class ID
	{
		public const int Join = 50153;
		public const int Login = 50177;
		public const int FindId = 50178;
		public const int Error = 50231;
		public const int EnterId = 50393;
		public const int EnterPassword = 50394;
		public const int IdTooLong = 50395;
		public const int PasswordTooLong = 50396;
		public const int CountOfTotal = 50436;
		public const int AccountSuspended = 50620;
		public const int HoursMinutes = 50766;
		public const int LoadingGameData = 51115;
	}

	// Named texts; each is the id the other screens use for the same text.
	public static class EtcIdx
	{
		public const int ok						= 50505;	// 확인 버튼
		public const int cancel					= 50117;	// 취소 버튼
		public const int buy					= 50159;	// 구매 버튼 (PopupTypeBuyMiniProfile)
		public const int notice					= 50231;	// 알림 제목
		public const int information			= 50231;
		public const int immediate				= 50618;	// 즉시 버튼
		public const int allimmediate			= 50322;	// 모두 즉시 버튼
		public const int immediateexplain		= 50619;
		public const int allimmediateexplain	= 50323;
		public const int coinshop_common		= 50761;	// 진주 {0}개
		public const int notenough				= 50035;	// 골드 부족 제목
		public const int notEnoughGold			= 50001;
		public const int notenoughcash			= 50052;	// 진주 부족 제목
		public const int notEnoughCash			= 50002;
		public const int noticeMore				= 50002;
		public const int notenoughworker		= 50057;	// 일꾼 부족 제목
		public const int notEnoughWorker		= 50003;
		public const int notenoughheart			= 50035;
		public const int notEnoughFp			= 50005;
		public const int inventoryFull2			= 50004;	// 인벤토리 공간 부족
		public const int inviteFriend			= 50660;	// 친구초대하기
		public const int giveInviteCode			= 50936;	// 초대코드
		public const int update_Invite			= 50937;
		public const int friendEcodNoWin		= 50938;
		public const int time_required			= 50433;
		public const int timeSetting_00			= 50932;	// {0}시간 {1}분 {2}초
		public const int showNoticeAtOnceADay	= 51060;
		public const int NoJob					= 50231;
		public const int NoJobText				= 50003;
		public const int comebackreward_Info	= 51061;
	}
}
