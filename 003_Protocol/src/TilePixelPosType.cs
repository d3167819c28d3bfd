/// <summary>
/// Image index ranges. Item images above ITEM are package images fetched over the network
/// (MtrlMgr.ItemSetTexture), which use the whole texture.
/// </summary>
public enum TilePixelPosType
{
	ITEM = 64000
}
