/// <summary>
/// Layers of the UI cameras. GUICamera is the EZ GUI 2D camera's layer, the one
/// LayerMask.NameToLayer("EzGui") names; the numbered layers 8 to 15 are taken by the land (8 build
/// preview, 9 ground, 10 sea and heroes, 15 board tooltips).
/// </summary>
public enum UILAYER
{
	GUICamera = 16
}
