using System;
using UnityEngine;
using Xunit;

// Rules that jobs rest on: the production countdown and its texts, the building-placement grid,
// and the crafting replay.
public class RulesTests
{
	[Fact]
	public void CustomTimer_CountsDownBothWaysAndStopsAtZero()
	{
		CustomTimer timer = new CustomTimer(120);

		Assert.True(timer.CalcTime(30f));
		Assert.Equal(90, timer.totalTime);
		Assert.Equal(0.75f, timer.fProgress);
		Assert.Equal("1m 30s", timer.GetStringTime());

		// Decay passes a negated delta and still counts down (FarmInfo.GrowDownPlantUpdateMode).
		Assert.True(timer.CalcTime(-60.0));
		Assert.Equal(30, timer.totalTime);

		Assert.False(timer.CalcTime(45f));
		Assert.Equal(0, timer.totalTime);
		Assert.Equal("0s", timer.GetStringTime());

		timer.Reset();
		Assert.Equal(120, timer.totalTime);
	}

	[Fact]
	public void CustomTimer_TimeStrings()
	{
		Assert.Equal("45s", CustomTimer.GetStringTime(45));
		Assert.Equal("1h 2m", CustomTimer.GetStringTime(3725));
		Assert.Equal("2d 1h", CustomTimer.GetStringTime(2 * 86400 + 3600 + 59));

		Assert.Equal("1h 30m", CustomTimer.GetStringTime(5400, CustomTimer.ResultStringType.Shop));
		Assert.Equal("1h", CustomTimer.GetStringTime(3600, CustomTimer.ResultStringType.Shop));
		Assert.Equal("02:15", CustomTimer.GetStringTime(135, CustomTimer.ResultStringType.BattleTime));
		Assert.Equal("23:59:59", CustomTimer.GetStringTime(86399, CustomTimer.ResultStringType.Battle));

		DateTime local = CustomTimer.ConvertFromUnixTimestamp(1000000000L);
		Assert.Equal(new DateTime(2001, 9, 9, 1, 46, 40, DateTimeKind.Utc), local.ToUniversalTime());
		Assert.Equal(1000000000.0, CustomTimer.ConvertToUnixTimestamp(local));
	}

	// A 4x4 building at the origin, placed the way LandMgr.MakeCollide and IsCollide use the grid:
	// tests use the footprint one unit smaller, on the 0.5 snap grid.
	[Fact]
	public void CollideMgr_PlacedBuildingBlocksOverlapButNotTouch()
	{
		EngineHost.Reset();
		CollideMgr grid = ManagerBase<CollideMgr>.instance;
		GameObject house = new GameObject("house");
		house.transform.position = new Vector3(0f, 0.04f, 0f);
		GameObject flower = new GameObject("flower");
		flower.transform.position = new Vector3(-6f, 0.04f, 0f);
		Triple<GameObject, Vector2, bool>[] list = {
			new Triple<GameObject, Vector2, bool>(house, new Vector2(4f, 4f), false),
			new Triple<GameObject, Vector2, bool>(flower, new Vector2(1f, 1f), true)
		};

		grid.MakeTable(false, 0.5f, list);
		grid.RefreshCell(list);

		Assert.Equal(-6.5f, grid.cellRect.x);
		Assert.Equal(2f, grid.cellRect.xMax);

		Vector2 size = new Vector2(3f, 3f);
		Assert.False(grid.IsCell(new Vector3(4f, 0.04f, 0f), size));		// edges touch
		Assert.True(grid.IsCell(new Vector3(3.5f, 0.04f, 0f), size));		// half a unit inside
		Assert.Equal(1, grid.GetCrash());									// step back along x
		Assert.Equal(1f, grid.GetCrashPosX());								// one column, LandMgr steps 0.5
		Assert.True(grid.IsCell(new Vector3(0f, 0.04f, 0f)));

		// Workers pass over decorations, placement does not.
		Assert.True(grid.IsCell(new Vector3(-6f, 0.04f, 0f)));
		Assert.False(grid.IsCell(new Vector3(-6f, 0.04f, 0f), false));

		// A building being moved does not collide with its own old footprint.
		grid.AddIgnoreList(house);
		grid.RefreshCell(list);
		Assert.False(grid.IsCell(new Vector3(0f, 0.04f, 0f), size));
		grid.RemoveIgnoreList(house);
		grid.RefreshCell(list);
		Assert.True(grid.IsCell(new Vector3(0f, 0.04f, 0f), size));
	}

	// The server sends the craft's success and fail step counts (ten fill a bar); the popup replays
	// them step by step, the side with more steps left moving more often.
	[Fact]
	public void CreateSimulator_ReplaysServerResultWithItsOdds()
	{
		CreateSimulator sim = new CreateSimulator(0, 0);
		sim.Init(10, 4);
		for (int i = 0; i < 20; ++i) sim.Step();
		Assert.Equal(10, sim.success);
		Assert.Equal(4, sim.fail);

		sim.Init(6, 10);
		for (int i = 0; i < 20; ++i) sim.Step();
		Assert.Equal(6, sim.success);
		Assert.Equal(10, sim.fail);

		int firstSuccess = 0;
		for (int run = 0; run < 2000; ++run)
		{
			sim.Init(9, 1);
			sim.Step();
			firstSuccess += sim.success;
		}
		Assert.InRange(firstSuccess / 2000f, 0.85f, 0.95f);
	}
}
