/// <summary>
/// Building kinds as compared with StructureInfo.buildingType.
/// </summary>
public class BuildingInfoTable
{
	public enum Type
	{
		Union = (int)TableInfo.StructureType.Industry,		// 조합(공장) 건물
	}
}
