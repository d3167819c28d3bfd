/// <summary>
/// Steps of the platform agent login kept in AuthMgr.AuthStatus (an int). kSEQ_AGENT_ERROR is the
/// cleared state AuthMgr starts in and returns to (iAuth = -1); NetworkBase.SendToAuth runs Auth()
/// until the status is back at it.
/// </summary>
public static class AGENT_SEQ
{
	public const int kSEQ_AGENT_ERROR		= -1;
	public const int kSEQ_PLATFORM_LOGINED	= 1;
}
