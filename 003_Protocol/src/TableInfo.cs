/*
 * Loads the game's static data from a folder of XML files into in-memory lookup tables and answers
 * lookups against them. Init starts a fixed chain: the server and market lists, then the quest
 * list, which calls on through the recipe, hero and user sheets into _DataInit. _DataInit builds
 * every derived table and then loads the quest sheet, whose loader ends by loading the nickname
 * filters; Init then parses the monster sheet and drops the intermediate parse trees. Most tables
 * are Hashtables keyed either by a column value or by sheet row number. Most getters scan linearly
 * for a matching keyString and return a default-constructed record instead of null when nothing
 * matches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One shared holder for all static tables. Almost every field below is assigned only during Init,
/// so a getter called before Init runs finds its table null.
/// </summary>
public class TableInfo : Singleton<TableInfo> {
	/// <summary>
	/// Quest records from QuestTable.xml keyed by RefID; _QuestTable replaces this dictionary with
	/// a fresh one each time it runs.
	/// </summary>
	public Dictionary<uint, TableStructure.QuestData> QuestList = new Dictionary<uint, TableStructure.QuestData>();
	
	/// <summary>
	/// Parsed RecipeData.xml. It is the source for the plant, worker-farm, deco, factory,
	/// blacksmith and lumbermill tables, and ReleaseXml sets it to null once they are built.
	/// </summary>
	private ParseXmlTable recipeTabel;
	/// <summary>
	/// Parsed HeroData.xml; feeds heroDataInfoTable and heroUpgradeDataTable.
	/// </summary>
	private ParseXmlTable heroXmlTable;
	/// <summary>
	/// Parsed UserData.xml; feeds the worker, farm and experience tables and the inventory size.
	/// </summary>
	private ParseXmlTable userXmlTable;
	/// <summary>
	/// Parsed Quest.xml; feeds questDataInfoTable and is also read directly by
	/// GetQuestEventMessage.
	/// </summary>
	private ParseXmlTable questXmlTable;
	/// <summary>
	/// Structures keyed by their Index column. GetStructureInfo(int) uses the key directly, while
	/// GetStructureInfo(string) scans the values for a keyString.
	/// </summary>
	public Dictionary<int, StructureInfo> structureInfoTable;
	/// <summary>
	/// The six shop-building tables, one per Shop_*.xml file, are each keyed by the shop row's
	/// Index and filled through SetBuildUIInfo; GetBuildUIInfo searches them in a fixed order.
	/// </summary>
	public Hashtable buildingUIFarm;
	public Hashtable buildingUIFactory;
	public Hashtable buildingUIIndustry_gold;
	public Hashtable buildingUIIndustry_pearl;
	public Hashtable buildingUIDeco1;
	public Hashtable buildingUIDeco2;
	/// <summary>
	/// PlantInfo rows from the PlantUIInfo sheet, keyed by their Index column.
	/// </summary>
	public Hashtable plantTable;	
	/// <summary>
	/// PlantInfo rows from the WorkerFarmInfo sheet, with the same shape and keying as plantTable.
	/// </summary>
	public Hashtable workFarmTable;
	/// <summary>
	/// WorkerInfo keyed by Index. LoadWorkerUI creates this table itself, unlike most tables, which
	/// _DataInit creates.
	/// </summary>
	public Hashtable workerTable;
	/// <summary>
	/// FarmsInfo keyed by the sheet's index column; LoadFarmsInfo also creates it.
	/// </summary>
	public Hashtable farmTable;
	/// <summary>
	/// DecoProductInfo keyed by Index.
	/// </summary>
	public Hashtable DecoProductInfoTable;
	/// <summary>
	/// FactoryProductInfo keyed by Index. It must be filled before LoadBuildingUI runs, because
	/// SetBuildUIInfo reads recipe ingredients from it.
	/// </summary>
	public Hashtable factoryProductInfoTable;
	/// <summary>
	/// HeroDataInfo keyed by sheet row number (1, 2, ...), not by the TypeIndex column.
	/// </summary>
	public Hashtable heroDataInfoTable;
	/// <summary>
	/// HeroUpgradeDataInfo keyed by sheet row number.
	/// </summary>
	public Hashtable heroUpgradeDataTable;
	/// <summary>
	/// Blacksmith recipes keyed by sheet row number. GetProductRecipeInfo searches this table
	/// before the lumbermill table.
	/// </summary>
	public Hashtable blacksmithRecipeInfoTable;
	/// <summary>
	/// Lumbermill recipes keyed by sheet row number.
	/// </summary>
	public Hashtable lumbermillRecipeInfoTable;
	/// <summary>
	/// StructureAnimInfo keyed by load order starting at 0, not by the record's index.
	/// </summary>
	public Hashtable structureAnimTable;
	/// <summary>
	/// StoreInfo from Shop_Pearls.xml keyed by Index.
	/// </summary>
	public Hashtable storeInfoTable;
	/// <summary>
	/// StoreInfo from Shop_EventPacks.xml keyed by Index.
	/// </summary>
	public Hashtable storeInfoTable_EventPack;
	/// <summary>
	/// GiftInfo keyed by Index. GetGiftList relies on the keys running 1..Count.
	/// </summary>
	public Hashtable giftTable;
	/// <summary>
	/// MiniProfileInfo keyed by load order from 0. GetMiniProfileInfo(int) matches the record's
	/// index field, not this key.
	/// </summary>
	public Hashtable miniProfileTable;

	/// <summary>
	/// Nickname filter strings keyed by RefID; IsNickName rejects any name that contains one of
	/// them.
	/// </summary>
	public Dictionary<uint, string> m_NickNameFilterList;

	/// <summary>
	/// Experience rows keyed by sheet row number.
	/// </summary>
	public Dictionary<int, UserExpDataInfo> userExpDataTable;
	
	/// <summary>
	/// Five item tables indexed by Category − 1. Items and equipment share the slots, each keyed by
	/// its Index, so slot 0 holds Category 1, which is where the equipment getters look.
	/// </summary>
	public Hashtable[] itemDataTable;	
	/// <summary>
	/// Items, but not equipment, keyed by KeyString. A repeated KeyString makes Hashtable.Add throw
	/// during loading.
	/// </summary>
	public Hashtable itemDataTableKey;	
	
	/// <summary>
	/// Parsed MonsterInfo.xml. Unlike the other parse trees, it is not cleared by ReleaseXml.
	/// </summary>
	public ParseXmlTable monsterTable;
	
	/// <summary>
	/// Maps an item Index to its zero-based category slot so the image and name getters can reach
	/// the right itemDataTable entry without scanning all five.
	/// </summary>
	public Dictionary<int, ItemImageInfo> itemImageInfo;
	/// <summary>
	/// Same mapping as itemImageInfo, but for equipment Index values.
	/// </summary>
	public Dictionary<int, EquipmentImageInfo> itemEquipImageInfo;
	/// <summary>
	/// Result buffer shared by the image-size getters. The transform overloads reset it to zero
	/// first; the four-argument overload overwrites it with its own size.
	/// </summary>
	private Vector2 imageSize;
	
	/// <summary>
	/// QuestDataInfo keyed by QuestSheet row number. The getters match the quest's own index field,
	/// not this key.
	/// </summary>
	public Hashtable questDataInfoTable;
	
	/// <summary>
	/// Server list from GameServers.xml, kept in file order; rebuilt on each _LoadEtc call.
	/// </summary>
	public List<TableStructure.GameServerURL> GameServerList;
	/// <summary>
	/// Market list from MarketInfos.xml, kept in file order; rebuilt on each _LoadEtc call.
	/// </summary>
	public List<TableStructure.MarketInfo> MarketInfoList;

	/// <summary>
	/// First link of the load chain that Init starts. It fills QuestList by RefID and then calls
	/// _RecipeData, which carries the chain on. A repeated RefID makes Dictionary.Add throw, and
	/// every later load in the chain is skipped.
	/// </summary>
	void _QuestTable(string path)
	{
		string xmlPath = path + "/" + "QuestTable.xml";
		string text = File.ReadAllText(xmlPath);
		QuestList = new Dictionary<uint, TableStructure.QuestData>();
		{
			TableStructure.QuestDataList list = XMLImporter.ImportTextAssetText<TableStructure.QuestDataList>(text);
			foreach (TableStructure.QuestData data in list.List) 
			{
				QuestList.Add(data.RefID, data);
			}
		}
		// Continues the chain. The recipe, hero and user sheets are parsed in turn, and the last
		// of them calls _DataInit.
		_RecipeData(path);
	}
	
	/// <summary>
	/// Called at the end of _DataInit. The quest sheet must be parsed into questXmlTable before
	/// LoadQuestDataInfo reads it. The table is created fresh, so a repeated run starts empty
	/// instead of throwing on duplicate row keys.
	/// </summary>
	void _Quest(string path)
	{
		string xmlPath = path + "/Quest.xml";
		string text = File.ReadAllText(xmlPath);
		questXmlTable = new ParseXmlTable(text);
		questDataInfoTable = new Hashtable();
		LoadQuestDataInfo();
		// Hands on to the last link, which loads the nickname filters.
		_Locales(path);
	}
	
	/// <summary>
	/// Each of these three methods parses one sheet into its field and then calls the next. This
	/// guarantees all three fields are set before _DataInit's loaders read them.
	/// </summary>
	void _RecipeData(string path)
	{
		string xmlPath = path + "/" + "RecipeData.xml";
		string text = File.ReadAllText(xmlPath);
		recipeTabel = new ParseXmlTable(text);
		_HeroData(path);
	}
	
	void _HeroData(string path)
	{
		string xmlPath = path + "/" + "HeroData.xml";
		string text = File.ReadAllText(xmlPath);
		heroXmlTable = new ParseXmlTable(text);
		_UserData(path);
	}
	
	void _UserData(string path)
	{
		string xmlPath = path + "/" + "UserData.xml";
		string text = File.ReadAllText(xmlPath);
		userXmlTable = new ParseXmlTable(text);
		_DataInit(path);
	}
	
	/// <summary>
	/// Creates the tables and then fills them. The order matters: LoadStructureInfo and
	/// LoadFactoryProductInfo must run before LoadBuildingUI, because SetBuildUIInfo reads both
	/// tables; itemDataTable must exist before LoadItemDatas. The method ends by calling _Quest.
	/// </summary>
	void _DataInit(string path)
	{
		structureInfoTable = new Dictionary<int, StructureInfo>();
		buildingUIFarm = new Hashtable();
		buildingUIFactory = new Hashtable();
		buildingUIIndustry_gold = new Hashtable();
		buildingUIIndustry_pearl = new Hashtable();
		buildingUIDeco1 = new Hashtable();
		buildingUIDeco2 = new Hashtable();
		plantTable = new Hashtable();
		workFarmTable = new Hashtable();
		DecoProductInfoTable = new Hashtable();
		factoryProductInfoTable = new Hashtable();
		heroDataInfoTable = new Hashtable();
		heroUpgradeDataTable = new Hashtable();
		blacksmithRecipeInfoTable = new Hashtable();
		lumbermillRecipeInfoTable = new Hashtable();
		structureAnimTable = new Hashtable();
		storeInfoTable = new Hashtable();
		storeInfoTable_EventPack = new Hashtable();
		giftTable = new Hashtable();
		miniProfileTable = new Hashtable(); 
		
		userExpDataTable = new Dictionary<int, UserExpDataInfo>();
		
		itemImageInfo = new Dictionary<int, ItemImageInfo>();
		itemEquipImageInfo = new Dictionary<int, EquipmentImageInfo>();
		
		LoadStructureInfo(path);
		LoadPlantUI();
		LoadWorkerUI();
		LoadFarmsInfo();
		LoadDecoProductInfo();
		LoadFactoryProductInfo();
		LoadBlacksmithRecipeInfo();
		LoadLumbermillRecipeInfo();
		LoadStructureAnimTable(path);
		LoadMiniProfileInfoTable(path);
		// Writes the inventory size into the InventoryMgr singleton during loading, rather than
		// into a table here.
		LoadUserConfigInfo();
		LoadWorkFarmTable();
		LoadStoreInfoFarmTable_Pearls(path);
		LoadStoreInfoFarmTable_EventPacks(path);
		LoadBuildingUI(path);
		
		// Five slots because item and equipment Category values are stored at Category − 1. A
		// Category outside 1–5 throws IndexOutOfRangeException in LoadItemDatas.
		itemDataTable = new Hashtable[5];
		for (int i = 0; i < 5; i++)
		{
			itemDataTable[i] = new Hashtable();
		}
		
		itemDataTableKey = new Hashtable();
		LoadItemDatas(path);
		LoadGiftTable(path);
		LoadHeroDataInfo();
		LoadHeroUpgradeData();
		LoadUserDataInfo();
		_Quest(path);
	}
	
	/// <summary>
	/// Last link of the chain; it finishes by loading the nickname filter list.
	/// </summary>
	void _Locales(string path)
	{
		string xmlPath = path + "/" + "Ko.xml";
		string text = File.ReadAllText(xmlPath);
		LoadNickNameFilterList(path);
	}

	/// <summary>
	/// Not part of the chain and safe to call on its own. Both lists are rebuilt from scratch in
	/// file order.
	/// </summary>
	public void _LoadEtc(string path)
	{
		GameServerList = new List<TableStructure.GameServerURL>();
		{
			string xmlPath = path + "/" + "GameServers.xml";
			string text = File.ReadAllText(xmlPath);
			TableStructure.GameServerURLs list = XMLImporter.ImportTextAssetText<TableStructure.GameServerURLs>(text);
			foreach (TableStructure.GameServerURL data in list.List)
			{
				GameServerList.Add(data);
			}
		}

		MarketInfoList = new List<TableStructure.MarketInfo>();
		{
			string xmlPath = path + "/" + "MarketInfos.xml";
			string text = File.ReadAllText(xmlPath);
			TableStructure.MarketInfos list = XMLImporter.ImportTextAssetText<TableStructure.MarketInfos>(text);
			foreach (TableStructure.MarketInfo data in list.List)
			{
				MarketInfoList.Add(data);
			}
		}
	}

	/// <summary>
	/// Entry point for all loading. It loads the server and market lists, runs the chain that ends
	/// with the nickname filters, parses MonsterInfo.xml, and then releases the intermediate parse
	/// trees. A missing file makes File.ReadAllText throw, which aborts everything after it.
	/// </summary>
	public void Init(string path)
	{
		_LoadEtc(path);
		_QuestTable(path);

		string xmlPath = path + "/" + "MonsterInfo.xml";
		string text = File.ReadAllText(xmlPath);
		monsterTable = new ParseXmlTable(text);

		// Must run last, because every loader above reads the parse trees it nulls.
		ReleaseXml();
	}

	#region InfoLoaders
	/// <summary>
	/// Reads Items.xml and then Equipments.xml. For each row it builds a record and places it in
	/// itemDataTable[Category − 1] under its Index, and it records the slot in the matching image
	/// map.
	/// </summary>
	void LoadItemDatas(string path)
	{
		string itemText = System.IO.File.ReadAllText(path + "/" + "Items.xml");
		{
			TableStructure.ItemDataList list = XMLImporter.ImportTextAssetText<TableStructure.ItemDataList>(itemText);
			foreach (TableStructure.ItemData data in list.List) 
			{
				// X and Y become pos, which GetItemImageSize later scales by 64. PosX, PosY and
				// PosZ become rotate.
				Vector2 pos = new Vector2(data.X, data.Y);
				Vector3 rot = new Vector3(data.PosX, data.PosY, data.PosZ);
				// IsSell is false only for the exact string "FALSE", so "false" or an empty value
				// gives true. Overlap goes through IsBool, where "0" means true. Effect type and
				// power are fixed at 0.
				ItemInfo info = new ItemInfo(
					data.Index,
					data.KeyString,
					data.Name,
					data.Explanation,
					data.Pay,
					data.Buy,
					data.IsSell == "FALSE" ? false : true,
					data.Sell,
					data.Sell_Type,
					data.Use,
					IsBool(data.Overlap),
					0, 0, 
					pos, rot, 
					data.Type,
					data.Scale,
					data.ImageIndex,
					data.InvenY,
					data.InvenX,
					data.InvenText,
					data.TextY,
					data.TextX,
					data.TextColor,
					data.TextSize
					);
				
				// The stored slot is Category − 1; for example, Category 3 is stored as slot 2.
				// The image getters later use it to jump straight to the item's table.
				ItemImageInfo imageInfo = new ItemImageInfo(
					data.Index, 
					"Item",
					data.Category - 1
					);
				
				itemImageInfo.Add(data.Index, imageInfo);
				itemDataTable[data.Category - 1].Add(data.Index, info);
				// Only items are added to the key table; the equipment loop below never touches
				// it.
				itemDataTableKey.Add(data.KeyString, info);
			}
		}
		
		// Load Equipments
		string equipText = System.IO.File.ReadAllText(path + "/" + "Equipments.xml");
		{
			// Equipment goes into the same itemDataTable slots. An item and a piece of equipment
			// with the same Index and Category make Hashtable.Add throw.
			TableStructure.EquipmentDataList list = XMLImporter.ImportTextAssetText<TableStructure.EquipmentDataList>(equipText);
			foreach (TableStructure.EquipmentData data in list.List) 
			{
				Vector2 pos = new Vector2(data.X, data.Y);
				
				EquipItemInfo info = new EquipItemInfo(
					data.Index,
					data.KeyString,
					data.Name,
					data.Explanation,
					data.ObjectName,
					data.SubObjectName,
					data.Pay,
					data.Buy,
					data.Sell,
					data.Use,
					IsBool(data.Overlap),
					data.Class,
					data.Part,
					data.Hp,
					data.Atk,
					data.Def,
					pos,
					data.imgIndex
					);
				
				EquipmentImageInfo imageInfo = new EquipmentImageInfo(
					data.Index, 
					"Equipment",
					data.Category - 1
					);
				
				itemEquipImageInfo.Add(data.Index, imageInfo);
				itemDataTable[data.Category - 1].Add(data.Index, info);
			}
		}
	}
	
	/// <summary>
	/// Builds structureInfoTable from StructureInfos.xml, keyed by Index. A repeated Index throws.
	/// </summary>
	void LoadStructureInfo(string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "StructureInfos.xml");
		{
			TableStructure.StructureInfos list = XMLImporter.ImportTextAssetText<TableStructure.StructureInfos>(text);
			foreach (TableStructure.StructureInfo data in list.List)
			{
				Vector2 size = new Vector2(data.sizeX, data.sizeY);
				// An unknown StructureType string becomes None with a log line instead of stopping
				// the load.
				StructureType type = GetTypeFromString(data.StructureType);
				
				bool sell;
				// Only the exact string "TRUE" makes a structure sellable; any other value,
				// including "true", gives false.
				if (data.IsSell == "TRUE")
					sell = true;
				else
					sell = false;
				
				// Only a ContinueBuild value of exactly 1 enables it.
				bool bContinueBuild;
				if( data.ContinueBuild == 1 )
					bContinueBuild = true;
				else 
					bContinueBuild = false;

				// data.Index goes to the first constructor parameter, so
				// StructureInfo.buildingType holds the row's Index.
				StructureInfo info = new StructureInfo(
					data.Index,
					data.KeyString,
					data.NextLevelKey,
					type,
					size,
					data.NextLevelTexture,
					data.Tech,
					data.Level,
					data.Price,
					data.Cash,
					data.heartpoint,
					data.BuildTime,
					sell,
					data.SellCost,
					data.Sound,
					data.Push,
					data.BuildLimit,
					data.SalePercent,
					bContinueBuild
				);
				structureInfoTable.Add(data.Index, info);
			}
		}
		
		// An empty file only logs an error, and loading carries on with an empty table.
		if(structureInfoTable.Count <= 0)
			Debug.LogError("structureTable is null");
	}

	/// <summary>
	/// Reads rows 1 to rowCount − 1 of the HeroData sheet and keys them by row number, so
	/// GetHeroDataInfo(int) expects a row number. For example, a rowCount of 4 yields keys 1, 2 and
	/// 3, and a rowCount of 0 or 1 yields nothing.
	/// </summary>
	void LoadHeroDataInfo()
	{
		string sheetName = "HeroData";
		int rowCount = heroXmlTable.GetRowCount(sheetName);
		// A negative count is only logged; the loop below then runs zero times.
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(heroXmlTable != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int typeIndex = heroXmlTable.GetIntFromTable(sheetName, "TypeIndex", i);
				string keyString = heroXmlTable.GetStringFromTable(sheetName, "KeyString", i);
				string name = heroXmlTable.GetStringFromTable(sheetName,"Name",i);
				int hp = heroXmlTable.GetIntFromTable(sheetName, "HitPoint", i);
				int atk = heroXmlTable.GetIntFromTable(sheetName, "Attack", i);
				int def = heroXmlTable.GetIntFromTable(sheetName, "Defence", i);
				float atkSpd = heroXmlTable.GetFloatFromTable(sheetName, "AttackSpeed", i);
				int range = heroXmlTable.GetIntFromTable(sheetName, "Range", i);
				int runSpeed = heroXmlTable.GetIntFromTable(sheetName, "RunSpeed", i);
				float attackMinRange = heroXmlTable.GetFloatFromTable(sheetName, "AttackMinRange", i);
				float attackMaxRange = heroXmlTable.GetFloatFromTable(sheetName, "AttackMaxRange", i);
				int helmet = heroXmlTable.GetIntFromTable(sheetName, "BaseHelm", i);
				int armor = heroXmlTable.GetIntFromTable(sheetName, "BaseArmor", i);
				int weapon = heroXmlTable.GetIntFromTable(sheetName, "BaseWeapon", i);
				string texture = heroXmlTable.GetStringFromTable(sheetName, "Texture", i);
				float skill1 = heroXmlTable.GetFloatFromTable(sheetName, "Skill1", i);
				float skill2 = heroXmlTable.GetFloatFromTable(sheetName, "Skill2", i);
				
				HeroDataInfo info = new HeroDataInfo(
					typeIndex,
					keyString,
					name,
					hp,
					atk,
					def,
					atkSpd,
					range,
					runSpeed,
					attackMinRange,
					attackMaxRange,
					helmet,
					armor,
					weapon,
					texture,
					skill1,
					skill2
					);
				
				heroDataInfoTable.Add(i, info);
			}
		}
		else
		{
			Debug.LogError("heroXmlTable is null");
		}
	}
	
	/// <summary>
	/// Same row scheme on the UpgradeData sheet: rows 1 to rowCount − 1, each keyed by its row
	/// number.
	/// </summary>
	public void LoadHeroUpgradeData()
	{
		string sheetName = "UpgradeData";
		int rowCount = heroXmlTable.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(heroXmlTable != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int level = heroXmlTable.GetIntFromTable(sheetName, "UpgradeLevel", i);
				int atk = heroXmlTable.GetIntFromTable(sheetName, "AttackUpgradePrice", i);
				int def = heroXmlTable.GetIntFromTable(sheetName, "DefenceUpgradePrice", i);
				int limet = heroXmlTable.GetIntFromTable(sheetName, "LimetedLevel", i);
				
				HeroUpgradeDataInfo info = new HeroUpgradeDataInfo(level, atk, def, limet);
				
				heroUpgradeDataTable.Add(i, info);
			}
		}
		else
		{
			Debug.LogError("heroXmlTable is null");
		}
	}

	/// <summary>
	/// Fills userExpDataTable from the ExperiencePoints sheet, keyed by row number rather than by
	/// the Level column.
	/// </summary>
	void LoadUserDataInfo()
	{
		string sheetName = "ExperiencePoints";
		int rowCount = userXmlTable.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(userXmlTable != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int level = userXmlTable.GetIntFromTable(sheetName, "Level", i);
				int next = userXmlTable.GetIntFromTable(sheetName, "NextExp", i);
				int reward = userXmlTable.GetIntFromTable(sheetName, "Reward", i);
				
				UserExpDataInfo userInfo = new UserExpDataInfo(level, next, reward);
				
				userExpDataTable.Add(i, userInfo);
			}
		}
		else
		{
			Debug.LogError("userXmlTable is null");
		}
	}
	
	/// <summary>
	/// Maps the sheet's text to a StructureType. The match is exact and case-sensitive.
	/// </summary>
	private StructureType GetTypeFromString(string str)
	{
		switch(str)
		{
		case "Basic":
			return StructureType.Basic;
		case "BasicObject":
			return StructureType.BasicObject;
		case "Farming":
			return StructureType.Farming;
		case "Industry":
			return StructureType.Industry;
		case "Deco":
			return StructureType.Deco;
		case "DecoObject":
			return StructureType.DecoObject;
		case "SeaDeco":
			return StructureType.SeaDeco;
		case "Stamp":
			return StructureType.Stamp;
		case "Work":
			return StructureType.Work;
		}
		Debug.Log("Undefined string : " + str);
		return  StructureType.None;
	}
	
	/// <summary>
	/// The order only changes which table is filled first. All six loaders need structureInfoTable
	/// and factoryProductInfoTable to be loaded already.
	/// </summary>
	private void LoadBuildingUI(string path)
	{
		LoadBuildingUI_Ranchs( buildingUIFarm, path );
		LoadBuildingUI_Factorys( buildingUIFactory, path );
		LoadBuildingUI_IndustryFactorys_Gold( buildingUIIndustry_gold, path );
		LoadBuildingUI_IndustryFactorys_Pearl( buildingUIIndustry_pearl, path );
		LoadBuildingUI_Deco1( buildingUIDeco1, path );
		LoadBuildingUI_Deco2( buildingUIDeco2, path );
	}

	/// <summary>
	/// Each of the six shop loaders reads one Shop file, builds a BuildUIInfo through
	/// SetBuildUIInfo and adds it under the row's Index. A repeated Index within a file throws.
	/// </summary>
	private void LoadBuildingUI_Ranchs(Hashtable buildingUIInfo, string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "Shop_Ranchs.xml");
		{
			TableStructure.Shop_Ranchs list = XMLImporter.ImportTextAssetText<TableStructure.Shop_Ranchs>(text);
			foreach (TableStructure.Shop_Ranch data in list.List)
			{
				int index = data.Index;
				string keyString = data.KeyString;
				string labelText = data.UILabelText;
				int isAuto = data.IsAuto;
				int limCount = data.LimitBuilding;
				
				BuildUIInfo info = SetBuildUIInfo( index, keyString, labelText, isAuto, limCount );
				buildingUIInfo.Add(index, info);
			}
		}
	}

	private void LoadBuildingUI_Factorys(Hashtable buildingUIInfo, string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "Shop_Factorys.xml");
		{
			TableStructure.Shop_Factorys list = XMLImporter.ImportTextAssetText<TableStructure.Shop_Factorys>(text);
			foreach (TableStructure.Shop_Factory data in list.List)
			{
				int index = data.Index;
				string keyString = data.KeyString;
				string labelText = data.UILabelText;
				int isAuto = data.IsAuto;
				int limCount = data.LimitBuilding;
				
				BuildUIInfo info = SetBuildUIInfo( index, keyString, labelText, isAuto, limCount );
				buildingUIInfo.Add(index, info);
			}
		}
	}

	private void LoadBuildingUI_IndustryFactorys_Gold(Hashtable buildingUIInfo, string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "Shop_Industry_Gs.xml");
		{
			TableStructure.Shop_Industry_Gs list = XMLImporter.ImportTextAssetText<TableStructure.Shop_Industry_Gs>(text);
			foreach (TableStructure.Shop_Industry_G data in list.List)
			{
				int index = data.Index;
				string keyString = data.KeyString;
				string labelText = data.UILabelText;
				int isAuto = data.IsAuto;
				int limCount = data.LimitBuilding;
				
				BuildUIInfo info = SetBuildUIInfo(index, keyString, labelText, isAuto, limCount);
				buildingUIInfo.Add(index, info);
			}
		}
	}

	private void LoadBuildingUI_IndustryFactorys_Pearl(Hashtable buildingUIInfo, string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "Shop_Industry_Ps.xml");
		{
			TableStructure.Shop_Industry_Ps list = XMLImporter.ImportTextAssetText<TableStructure.Shop_Industry_Ps>(text);
			foreach (TableStructure.Shop_Industry_P data in list.List)
			{
				int index = data.Index;
				string keyString = data.KeyString;
				string labelText = data.UILabelText;
				int isAuto = data.IsAuto;
				int limCount = data.LimitBuilding;
				
				BuildUIInfo info = SetBuildUIInfo(index, keyString, labelText, isAuto, limCount);
				buildingUIInfo.Add(index, info);
			}
		}
	}

	private void LoadBuildingUI_Deco1(Hashtable buildingUIInfo, string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "Shop_Deco1s.xml");
		{
			TableStructure.Shop_Deco1s list = XMLImporter.ImportTextAssetText<TableStructure.Shop_Deco1s>(text);
			foreach (TableStructure.Shop_Deco1 data in list.List)
			{
				int index = data.Index;
				string keyString = data.KeyString;
				string labelText = data.UILabelText;
				int isAuto = data.IsAuto;
				int limCount = data.LimitBuilding;
				
				BuildUIInfo info = SetBuildUIInfo(index, keyString, labelText, isAuto, limCount);
				buildingUIInfo.Add(index, info);
			}
		}
	}

	private void LoadBuildingUI_Deco2(Hashtable buildingUIInfo, string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "Shop_Deco2s.xml");
		{
			TableStructure.Shop_Deco2s list = XMLImporter.ImportTextAssetText<TableStructure.Shop_Deco2s>(text);
			foreach (TableStructure.Shop_Deco2 data in list.List)
			{
				int index = data.Index;
				string keyString = data.KeyString;
				string labelText = data.UILabelText;
				int isAuto = data.IsAuto;
				int limCount = data.LimitBuilding;
				
				BuildUIInfo info = SetBuildUIInfo(index, keyString, labelText, isAuto, limCount);
				buildingUIInfo.Add(index, info);
			}
		}
	}
	
	/// <summary>
	/// Builds a shop entry by combining the structure's price and cash with the ingredients of the
	/// first factory recipe whose keyString matches. When no recipe matches, itemCount and all
	/// ingredient and result fields stay 0.
	/// </summary>
	private BuildUIInfo SetBuildUIInfo(int index, string keyString, string labelText, int isAuto, int limitBuildingCount)
	{
		string path = string.Empty;
		
		StructureInfo structInfo = GetStructureInfo(keyString);
		int itemCount = 0;
		int firstIndex = 0;
		int secondIndex = 0;
		int resuiltIndex = 0;
		int firstCount = 0;
		int secondCount = 0;
		int resuiltCount = 0;
		
		// Hashtable enumeration order is unspecified, so if two recipes share a keyString, either
		// one may be picked.
		foreach(int i in factoryProductInfoTable.Keys)		
		{
			if(factoryProductInfoTable.Contains(i))
			{
				FactoryProductInfo info = (FactoryProductInfo)factoryProductInfoTable[i];
				if(info.keyString == keyString)
				{
					itemCount = info.itemTotalCount;
					
					// With one ingredient, the first slot is set to -1 and the ingredient goes
					// into the second slot. For example, itemCount 1 with item1 7 ×3 gives first
					// (-1, -1) and second (7, 3). Counts other than 1 or 2 leave both slots at 0.
					if(itemCount == 1) // 재료가 한 가지인 상품
					{
						firstIndex = -1;
						firstCount = -1;
						secondIndex = info.item1Index;
						secondCount = info.item1Count;
					}
					else if(itemCount == 2) // 재료가 두 가지인 상품
					{
						firstIndex = info.item1Index;
						firstCount = info.item1Count;
						secondIndex = info.item2Index;
						secondCount = info.item2Count;
					}
					
					// The result item is taken from every matching recipe, whatever its ingredient
					// count.
					resuiltIndex = info.gainItemIndex;
					resuiltCount = info.gainItemCount;
					break;
				}
			}
		}
		// The constructor's first parameter receives the structure's buildingType, which is its
		// Index, and the shop row's own index goes to typeIndex. If no structure matches,
		// GetStructureInfo returns a default record with price and cash 0, and struts.buildingType
		// is 0.
		StructureInfo struts = GetStructureInfo( keyString );
		BuildUIInfo uiInfo = new BuildUIInfo(
			struts.buildingType,
			keyString,
			labelText,
			path,
			structInfo.price,
			structInfo.cash,
			itemCount,
			firstIndex,
			secondIndex,
			resuiltIndex,
			firstCount,
			secondCount,
			resuiltCount,
			index,
			isAuto,
			limitBuildingCount
			);
		return uiInfo;
	}
	
	/// <summary>
	/// Fills plantTable from PlantUIInfo, keyed by the Index column. The numeric columns go through
	/// int.Parse, so a non-numeric cell throws FormatException. A Product value of "null" becomes
	/// -1.
	/// </summary>
	private void LoadPlantUI()
	{
		plantTable = new Hashtable();
		string sheetName = "PlantUIInfo";
		
		int rowCount = recipeTabel.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(recipeTabel != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int typeIndex = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Index", i));	
				string keyString = recipeTabel.GetStringFromTable(sheetName,"KeyString", i);
				string labelText = recipeTabel.GetStringFromTable(sheetName,"UILabelText", i);
				int productTime = int.Parse(recipeTabel.GetStringFromTable(sheetName,"ProductTime", i));
				int decayTime = int.Parse(recipeTabel.GetStringFromTable(sheetName,"DecayTime", i));
				int price = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Price", i));
				int takeGold = int.Parse(recipeTabel.GetStringFromTable(sheetName,"TakeGold", i));
				int exp = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Exp", i));
				int tech = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Tech", i));
				int level = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Level", i));			
				int productIndex;
				if(recipeTabel.GetStringFromTable(sheetName,"Product", i) != "null")
					productIndex = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Product", i));
				else
					productIndex = -1;
				
				
				PlantInfo info = new PlantInfo(
					typeIndex,
					keyString,
					labelText,
					productTime,
					decayTime,
					price,
					takeGold,
					exp,
					tech,
					level,
					productIndex
					);
				plantTable.Add(typeIndex, info);
			}
		}
		else
		{
			Debug.LogError("recipeTabel is null");
		}
	}
	
	/// <summary>
	/// Same parsing as LoadPlantUI, applied to the WorkerFarmInfo sheet and stored in
	/// workFarmTable.
	/// </summary>
	private void LoadWorkFarmTable()
	{
		workFarmTable = new Hashtable();
		string sheetName = "WorkerFarmInfo";
		
		int rowCount = recipeTabel.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(recipeTabel != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int typeIndex = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Index", i));
				string keyString = recipeTabel.GetStringFromTable(sheetName, "KeyString", i);
				string labelText = recipeTabel.GetStringFromTable(sheetName,"UILabelText", i);
				int productTime = int.Parse(recipeTabel.GetStringFromTable(sheetName,"ProductTime", i));
				int decayTime = int.Parse(recipeTabel.GetStringFromTable(sheetName,"DecayTime", i));
				int price = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Price", i));
				int takeGold = int.Parse(recipeTabel.GetStringFromTable(sheetName,"TakeGold", i));
				int exp = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Exp", i));
				int tech = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Tech", i));
				int level = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Level", i));			
				int productIndex;
				if(recipeTabel.GetStringFromTable(sheetName,"Product", i) != "null")
					productIndex = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Product", i));
				else
					productIndex = -1;
				
				PlantInfo info = new PlantInfo(
					typeIndex,
					keyString,
					labelText,
					productTime,
					decayTime,
					price,
					takeGold,
					exp,
					tech,
					level,
					productIndex
					);
				workFarmTable.Add(typeIndex, info);
			}
		}
		else
		{
			Debug.LogError("recipeTabel is null");
		}
	}

	/// <summary>
	/// Fills storeInfoTable_EventPack from Shop_EventPacks.xml, keyed by Index; a repeated Index
	/// throws.
	/// </summary>
	private void LoadStoreInfoFarmTable_EventPacks(string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "Shop_EventPacks.xml");
		{
			TableStructure.Shop_EventPacks list = XMLImporter.ImportTextAssetText<TableStructure.Shop_EventPacks>(text);
			foreach (TableStructure.Shop_EventPack data in list.List)
			{
				int index = data.Index;
				string title = data.UILabelText;
				string price = data.Price;
				string price1 = data.Price1;
				int type = data.Type;
				int infomation = data.Info;
				int infomationtype = data.infotype;
				int explanation = data.Explanation;
				int x = data.Xposition;
				int y = data.Yposition;
				// Sheet positions count in 64-pixel cells; for example, X 3 and Y 2 give (192,
				// 128).
				Vector2 imagePos = Vector2.zero; 
				imagePos.x = x*64;
				imagePos.y = y*64;
				int itemIndex = data.ItemIndex;
				int albaCoupon = data.albacoupon;
				int imageIndex = data.ImageIndex;
				int selltype = data.Buytype;
				int explainType = data.SalePercent;
				
				// The Google Play ID is the default. It is replaced for AppStore or TStore, and
				// any other purchase type keeps the default.
				string productID = data.googleplayID;
				switch(Startup.msPurchaseType)
				{

				case PurchaseType.AppStore:
					productID = data.appstoreID;
					break;
				case PurchaseType.TStore:
					productID = data.tstoreID;
					break;
				}

				int MinLevel = data.MinLevel;
				int MaxLimit = data.MaxLimit;
				int PlusOne = data.PlusOne;
				int buy = data.Buy;
				// Argument order matters here. itemIndex fills typeIndex, the SalePercent value
				// held in explainType fills persent, and infotype fills explainType.
				StoreInfo info = new StoreInfo( 
					index, 
					data.CountryCode,
					title, 
					price,
					price1,
					type, 
					infomation, 
					explanation, 
					buy,
					imagePos, 
					itemIndex, 
					albaCoupon, 
					selltype, 
					imageIndex,
					explainType,
					infomationtype,
					productID,
					MinLevel,
					MaxLimit,
					PlusOne
				);
				
				storeInfoTable_EventPack.Add(info.index, info);
			}
		}
		UnityEngine.Debug.Log("LoadingEventPack End");
	}	
	
	
	/// <summary>
	/// Same mapping as the event-pack loader, including the 64-pixel cells and the store ID choice,
	/// but reading Shop_Pearls.xml into storeInfoTable.
	/// </summary>
	private void LoadStoreInfoFarmTable_Pearls(string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "Shop_Pearls.xml");
		{
			TableStructure.Shop_Pearls list = XMLImporter.ImportTextAssetText<TableStructure.Shop_Pearls>(text);
			foreach (TableStructure.Shop_Pearl data in list.List)
			{
				int index = data.Index;
				string title = data.UILabelText;
				string price = data.Price;
				string price1 = data.Price1;
				int type = data.Type;
				int infomation = data.Info;
				int infomationtype = data.infotype;
				int explanation = data.Explanation;
				int x = data.Xposition;
				int y = data.Yposition;
				Vector2 imagePos = Vector2.zero; 
				imagePos.x = x*64;
				imagePos.y = y*64;
				int itemIndex = data.ItemIndex;
				int albaCoupon = data.albacoupon;
				int imageIndex = data.ImageIndex;
				int selltype = data.Buytype;
				int explainType = data.SalePercent;
				
				string productID = data.googleplayID;
				switch(Startup.msPurchaseType)
				{
				case PurchaseType.AppStore:
					productID = data.appstoreID;
					break;
				case PurchaseType.TStore:
					productID = data.tstoreID;
					break;
				}
				
				int MinLevel = data.MinLevel;
				int MaxLimit = data.MaxLimit;
				int PlusOne = data.PlusOne;
				int buy = data.Buy;
				
				// Same argument placement as the event packs: itemIndex goes to typeIndex,
				// SalePercent to persent and infotype to explainType.
				StoreInfo info = new StoreInfo( 
					index, 
					data.CountryCode,
					title, 
					price,
					price1,
					type, 
					infomation, 
					explanation, 
					buy,
					imagePos, 
					itemIndex, 
					albaCoupon, 
					selltype, 
					imageIndex,
					explainType,
					infomationtype,
					productID,
					MinLevel,
					MaxLimit,
					PlusOne
				);
				
				storeInfoTable.Add(info.index, info);
			}
		}
		UnityEngine.Debug.Log("LoadingEventPack End");
	}	
	
	/// <summary>
	/// Recreates giftTable and fills it from presents.xml, keyed by Index. An empty result is
	/// logged as an error, and loading continues.
	/// </summary>
	private void LoadGiftTable(string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "presents.xml");
		giftTable = new Hashtable();
		{
			TableStructure.PresentDataList list = XMLImporter.ImportTextAssetText<TableStructure.PresentDataList>(text);
			foreach (TableStructure.PresentData data in list.List)
			{
				GiftInfo info = new GiftInfo(
					data.Index, 
					data.itemIndex, 
					data.KeyString, 
					data.Name
				);
				giftTable.Add(data.Index, info);
			}
		}
		if(giftTable.Count <= 0)
			Debug.LogError("giftTable is null");
	}

	/// <summary>
	/// Fills workerTable from the Worker sheet of UserData. Price, Cash and AvailableLevel are
	/// parsed from strings, while X, Y and IsExist are read as ints.
	/// </summary>
	private void LoadWorkerUI()
	{
		workerTable = new Hashtable();
		string sheetName = "Worker";
		
		int rowCount = userXmlTable.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(userXmlTable != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int typeIndex = int.Parse(userXmlTable.GetStringFromTable(sheetName,"Index", i));	
				string keyString = userXmlTable.GetStringFromTable(sheetName,"KeyString", i);
				string labelText = userXmlTable.GetStringFromTable(sheetName,"UILabelText", i);
				string path = userXmlTable.GetStringFromTable(sheetName,"TextureName", i);
				int price = int.Parse(userXmlTable.GetStringFromTable(sheetName,"Price", i));
				int cash = int.Parse( userXmlTable.GetStringFromTable(sheetName,"Cash", i));
				int level = int.Parse(userXmlTable.GetStringFromTable(sheetName,"AvailableLevel", i));
				int xPos = userXmlTable.GetIntFromTable(sheetName, "X", i);
				int yPos = userXmlTable.GetIntFromTable(sheetName,  "Y", i);
				int isExist = userXmlTable.GetIntFromTable(sheetName, "IsExist", i);
				
				WorkerInfo info = new WorkerInfo(
					typeIndex,
					keyString,
					labelText,
					path,
					price,
					cash,
					level,
					xPos,
					yPos,
					isExist
					);
				workerTable.Add(typeIndex, info);
			}
		}
		else
		{
			Debug.LogError("userXmlTable is null");
		}
	}
	
	/// <summary>
	/// Fills farmTable from FarmInfo, keyed by the index column. The available column becomes
	/// count, and worker becomes workerLevel.
	/// </summary>
	private void LoadFarmsInfo()
	{
		farmTable = new Hashtable();
		string sheetName = "FarmInfo";
		
		int rowCount = userXmlTable.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(userXmlTable != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int index = int.Parse(userXmlTable.GetStringFromTable(sheetName,"index", i));
				int cnt = int.Parse(userXmlTable.GetStringFromTable(sheetName,"available", i));
				int level = userXmlTable.GetIntFromTable(sheetName,"level", i);
				int worker = userXmlTable.GetIntFromTable(sheetName, "worker", i);
				
				FarmsInfo farms = new FarmsInfo(index, cnt, level, worker);
				farmTable.Add(index, farms);
			}
		}
		else
		{
			Debug.LogError("userXmlTable is null");
		}			
	}

	#endregion

	#region InfoGetters

	/// <summary>
	/// Linear scan that returns the first match in dictionary order. On a miss it logs a warning
	/// and returns a new default StructureInfo (bldgIdx 0, price 0) instead of null, so callers
	/// cannot detect a miss with a null check.
	/// </summary>
	public StructureInfo GetStructureInfo(string keyString)
	{
		foreach(KeyValuePair<int, StructureInfo> i in structureInfoTable)			
		{
			if(i.Value.keyString == keyString)
				return i.Value;
		}
		Debug.LogWarning("TableInfo GetStructureInfo() : can not find keystring in structureinfo!!! " + keyString);
		return new StructureInfo();
	}
	/// <summary>
	/// Direct key lookup. A miss logs the same warning and returns the same default record.
	/// </summary>
	public StructureInfo GetStructureInfo(int index)
	{
		if(structureInfoTable.ContainsKey(index))		
			return structureInfoTable[index];

		Debug.LogWarning("TableInfo GetStructureInfo() : can not find keystring in structureinfo!!! " + index);
		return new StructureInfo();
	}
	
	/// <summary>
	/// Searches in the order gold, pearl, factory, farm, deco1, deco2, so a keyString present in
	/// two tables resolves to the earlier one. A miss logs and returns an empty BuildUIInfo whose
	/// keyString is null.
	/// </summary>
	public BuildUIInfo GetBuildUIInfo(string keyString)
	{
		foreach(DictionaryEntry d in buildingUIIndustry_gold)
		{
			BuildUIInfo info = (BuildUIInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		foreach(DictionaryEntry d in buildingUIIndustry_pearl)
		{
			BuildUIInfo info = (BuildUIInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}		
		foreach(DictionaryEntry d in buildingUIFactory)
		{
			BuildUIInfo info = (BuildUIInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		foreach(DictionaryEntry d in buildingUIFarm)
		{
			BuildUIInfo info = (BuildUIInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		
		foreach(DictionaryEntry d in buildingUIDeco1)
		{
			BuildUIInfo info = (BuildUIInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}		
		foreach(DictionaryEntry d in buildingUIDeco2)
		{
			BuildUIInfo info = (BuildUIInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}				
		Debug.Log("Unknown keyString : " + keyString);
		return new BuildUIInfo();
	}
	
	/// <summary>
	/// Linear scan by keyString. A miss logs and returns a default PlantInfo; GetWorkerFarmInfo and
	/// GetWorkerInfo below follow the same pattern on their own tables.
	/// </summary>
	public PlantInfo GetPlantInfo(string keyString)
	{
		foreach(DictionaryEntry d in plantTable)
		{
			PlantInfo info = (PlantInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		Debug.Log("Unknown keyString : " + keyString);
		return new PlantInfo();
	}
	
	public PlantInfo GetWorkerFarmInfo(string keyString)
	{
		foreach(DictionaryEntry d in workFarmTable)
		{
			PlantInfo info = (PlantInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		Debug.Log("Unknown keyString : " + keyString);
		return new PlantInfo();
	}
	
	public WorkerInfo GetWorkerInfo(string keyString)
	{
		foreach(DictionaryEntry d in workerTable)
		{
			WorkerInfo info = (WorkerInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		Debug.Log("Unknown keyString : " + keyString);
		return new WorkerInfo();
	}
	/// <summary>
	/// Returns true only for the exact string "0"; any other string, including "1", gives false.
	/// Used for the Overlap column.
	/// </summary>
	private bool IsBool(string str)
	{
		if(str == "0")
			return true;
		return false;
	}

	#endregion

	#region DecoProduct
	/// <summary>
	/// Fills DecoProductInfoTable, keyed by Index. IsImmediately is false only for "0", and any
	/// other value gives true. Unlike the other loaders, there is no log when the parse tree is
	/// null.
	/// </summary>
	private void LoadDecoProductInfo()
	{
		string sheetName = "DecoProductInfo";
		int rowCount = recipeTabel.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(recipeTabel != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int index = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Index", i));
				string keyString = recipeTabel.GetStringFromTable(sheetName, "KeyString", i);
				int productTime = int.Parse(recipeTabel.GetStringFromTable(sheetName, "ProductTime", i));
				int item1Index = recipeTabel.GetIntFromTable(sheetName, "Item1Index", i);
				int item1Count = recipeTabel.GetIntFromTable(sheetName, "Item1Count", i);
				int item1Rate = recipeTabel.GetIntFromTable(sheetName, "Item1Rate", i);
				int item2Index = recipeTabel.GetIntFromTable(sheetName, "Item2Index", i);
				int item2Count = recipeTabel.GetIntFromTable(sheetName, "Item2Count", i);
				int item2Rate = recipeTabel.GetIntFromTable(sheetName, "Item2Rate", i);
				string isImmediateString = recipeTabel.GetStringFromTable(sheetName, "IsImmediately", i);
				int exp = recipeTabel.GetIntFromTable(sheetName, "Exp", i);
				int albaHeart = recipeTabel.GetIntFromTable(sheetName, "albaheart", i);
				bool isImmediate;
				if(isImmediateString == "0")
					isImmediate = false;
				else
					isImmediate = true;
				
				DecoProductInfo info = new DecoProductInfo(
					index,
					keyString,
					productTime,
					item1Index,
					item1Count,
					item1Rate,
					item2Index,
					item2Count,
					item2Rate,
					isImmediate,
					exp,
					albaHeart
					);
				DecoProductInfoTable.Add(index, info);
			}
		}
	}
	
	/// <summary>
	/// Returns a default record on a miss without logging anything. IsDeconInfo below reports
	/// whether a match exists at all.
	/// </summary>
	public DecoProductInfo GetDecoInfo(string keyString)
	{
		foreach(DictionaryEntry d in DecoProductInfoTable)
		{
			DecoProductInfo info = (DecoProductInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		return new DecoProductInfo();
	}
	
	public bool IsDeconInfo(string keyString)
	{
		foreach(DictionaryEntry d in DecoProductInfoTable)
		{
			DecoProductInfo info = (DecoProductInfo)d.Value;
			if(info.keyString == keyString)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region FactoryProduct
	/// <summary>
	/// Fills factoryProductInfoTable, keyed by Index. An Item2 or Item3 value of "null" becomes -1,
	/// but their count columns are still parsed, so they must be numeric.
	/// </summary>
	private void LoadFactoryProductInfo()
	{
		string sheetName = "FactoryProductInfo";
		int rowCount = recipeTabel.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(recipeTabel != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int index = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Index", i));
				string keyString = recipeTabel.GetStringFromTable(sheetName, "KeyString", i);
				int item1Index = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Item1", i));
				int item1Count = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Item1Count", i));
				int item2Index;
				if(recipeTabel.GetStringFromTable(sheetName,"Item2", i) != "null")
					item2Index = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Item2", i));
				else
					item2Index = -1;
				int item2Count = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Item2Count", i));
				int item3Index;
				if(recipeTabel.GetStringFromTable(sheetName,"Item3", i) != "null")
					item3Index = int.Parse(recipeTabel.GetStringFromTable(sheetName,"Item3", i));
				else
					item3Index = -1;
				int item3Count = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Item3Count", i));
				int itemTotalCount = recipeTabel.GetIntFromTable(sheetName, "ItemTotalCount", i);
				int gainItem = int.Parse(recipeTabel.GetStringFromTable(sheetName, "GainItem", i));
				int gainItemCount = int.Parse(recipeTabel.GetStringFromTable(sheetName, "GainItemCount", i));
				int productTime = int.Parse(recipeTabel.GetStringFromTable(sheetName, "ProductTime", i));
				int decayTime = int.Parse(recipeTabel.GetStringFromTable(sheetName, "DecayTime", i));
				int exp = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Exp", i));
				int tech = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Tech", i));
				int level = int.Parse(recipeTabel.GetStringFromTable(sheetName, "Level", i));
				int albaHeart = recipeTabel.GetIntFromTable(sheetName, "albaheart", i);
				
				FactoryProductInfo info = new FactoryProductInfo(
					index,
					keyString,
					item1Index,
					item1Count,
					item2Index,
					item2Count,
					item3Index,
					item3Count,
					itemTotalCount,
					gainItem,
					gainItemCount,
					productTime,
					decayTime,
					exp,
					tech,
					level,
					albaHeart
					);
				
				factoryProductInfoTable.Add(index, info);
			}
		}
	}
	
	/// <summary>
	/// Linear scan by keyString. A miss returns a default record with itemTotalCount 0.
	/// </summary>
	public FactoryProductInfo GetFactoryProductInfo(string keyString)
	{
		foreach(DictionaryEntry d in factoryProductInfoTable)
		{
			FactoryProductInfo info = (FactoryProductInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		return new FactoryProductInfo();
	}
	#endregion

	/// <summary>
	/// Drops the four intermediate parse trees and forces a garbage collection. Tables that were
	/// already built keep their data, and monsterTable is left alone.
	/// </summary>
	public void ReleaseXml()
	{
		heroXmlTable = null;
		userXmlTable = null;
		questXmlTable = null;
		recipeTabel = null;
		System.GC.Collect();
	}

	/// <summary>
	/// Linear scan by keyString; a miss returns a default record.
	/// </summary>
	public HeroDataInfo GetHeroDataInfo(string keyString)
	{
		foreach(DictionaryEntry d in heroDataInfoTable)
		{
			HeroDataInfo info = (HeroDataInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		
		return new HeroDataInfo();
	}

	/// <summary>
	/// heroType is the row-number key used by LoadHeroDataInfo, so 1 means the first data row. A
	/// miss returns a default record. The lookup goes through the singleton instance rather than
	/// this object.
	/// </summary>
	public HeroDataInfo GetHeroDataInfo(int heroType)
	{
		HeroDataInfo heroDataInfo = new HeroDataInfo();
		if(Singleton<TableInfo>.instance.heroDataInfoTable.Contains(heroType))
		{
			heroDataInfo = (HeroDataInfo)Singleton<TableInfo>.instance.heroDataInfoTable[heroType];		
		}
		return heroDataInfo;
	}
	#region LoadProductData
	/// <summary>
	/// Fills blacksmithRecipeInfoTable from BlackSmith_Product, keyed by row number. Position comes
	/// from the X and Y columns.
	/// </summary>
	public void LoadBlacksmithRecipeInfo()
	{
		string sheetName = "BlackSmith_Product";
		int rowCount = recipeTabel.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(recipeTabel != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int index = recipeTabel.GetIntFromTable(sheetName, "Index", i);
				int classType = recipeTabel.GetIntFromTable(sheetName, "Class", i);
				string keyString = recipeTabel.GetStringFromTable(sheetName, "KeyString", i);
				int tech = recipeTabel.GetIntFromTable(sheetName, "Tech", i);
				int level = recipeTabel.GetIntFromTable(sheetName, "Level", i);			
				int item1Index = recipeTabel.GetIntFromTable(sheetName, "ItemID1", i);
				int item1Count = recipeTabel.GetIntFromTable(sheetName, "Count1", i);
				int item2Index = recipeTabel.GetIntFromTable(sheetName, "ItemID2", i);
				int item2Count = recipeTabel.GetIntFromTable(sheetName, "Count2", i);				
				int item3Index = recipeTabel.GetIntFromTable(sheetName, "ItemID3", i);
				int item3Count = recipeTabel.GetIntFromTable(sheetName, "Count3", i);
				int productItemIndex = recipeTabel.GetIntFromTable(sheetName, "ProductID", i);
				int successRate = recipeTabel.GetIntFromTable(sheetName, "SuccessRate", i);
				string sceneName1 = recipeTabel.GetStringFromTable(sheetName, "SceneName1", i);
				string sceneName2 = recipeTabel.GetStringFromTable(sheetName, "SceneName2", i);
				string sceneName3 = recipeTabel.GetStringFromTable(sheetName, "SceneName3", i);
				int cash = recipeTabel.GetIntFromTable(sheetName, "cash", i);
				int posX = recipeTabel.GetIntFromTable(sheetName, "X", i);
				int posY = recipeTabel.GetIntFromTable(sheetName, "Y", i);
				// Because the constructor takes realIndex before pageNum, the Index1 column ends
				// up in pageNum and realIndex is 0.
				int realIndex = recipeTabel.GetIntFromTable(sheetName, "Index1", i);
				Vector2 pos;
				pos = new Vector2();
				pos.x = posX;
				pos.y = posY;
				
				ProductRecipeInfo info = new ProductRecipeInfo(
					index,
					classType,
					keyString,
					tech,
					level,
					item1Index,
					item1Count,
					item2Index,
					item2Count,
					item3Index,
					item3Count,
					productItemIndex,
					successRate,
					sceneName1,
					sceneName2,
					sceneName3,
					cash,
					pos,
					0,
					realIndex
					);
				blacksmithRecipeInfoTable.Add(i, info);
			}
		}
		else
		{
			Debug.LogError("recipeTabel is null");
		}
	}
	
	/// <summary>
	/// Fills lumbermillRecipeInfoTable from LumberMill_Product, keyed by row number. sceneName3 is
	/// empty and the position is zero; the RealIndex column goes to realIndex and pageNum is 0.
	/// </summary>
	public void LoadLumbermillRecipeInfo()
	{
		string sheetName = "LumberMill_Product";
		int rowCount = recipeTabel.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(recipeTabel != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int index = recipeTabel.GetIntFromTable(sheetName, "Index", i);
				int classType = recipeTabel.GetIntFromTable(sheetName, "Class", i);
				string keyString = recipeTabel.GetStringFromTable(sheetName, "KeyString", i);
				int tech = recipeTabel.GetIntFromTable(sheetName, "Tech", i);
				int level = recipeTabel.GetIntFromTable(sheetName, "Level", i);			
				int item1Index = recipeTabel.GetIntFromTable(sheetName, "ItemID1", i);
				int item1Count = recipeTabel.GetIntFromTable(sheetName, "Count1", i);
				int item2Index = recipeTabel.GetIntFromTable(sheetName, "ItemID2", i);
				int item2Count = recipeTabel.GetIntFromTable(sheetName, "Count2", i);				
				int item3Index = recipeTabel.GetIntFromTable(sheetName, "ItemID3", i);
				int item3Count = recipeTabel.GetIntFromTable(sheetName, "Count3", i);
				int productItemIndex = recipeTabel.GetIntFromTable(sheetName, "ProductID", i);
				int successRate = recipeTabel.GetIntFromTable(sheetName, "SuccessRate", i);
				string sceneName1 = recipeTabel.GetStringFromTable(sheetName, "SceneName1", i);
				string sceneName2 = recipeTabel.GetStringFromTable(sheetName, "SceneName2", i);
				string sceneName3 = string.Empty;
				int cash = recipeTabel.GetIntFromTable(sheetName, "cash", i);
				int realIndex = recipeTabel.GetIntFromTable(sheetName, "RealIndex", i);

				ProductRecipeInfo info = new ProductRecipeInfo(
					index,
					classType,
					keyString,
					tech,
					level,
					item1Index,
					item1Count,
					item2Index,
					item2Count,
					item3Index,
					item3Count,
					productItemIndex,
					successRate,
					sceneName1,
					sceneName2,
					sceneName3,
					cash,
					Vector2.zero,
					realIndex,
					0
					);
				lumbermillRecipeInfoTable.Add(i, info);
			}
		}
		else
		{
			Debug.LogError("recipeTabel is null");
		}
	}
	
	/// <summary>
	/// Looks only in slot 0, which holds Category 1, and returns a default record when the Index is
	/// absent. If an ItemInfo is stored under that key, the cast throws InvalidCastException.
	/// </summary>
	public EquipItemInfo GetEquipmentItemInfo(int index)
	{
		EquipItemInfo equipItemInfo = new EquipItemInfo();
		if(Singleton<TableInfo>.instance.itemDataTable[0].Contains(index))
		{
			equipItemInfo = (EquipItemInfo)Singleton<TableInfo>.instance.itemDataTable[0][index];			
		}
		return equipItemInfo;
	}

	/// <summary>
	/// Scans slot 0 for a keyString and logs an error for every non-equipment entry it passes. A
	/// miss logs and returns a default record.
	/// </summary>
	public EquipItemInfo GetEquipItemInfoWithKeyString(string keyString)
	{
		Hashtable itemTable = itemDataTable[0];
		foreach(DictionaryEntry d in itemTable)
		{
			if(d.Value is EquipItemInfo)
			{
				EquipItemInfo info = (EquipItemInfo)d.Value;
				if(info.keyString == keyString)
				{
					return info;
				}
			}
			else
			{
				Debug.LogError("item isn't EquipItemInfo");
			}
		}
		Debug.Log("Don't contain equip table: " + keyString);
		return new EquipItemInfo();
	}
	#endregion

	#region ItemImage
	/// <summary>
	/// For index &gt; 0 it shows the renderer, applies the item's texture and returns pos × 64; for
	/// example, pos (2, 3) gives (128, 192). For index ≤ 0 it hides the renderer and returns (0,
	/// 0). An index that was never loaded makes the itemImageInfo lookup throw
	/// KeyNotFoundException.
	/// </summary>
	public Vector2 GetItemImageSize(Transform trans, int index)
	{
		InitImageSize();
		if(index > 0)
		{
			trans.renderer.enabled = true;
			if(itemDataTable[itemImageInfo[index].categoryIndex].Contains(itemImageInfo[index].index))
			{
				// The table is checked by the stored index, which equals index, so the same key is
				// used for the cast.
				ItemInfo info = (ItemInfo)itemDataTable[itemImageInfo[index].categoryIndex][index];			
				Singleton<MtrlMgr>.instance.ItemSetTexture(trans, info.imageIndex);
				return info.pos * 64;
			}
		}
		else
		{
			trans.renderer.enabled = false;
		}
		// Reached on a hide, or when the slot lacks the entry; imageSize was just reset to zero.
		return imageSize;
	}

	/// <summary>
	/// Works like GetItemImageSize but only for equipment. Indices below 110 hide the renderer and
	/// return zero, and larger ones apply the equipment material and return pos × 64.
	/// </summary>
	public Vector2 GetEquipmentImageSize(Transform trans, int index)
	{
		InitImageSize();

		if(index >= 110)
		{
			trans.renderer.enabled = true;
			if(itemDataTable[itemEquipImageInfo[index].categoryIndex].Contains(itemEquipImageInfo[index].index))
			{
				EquipItemInfo info = (EquipItemInfo)itemDataTable[itemEquipImageInfo[index].categoryIndex][index];			
				Singleton<MtrlMgr>.instance.GetEquipMtrl(trans, info.imgIndex);
				return info.pos * 64;
			}
		}
		else
		{
			trans.renderer.enabled = false;
		}
		return imageSize;
	}

	/// <summary>
	/// Clears the shared buffer so a failed lookup returns (0, 0) instead of an earlier size.
	/// </summary>
	private void InitImageSize()
	{
		imageSize.x = 0;
		imageSize.y = 0;
	}
	
	/// <summary>
	/// Applies texture index directly and returns a size of 64 × x by 64 × y; for example, x 2 and
	/// y 1 give (128, 64). This overwrites the shared imageSize.
	/// </summary>
	public Vector2 GetItemImageSize(Transform mat, int index, int x, int y)
	{
		imageSize.x = 64 * x;
		imageSize.y = 64 * y;			
		Singleton<MtrlMgr>.instance.ItemSetTexture(mat, index);
		return imageSize;
	}

	/// <summary>
	/// Reads keys 1..Count in order. If the gift Index values have a gap, for example 1, 2 and 4,
	/// key 3 yields a null entry and gift 4 is left out.
	/// </summary>
	public List<GiftInfo> GetGiftList()
	{
		List<GiftInfo> tmpList = new List<GiftInfo>();
		for(int i=0; i<giftTable.Count; i++)
		{
			tmpList.Add((GiftInfo)giftTable[i+1]);
		}
		return tmpList;
	}
	
	#endregion

	/// <summary>
	/// Matches ItemInfo.type, which holds the Index column, across all five slots and skips
	/// equipment. A miss returns a default record without logging.
	/// </summary>
	public ItemInfo GetItemInfo(int index)
	{
		int size = 5;
		for(int i=0; i<size; i++)
		{
			Hashtable itemTable = itemDataTable[i];
			foreach(DictionaryEntry d in itemTable)
			{
				if(d.Value is ItemInfo)
				{
					ItemInfo info = (ItemInfo)d.Value;
					if(info.type == index)
					{
						return info;
					}
				}
				
			}
		}
		return new ItemInfo();
	}

	/// <summary>
	/// Same search as GetItemInfo but by keyString; a miss logs. itemDataTableKey holds the same
	/// items keyed directly.
	/// </summary>
	public ItemInfo GetItemInfoWithKeyString(string keyString)
	{
		int size = 5;
		for(int i=0; i<size; i++)
		{
			Hashtable itemTable = itemDataTable[i];
			foreach(DictionaryEntry d in itemTable)
			{
				if(d.Value is ItemInfo)
				{
					ItemInfo info = (ItemInfo)d.Value;
					if(info.keyString == keyString)
					{
						return info;
					}
				}
				
			}
		}
		Debug.Log("Don't contain any table: " + keyString);
		return new ItemInfo();
	}	
	
	/// <summary>
	/// Fills structureAnimTable from StructureAnimInfos.xml, keyed by a running count from 0 rather
	/// than by Index, so repeated Index values do not collide.
	/// </summary>
	private void LoadStructureAnimTable(string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "StructureAnimInfos.xml");
		int count = 0;
		{
			TableStructure.StructureAnimInfos list = XMLImporter.ImportTextAssetText<TableStructure.StructureAnimInfos>(text);
			foreach (TableStructure.StructureAnimInfo data in list.List)
			{
				StructureAnimInfo info = new StructureAnimInfo(
					data.Index,
					data.KeyString,
					data.Idle,
					data.Make
					);
				structureAnimTable.Add(count, info);
				count++;
			}
		}
		if(structureAnimTable.Count <= 0)
			Debug.LogError("structureTable is null");
	}
	
	/// <summary>
	/// Linear scan by keyString; a miss returns a record with index -1 and empty strings.
	/// </summary>
	public StructureAnimInfo GetStructureAnimInfo(string keyString)
	{
		foreach(DictionaryEntry d in structureAnimTable)
		{
			StructureAnimInfo info = (StructureAnimInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		return new StructureAnimInfo(-1, string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// Fills miniProfileTable from MiniProfiles.xml, keyed by a running count from 0. An empty
	/// result is logged.
	/// </summary>
	private void LoadMiniProfileInfoTable(string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "MiniProfiles.xml");
		int count = 0;
		{
			TableStructure.MiniProfiles list = XMLImporter.ImportTextAssetText<TableStructure.MiniProfiles>(text);
			foreach (TableStructure.MiniProfile data in list.List)
			{
				MiniProfileInfo info = new MiniProfileInfo(
					data.Index,
					data.KeyString,
					data.BuyType,
					data.Price,
					data.SalePercent,
					data.FontR,
					data.FontG,
					data.FontB,
					data.PositionX,
					data.PearlX,
					data.IntimateY
				);
				miniProfileTable.Add(count, info);
				count++;
			}
		}
		if(miniProfileTable.Count <= 0)
			Debug.LogError("MiniProfiles is null");
	}
	
	/// <summary>
	/// Defaults on a miss: index -1; buy type, price and sale percent -1; white font (255, 255,
	/// 255); positions 0.
	/// </summary>
	public MiniProfileInfo GetMiniProfileInfo(string keyString)
	{
		foreach(DictionaryEntry d in miniProfileTable)
		{
			MiniProfileInfo info = (MiniProfileInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		return new MiniProfileInfo(-1, string.Empty, -1, -1, -1, 255, 255, 255, 0, 0, 0);
	}
	
	/// <summary>
	/// Matches the record's index field, not the load-order key, and returns the same default on a
	/// miss.
	/// </summary>
	public MiniProfileInfo GetMiniProfileInfo(int index)
	{
		foreach(DictionaryEntry d in miniProfileTable)
		{
			MiniProfileInfo info = (MiniProfileInfo)d.Value;
			if(info.index == index)
			{
				return info;
			}
		}
		return new MiniProfileInfo(-1, string.Empty, -1, -1, -1, 255, 255, 255, 0, 0, 0);
	}
	
	public int GetMiniProfileInfoCount()
	{
		return miniProfileTable.Count;
	}
	
	/// <summary>
	/// Each row overwrites InventoryMgr.mMaxInven, so the last row's CageSlot wins. The
	/// InventoryMgr singleton must be usable while the tables load.
	/// </summary>
	private void LoadUserConfigInfo()
	{
		string sheetName = "UserInfo";
		int rowCount = userXmlTable.GetRowCount(sheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(userXmlTable != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				Singleton<InventoryMgr>.instance.mMaxInven = int.Parse(userXmlTable.GetStringFromTable(sheetName,"CageSlot", i));
			}
		}
		else
		{
			Debug.LogError("userXmlTable is null");
		}
	}
	#region QuestProgressor

	/// <summary>
	/// Searches blacksmith recipes first, then lumbermill. A miss returns a record with index -1,
	/// empty strings and a zero position.
	/// </summary>
	public ProductRecipeInfo GetProductRecipeInfo(string keyString)
	{
		foreach(DictionaryEntry d in blacksmithRecipeInfoTable)
		{
			ProductRecipeInfo info = (ProductRecipeInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		
		foreach(DictionaryEntry d in lumbermillRecipeInfoTable)
		{
			ProductRecipeInfo info = (ProductRecipeInfo)d.Value;
			if(info.keyString == keyString)
			{
				return info;
			}
		}
		
		return new ProductRecipeInfo(-1, -1, string.Empty, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, string.Empty, string.Empty, string.Empty, 0, new Vector2(0, 0), 0, 0);
	}
	
	/// <summary>
	/// Builds one QuestDataInfo per QuestSheet row, keyed by row number, and attaches help pages
	/// taken from the QuestHelp sheet.
	/// </summary>
	public void LoadQuestDataInfo()
	{
		string sheetName = "QuestSheet";
		string msgSheetName = "QuestHelp";
		int rowCount = questXmlTable.GetRowCount(sheetName);
		int rowCount2 = questXmlTable.GetRowCount(msgSheetName);
		if(rowCount < 0)
			Debug.LogError("rowCount is " + rowCount);
		
		if(questXmlTable != null)
		{
			for(int i=1; i<rowCount; i++)
			{
				int index = int.Parse(questXmlTable.GetStringFromTable(sheetName, "Index", i));
				string name = questXmlTable.GetStringFromTable(sheetName, "Name", i);
				string title = questXmlTable.GetStringFromTable(sheetName, "Title", i);
				// '$' separates message lines; for example, "Hi$Go" becomes ["Hi", "Go"].
				List<string> startMsg = new List<string>(questXmlTable.GetStringFromTable(sheetName, "StartMsg", i).Split('$'));
				List<string> resultMsg = new List<string>(questXmlTable.GetStringFromTable(sheetName, "ResultMsg", i).Split('$'));
				List<string> failMsg = new List<string>(questXmlTable.GetStringFromTable(sheetName, "FailMsg", i).Split('$'));
				int requireCount = int.Parse(questXmlTable.GetStringFromTable(sheetName, "RequireCount", i));
				int rewardExp = int.Parse(questXmlTable.GetStringFromTable(sheetName, "RewardExp", i));
				int rewardGold = int.Parse(questXmlTable.GetStringFromTable(sheetName, "RewardGold", i));
				int reqardHeart = int.Parse(questXmlTable.GetStringFromTable(sheetName, "RewardHeart", i));
				int nextQuest = int.Parse(questXmlTable.GetStringFromTable(sheetName, "NextQuest", i));
				// The QuestType cell must be an exact enum name, or Enum.Parse throws
				// ArgumentException.
				QuestType type = (QuestType)System.Enum.Parse(typeof(QuestType), questXmlTable.GetStringFromTable(sheetName, "QuestType", i));
				// Required items are separated by '-'; for example, "101-102" becomes [101, 102].
				List<string> questItemIdxList = new List<string>(questXmlTable.GetStringFromTable(sheetName, "QuestItemIndex", i).Split('-'));
				List<int> reqItemIdxList = new List<int>();
				for( int iTemp = 0 ; iTemp < questItemIdxList.Count ; ++iTemp )
				{
					reqItemIdxList.Add( System.Convert.ToInt32( questItemIdxList[iTemp] ) );
				}
				int reqLevel = int.Parse(questXmlTable.GetStringFromTable(sheetName, "RequireLevel", i));
				
				// Stays a one-slot array holding null when no help row matches this quest.
				List<string>[] helps = new List<string>[1];
				// Scans the whole QuestHelp sheet for every quest. If several rows match, the last
				// one wins.
				for(int j=1; j<rowCount2; j++)
				{
					int questIdx = int.Parse(questXmlTable.GetStringFromTable(msgSheetName, "QuestIndex", j));
					if(questIdx == index)
					{
						// "$$" separates pages and '$' separates lines within a page; for example,
						// "a$b$$c" becomes [[a, b], [c]]. Empty pages are dropped.
						string[] str = questXmlTable.GetStringFromTable(msgSheetName, "Message", j).Split(new string[]{"$$"}, System.StringSplitOptions.RemoveEmptyEntries);
						helps = new List<string>[str.Length];
						for(int k=0; k<helps.Length; k++)
						{
							helps[k] = new List<string>(str[k].Split('$'));
						}
					}
				}
				QuestDataInfo info = new QuestDataInfo(
					index,
					name,
					title,
					startMsg,
					resultMsg,
					failMsg,
					requireCount,
					rewardExp,
					rewardGold,
					reqardHeart,
					helps,
					nextQuest,
					type,
					reqItemIdxList,
					reqLevel
					);
				
				questDataInfoTable.Add(i, info);
			}
		}
		else
		{
			Debug.LogError("questXmlTable is null");
		}
	}
	
	/// <summary>
	/// Returns the quest whose own index matches. A miss returns a record with index -1,
	/// QuestType.Max and null lists.
	/// </summary>
	public QuestDataInfo GetQuestDataInfo(int questIdx)
	{
		foreach(DictionaryEntry d in questDataInfoTable)
		{
			QuestDataInfo info = (QuestDataInfo)d.Value;
			if(info.index == questIdx)	// tableIndex != questIdx
			{
				return info;
			}
		}
		return new QuestDataInfo(-1, string.Empty, string.Empty, null, null, null, 0, 0, 0, 0, null, 0, QuestType.Max, null, 0);
	}
	
	/// <summary>
	/// Quests with requireLevel 0 or below never match. Among several matches, the first one in
	/// Hashtable order is returned, and that order is unspecified; GetQuestsDataForLevel returns
	/// all of them.
	/// </summary>
	public QuestDataInfo GetQuestDataForLevel(int level)
	{
		foreach(DictionaryEntry d in questDataInfoTable)
		{
			QuestDataInfo info = (QuestDataInfo)d.Value;
			if(info.requireLevel > 0)
			{
				if(info.requireLevel == level)
				{
					return info;
				}
			}
		}
		return new QuestDataInfo(-1, string.Empty, string.Empty, null, null, null, 0, 0, 0, 0, null, 0, QuestType.Max, null, 0);
	}

	public List<QuestDataInfo> GetQuestsDataForLevel(int level)
	{
		List<QuestDataInfo> reqQuestList = new List<QuestDataInfo>();
		foreach(DictionaryEntry d in questDataInfoTable)
		{
			QuestDataInfo info = (QuestDataInfo)d.Value;
			if(info.requireLevel > 0)
			{
				if(info.requireLevel == level)
				{
					reqQuestList.Add( info );
				}
			}
		}
		return reqQuestList;
	}

	/// <summary>
	/// Reads the GStarMsg sheet directly and splits SMessage or FMessage on '$'. If several rows
	/// match, the last one wins; if none match, the list is empty.
	/// </summary>
	public List<string> GetQuestEventMessage(int questIdx, bool isSuccess)
	{
		string sheetName = "GStarMsg";
		int rowCount = questXmlTable.GetRowCount(sheetName);
		
		List<string> str = new List<string>();
		
		for(int i = 1; i < rowCount; i++)
		{
			int index = int.Parse(questXmlTable.GetStringFromTable(sheetName, "QuestIndex", i));
			if(index != questIdx)
				continue;
			
			if(isSuccess)
			{
				str = new List<string>(questXmlTable.GetStringFromTable(sheetName, "SMessage", i).Split('$'));
			}
			else
			{
				str = new List<string>(questXmlTable.GetStringFromTable(sheetName, "FMessage", i).Split('$'));
			}
		}
		
		return str;
	}
	#endregion 	

	/// <summary>
	/// Fills m_NickNameFilterList from NickNameFilters.xml. A repeated RefID makes Dictionary.Add
	/// throw.
	/// </summary>
	void LoadNickNameFilterList(string path)
	{
		string text = System.IO.File.ReadAllText(path + "/" + "NickNameFilters.xml");
		m_NickNameFilterList = new Dictionary<uint, string>();
		{
			NickNameFilterTables list = XMLImporter.ImportTextAssetText<NickNameFilterTables>(text);
			foreach (NickNameFilterTable data in list.List)
			{
				m_NickNameFilterList.Add(data.RefID, data.FilterNickName);
			}
		}
	}

	/// <summary>
	/// Returns false as soon as the name contains any filter. string.Contains is ordinal and
	/// case-sensitive, so the filter "ab" rejects "xaby" but not "XABY".
	/// </summary>
	public bool IsNickName(string nickName)
	{
		foreach (string filter in m_NickNameFilterList.Values)
		{
			if (nickName.Contains(filter))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Slot 1 holds Category 2 in Items.xml. An index that was never loaded throws
	/// KeyNotFoundException.
	/// </summary>
	public bool Check3DBuilding(int index)
	{
		if(itemImageInfo[index].categoryIndex == 1)
			return true;
		return false;
	}

	/// <summary>
	/// Casts to ItemInfo, so it expects an item index, not an equipment index.
	/// </summary>
	public string Get3DBuildingKeyString(int index)
	{
		ItemInfo info = (ItemInfo)itemDataTable[itemImageInfo[index].categoryIndex][index];
		return info.keyString;
	}

	/// <summary>
	/// Returns the localized name that LanguageMgr holds for the item's keyString, not the Name
	/// column from Items.xml.
	/// </summary>
	public string GetItemName(int index)
	{
		ItemInfo info = (ItemInfo)itemDataTable[itemImageInfo[index].categoryIndex][index];
		return Singleton<LanguageMgr>.instance.GetItem(info.keyString).name;
	}
	
	#region Class	
	/// <summary>
	/// Record for one StructureInfos.xml row; the default constructor leaves every field at its
	/// initializer.
	/// </summary>
	public class StructureInfo
	{
		public string keyString;
		public int buildingType = 0;
		public long bldgIdx = 0;
		public string NextLevelKey;
		public StructureType type = 0;
		public Vector2 size = Vector2.zero;
		public string NextLevelTexture;
		public int tech = 0;
		public int level = 0;
		public int price = 0;
		public int cash = 0;
		public int heart;
		public float buildTime = 0;
		public bool isSell = false;
		public int sellCost = 0;
		public string soundPath;
		public int pushIndex = 0;
		public int maxBuild = 0;
		public int persent = 0;
		public bool IsContinueBuild = false;
		
		public StructureInfo()
		{		
		} 
		/// <summary>
		/// The first parameter receives the row's Index and is stored as buildingType. bldgIdx is
		/// set to -1 here, against 0 from the default constructor.
		/// </summary>
		public StructureInfo(int _buildingType, string _keyString, string _nextLevelKey, StructureType _type, Vector2 _size, string _NextLevelTexture, 
			int _tech, int _level, int _price, int _cash, int _heart, float _buildTime, bool _isSell, int _sellCost, string _soundPath, int _pushIndex, int _maxBuild, int _perset, bool _IsContinueBuild)
		{
			persent = _perset;
			keyString = _keyString;
			buildingType = _buildingType;
			NextLevelKey = _nextLevelKey;
			type = _type;
			size = _size;
			NextLevelTexture = _NextLevelTexture;
			tech = _tech;
			level = _level;
			price = _price;
			cash = _cash;
			buildTime = _buildTime;
			isSell = _isSell;
			sellCost = _sellCost;
			soundPath = _soundPath;
			bldgIdx = -1;
			heart = _heart;
			pushIndex = _pushIndex;
			maxBuild = _maxBuild;
			IsContinueBuild = _IsContinueBuild;
		}
		
		/// <summary>
		/// Debug text; heart, maxBuild, persent and IsContinueBuild are not included.
		/// </summary>
		public override string ToString()
		{
			return string.Format( "[StructureInfo] keyString:" + keyString + ", buildingType:" + buildingType + ", bldgIdx:" + bldgIdx + ", NextLevelKey:" + NextLevelKey + ", type:" + type.ToString() + ", size:" + size + ", NextLevelTextyre:" + NextLevelKey + ", tech:" + tech + ", level:" + level + ", price:" + price + ", cash:" + cash + ", buildTime:" + buildTime + ", isSell:" + isSell + ", sellCost:" + sellCost + ", soundPath:" + soundPath +",pushIndex: "+pushIndex);
		}
	}
	
	/// <summary>
	/// Shop entry. index holds the structure's Index and typeIndex the shop row's Index, as
	/// SetBuildUIInfo passes them. firstIdx and firstCnt are -1 for single-ingredient recipes.
	/// </summary>
	public class BuildUIInfo
	{
		public int index;
		public string keyString;
		public string labelText;
		public string path;
		public int price;
		public int cash;
		public int itemCount;
		public int firstIdx;
		public int secondIdx;
		public int resuiltIdx;
		public int firstCnt;
		public int secondCnt;
		public int resuiltCnt;
		public int typeIndex;
		//&&& 작업지시 자동
		public int isAuto;
		public int limitBuildingCount;
		public BuildUIInfo()
		{
		}
		public BuildUIInfo(int _index, string _keyString, string _labelText, string _path, int _price, int _cash, int _itemCount,
			int _firstIndex, int _secondIndex, int _resuiltIndex, int _fistCnt, int _secondCnt, int _resuiltCnt, int _typeIndex, int _isAuto, int _limitBuildingCount)
		{
			index = _index;
			keyString = _keyString;
			labelText = _labelText;
			path = _path;
			price = _price;
			cash = _cash;
			itemCount = _itemCount;				
			firstIdx = _firstIndex;
			secondIdx = _secondIndex;
			resuiltIdx = _resuiltIndex;
			firstCnt = _fistCnt;
			secondCnt = _secondCnt;
			resuiltCnt = _resuiltCnt;
			typeIndex = _typeIndex;	
			isAuto = _isAuto;
			limitBuildingCount = _limitBuildingCount;
		}
	}

	/// <summary>
	/// Taken from the Pay column by a plain cast, so values other than 1–3 give an unnamed enum
	/// value instead of an error.
	/// </summary>
	public enum ItemPayType
	{
		Gold = 1,
		Cash = 2,
		None = 3
	}

	/// <summary>
	/// Record for one Items.xml row. type holds the Index column, and GetItemInfo searches on it.
	/// </summary>
	public class ItemInfo
	{
		public int type;
		public string keyString;
		public string name;
		public string explanation;
		public ItemPayType payType;
		public int buyPrice;
		public bool isSell;
		public int sellPrice;
		public int sellType;
		public int useType;
		public bool isOverlap;
		public int effectType;
		public int effectPower;
		public Vector2 pos;
		public Vector3 rotate;
		public int imageType;
		public int scale;
		public int imageIndex;
		public float revisionPosY;
		public float revisionPosX;
		public string InvenText;
		public int TextY;
		public int TextX;
		public int TextColor;
		public int TextSize;
		
		public ItemInfo()
		{
		}
		public ItemInfo(int _type, string _keyString, string _name, string _explanation,int _payType, 
					int _buyPrice, bool _isSell, int _sellPrice, int _sellType, int _useType, bool _isOverlap,
					int _effectType, int _effectPower, Vector2 _pos, Vector3 _rotate, int _imageType, int _scale,
					int _imageIndex, float _revisionPosY, float _revisionPosX, string _InvenText, 
					int _TextY, int _TextX, int _TextColor, int _TextSize
				)
		{
			type = _type;
			keyString = _keyString;
			name  = _name;
			explanation = _explanation;
			payType = (ItemPayType)_payType;
			buyPrice = _buyPrice;
			isSell = _isSell;
			sellPrice = _sellPrice;
			sellType = _sellType;
			useType = _useType;
			isOverlap = _isOverlap;
			effectType = _effectType;
			effectPower = _effectPower;
			pos = _pos;
			rotate = _rotate;
			imageType = _imageType;
			scale = _scale;
			imageIndex = _imageIndex;
			revisionPosY = _revisionPosY;
			revisionPosX = _revisionPosX;
			InvenText = _InvenText;
			TextY = _TextY;
			TextX = _TextX;
			TextColor = _TextColor;
			TextSize = _TextSize;
		}
	}

	/// <summary>
	/// Record for one Equipments.xml row. payType uses the same plain cast as ItemInfo.
	/// </summary>
	public class EquipItemInfo
	{
		public int type;
		public string keyString;
		public string name;
		public string explanation;
		public ItemPayType payType;
		public int buyPrice;
		public int sellPrice;
		public int useType;
		public bool isOverlap;
		public string objectName;
		public string subObjectName;
		public int equipClass;
		public int equipPart;
		public int effectHp;
		public int effectAtk;
		public int effectDef;
		public Vector2 pos;
		public int imgIndex;
		
		public EquipItemInfo()
		{			
		}
		public EquipItemInfo(int _type, string _keyString, string _name, string _explanation, string _objectName, string _subObjectName,
					int _payType, int _buyPrice, int _sellPrice, int _useType, bool _isOverlap,
					int _equipClass, int _equipPart,
					int _effectHp, int _effectAtk, int _effectDef, Vector2 _pos, int _imgIndex)
		{
			type = _type;
			keyString = _keyString;
			name  = _name;
			explanation = _explanation;
			payType = (ItemPayType)_payType;
			buyPrice = _buyPrice;
			sellPrice = _sellPrice;
			useType = _useType;
			isOverlap = _isOverlap;
			equipClass = _equipClass;
			equipPart = _equipPart;
			effectHp = _effectHp;
			effectAtk = _effectAtk;
			effectDef = _effectDef;
			objectName = _objectName;
			subObjectName = _subObjectName;
			
			pos = _pos;
			imgIndex = _imgIndex;

		}
	}
	
	/// <summary>
	/// Shared by plantTable and workFarmTable. productIndex is -1 when the Product cell is "null".
	/// </summary>
	public class PlantInfo
	{
		public int typeIndex;
		public string keyString;
		public string labelText;
		public int productTime;
		public int decayTime;
		public int price;
		public int takeGold;
		public int exp;
		public int tech;
		public int level;
		public int productIndex;

		public PlantInfo()
		{		
		}
		public PlantInfo(int _typeIndex, string _keyString, string _labelText, int _productTime, int _decayTime,
			int _price, int _takeGold, int _exp, int _tech, int _level, int _productIndex)
		{
			typeIndex = _typeIndex;
			keyString = _keyString;
			labelText = _labelText;
			productTime = _productTime;
			decayTime = _decayTime;
			price = _price;
			takeGold = _takeGold;			
			exp = _exp;
			tech = _tech;
			level = _level;
			productIndex = _productIndex;
		}
	}

	/// <summary>
	/// Record for one Worker sheet row; xPos and yPos come from the X and Y columns.
	/// </summary>
	public class WorkerInfo
	{
		public int typeIndex;
		public string keyString;
		public string labelText;
		public string path;
		public int price;
		public int cash;
		public int level;
		public int isExist;
		
		public int xPos;
		public int yPos;
		
		public WorkerInfo()
		{		
		}
		public WorkerInfo(int _typeIndex, string _keyString, string _labelText, string _path, int _price, int _cash,
			int _level, int _xPos, int _yPos, int _isExist)
		{
			typeIndex = _typeIndex;
			keyString = _keyString;
			labelText = _labelText;
			path = _path;
			price = _price;
			cash = _cash;
			level = _level;
			xPos = _xPos;
			yPos = _yPos;
			isExist = _isExist;
		}
	}

	/// <summary>
	/// count comes from the available column, and workerLevel from worker.
	/// </summary>
	public class FarmsInfo
	{
		public int idx = 0;
		public int count = 0;
		public int level = 0;
		public int workerLevel = 0;

		public FarmsInfo()
		{		
		}
		public FarmsInfo(int _idx, int _count, int _level, int _worker)
		{
			idx = _idx;
			count = _count;
			level = _level;
			workerLevel = _worker;
		}
	}
	
	/// <summary>
	/// categoryIndex is the zero-based itemDataTable slot, that is, Category − 1.
	/// </summary>
	public class ItemImageInfo
	{
		public int index;
		public string tableName;
		public int categoryIndex;
		
		public ItemImageInfo(){}
		public ItemImageInfo(int _index, string _tableName, int _category)
		{
			index = _index;
			tableName = _tableName;
			categoryIndex = _category;
		}
	}
	
	/// <summary>
	/// Same layout as ItemImageInfo, used for equipment.
	/// </summary>
	public class EquipmentImageInfo
	{
		public int index;
		public string tableName;
		public int categoryIndex;
		
		public EquipmentImageInfo(){}
		public EquipmentImageInfo(int _index, string _tableName, int _category)
		{
			index = _index;
			tableName = _tableName;
			categoryIndex = _category;
		}
	}

	/// <summary>
	/// isImmediately is false only when the sheet cell is "0".
	/// </summary>
	public class DecoProductInfo
	{
		public int index;
		public string keyString;
		public int productTime;
		public int item1Index;
		public int item1Count;
		public int item1Rate;
		public int item2Index;
		public int item2Count;
		public int item2Rate;
		public bool isImmediately;
		public int exp;
		public int albaHeart;

		public DecoProductInfo(){}
		public DecoProductInfo(int _index, string _keyString, int _productTime, int _item1Index, int _item1Count, int _item1Rate ,
			int _item2Index, int _item2Count, int _item2Rate, bool _isImmediately, int _exp, int _albaHeart)
		{
			index = _index;
			keyString = _keyString;
			productTime= _productTime;
			item1Index = _item1Index;
			item1Count = _item1Count;
			item1Rate = _item1Rate;
			item2Index = _item2Index;
			item2Count = _item2Count;
			item2Rate = _item2Rate;
			isImmediately = _isImmediately;
			exp = _exp;
			albaHeart = _albaHeart;
		}		
	}

	/// <summary>
	/// item2Index and item3Index are -1 when the sheet cell is "null". itemTotalCount decides how
	/// SetBuildUIInfo lays out ingredients.
	/// </summary>
	public class FactoryProductInfo
	{
		public int index;
		public string keyString;
		public int item1Index;
		public int item1Count;
		public int item2Index;
		public int item2Count;
		public int item3Index;
		public int item3Count;
		public int itemTotalCount;
		public int gainItemIndex;
		public int gainItemCount;
		public int productTime;
		public int decayTime;
		public int exp;
		public int tech;
		public int level;
		public int albaHeart;

		public FactoryProductInfo(){}
		public FactoryProductInfo(int _index, string _keyString, int _item1Index, int _item1Count,
			int _item2Index, int _item2Count, int _item3Index, int _item3Count, int _itemTotalCount,
			int _gainItemIndex, int _gainItemCount, int _productTime, int _decayTIme, int _exp, int _tech, int _level, int _albaHeart)
		{
			index = _index;
			keyString = _keyString;
			item1Index = _item1Index;
			item1Count = _item1Count;
			item2Index = _item2Index;
			item2Count = _item2Count;
			item3Index = _item3Index;
			item3Count = _item3Count;
			itemTotalCount = _itemTotalCount;
			gainItemIndex = _gainItemIndex;
			gainItemCount = _gainItemCount;
			productTime = _productTime;
			decayTime = _decayTIme;
			exp = _exp;
			tech = _tech;
			level = _level;
			albaHeart = _albaHeart;
		}
	}

	/// <summary>
	/// damage comes from the Attack column and defence from Defence. The base equipment indices
	/// come from the BaseHelm, BaseArmor and BaseWeapon columns.
	/// </summary>
	public class HeroDataInfo
	{
		public int typeIndex;
		public string keyString;
		public string name;
		public int hp;
		public int damage;
		public int defence;
		public float attackSpeed;
		public int range;
		public int runSpeed;
		public float attackMinimumDamageRange;
		public float attackMaximumDamageRange;
		public int helmetIndex;
		public int armorIndex;
		public int weaponIndex;
		public string texture;
		public float skill1;
		public float skill2;
		
		public HeroDataInfo(){}
		public HeroDataInfo(int _typeIndex, string _keyString, string _name, int _hp, int _damage, int _defence, float _attackSpeed,
			int _range, int _runSpeed, float _attackMinimumDamageRange, float _attackMaximumDamageRange,
			int _helmetIndex, int _armorIndex, int _weaponIndex, string _texture,
			float _skill1, float _skill2)
		{
			typeIndex = _typeIndex;
			keyString = _keyString;
			name = _name;
			hp = _hp;
			damage = _damage;
			defence = _defence;
			attackSpeed = _attackSpeed;
			range = _range;
			runSpeed = _runSpeed;
			attackMinimumDamageRange = _attackMinimumDamageRange;
			attackMaximumDamageRange = _attackMaximumDamageRange;
			helmetIndex = _helmetIndex;
			armorIndex = _armorIndex;
			weaponIndex = _weaponIndex;
			texture = _texture;
			skill1 = _skill1;
			skill2 = _skill2;
		}
	}

	/// <summary>
	/// atk and def come from the AttackUpgradePrice and DefenceUpgradePrice columns.
	/// </summary>
	public class HeroUpgradeDataInfo
	{
		public int level;
		public int atk;
		public int def;
		public int limetedLv;
		
		public HeroUpgradeDataInfo(){}
		public HeroUpgradeDataInfo(int _level, int _atk, int _def, int _limetedLv)
		{
			level = _level;
			atk = _atk;
			def = _def;
			limetedLv = _limetedLv;
		}
	}

	/// <summary>
	/// One row of the ExperiencePoints sheet.
	/// </summary>
	public class UserExpDataInfo
	{
		public int level;
		public int nextExp;
		public int reward;
		
		public UserExpDataInfo(){}
		public UserExpDataInfo(int _level, int _nextExp, int _reward)
		{
			level = _level;
			nextExp = _nextExp;
			reward = _reward;
		}
	}

	/// <summary>
	/// The constructor takes realIndex before pageNum, which decides where the blacksmith and
	/// lumbermill loaders' last two arguments land.
	/// </summary>
	public class ProductRecipeInfo
	{
		public int index;
		public int classType;
		public string keyString;
		public int tech;
		public int level;
		public int item1Index;
		public int item1Count;
		public int item2Index;
		public int item2Count;
		public int item3Index;
		public int item3Count;
		public int productItemIndex;
		public int successRate;
		public string sceneName1;
		public string sceneName2;
		public string sceneName3;
		public int cash;
		public Vector2 pos;
		public int pageNum;
		public int realIndex;
		public ProductRecipeInfo()
		{
		}
		public ProductRecipeInfo(int _index, int _classType, string _keyString, int _tech, int _level, int _item1Index,
			int _item1Count, int _item2Index, int _item2Count, int _item3Index, int _item3Count, int _productItemIndex, int _successRage,
			string _sceneName1, string _sceneName2, string _sceneName3, int _cash, 
			Vector2 _pos, int _realIndex, int _pageNum)
		{
			index = _index;
			classType = _classType;
			keyString = _keyString;
			tech = _tech;
			level = _level;
			item1Index = _item1Index;
			item1Count = _item1Count;
			item2Index = _item2Index;
			item2Count = _item2Count;
			item3Index = _item3Index;
			item3Count = _item3Count;
			productItemIndex = _productItemIndex;
			successRate = _successRage;
			sceneName1 = _sceneName1;
			sceneName2 = _sceneName2; 
			sceneName3 = _sceneName3;
			cash = _cash;
			pos = _pos;
			realIndex = _realIndex;
			pageNum = _pageNum;
		}
	}

	/// <summary>
	/// There is no parameterless constructor, so the miss value is built explicitly with index -1.
	/// </summary>
	public class StructureAnimInfo
	{
		public int index;
		public string keyString;
		public string idle;
		public string make;
		
		public StructureAnimInfo(int _index, string _keyString, string _idle, string _make)
		{
			index = _index;
			keyString = _keyString;
			idle = _idle;
			make = _make;
		}
	}
	
	/// <summary>
	/// Numbers stored for each name that GetTypeFromString accepts; None is returned for any other
	/// string.
	/// </summary>
	public enum StructureType
	{
		None = 0,
		Basic = 1,
		BasicObject = 2,
		Farming = 3,
		Industry = 4,
		Deco = 5,
		DecoObject = 6,
		SeaDeco = 7,
		Stamp = 8,
		Work = 9
	}

	/// <summary>
	/// Farming starts at 0, and the rest count up: Industry 1, Deco 2, Deco2 3.
	/// </summary>
	public enum ShopType
	{
		Farming = 0,
		Industry,
		Deco,
		Deco2
	}
	
	/// <summary>
	/// Packs ten rates into success[0..9] in argument order.
	/// </summary>
	public class SuccessRate
	{
		public int[] success = null;
		public SuccessRate(int rate0, int rate1, int rate2, int rate3, int rate4, 
			int rate5, int rate6, int rate7, int rate8, int rate9)
		{
			success = new int[10];
			success[0] = rate0;
			success[1] = rate1;
			success[2] = rate2;
			success[3] = rate3;
			success[4] = rate4;
			success[5] = rate5;
			success[6] = rate6;
			success[7] = rate7;
			success[8] = rate8;
			success[9] = rate9;
		}
	}

	/// <summary>
	/// helpMsg holds pages of lines as built by LoadQuestDataInfo. The miss value from the getters
	/// has null lists and QuestType.Max.
	/// </summary>
	public class QuestDataInfo
	{
		public int index;
		public string name;
		public string title;
		public List<string> startMsg;
		public List<string> resultMsg;
		public List<string> failMsg;
		public int requireCount;
		public int rewardExp;
		public int rewardGold;
		public int rewardHeart;
		public int nextQuestIndex;
		public QuestType questType;
		public List<int> questItemIdxList;
		public int requireLevel;
		public List<string>[] helpMsg;
		
		public QuestDataInfo(int _questIdx, string _name, string _title, List<string> _startMsg, List<string> _resultMsg, List<string> _failMsg, 
		                     int _requireCount,  int _rewardExp, int _rewardGold, int _rewardHeart, List<string>[] _helpMsg , 
		                     int _nextQuestIndex, QuestType _questType, List<int> _questItemIndex, int _requireLevel)
		{
			index = _questIdx;
			name = _name;
			title = _title;
			startMsg = _startMsg;
			resultMsg = _resultMsg;
			failMsg = _failMsg;
			requireCount = _requireCount;
			rewardExp = _rewardExp;
			rewardGold = _rewardGold;
			rewardHeart = _rewardHeart;
			nextQuestIndex = _nextQuestIndex;
			questType = _questType;
			questItemIdxList = _questItemIndex;
			requireLevel = _requireLevel;
			helpMsg = _helpMsg;
		}
	}

	/// <summary>
	/// Shared by the pearl and event-pack tables. Because of the loaders' argument order, persent
	/// holds SalePercent and explainType holds infotype.
	/// </summary>
	public class StoreInfo
	{
		public int index;
		public string title;
		public string price;
		public string price1;
		public int type;
		public int infomation;
		public int explanation;
		public Vector2 imagePos;
		public int typeIndex;
		public int albaCoupon;
		public int selltype;
		public int imageIndex;
		public int persent;
		public int explainType;
		public string productID;
		public int MinLevel;
		public int MaxLimit;
		public int PlusOne;
		public int buy;	// TableStructure.Shop_Pearl.Buy

		public string CountryCode;
		
		public StoreInfo(){}
		public StoreInfo(int _index, 
		                 string _CountryCode,
		                 string _title,
		                 string _price, 
		                 string _price1, 
		                 int _type, 
		                 int _infomation, 
		                 int _explanation, 
		                 int _buy, 
		                 Vector2 _imagePos, 
		                 int _typeIndex, 
		                 int _albaCoupon, 
		                 int _selltype, 
		                 int _imageIndex, 
		                 int _persent, 
		                 int _explainType, 
		                 string _productID,
		                 int _MinLevel,
		                 int _MaxLimit,
		                 int _PlusOne
		                 )
		{
			index = _index;
			CountryCode = _CountryCode;
			title = _title;
			price = _price;
			price1 = _price1;
			type = _type;
			infomation = _infomation;
			explanation = _explanation;
			imagePos = _imagePos;
			typeIndex = _typeIndex;
			albaCoupon = _albaCoupon;
			selltype = _selltype;
			imageIndex = _imageIndex;
			persent = _persent;
			explainType = _explainType;
			productID = _productID;
			MinLevel = _MinLevel;
			MaxLimit = _MaxLimit;
			PlusOne = _PlusOne;
			buy = _buy;
		}
	}

	/// <summary>
	/// Built from presents.xml; there is no parameterless constructor.
	/// </summary>
	public class GiftInfo
	{
		public int index;
		public int itemIndex;
		public string keyString;
		public string name;
		
		public GiftInfo(int _index, int _itemIndex, string _keyString, string _name)
		{
			index = _index;
			itemIndex = _itemIndex;
			keyString = _keyString;
			name = _name;
		}
	}
	
	/// <summary>
	/// Font colour is stored as separate 0–255 channels; the getters' miss value uses white.
	/// </summary>
	public class MiniProfileInfo
	{
		public int index;
		public string keyString;
		public int buyType;
		public int price;
		public int salePercent;
		public int fontR;
		public int fontG;
		public int fontB;
		public int positionX;
		public int pearlX;
		public int intimateY;
		
		public MiniProfileInfo(
			int _index, 
			string _keyString,
			int _buyType,
			int _price,
			int _salePercent,
			int _fontR,
			int _fontG,
			int _fontB,
			int _positionX,
			int _pearlX,
			int _intimateY
			)
		{
			index = _index;
			keyString = _keyString;
			buyType = _buyType;
			price = _price;
			salePercent = _salePercent;
			fontR = _fontR;
			fontG = _fontG;
			fontB = _fontB;
			positionX = _positionX;
			pearlX = _pearlX;
			intimateY = _intimateY;
		}
	}
	#endregion
}
