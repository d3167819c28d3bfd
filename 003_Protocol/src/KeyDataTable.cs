/// <summary>
/// Etc text ids of the login and board screens, for LanguageMgr.GetEtc.
/// </summary>
public class KeyDataTable
{
	public enum eNotice
	{
		networkCheck			= 50074,	// 네트워크 오류 제목 (AuthMgr와 같음)
		networkSetting			= 50084,	// 네트워크 연결 안내
		kakaoLogin				= 50177,	// 로그인 버튼
		blockMessage	= 50620,	// 이용 정지 안내: {0}, {1}
		boardText				= 50672,	// 게시판 기본 문구 (BoardInform)
	}

	public enum eHotTime
	{
		startingMessage = 51058,		// 로그인 시작 문구 (실패 시 51059)
	}
}
