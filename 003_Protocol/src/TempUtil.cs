using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 여러 곳에서 쓰는 작은 도우미 함수 모음.
public static class TempUtil
{
	private const string visitDayKey = "VisitDay";
	private const string visitArrayKey = "VisitArray";
	private static List<long> visitList = null;

	/// <summary>
	/// Pearls to finish the remaining time at once: one per started hour, e.g. 3601 s costs 2.
	/// Nothing left costs nothing.
	/// </summary>
	public static int GetPerlCount(double remainTime)
	{
		if (remainTime <= 0)
			return 0;
		return (int)Math.Ceiling(remainTime / 3600.0);
	}

	// Calls action once after delay seconds, on the persistent scene controller.
	public static void StartCoroutine(Action action, float delay)
	{
		GlobalSceneController.instance.StartCoroutine(DelayCall(action, delay));
	}

	private static IEnumerator DelayCall(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (action != null)
			action();
	}

	public static void Wlog(string text)
	{
		Debug.Log(text);
	}

	// Touch 0 reaches the engine as mouse button 0.
	public static bool GetTouchDown(int index)
	{
		return Input.GetMouseButtonDown(index);
	}

	public static bool GetTouchUp(int index)
	{
		return Input.GetMouseButtonUp(index);
	}

	public static bool GetTouch(int index)
	{
		return Input.GetMouseButton(index);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static void SetLayerWithChildren(GameObject obj, int layer)
	{
		obj.layer = layer;
		for (int i = 0; i < obj.transform.GetChildCount(); ++i)
		{
			SetLayerWithChildren(obj.transform.GetChild(i).gameObject, layer);
		}
	}

	public static Color RGB255ToFloat(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	// The object's parent, or the object itself at the top.
	public static GameObject GetParent(GameObject obj)
	{
		if (obj.transform.parent == null)
			return obj;
		return obj.transform.parent.gameObject;
	}

	/// <summary>
	/// True when this friend's land was visited today. The list is kept in PlayerPrefs with its
	/// date and starts empty on a new day.
	/// </summary>
	public static bool IsTodayVisit(long fidx)
	{
		return GetVisitList().Contains(fidx);
	}

	public static void addVisitArray(long fidx)
	{
		List<long> list = GetVisitList();
		if (list.Contains(fidx))
			return;
		list.Add(fidx);

		PlayerPrefs.SetString(visitDayKey, DateTime.Now.ToString("yyyyMMdd"));
		PlayerPrefs.SetString(visitArrayKey, string.Join(",", list.ConvertAll(x => x.ToString()).ToArray()));
		PlayerPrefs.Save();
	}

	private static List<long> GetVisitList()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (visitList == null || PlayerPrefs.GetString(visitDayKey, string.Empty) != today)
		{
			visitList = new List<long>();
			if (PlayerPrefs.GetString(visitDayKey, string.Empty) == today)
			{
				foreach (string idx in PlayerPrefs.GetString(visitArrayKey, string.Empty).Split(','))
				{
					if (idx.Length > 0)
						visitList.Add(long.Parse(idx));
				}
			}
		}
		return visitList;
	}
}
