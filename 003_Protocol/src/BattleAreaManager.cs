/*
 * Holds the walkable battle area as axis-aligned rectangles on the XZ plane and picks movement
 * destinations inside them. Init reads the rectangles once from scene objects named GuideRect1,
 * GuideRect2 and so on, then destroys those objects. The query methods read the arrays Init fills,
 * so Init must run first. The singleton creates its own GameObject on first access.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleAreaManager : MonoBehaviour
{
	public struct BattleBoundBase
	{
		public Rect			rect;
		/// <summary>
		/// Indices of every other bound, parallel to otherBoundDir. Both arrays have boundsCount -
		/// 1 entries.
		/// </summary>
		public int[]		adjacencyBoundIndex;
		public Vector3[]	otherBoundDir;
	}
	
	public int			boundsCount;
	public BattleBoundBase[]	guideBounds;
	public Vector3[]	boundPositions;

	private static BattleAreaManager instance;
	public static BattleAreaManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("BattleAreaManager");
				instance = go.AddComponent<BattleAreaManager>();
			}	
			return instance;
		}
		private set { }
	}
	
	public void Destroy()
	{
		Destroy(this.gameObject);
	}
	
	public void Init()
	{
		// 움직일 영역 체크
		int i = 1;
		List<GameObject> guideBoundsObject = new List<GameObject>();
		// Numbering starts at 1 and stops at the first missing name, so a gap in the sequence
		// hides every later guide.
		while(i != -1)
		{
		   GameObject guide = GameObject.Find("GuideRect" +i);
		   if(guide == null){
		      i = -1;
		      break;
		   }
		   guideBoundsObject.Add(guide);
		   i++;
		}
		
		// With fewer than two guides the arrays stay unset, since each bound needs at least one
		// other bound to move toward.
		if(guideBoundsObject.Count <= 1)
		{
		   Debug.LogError(string.Empty);
		   return;
		}
		
		boundsCount = guideBoundsObject.Count;
		guideBounds = new BattleBoundBase[boundsCount];
		boundPositions = new Vector3[boundsCount];
		
		// 자신외 Bounds 방향 벡터
		Vector3[] otherBoundDirs = new Vector3[boundsCount-1];
		
		for(int j=0;j<boundsCount;j++)
		{
			Transform tr = guideBoundsObject[j].transform;
			boundPositions[j] = tr.position;
			// Position is the centre and localScale the size. A guide at x 10, z 20 with scale 4
			// by 6 gives x from 8 to 12 and z from 17 to 23, with z stored in the Rect's y.
			guideBounds[j].rect = Rect.MinMaxRect(	tr.position.x - tr.localScale.x * 0.5f, 
													tr.position.z - tr.localScale.z * 0.5f,
													tr.position.x + tr.localScale.x * 0.5f, 
													tr.position.z + tr.localScale.z * 0.5f);
			
			// 인접 Bound의 Index 계산
			guideBounds[j].adjacencyBoundIndex = new int[boundsCount-1];
			
			int index = 0;
			for(int k=0;k<boundsCount;k++)
			{
				// 자신과 같으면 패스
				if(k == j)
					continue;
				
				otherBoundDirs[index] = (boundPositions[k] - boundPositions[j]).normalized;
				otherBoundDirs[index].y = 0; // Forward Vector Y 값 0으로 수정
				
				// 인접 Bound의 Index 계산
				guideBounds[j].adjacencyBoundIndex[index] = k;
			
				index++;
			}
			
			// otherBoundDirs is one scratch array reused for every bound, so each bound keeps its
			// own copy.
			guideBounds[j].otherBoundDir = (Vector3[])otherBoundDirs.Clone();
		}
		
		foreach(GameObject obj in guideBoundsObject)
		{
			DestroyImmediate(obj);
		}
	}
	
	public bool IsInOutOfBound(Vector3 curPos)
	{
		for(int i=0;i<boundsCount;i++)
		{
			// The point must lie strictly inside some bound; points on an edge count as outside.
			if(CheckIsInBoudnd(curPos, guideBounds[i].rect))
			{
				return true;
			}
		}
		
		return false;
	}
	
	public static bool CheckIsInBoudnd(Vector3 pos, Rect bound)
	{
		if(bound.x < pos.x && bound.xMax > pos.x && bound.y < pos.z && bound.yMax > pos.z)
		{
		   return true;
		}
		
		return false;
	}
	
	public Vector3 GetAdjustPosition(Vector3 curPos, float minDist, Vector3 exceptPos)
	{ 
		Vector3 pos;
		int exceptIndex = -1;
		int curBound = GetNearBound(curPos);
		// The int Range excludes its maximum, giving 0 to boundsCount - 2, which is a valid index
		// into the per-bound arrays.
		int otherBoundDirsIndex = Random.Range(0, boundsCount-1);
		
		// A zero exceptPos means no bound is excluded.
		if(exceptPos != Vector3.zero)
		{
			exceptIndex = GetNearBound(exceptPos);
		}
		
		// Except Index가 존재하며
		if(exceptIndex != -1 && boundsCount > 2)
		{
			while(guideBounds[curBound].adjacencyBoundIndex[otherBoundDirsIndex] == exceptIndex)
			{
				otherBoundDirsIndex = Random.Range(0, boundsCount-1);
			}
		}
		
		Vector3 dirToOtherBound = guideBounds[curBound].otherBoundDir[otherBoundDirsIndex];
		int newBoundIndex = guideBounds[curBound].adjacencyBoundIndex[otherBoundDirsIndex];
		
		if(minDist != 0)
		{
			pos = GetRandomPosInBound(newBoundIndex);
			float dist = Vector3.Distance(curPos, pos);
			// A destination closer than minDist is pushed further along the direction toward the
			// chosen bound by the shortfall, then clamped back into that bound, so it can still
			// end up nearer than minDist.
			if(dist < minDist)
			{
				pos += dirToOtherBound * (minDist-dist);
				pos.y = 0;
			}
			
			pos = AdjustPositionInBound(pos, newBoundIndex);
			pos.y = 0.5f;
		}
		else
		{
			pos = GetRandomPosInBound(newBoundIndex);
		}
		
		return pos;
	}
	
	public Vector3 GetAdjustPosition(Vector3 curPos, float minDist)
	{ 
		Vector3 pos;
		int curBound = GetNearBound(curPos);
		int otherBoundDirsIndex = Random.Range(0, boundsCount-1);
		Vector3 dirToOtherBound = guideBounds[curBound].otherBoundDir[otherBoundDirsIndex];
		int newBoundIndex = guideBounds[curBound].adjacencyBoundIndex[otherBoundDirsIndex];
		
		if(minDist != 0)
		{
			pos = GetRandomPosInBound(newBoundIndex);
			float dist = Vector3.Distance(curPos, pos);
			if(dist < minDist)
			{
				pos += dirToOtherBound * (minDist-dist);
				pos.y = 0;
			}
			
			pos = AdjustPositionInBound(pos, newBoundIndex);
			pos.y = 0.5f;
		}
		else
		{
			pos = GetRandomPosInBound(newBoundIndex);
		}
		
		return pos;
	}
	
	private int GetNearBound(Vector3 curPos)
	{
		int nearBoundIndex = 0;
		// Nearness is measured to bound centres, not edges.
		float nearDist = Vector3.Distance(curPos, boundPositions[0]);
		for(int i=1;i<boundsCount;i++)
		{
			float dist = Vector3.Distance(curPos, boundPositions[i]);
			if(nearDist > dist)
			{
				nearBoundIndex = i;
				nearDist = dist;
			}
		}
		
		return nearBoundIndex;
	}
	
	private Vector3 AdjustPositionInBound(Vector3 wantedPos, int boundIndex)
	{
		float inset = 0; // Decrease 5f, When capsule's radius is 5f
		
		if(wantedPos.x < guideBounds[boundIndex].rect.x)
		{
			wantedPos.x = guideBounds[boundIndex].rect.x + inset;
		}
		else if(wantedPos.x > guideBounds[boundIndex].rect.xMax)
		{
			wantedPos.x = guideBounds[boundIndex].rect.xMax - inset;
		}
		
		if(wantedPos.z < guideBounds[boundIndex].rect.y)
		{
			wantedPos.z = guideBounds[boundIndex].rect.y + inset;
		}
		else if(wantedPos.z > guideBounds[boundIndex].rect.yMax)
		{
			wantedPos.z = guideBounds[boundIndex].rect.yMax - inset;
		}
		
		return wantedPos;
	}
	
	public Vector3 GetRandomPosInBound(int boundIndex)
	{
	   Vector3 randPos = new Vector3();
	   // Edges are truncated to int and the int Range excludes its maximum, so a bound from 8 to
	   // 12 yields x of 8 to 11.
	   randPos.x = Random.Range((int)guideBounds[boundIndex].rect.x, (int)guideBounds[boundIndex].rect.xMax);
	   randPos.z = Random.Range((int)guideBounds[boundIndex].rect.y, (int)guideBounds[boundIndex].rect.yMax);
	   randPos.y = 0.5f;
	   
	   return randPos;
	}
}
