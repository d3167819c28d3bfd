/*
 * Holds per-service login state. Each struct keeps a session flag and token strings, and Init
 * resets them to false and empty strings, since a default struct leaves its strings null. Platform
 * declares no members.
 */
using UnityEngine;

public struct FacebookAuthParam
{
	public bool bSession;
	public string accessToken;
	public string userID;
	
	public void Init()
	{
		bSession = false;
		accessToken = string.Empty;
		userID = string.Empty;
	}
}

public struct TwitterAuthParam
{
	public bool bSession;

	public string accessToken;
	public string accessTokenSecret;
	public string consumerKey;
	public string consumerSecret;
	
	public void Init()
	{
		bSession = false;
		accessToken = string.Empty;
		accessTokenSecret = string.Empty;
		consumerKey = string.Empty;
		consumerSecret = string.Empty;
	}
}

public struct CyronexAuthParam
{
	public bool bSession;

	public string accessToken;
	public string userID;
	public string clientSecret;
	
	public void Init()
	{
		bSession = false;
		accessToken = string.Empty;
		userID		= string.Empty;
		clientSecret= string.Empty;
	}
}

public class Platform
{}
