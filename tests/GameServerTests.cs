using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using StandInServer;
using Xunit;

// The stand-in game server answers a 1000 login sent in the client's own envelope (NetworkBase.Scecurity):
// a wrong password is refused with user_login_pw (102), the right one logs in from the player's state.
public class GameServerTests
{
	static JsonElement Send(HttpClient http, GameServer server, string info)
	{
		// The text NetworkBase.SendData(int, string) builds for the old-style string info of ReqLoginWithUUID.
		string msg = "{\"cmd\":1000, \"info\":[" + info + "], \"rnd\":0, \"nkey\":0}";
		FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "enc", NetworkBase.Scecurity.Encrypt(msg) } });
		string hex = http.PostAsync(server.BaseUrl + "/protocolz.php", form).Result.Content.ReadAsStringAsync().Result;
		return JsonDocument.Parse(NetworkBase.Scecurity.Decrypt(hex).TrimEnd('\0')).RootElement;
	}

	[Fact]
	public void LoginWithWrongPasswordIsRefused()
	{
		GameServer server = new GameServer();
		server.Start(0);
		try
		{
			using (HttpClient http = new HttpClient())
			{
				JsonElement refused = Send(http, server, "\"farmer\", \"wrong\", \"dev\", \"uuid-1\", \"mac\", \"os\", \"1\", \"0\", \"2\", \"0\"");
				Assert.Equal(1000, refused.GetProperty("cmd").GetInt32());
				Assert.Equal(102, refused.GetProperty("errno").GetInt32());
				Assert.False(refused.TryGetProperty("user", out _));

				JsonElement ok = Send(http, server, "\"farmer\", \"harvest123\", \"dev\", \"uuid-1\", \"mac\", \"os\", \"1\", \"0\", \"2\", \"0\"");
				Assert.Equal(0, ok.GetProperty("errno").GetInt32());
				Assert.Equal(server.Data.Find(10001).Gold, ok.GetProperty("user")[6].GetInt32());
				Assert.Contains("uuid-1", server.Data.Find(10001).Uuids);
			}
		}
		finally
		{
			server.Stop();
		}
	}
}
