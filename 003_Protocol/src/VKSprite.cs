/*
 * Names one rectangular pixel area inside a material's texture.
 */
using UnityEngine;

public class VKSprite
{
	public string key;
	public Rect area;
	public Material material;
	
	public VKSprite(string _key, Rect _area, Material _mat)
	{
		key = _key;
		area = _area;
		material = _mat;
	}
}
