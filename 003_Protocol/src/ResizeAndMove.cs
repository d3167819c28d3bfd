using UnityEngine;
using System.Collections.Generic;

/*해상도 따른 보정을 위한 컴퍼넌트
 * 
 * <설정 방법>
 * 메뉴클래스에 아래 함수 보정
 * 1. Start 함수에 ResolutionInit();
 * 2. Obj_Init 함수 파라메터 boss_Dialog_Max 값에 팝업의 가로 사이즈를 적어줌.
 * 3. UITable.cs 클래스에 includeInvisible = true;
 * 
 * 
 * 사용방법
 *  1. 보정항목의 오브젝트에 ResizeAndMove 스크립트 컴퍼넌트를 붙임
 *  2. mReSizeObjs, mReSizeObjs_RightAnchor, mReSizeObjs_LeftAnchor, mRightMoveObjs, mLeftMoveObjs,  에 해당하는 보정항목을  삽입한다
 * */

public class ResizeAndMove : MonoBehaviour {
	
	/// <summary>
	/// Each object here is widened by the full difference and then shifted left by half of it, so
	/// the right edge stays where it was.
	/// </summary>
	public List<GameObject> mReSizeObjs_RightAnchor = new List<GameObject> ();		//좌우 사이즈를 늘림, 좌표는 오른쪽으로
	public List<SpriteText> mResizeText_LeftMove = new List<SpriteText> ();			//텍스트 가로 2배, 이동좌표는 왼쪽으로
	
	public List<GameObject> mReSizeObjs = new List<GameObject> ();					//좌우 사이즈를 늘림, 좌표는 움직이지 않음
	/// <summary>
	/// Each object here is widened by the full difference and then shifted right by half of it, so
	/// the left edge stays where it was.
	/// </summary>
	public List<GameObject> mReSizeObjs_LeftAnchor = new List<GameObject> ();		//좌우 사이즈를 늘림, 좌표는 왼쪽으로
	public List<GameObject> mRightMoveObjs = new List<GameObject> ();				//사이즈는 변경하지 않고 좌표만 오른쪽으로 이동
	public List<GameObject> mLeftMoveObjs = new List<GameObject> ();				//사이즈는 변경하지 않고 좌표만 왼쪽으로 이동
	
	//차이 값을 받아서 보정값이나 사이즈값을 계산한다
	public void Obj_Init (float differWidth)
	{
		/*사이즈 변경  가운데 정렬된 오브젝트당 2로 나누면 좌우합으로 값나옴*/
		foreach(GameObject obj in mReSizeObjs)
		{
			if (obj == null) continue;
			Debug.Log("objName : " + obj.name);
			SetResolutionSize(obj, differWidth);
		}

		foreach(GameObject obj in mReSizeObjs_RightAnchor)
		{
			if (obj == null) continue;
			Debug.Log("objName : " + obj.name);
			Resize_RightAnchor(obj, differWidth);
		}
		
		foreach(GameObject obj in mReSizeObjs_LeftAnchor)
		{
			if (obj == null) continue;
			Debug.Log("objName : " + obj.name);
			Resize_LeftAnchor(obj, differWidth);
		}
		
		foreach(GameObject obj in mRightMoveObjs)
		{
			if (obj == null) continue;
			Debug.Log("objName : " + obj.name);
			SetRightMove(obj, differWidth);
		}
		
		foreach(GameObject obj in mLeftMoveObjs)
		{
			if (obj == null) continue;
			Debug.Log("objName : " + obj.name);
			SetLeftMove(obj, differWidth);
		}
		
		// Labels get a wider maxWidth and then move left by the full difference, not by half as
		// the anchored lists do.
		foreach(SpriteText stj in mResizeText_LeftMove) {
			if (stj == null) continue;
			Debug.Log("stjName : " + stj.name);

			SetResolutionSize(stj.gameObject, differWidth);
			SetLeftMove(stj.gameObject,differWidth);
		}
	}
	
	//조건
	//1. 가로축 Center
	//2. 보정할 오브젝트 1개당
	private void Resize_RightAnchor (GameObject obj, float differWidth)
	{
		if (obj == null) {
			return;
		}

		SetResolutionSize (obj, differWidth);

		// Widening a centred object grows it by half the difference on each side. Moving it left
		// by the other half keeps the right edge fixed. For example, with a difference of 100 the
		// object grows 50 per side, then moves 50 left.
		SetLeftMove (obj, differWidth / 2);
	}

	private void Resize_LeftAnchor (GameObject obj, float differWidth)
	{

		if (obj == null) {
			return;
		}
		
		SetResolutionSize (obj, differWidth);
		SetRightMove (obj, differWidth / 2);
	}

	/*해상도 보정 사이즈 변경 */
	public void SetResolutionSize (GameObject obj, float differWidth)
	{
		if (obj == null) {
			return;
		}

		// Only the first matching component is adjusted. SimpleSprite is checked before SpriteRoot
		// so it gets SetSize rather than a direct width write.
		if (obj.GetComponent<SimpleSprite> () != null) {

			SimpleSprite sprite = obj.GetComponent<SimpleSprite> ();
			if(sprite.name == "Line") print("size:" + sprite.width + " " + sprite.height);
			sprite.SetSize (sprite.width + differWidth, sprite.height);
			sprite.UpdateCamera ();
		}
		else if (obj.GetComponent<SpriteRoot> () != null) {
			SpriteRoot spriteR = obj.GetComponent<SpriteRoot> ();
			
			spriteR.width = spriteR.width + differWidth;
			spriteR.UpdateCamera ();
		} else if (obj.GetComponent<UIScrollList> () != null) {
			UIScrollList listObj = obj.GetComponent<UIScrollList> ();	
			
			if (listObj != null) {
				// viewableArea is a Vector2 struct, so Set may work on a copy returned by the
				// property and leave the list's own area unchanged.
				listObj.viewableArea.Set (listObj.viewableArea.x + differWidth, listObj.viewableArea.y);
				listObj.UpdateCamera ();
			}
		} 
		//텍스트만 예외케이스 , centerLib.cs 에서 width 게정한것을 여기서 다시 게산
		else if (obj.GetComponent<SpriteText> () != null) {
			SpriteText spriteT = obj.GetComponent<SpriteText> ();
			// For a label, maxWidth is widened rather than its width.
			spriteT.maxWidth = spriteT.maxWidth + differWidth;		//width가 아니고 maxWidth 입니다.
			spriteT.UpdateCamera ();
		}
	}

	//좌표를 움직인다 해상도에 변경에 따른 거리 보정
	public void SetLeftMove (GameObject obj, float differWidth)
	{
		if (obj == null) {
			return;
		}

		// The shift is in the parent's local space, so the parent's scale changes the on-screen
		// distance.
		obj.transform.localPosition += (differWidth * Vector3.left);
	}

	public void SetRightMove (GameObject obj, float differWidth)
	{
		if (obj == null) {
			return;
		}

		obj.transform.localPosition += (differWidth * Vector3.right);
	}
	
}
