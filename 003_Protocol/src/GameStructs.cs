/*
 * Plain value structs that bundle game data. Three of them pair a table index, and in two cases a
 * level, with a TableInfo row. The rest hold numbers and display strings for data panels, plants,
 * item counts and workers. Being structs, they are copied on assignment, but an array field such
 * as coininfo is shared between copies rather than duplicated.
 */
using UnityEngine;

public struct CropsInfo
{
    public int index;
    public TableInfo.PlantInfo info;
}

public struct LevelInfo
{
    public int index;
    public int level;
    public TableInfo.BuildUIInfo info;
}

public struct SmithyLevelInfo
{
    public int index;
    public int level;
    public TableInfo.ProductRecipeInfo info;
}

/// <summary>
/// With this many fields, every assignment or by-value pass copies all of them at once.
/// </summary>
public struct DATAINFO
{
    public int level;
    public int info;
    public int cashType;
    public int index;
    public int itemCount;
    public int first;
    public int second;
    public int result;
    public string keyString;
    public string title;
    public string timeinfo;
    public string[] coininfo;
    public string infomation;
    public int firstCnt;
    public int secondCnt;
    public int resultCnt;
    public int maxBuild;
    public string time;
    public string coin;
    public string exp;
    public string albaheart;
    public string albaExp;
    public string albaGold;
    public bool isAuto;
    public bool isFarm;
    public float revisionPosY;
    public int persent;
    public int limitBuildingCount;
}

/// <summary>
/// Prices, sell price and experience are kept as strings, while level, productTime and imageIndex
/// are ints.
/// </summary>
public struct PLANTINFO
{
    public int typeIndex;
    public int index;
    public string price;
    public string sellprice;
    public string exp;
    public string name;
    public int level;
    public int productTime;
    public int imageIndex;
    public Vector2 itemPos;
}

/// <summary>
/// isShortage is a stored flag and is not derived from the two counts beside it.
/// </summary>
public struct REQUIRE_COUNTINFO
{
    public int mHaveCount;
    public int mRequireCount;
    public bool isShortage;
}

public struct WORKERINFO
{
    public int index;
    public int cash;
    public int price;
    public string name;
    public int level;
    public int xPos;
    public int yPos;
    public int exist;
    public string path;
}
