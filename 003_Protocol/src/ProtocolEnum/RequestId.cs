namespace ProtocolEnum
{
	/// <summary>
	/// Request ids; PopupTypeProgressSocial and PopupTypeQuestAlert only alias this type (as Id) and
	/// use none of its values, which stand in the Protocol packet enums.
	/// </summary>
	public enum RequestId
	{
	}
}
