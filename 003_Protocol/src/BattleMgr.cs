/*
 * Fills battle-screen widgets from shared game state: localized mode and boss-name labels, a
 * battle picture's material and atlas offset, and star toggles from the monster table. SetMode and
 * BossName pick a language entry by index. SetUvPic reads BattleIndex and BattleLevel from
 * UserInfo. starImages reads the table that InitXML stores, so InitXML must run before starImages.
 */
using UnityEngine;

public class BattleMgr : Singleton<BattleMgr>
{
	public string monTableName;
	public int monsterIndex;
	public ParseXmlTable monsterTable;

    public int m_ReBattleMonsterIdx = 0;

	public void SetMode(SpriteText text, int index)
	{
		// The index wraps every three values: index 4 gives 4 % 3 = 1 and the second entry. A
		// negative index gives a negative remainder, matches no case and leaves the text
		// unchanged.
		switch (index % 3)
		{
			case 0:
				text.Text = Singleton<LanguageMgr>.instance.GetEtc(50690).explanation;
				break;
			case 1:
				text.Text = Singleton<LanguageMgr>.instance.GetEtc(50688).explanation;
				break;
			case 2:
				text.Text = Singleton<LanguageMgr>.instance.GetEtc(50689).explanation;
				break;
		}
	}

	public void SetUvPic(SimpleSprite pic, bool enable)
	{
		if (enable)
		{
			// Only BattleIndex 3 gets the second material. Every other index gets the first,
			// including indexes that no case of the switch below handles.
			if (Singleton<UserInfo>.instance.battles.BattleIndex != 3)
			{
				(pic).SetMaterial(Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/Ui_512Battle_1") as Material);
			}
			else
			{
				(pic).SetMaterial(Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/Ui_512Battle_2") as Material);
			}
			// Each cell is 168 pixels wide, so x steps with BattleLevel while y picks the row for
			// the BattleIndex: index 0 at level 2 gives (336, -325). Indexes outside 0 to 4 set
			// the material but keep the sprite's previous offset.
			switch (Singleton<UserInfo>.instance.battles.BattleIndex)
			{
				case 0:
					pic.SetLowerLeftPixel(new Vector2(168 * Singleton<UserInfo>.instance.battles.BattleLevel, -325f));
					break;
				case 1:
					pic.SetLowerLeftPixel(new Vector2(168 * Singleton<UserInfo>.instance.battles.BattleLevel, -1f));
					break;
				case 2:
					pic.SetLowerLeftPixel(new Vector2(168 * Singleton<UserInfo>.instance.battles.BattleLevel, -217f));
					break;
				case 3:
					pic.SetLowerLeftPixel(new Vector2(168 * Singleton<UserInfo>.instance.battles.BattleLevel, -1f));
                    break;
                case 4:
                    pic.SetLowerLeftPixel(new Vector2(168 * Singleton<UserInfo>.instance.battles.BattleLevel, -109f));
                    break;
            }
		}
		else
		{
			(pic).SetMaterial(Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/Ui_512Battle_2") as Material);
			// When disabled, the offset ignores both BattleIndex and BattleLevel.
			pic.SetLowerLeftPixel(new Vector2(0f, -109f));
		}
		(pic).UpdateCamera();
		(pic).UpdateUVs();
	}

	public void BossName(SpriteText _boosName, int monIndex)
	{
		// Indexes outside 0 to 5 leave the label text as it was.
		switch (monIndex)
		{
			case 0:
				_boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50097).explanation;
				break;
			case 1:
				_boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50098).explanation;
				break;
			case 2:
				_boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50099).explanation;
				break;
			case 3:
				_boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50100).explanation;
				break;
			case 4:
				_boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50101).explanation;
				break;
			case 5:
				_boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50102).explanation;
				break;
		}
	}

	public void starImages(BattleMode mode, UIStateToggleBtn[] starImages)
	{
		// The row is the monster base index plus the mode's integer value, and int.Parse throws if
		// that row's StarGrade cell is not a number.
		int tableRow = monsterIndex + (int)mode;
		int starGrade = int.Parse(monsterTable.GetStringFromTable(monTableName, "StarGrade", tableRow));
		// Toggles below the grade get state 0 and the rest get state 1: with StarGrade 3 and five
		// toggles, toggles 0 to 2 get 0 and toggles 3 and 4 get 1.
		for (int i = 0; i < starImages.Length; i++)
		{
			(starImages[i]).SetState((i < starGrade) ? 0 : 1);
		}
	}

	public void InitXML()
	{
		monsterTable = Singleton<TableInfo>.instance.monsterTable;
		monTableName = "Monster";
	}
}
