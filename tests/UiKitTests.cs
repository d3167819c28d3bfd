using UnityEngine;
using Xunit;

// The UI kit stand-in drives a page of the game: a tap on the login page's button runs LoginPanel's handler.
public class UiKitTests
{
	static T AddChild<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void TapOnLoginButtonRunsLoginPanelHandler()
	{
		EngineHost.Reset();
		// What the start chain has done before the login page opens: tables and server settings loaded.
		string tables = System.IO.Path.Combine(EngineHost.ResourcesRoot, "..", "Data", "Tables");
		Singleton<TableInfo>.instance.Init(tables);
		Singleton<LanguageMgr>.instance.Init(tables);
		PlatformMgr.instance.LoadPlatformTables();
		Singleton<OptionMgr>.instance.SetFxSound(false);
		AddChild<Camera>(new GameObject("EZ_GUI_Group"), "UICamera");

		// The login page as its prefab sets it up: the panel and the controls bound to its fields.
		GameObject page = new GameObject("LoginPanel");
		LoginPanel panel = page.AddComponent<LoginPanel>();
		panel.idText = AddChild<UITextField>(page, "IDField");
		panel.passText = AddChild<UITextField>(page, "PassField");
		panel.findButton = AddChild<UIButton>(page, "FindButton");
		panel.valvotoSocialButton = AddChild<UIButton>(page, "JoinSocialButton");
		panel.JoinButton = AddChild<UIButton>(page, "JoinButton");
		panel.loginButton = AddChild<BTButton>(page, "LoginButton");
		AddChild<UIButton>(page, "ExitButton");
		EngineHost.Step();

		panel.idText.Type("Tester");
		panel.passText.Type("secret");
		panel.loginButton.Tap();

		// LoginRequest saved the typed ID and hid the panel while the request is pending.
		Assert.Equal("Tester", PlayerPrefs.GetString("ID"));
		Assert.Equal(Vector3.zero, page.transform.localScale);
	}
}
