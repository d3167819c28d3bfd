/*
 * Caches item and equipment materials and applies them to a transform's renderer by 1-based page
 * number. The private properties load both arrays through init on first use. Item pages above
 * TilePixelPosType.ITEM are requested over the network instead of using the cache.
 */
using UnityEngine;

public class MtrlMgr : Singleton<MtrlMgr>
{
	private Material[] ItemArr;

	private Material[] EquipmentMtrl;

	private Material[] mEquipmentMtrl
	{
		get
		{
			if (EquipmentMtrl == null)
			{
				init();
			}
			return EquipmentMtrl;
		}
	}

	private Material[] mItemArr
	{
		get
		{
			if (ItemArr == null)
			{
				init();
			}
			return ItemArr;
		}
	}

	public void init()
	{
		// Calling init again replaces both arrays with newly loaded materials.
		ItemArr = new Material[3];
		EquipmentMtrl = new Material[2];
		string format = "UIResources/UIMat/ItemMtrl{0}";
		for (int i = 0; i < 3; i++)
		{
			ItemArr[i] = Singleton<ResourceMgr>.instance.LoadMtrl(string.Format(format, i.ToString()));
		}
		format = "UIResources/UIMat/EquipMtrl{0}";
		for (int j = 0; j < 2; j++)
		{
			EquipmentMtrl[j] = Singleton<ResourceMgr>.instance.LoadMtrl(string.Format(format, j.ToString()));
		}
	}

	public void GetEquipMtrl(Transform mt, int itemPage)
	{
        if (itemPage   == 0 || 
            mEquipmentMtrl.Length < itemPage)
        {
            return;
        }
		// Pages are 1-based: page 2 uses EquipmentMtrl[1], loaded from EquipMtrl1. Page 0, or a
		// page past the array length, returns without changing the renderer.
		mt.renderer.sharedMaterial = mEquipmentMtrl[itemPage - 1];
	}

	public void ItemSetTexture(Transform mt, int itemPage)
	{
		// Only pages at or below ITEM's integer value read the local array below.
		if (itemPage > (int)TilePixelPosType.ITEM)
		{
			NetworkBase.getInstance().LoadUIResource(itemPage.ToString(), "Package", mt);
		}
		else
		{
            if (itemPage == 0 ||
                mItemArr.Length < itemPage)
            {
                return;
            }

            mt.renderer.sharedMaterial = mItemArr[itemPage - 1];
        }
	}
}
