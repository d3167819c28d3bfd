using UnityEngine;

public class ScrollListItem : UIScrollList
{
	private object objData;
	public object ObjData{get{return objData;} }

	Vector3 itemScale = Vector3.one;
	Vector3 CenterItemPos = Vector3.one;

	public bool isUpdate = false;

	protected override void Awake()
	{
		if (this.m_awake)
			return;
		
		base.Awake();
		
	}

	protected override void Start()
	{
		if(m_started)
		{
			return;
		}

		this.extraEndSpacing = viewableArea.x * 0.375f;
		
		base.Start();
	}

	public override void LateUpdate()
	{
		base.LateUpdate();
		float CenterX = this.transform.position.x;
		for (int i = 0; i < visibleItems.Count; i++)
		{
			// Scale peaks at the centre. An offset of 0 gives 1.15, clamped to 1.0, and an offset
			// of 0.35 of the viewable width gives the 0.8 floor.
			float itemSize = 1.0f - Mathf.Abs((visibleItems[i].transform.position.x - CenterX) / this.viewableArea.x) + 0.15f;
			float hSize = Mathf.Clamp(itemSize, 0.8f, 1.0f);
			itemScale.x = hSize;
			itemScale.y = hSize;

			if ( visibleItems[i].gameObject.transform.localScale != itemScale || this.objData == null )
			{
				visibleItems[i].gameObject.transform.localScale = itemScale;
				// The picked item only changes on a frame where an item's scale changes and lands
				// exactly on 1, or while nothing is picked yet and an item sits exactly on 1.
				if ( visibleItems[i].gameObject.transform.localScale.x == 1.0f )
				{
					if ( visibleItems[i].gameObject.transform.localScale.y == 1.0f )
					{
						this.isUpdate = true;
						this.objData = visibleItems[i].Data;
					}
				}
			}
		}
	}
}
