using UnityEngine;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// 한정적으로 건축을 제한하기 위한 매니저 --> 거주지, 지휘소, 발전소
/// </summary>
public class LimitBuildMgr : Singleton<LimitBuildMgr>{

	/// <summary>
	/// The member list. 건축의 제한값 리스트
	/// </summary>
	private Dictionary<string, int> mBuildCountList;

	/// <summary>
	/// 초기화 함수.
	/// </summary>
	private LimitBuildMgr(){
		// The constructor is private, so instances come only through Singleton; the null check
		// keeps any existing list.
		if (mBuildCountList == null) 
		{
			mBuildCountList = new Dictionary<string, int> ();
		}
	}

	/// <summary>
	/// key스트링으로 해당 건축물의 갯수를 가져온다.
	/// </summary>
	/// <returns>The count.</returns>
	/// <param name="keyString">Key string.</param>
	public int GetCount(string keyString)
	{
		if(mBuildCountList.ContainsKey(keyString))
		{
			return mBuildCountList[keyString];
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// 농장 갯수 구하기.
	/// </summary>
	/// <returns>The farm count.</returns>
	public int GetFarmCount()
	{
		int num = 0;
		// The farm total counts both "farm01" and "magicfarm"; a key never added contributes 0.
		if(mBuildCountList.ContainsKey("farm01"))
		{
			num += mBuildCountList["farm01"];
		}

		if(mBuildCountList.ContainsKey("magicfarm"))
		{
			num += mBuildCountList["magicfarm"];
		}
		return num;
	}

	/// <summary>
	/// 값을 초과하는지 확인한 후 초과 했을 경우 true . 초과 안했을 경우 false
	/// </summary>
	/// <returns><c>true</c>, if build was checked, <c>false</c> otherwise.</returns>
	/// <param name="keyString">Key string.</param>
	/// <param name="count">Count.</param>
	public bool CheckBuild(string keyString, int count)
	{
		if(!mBuildCountList.ContainsKey(keyString))
		{
			return false;
		}
        if(count > mBuildCountList[keyString])
        {
            return true;
        }

		return false;
	}

	/// <summary>
	/// 해당 스트링의 카운트가 1개증가 한다.
	/// </summary>
	/// <param name="keyString">Key string.</param>
	public void AddBuildCount(string keyString)
	{
		// The first add of a key stores 1, so GetCount reports 0 before any add.
		if(mBuildCountList.ContainsKey(keyString))
		{
			mBuildCountList[keyString] ++;
		}
		else
		{
			mBuildCountList.Add(keyString, 1);
		}
	}

	/// <summary>
	/// 해당 스트링의 카운트가 1개 감소한다.
	/// </summary>
	/// <param name="keyString">Key string.</param>
	public void SubBuildCount(string keyString)
	{
		// Unknown keys are ignored. Known keys are not clamped, so repeated calls can take a count
		// below zero.
		if(mBuildCountList.ContainsKey(keyString))
		{
			mBuildCountList[keyString] --;
		}
	}


	/// <summary>
	/// 저장된 건물 리스트를 클리어해준다. 
	/// </summary>
	public void Clear()
	{
		// Empties the counts without replacing the dictionary, so GetCount returns 0 for every key
		// afterward.
		mBuildCountList.Clear();
	}
}
