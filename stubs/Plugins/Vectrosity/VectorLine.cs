// Stand-in for the Vectrosity plug-in (1.x/2.x static API): a line of points with its own GameObject.
// Compiled into Assembly-CSharp (it uses the game's LineType/Joins enums); drawing does nothing.
using UnityEngine;

public class VectorLine
{
	public string name;
	public Vector3[] points3;
	public Color color;
	public Material material;
	public float lineWidth;
	public LineType lineType;
	public Joins joins;
	public GameObject vectorObject;
	public bool active = true;

	public VectorLine (string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
	{
		this.name = name;
		points3 = points;
		this.color = color;
		this.material = material;
		lineWidth = width;
		this.lineType = lineType;
		this.joins = joins;
		vectorObject = new GameObject(name);
	}
}
