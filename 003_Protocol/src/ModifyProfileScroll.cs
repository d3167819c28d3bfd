/*
 * Tints each visible item's text of a vertical scroll list between a shop orange and a brown
 * according to its distance from the list's position. It also reports the item nearest the center
 * through mSelectItemAction, once per change of selection.
 */
using UnityEngine;
using System;

public class ModifyProfileScroll : UIScrollList {
	public Action<int> mSelectItemAction;
	
	public override void LateUpdate () {
		if(visibleItems.Count < 1)
			return;
		
		base.LateUpdate();
		
		//calculate distance from center and modify alpha
		float xCenter = transform.position.y;
		
		for(int i=0; i<visibleItems.Count; i++){
			float alpha = Mathf.Abs(visibleItems[i].transform.position.y - xCenter);
			
			// Divides by 97: an item 48.5 units away gives 0.5, and anything past 97 is clamped to
			// 1.
			alpha /= MaxDistace;
			if(alpha > 1f) alpha = 1f;
			
			// Fires only for an item within 48.5 units that differs from the last one reported.
			if(alpha < 0.5 && mSelectItemAction != null && mSelectedItem != visibleItems[i])
			{
				mSelectedItem = visibleItems[i];
				mSelectItemAction((int)mSelectedItem.Data);
			}
			
			SpriteText sp = visibleItems[i].gameObject.GetComponentInChildren<SpriteText>();
			sp.SetColor(GetColor(alpha));
		}
	}
	
	Color GetColor(float colorDelta)
	{
		// Linear blend: 0 gives mShopOrange and 1 gives mModifyBrown.
		Color changeBrown = Singleton<UIColorMgr>.instance.mModifyBrown - Singleton<UIColorMgr>.instance.mShopOrange;
		changeBrown *= colorDelta;
		return Singleton<UIColorMgr>.instance.mShopOrange + changeBrown;
	}
	
	const float MaxDistace = 97;
	IUIListObject mSelectedItem;
}
