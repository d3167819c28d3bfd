using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Building-placement grid of the land. Grid points lie every cellSize world units on x and z (0.5,
/// the step LandMgr snaps positions to). Every tagged object marks the points under its footprint,
/// edges included, centred on its position. A test area touching a point that is marked counts as
/// a collision, so LandMgr tests one unit less than a building's size to let neighbours touch.
/// </summary>
public class CollideMgr : ManagerBase<CollideMgr>
{
	private const int BUILDING = 1;
	private const int DECORATION = 2;

	private float cellSize = 0.5f;
	private bool isDebug = false;
	private GameObject debugRoot = null;

	// (column, row) -> BUILDING or DECORATION
	private Dictionary<long, int> cells = new Dictionary<long, int>();
	private List<GameObject> ignoreList = new List<GameObject>();

	private int crash = 0;
	private int crashX = 0;
	private int crashY = 0;

	// Area (x, z) covered by the objects the table was made from.
	public Rect cellRect;

	public void AddIgnoreList(GameObject obj)
	{
		if (!ignoreList.Contains(obj))
			ignoreList.Add(obj);
	}

	public void RemoveIgnoreList(GameObject obj)
	{
		ignoreList.Remove(obj);
	}

	/// <summary>
	/// Starts a new table with the given cell size; cellRect becomes the rectangle around all
	/// footprints in the list.
	/// </summary>
	public void MakeTable(bool _isDebug, float _cellSize, Triple<GameObject, Vector2, bool>[] list)
	{
		isDebug = _isDebug;
		cellSize = _cellSize;
		cells.Clear();

		bool first = true;
		foreach (Triple<GameObject, Vector2, bool> item in list)
		{
			if (item == null || item.first == null)
				continue;
			Vector3 pos = item.first.transform.position;
			Rect rect = Rect.MinMaxRect(pos.x - item.second.x * 0.5f, pos.z - item.second.y * 0.5f, pos.x + item.second.x * 0.5f, pos.z + item.second.y * 0.5f);
			if (first)
				cellRect = rect;
			else
				cellRect = Rect.MinMaxRect(Mathf.Min(cellRect.x, rect.x), Mathf.Min(cellRect.y, rect.y), Mathf.Max(cellRect.xMax, rect.xMax), Mathf.Max(cellRect.yMax, rect.yMax));
			first = false;
		}
	}

	// Marks the footprints of the listed objects again; objects on the ignore list are left out.
	public void RefreshCell(Triple<GameObject, Vector2, bool>[] list)
	{
		cells.Clear();
		foreach (Triple<GameObject, Vector2, bool> item in list)
		{
			if (item == null || item.first == null || ignoreList.Contains(item.first))
				continue;

			Vector3 pos = item.first.transform.position;
			int minX, maxX, minY, maxY;
			GetRange(pos, item.second, out minX, out maxX, out minY, out maxY);
			for (int x = minX; x <= maxX; ++x)
			{
				for (int y = minY; y <= maxY; ++y)
				{
					// A building outranks a decoration on a shared point.
					long key = Key(x, y);
					if (!cells.ContainsKey(key) || !item.third)
						cells[key] = item.third ? DECORATION : BUILDING;
				}
			}
		}

		if (isDebug)
			ShowCells();
	}

	public bool IsCell(Vector3 pos, Vector2 size)
	{
		return IsCell(pos, size, true);
	}

	/// <summary>
	/// True when the area of the given size centred on pos touches a marked point. Decorations
	/// count only when withDecoration is set. On a collision the overlap is kept for GetCrash.
	/// </summary>
	public bool IsCell(Vector3 pos, Vector2 size, bool withDecoration)
	{
		int minX, maxX, minY, maxY;
		GetRange(pos, size, out minX, out maxX, out minY, out maxY);

		int hitMinX = int.MaxValue, hitMaxX = int.MinValue, hitMinY = int.MaxValue, hitMaxY = int.MinValue;
		for (int x = minX; x <= maxX; ++x)
		{
			for (int y = minY; y <= maxY; ++y)
			{
				if (IsBlocked(x, y, withDecoration))
				{
					hitMinX = System.Math.Min(hitMinX, x);
					hitMaxX = System.Math.Max(hitMaxX, x);
					hitMinY = System.Math.Min(hitMinY, y);
					hitMaxY = System.Math.Max(hitMaxY, y);
				}
			}
		}

		if (hitMinX == int.MaxValue)
		{
			crash = crashX = crashY = 0;
			return false;
		}

		crashX = hitMaxX - hitMinX + 1;
		crashY = hitMaxY - hitMinY + 1;
		crash = crashX < crashY ? 1 : (crashY < crashX ? 2 : 0);
		return true;
	}

	// A single point: the grid point nearest to pos.
	public bool IsCell(Vector3 pos)
	{
		return IsCell(pos, true);
	}

	public bool IsCell(Vector3 pos, bool withDecoration)
	{
		return IsBlocked(Mathf.FloorToInt(pos.x / cellSize + 0.5f), Mathf.FloorToInt(pos.z / cellSize + 0.5f), withDecoration);
	}

	/// <summary>
	/// Axis of the last collision's smaller overlap: 1 along x, 2 along z, 0 when both are the same.
	/// </summary>
	public int GetCrash()
	{
		return crash;
	}

	// Overlap of the last collision along x, in cells.
	public float GetCrashPosX()
	{
		return crashX;
	}

	// Overlap of the last collision along z, in cells.
	public float GetCrashPosY()
	{
		return crashY;
	}

	private bool IsBlocked(int x, int y, bool withDecoration)
	{
		int value;
		if (!cells.TryGetValue(Key(x, y), out value))
			return false;
		return value == BUILDING || withDecoration;
	}

	// Grid points inside pos +- size / 2, edges included.
	private void GetRange(Vector3 pos, Vector2 size, out int minX, out int maxX, out int minY, out int maxY)
	{
		const float eps = 0.001f;
		minX = Mathf.CeilToInt((pos.x - size.x * 0.5f) / cellSize - eps);
		maxX = Mathf.FloorToInt((pos.x + size.x * 0.5f) / cellSize + eps);
		minY = Mathf.CeilToInt((pos.z - size.y * 0.5f) / cellSize - eps);
		maxY = Mathf.FloorToInt((pos.z + size.y * 0.5f) / cellSize + eps);
	}

	private static long Key(int x, int y)
	{
		return ((long)x << 32) | (uint)y;
	}

	// Debug view: a small cube on each marked point.
	private void ShowCells()
	{
		if (debugRoot != null)
			Object.Destroy(debugRoot);
		debugRoot = new GameObject("CollideCells");
		foreach (long key in cells.Keys)
		{
			GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			cube.transform.parent = debugRoot.transform;
			cube.transform.position = new Vector3((int)(key >> 32) * cellSize, 0.05f, (int)key * cellSize);
			cube.transform.localScale = Vector3.one * cellSize * 0.5f;
		}
	}
}
