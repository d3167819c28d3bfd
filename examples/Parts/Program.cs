// Example: what a prefab does with the two controls of 002_part (AutoWear, ScrollListItem), built in code and run
// for a few frames on the engine stand-in's frame loop.
//   dotnet run --project examples/Parts
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	public static void Main()
	{
		// A hero's skeleton and a worn part under it whose bones are named, one of them missing from the skeleton.
		Transform hero = new GameObject("Hero").transform;
		Child("Bip01 Head", Child("Bip01 Spine", Child("Bip01 Pelvis", hero)));
		GameObject helmet = Child("Helmet", hero).gameObject;
		SkinnedMeshRenderer skin = helmet.AddComponent<SkinnedMeshRenderer>();
		helmet.AddComponent<AutoWear>().BoneNames = new[] { "Bip01 Spine", "Bip01 Head", "Bip01 Tail" };

		// A carousel 300 wide with three items 120 apart, the second at its centre; items rest at the small size.
		ScrollListItem list = new GameObject("Carousel").AddComponent<ScrollListItem>();
		list.viewableArea = new Vector2(300f, 100f);
		for (int i = 0; i < 3; i++)
		{
			UIListItemContainer item = new GameObject("Item" + i).AddComponent<UIListItemContainer>();
			item.Data = "item " + i;
			list.AddItem(item);
			item.transform.localPosition = new Vector3((i - 1) * 120f, 0f, 0f);
			item.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		}

		for (int f = 0; f < 3; f++) EngineHost.Step();

		Console.WriteLine("[AutoWear] " + helmet.name + " bound to: " + string.Join(", ", skin.bones.Select(b => b == null ? "none" : b.name)));
		Console.WriteLine("[ScrollListItem] item scales: " + string.Join(", ", list.items.Select(it => it.gameObject.name + " " + it.transform.localScale.x)));
		Console.WriteLine("[ScrollListItem] picked: " + list.ObjData + " (isUpdate " + list.isUpdate + ")");
	}
}
