/*
 * Builds small GameObject hierarchies by hand, adds the AutoWear and ScrollListItem components,
 * runs one EngineHost.Step and checks what each component changed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The two 002_part controls that only prefabs use, set up as a prefab would and run on the frame loop.
public class PartsTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	[Fact]
	public void AutoWearBindsThePartToTheNamedBonesOfItsSkeleton()
	{
		EngineHost.Reset();
		Transform hero = new GameObject("Hero").transform;
		Child("Head", Child("Spine", hero));
		GameObject part = Child("Helmet", hero).gameObject;
		SkinnedMeshRenderer skin = part.AddComponent<SkinnedMeshRenderer>();
		part.AddComponent<AutoWear>().BoneNames = new[] { "Spine", "Head", "Tail" };
		EngineHost.Step();
		// Bones come back in BoneNames order. Head is found even though it sits under Spine rather
		// than directly under Hero, and Tail has no transform, so its slot is null.
		Assert.Equal(new[] { "Spine", "Head", null }, skin.bones.Select(b => b == null ? null : b.name));
	}

	[Fact]
	public void ScrollListItemPicksTheItemAtTheCentre()
	{
		EngineHost.Reset();
		ScrollListItem list = new GameObject("Carousel").AddComponent<ScrollListItem>();
		list.viewableArea = new Vector2(300f, 100f);
		for (int i = 0; i < 3; i++)
		{
			UIListItemContainer item = new GameObject("Item" + i).AddComponent<UIListItemContainer>();
			item.Data = i;
			list.AddItem(item);
			item.transform.localPosition = new Vector3((i - 1) * 120f, 0f, 0f);
			item.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		}
		EngineHost.Step();
		// Only Item1, at x = 0 in the centre, is scaled up to 1, while the items at -120 and 120
		// keep 0.8; ObjData then holds that item's Data, 1.
		Assert.Equal(new[] { 0.8f, 1f, 0.8f }, list.items.Select(it => it.transform.localScale.x));
		Assert.Equal(1, list.ObjData);
		Assert.True(list.isUpdate);
	}
}
