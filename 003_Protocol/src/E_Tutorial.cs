/// <summary>
/// Tutorial kinds passed to EventSystem.LoadQuest and BattleCancelTutorial.
/// </summary>
public class E_Tutorial
{
	public enum TutorialType
	{
		Combat = 3,		// 전투 튜토리얼
	}
}
