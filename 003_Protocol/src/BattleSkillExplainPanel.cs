/*
 * Drives a skill help popup. Init wires the exit button, hides the panel and fills five preset job
 * entries with localized job and skill texts. After that, Show, Hide and the exit button only
 * toggle the panel's active state. While the panel is active, Update pins it to a fixed position
 * every frame.
 */
using UnityEngine;

public class BattleSkillExplainPanel : GUIControllerBase 
{
	public UIButton exitBtn;
	public UIScrollList scrollList;
	private Vector3 startPos;
	private GUIControllerBase Item;

	/// <summary>
	/// Must hold at least five entries, each with jobText, Skill1HelpText, Skill1Text,
	/// Skill2HelpText and Skill2Text children, because Init fills indices 0 to 4.
	/// </summary>
	public GameObject[] ObjName;

	[HideInInspector]
	public BattlePagePanel battlePagePanel;

	protected void Init()
	{
		// Update reapplies this position every frame.
		startPos = new Vector3(0, 1000, 10);
		exitBtn.scriptWithMethodToInvoke = this;
		// The exit button calls ClickExit on this panel by method name, so renaming ClickExit
		// would break the button.
		exitBtn.methodToInvoke = "ClickExit";
		// The panel starts hidden. The texts below are still filled, because Transform.Find also
		// finds inactive children.
		gameObject.SetActiveRecursively(false);


		// Each entry takes five consecutive localized string ids, and the ids rise by five from
		// one entry to the next.
		ObjName[0].transform.Find("jobText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50122).explanation;
		ObjName[0].transform.Find("Skill1HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50123).explanation;
		ObjName[0].transform.Find("Skill1Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50124).explanation;
		ObjName[0].transform.Find("Skill2HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50125).explanation;
		ObjName[0].transform.Find("Skill2Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50126).explanation;

		ObjName[1].transform.Find("jobText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50127).explanation;
		ObjName[1].transform.Find("Skill1HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50128).explanation;
		ObjName[1].transform.Find("Skill1Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50129).explanation;
		ObjName[1].transform.Find("Skill2HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50130).explanation;
		ObjName[1].transform.Find("Skill2Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50131).explanation;

		ObjName[2].transform.Find("jobText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50132).explanation;
		ObjName[2].transform.Find("Skill1HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50133).explanation;
		ObjName[2].transform.Find("Skill1Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50134).explanation;
		ObjName[2].transform.Find("Skill2HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50135).explanation;
		ObjName[2].transform.Find("Skill2Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50136).explanation;

		ObjName[3].transform.Find("jobText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50137).explanation;
		ObjName[3].transform.Find("Skill1HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50138).explanation;
		ObjName[3].transform.Find("Skill1Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50139).explanation;
		ObjName[3].transform.Find("Skill2HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50140).explanation;
		ObjName[3].transform.Find("Skill2Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50141).explanation;

		ObjName[4].transform.Find("jobText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50142).explanation;
		ObjName[4].transform.Find("Skill1HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50143).explanation;
		ObjName[4].transform.Find("Skill1Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50144).explanation;
		ObjName[4].transform.Find("Skill2HelpText").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50145).explanation;
		ObjName[4].transform.Find("Skill2Text").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50146).explanation;
	}

	protected override void Update()
	{
		// Overrides the base Update without calling it and runs only while the object is active,
		// so between Show and Hide the panel is held at startPos.
		transform.position = startPos;
	}

	void ClickExit()
	{
		// Has the same effect as Hide.
		gameObject.SetActiveRecursively(false);
	}

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
