/// <summary>
/// Scene layers. StructureCollider is the land layer that buildings stand on (the layer 9 that
/// LandMgr picks the ground with).
/// </summary>
public enum eLayer
{
	StructureCollider = 9
}
