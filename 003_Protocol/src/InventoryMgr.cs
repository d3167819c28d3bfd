/*
 * Keeps the player's inventory as one list of ItemBase stacks per item group. Item types are
 * placed in a group by finding which TableInfo item table holds them, and new instances are built
 * from those tables. AddItem fills partial stacks and splits totals into stacks of at most 100.
 * The check methods compare list sizes with the capacities in inventoryCount. Backup stores
 * per-item totals and currencies, and GetRemainItemList later reports only what was gained since
 * that snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

/// <summary>
/// Holds all inventory state for the one singleton instance, so every caller reads and changes the
/// same lists and selection indexes.
/// </summary>
public class InventoryMgr : Singleton<InventoryMgr>
{
	// Inventory Item 개당 겹치는 최대 개수.
	private const int _MaxOverlapItemCount	= 100;

	// 기본 슬롯 개수.
	private const int _DefaultSlotCount		= 20;


	// 사용할 아이템을 구분하는데 사용하는 Enum.
	public enum ItemGroup
	{
		/// <summary>
		/// The order of these members matches the order of TableInfo.instance.itemDataTable,
		/// because a group is chosen by its index in that array. None doubles as the group count
		/// used to size the per-group arrays.
		/// </summary>
		Equip,
		Deco,
		Product,
		Consumable,
		Present,
		None
	}

	// 캐시, 골드 관련.
	public enum ItemGold
	{
		/// <summary>
		/// These codes let GetMakeItemCheck read an item type as a currency; 30000 is also the
		/// lower bound that AddItem(int, int) uses to skip non-inventory types.
		/// </summary>
		gold    = 30000,
		pearl   = 30001,
		heart   = 30002,
		Exp     = 30005,
	};


	// 최근에 저장한 정보.
	public Dictionary<string, ItemBase.BackupData> backupItemContainer;

	// 최근에 저장한 정보 - value.
	public int bGold;
	public int bCash;
	public int bHeart;


	// 인벤토리 아이템 개수.
	public int[] inventoryCount = new int[(int)ItemGroup.None];
	// 현재 카테고리 인덱스.
	public int iCurCategoryIdx	= -1;
	// 현재 슬롯 인덱스.
	public int iCurSlotIdx		= -1;

	public int mMaxInven;
	public int currentSellCount	= -1;
	public int itemPrice		= -1;

    /// <summary>
    /// Per-group slot counts that only GetSlotCount reads; the capacity checks use inventoryCount
    /// instead.
    /// </summary>
    private int[] slotInfo;

	/// <summary>
	/// One list per group, indexed by (int)ItemGroup. Each entry is one stack, and its count field
	/// holds how many units the stack carries.
	/// </summary>
	public List<ItemBase>[] itemContainer;


	// 생성자.
	public InventoryMgr()
	{
        // Slot 정보를 담은 배열 생성.
        slotInfo = new int[(int)ItemGroup.None];

        // Slot 배열의 모든 요소에 기본값을 미리 할당해놓음.
        for (int i = 0; i < slotInfo.Length; ++i)
            slotInfo[i] = _DefaultSlotCount;

        // InventoryMgr의 itemContainer.
		itemContainer = new List<ItemBase>[(int)ItemGroup.None];

		// InventoryMgr.itemContainer를 List<ItemBase> 형식으로 초기화.
		for (int i = 0; i < itemContainer.Length; ++i)
			itemContainer[i] = new List<ItemBase>();
	}


	// 아이템 그룹 (Equip, Deco, ...) 를 얻어옴.
	public static ItemGroup GetItemCategoryByType(int itemType)
	{
		// The first table that holds the type decides its group, so a type found in two tables
		// goes to the lower index.
		int itemDataTableLength = TableInfo.instance.itemDataTable.Length;

		for (int i = 0; i < itemDataTableLength; i++)
		{
			if (TableInfo.instance.itemDataTable[i].ContainsKey(itemType))
				return (ItemGroup)i;
		}

		return ItemGroup.None;
	}

	// itemKeyString
	public static ItemGroup GetItemCategoryByType(string keyString)
	{
		int itemDataTableLength = TableInfo.instance.itemDataTable.Length;

		for (int i = 0; i < itemDataTableLength; i++)
		{
		    foreach (DictionaryEntry item in TableInfo.instance.itemDataTable[i])
		    {
		        // Table 0 (Equip) holds EquipItemInfo values and the other tables hold ItemInfo,
		        // so each entry is cast to match its table before its keyString is compared.
		        if (i != 0)
		        {
    		        TableInfo.ItemInfo itemInfo = (TableInfo.ItemInfo)item.Value;

		            Debug.Log("itemInfo.keyString : " + itemInfo.keyString);
		            if (itemInfo.keyString == keyString)
		                return (ItemGroup)i;
		        }
		        else
		        {
		            TableInfo.EquipItemInfo itemInfo = (TableInfo.EquipItemInfo)item.Value;

		            Debug.Log("itemInfo.keyString : " + itemInfo.keyString);
		            if (itemInfo.keyString == keyString)
		                return (ItemGroup)i;
		        }
		    }
		}

		return ItemGroup.None;
	}


    public static ItemBase GetItemBaseByType(int itemType)
    {
        return GetItemBaseByType(GetItemCategoryByType(itemType), itemType);
    }

    /// <summary>
    /// Builds a new instance from the table entry on every call. Equip entries become
    /// EquipItemBase, and all other groups become plain ItemBase.
    /// </summary>
    public static ItemBase GetItemBaseByType(ItemGroup itemGroup, int itemType)
    {
        if (itemGroup == ItemGroup.None)
            return null;


        if (itemGroup == ItemGroup.Equip)
        {
            TableInfo.EquipItemInfo info = (TableInfo.EquipItemInfo)TableInfo.instance.itemDataTable[(int)itemGroup][itemType];

            return new EquipItemBase(itemGroup, info);
        }


        TableInfo.ItemInfo itemInfo = (TableInfo.ItemInfo)TableInfo.instance.itemDataTable[(int)itemGroup][itemType];

        return new ItemBase(itemGroup, itemInfo);
    }


    // 아이템 개수 정책에 위배되지 않는 선에서 아이템 추가.
    public void AddItemWithInit(int itemType, int itemCount)
    {
        AddItem(itemType, itemCount, true);
    }

    // 아이템 개수 정책에 위배되지 않는 선에서 아이템 추가.
    public void AddItem(int itemType, int itemCount)
    {
        // Types from 30000 up, the range where ItemGold begins, are not stored as inventory
        // entries.
        if (itemType >= 30000)
            return;

		AddItem(itemType, itemCount, false);
    }

    // 아이템 개수 정책에 위배되지 않는 선에서 아이템 추가(초기 설정).
    public void AddItem(int itemType, int itemCount, bool isForInit)
    {

        // An add is refused when the type has no room. Negative counts skip this check, so
        // removals made through AddItem still go through.
        if (!GetEmptySlotCheck(itemType) && itemCount > 0)
            return;

        // 아이템을 추가하기 위해 아이템의 타입에 따른 카테고리 인덱스 확보.
        var itemGroup = GetItemCategoryByType(itemType);

        if (itemGroup == ItemGroup.None)
            return;

        // 아이템의 타입을 이용해 아이템 확보.
        var itemBase  = GetItemBaseByType(itemGroup, itemType);


        // 아이템이 겹치지 않고, 추가해야 하는 아이템의 개수가 0 이상일 때,
        if (!itemBase.isOverlap && itemCount > 0)
        {
            // 추가해야 하는 아이템의 개수 만큼, 위에서 확보한 아이템을 인벤토리에 추가.
            for (int j = 0; j < itemCount; j++)
            {
                // Each entry is a fresh instance from the table with count 1, so entries never
                // share a count.
                ItemBase singleItem = GetItemBaseByType(itemGroup, itemType);
                singleItem.count = 1;
				itemContainer[(int)itemGroup].Add(singleItem);
            }
        }

        // 아이템이 겹칠 수 있고, 인벤토리의 개수에 여유가 있을 때,
        else
        {
            // 임시 인덱스.
            int tempIdx = 0;

            // 아이템의 타입에 따른 인벤토리에, 아이템 타입과 일치하는 아이템을 검색.
            List<ItemBase> findItemList = itemContainer[(int)itemGroup].FindAll((item) => item.type == itemType);


            // 해당 검색 결과에 부합하는 아이템이 있다면,
            if (findItemList.Count > 0)
            {
                // 아이템의 겹침 개수를 기준으로 오름차순 정렬.
                findItemList.Sort(delegate(ItemBase x, ItemBase y)
                {
                    // Ascending count puts the emptiest stack first, and that stack is the default
                    // target.
                    return x.count.CompareTo(y.count);
                });

				// 기존에 있는 아이템에 대한 처리 코드.
				ItemBase findItem;

                // 새로 추가한 아이템이고, 현재 카테고리의 아이템 개수가 선택한 아이템의 인덱스보다 큰 경우 if문 내부 코드 실행.
                if (iCurSlotIdx > -1 && itemContainer[(int)itemGroup].Count > iCurSlotIdx)
				{
					// With a slot selected, the chosen index starts at the last stack and moves
					// down once for each full stack. For sorted counts [40, 100, 100], it goes 2 →
					// 0 and picks the stack of 40.
					tempIdx = findItemList.Count - 1;

					for (int i = findItemList.Count - 1; i >= 0; i--)
					{
						if (findItemList[i].count >= _MaxOverlapItemCount)
							tempIdx--;
					}

					if (findItemList.Count <= tempIdx)
						tempIdx = findItemList.Count - 1;

                    // Indexes below 0, which happens when every stack is full, or at 30 and above
                    // fall back to the first stack.
                    if ((tempIdx < 0) || (tempIdx >= 30))
						tempIdx = 0;

					findItem = findItemList[tempIdx];
				}
                // 기존에 있는 아이템이거나(else문) 현재 카테고리의 아이템 개수가 그렇지 않을 시 if문 내부 코드 실행 안 함.
				else
					findItem = findItemList[0];

                // 찾아낸 아이템의 개수에 추가해야 할 아이템의 개수를 더함.
                int itemSum = findItem.count + itemCount;


                // 찾아낸 아이템을 인벤토리에서 제거.
				itemContainer[(int)itemGroup].Remove(findItem);


                // 새로 추가해야 하는 아이템의 개수에 대한 검사 if문.
                if (itemSum > 0)
                {
                    // 인벤토리에 추가하기 전에 합한 item 개수가 _MaxOverlapItemCount 보다 
                    // 크다면, _MaxOverlapItemCount 만큼 비교 후 새로 추가.
                    for (; itemSum > _MaxOverlapItemCount; itemSum -= _MaxOverlapItemCount)
                    {
                        // Any amount above 100 is split off into new full stacks. For a stack of
                        // 70 plus 250 the sum is 320: three stacks of 100 are added, and the found
                        // stack keeps 20. Because the loop needs more than 100, a remainder of
                        // exactly 100 stays on the found stack.
                        ItemBase overItem  = GetItemBaseByType(itemGroup, itemBase.type);
                        overItem.count     = _MaxOverlapItemCount;
						itemContainer[(int)itemGroup].Add(overItem);
                    }


                    // 인벤토리에 추가하기 전에 합한 item 개수가 _MaxOverlapItemCount 보다 
                    // 작다면, 기존 item의 개수에 전달한 itemCount를 더함.
                    findItem.count = itemSum;
					// The stack was removed above and is re-added here, so it moves to the end of
					// the list. When the sum is exactly 0 it is not re-added, which means the
					// stack has been used up.
					itemContainer[(int)itemGroup].Add(findItem);
                }
                // 새로 추가해야 하는 아이템의 개수에 대한 검사 결과, 0(정상)보다 작아 재귀 함수 호출.
                else if (itemSum < 0)
                {
                    // The stack could not cover the whole removal. It is already removed, so the
                    // negative rest is passed back in to be taken from the next chosen stack.
                    AddItem(itemType, itemSum, isForInit);
                }
            }
            // 해당 검색 결과에 부합하는 아이템이 없으면 else문 내부의 코드 실행.
            else
            {
                // 아이템 개수 정책에 맞게 추가.
                int overItemSum = itemCount;
                // With no existing stack, the count is split the same way: 230 becomes two stacks
                // of 100, and the looked-up instance keeps 30.
                for (; overItemSum > _MaxOverlapItemCount; overItemSum -= _MaxOverlapItemCount)
                {
                    ItemBase addItem  = GetItemBaseByType(itemGroup, itemBase.type);
                    addItem.count     = _MaxOverlapItemCount;
					itemContainer[(int)itemGroup].Add(addItem);
                }
                itemBase.count = overItemSum;
				itemContainer[(int)itemGroup].Add(itemBase);
            }
        }
    }


	// 해당하는 인덱스의 아이템 Instance 반환.
	public ItemBase GetSlotItem(int categoryIdx, int slotIdx)
	{
		// Returns null rather than throwing for negative, out-of-range or null entries, so UI code
		// can probe any index.
		if ((categoryIdx >= 0) && (slotIdx >= 0) && categoryIdx < itemContainer.Length 
            && (itemContainer[categoryIdx] != null) && slotIdx < itemContainer[categoryIdx].Count 
            && (itemContainer[categoryIdx][slotIdx] != null))
			return itemContainer[categoryIdx][slotIdx];

		return null;
	}

	// 해당하는 슬롯 그룹의 슬롯 개수.
	public int GetSlotCount(int categoryIdx)
	{
		// No bounds check is made; an index outside 0–4 throws IndexOutOfRangeException.
		return slotInfo[categoryIdx];
	}

	// 해당하는 슬롯 그룹에 슬롯 개수 설정.
	public void SetSlotInfo(int[] newSlotInfo)
	{
        for (int i = 0; i < slotInfo.Length; ++i)
        {
            if (i < newSlotInfo.Length)
            {
                // Missing or non-positive entries fall back to 20. For example, [30, 0] gives [30,
                // 20, 20, 20, 20].
                slotInfo[i] = newSlotInfo[i] > 0 ? newSlotInfo[i] : _DefaultSlotCount;
            }
            else
            {
                slotInfo[i] = _DefaultSlotCount;
            }
        }
	}

    public bool HasItem(int itemType, int itemCount)
    {
        // A requested count of zero or less returns false. Otherwise stack counts are summed, and
        // the loop stops as soon as the total reaches the requested amount.
        if (itemCount > 0)
        {
            // 아이템을 추가하기 위해 아이템의 타입에 따른 카테고리 인덱스 확보.
            var itemGroup = GetItemCategoryByType(itemType);

            // 아이템의 타입에 따른 인벤토리에, 아이템 타입과 일치하는 아이템을 검색.
            List<ItemBase> findItemList = itemContainer[(int)itemGroup].FindAll((item) => item.type == itemType);

            // 해당 검색 결과에 부합하는 아이템이 있다면,
            if (findItemList.Count > 0)
            {
                int newCount = 0;
                foreach (var findItem in findItemList)
                {
                    newCount += findItem.count;

                    if (newCount >= itemCount)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }


	public void ItemListClear()
	{
		int len = itemContainer.Length;

		for (int i = 0; i < len; i++)
			RealItemListClear(ref itemContainer[i]);
	}


	public void RealItemListClear(ref List<ItemBase> list)
	{
		// The list is cleared in place, so the List objects in itemContainer stay the same
		// instances.
		list.Clear();
	}


	public void Sort()
	{
		int len = itemContainer.Length;

		for (int i = 0; i < len; i++)
		{
			itemContainer[i].Sort(delegate(ItemBase x, ItemBase y)
			{
				// Entries are grouped by ascending type, and within one type larger stacks come
				// first.
				if (x.type == y.type)
					return y.count.CompareTo(x.count);
				else
					return x.type.CompareTo(y.type);
			});
		}
	}


	public void Print()
	{
	}


	/// <summary>
	/// Returns the smallest stack of the type, the same one AddItem targets by default. It returns
	/// null for unknown types or when the type is not held.
	/// </summary>
	public ItemBase FindItem(int itemType)
	{
		ItemGroup itemGroup = GetItemCategoryByType(itemType);

		if (itemGroup == ItemGroup.None)
			return null;


		List<ItemBase> findItemList = itemContainer[(int)itemGroup].FindAll((item) => item.type == itemType);

		if (findItemList.Count > 0)
		{
			findItemList.Sort(delegate(ItemBase x, ItemBase y)
			{
				return x.count.CompareTo(y.count);
			});
			return findItemList[0];
		}

		return null;
	}


	/// <summary>
	/// Removes by reference, so only the exact instance taken from the list matches.
	/// </summary>
	public bool RemoveItem(ItemBase item)
	{
		if (itemContainer[(int)item.itemGroup].Contains(item))
		{
			itemContainer[(int)item.itemGroup].Remove(item);
			return true;
		}

		return false;
	}


	public void RemoveItem(int type, int count)
	{
		// Acts on the entry at iCurSlotIdx in the type's group and does not check that entry's
		// type, so the selected slot must already point at the matching stack.
		if (iCurSlotIdx < 0)
			return;
		ItemGroup itemGroup = GetItemCategoryByType(type);

		int tempelIdx = (int)GetItemCategoryByType(type);

		if(itemGroup != ItemGroup.Equip) {
			// Both branches lower the count by the size of the argument. A count of 3 and a count
			// of -3 each remove 3 units.
			if (count > 0) {
				itemContainer[tempelIdx][iCurSlotIdx].count -= count;
			}
			else {
				itemContainer[tempelIdx][iCurSlotIdx].count += count;
			}
			if (itemContainer[tempelIdx][iCurSlotIdx].count < 1)
				itemContainer[tempelIdx].Remove(itemContainer[tempelIdx][iCurSlotIdx]);
		}
		else {
			// Equip entries each stand for one unit, so the whole selected entry is removed
			// whatever the count.
			itemContainer[tempelIdx].Remove(itemContainer[tempelIdx][iCurSlotIdx]);
		}
	}


	/// <summary>
	/// Returns the total units over all stacks of the type, not the number of entries, and 0 for
	/// unknown types.
	/// </summary>
	public int GetItemCount(int itemType)
	{
		ItemGroup itemGroup = GetItemCategoryByType(itemType);

		if (itemGroup == ItemGroup.None)
			return 0;


		List<ItemBase> findItemList = itemContainer[(int)itemGroup].FindAll((item) => item.type == itemType);

		if (findItemList.Count > 0)
		{
			int result = 0;

			for (int i = 0; i < findItemList.Count; ++i)
				result += findItemList[i].count;

			return result;
		}

		return 0;
	}


	public int GetItemCount(string keystring)
	{
		// Uses the string lookup, which scans every table entry by keyString, so it costs more
		// than the int overload.
		ItemGroup itemGroup = GetItemCategoryByType(keystring);

		if (itemGroup == ItemGroup.None)
			return 0;


		List<ItemBase> findItemList = itemContainer[(int)itemGroup].FindAll((item) => item.keyString == keystring);

		if (findItemList.Count > 0)
		{
			int result = 0;

			for (int i = 0; i < findItemList.Count; ++i)
				result += findItemList[i].count;

			return result;
		}

		return 0;
	}


    /// <summary>
    /// Each pair holds the item's index in the Equip list, which can be passed to GetSlotItem,
    /// together with the item itself.
    /// </summary>
    public List<KeyValuePair<int, EquipItemBase>> GetEquipmentList(int classTypeIndex)
    {
        List<KeyValuePair<int, EquipItemBase>> resultEquipItemList = new List<KeyValuePair<int, EquipItemBase>>();

        for (int i = 0; i < itemContainer[(int)ItemGroup.Equip].Count; ++i)
        {
            if (itemContainer[(int)ItemGroup.Equip][i] is EquipItemBase)
            {
                EquipItemBase equipItemBase = itemContainer[(int)ItemGroup.Equip][i] as EquipItemBase;

                if (equipItemBase.equipClass == classTypeIndex)
                    resultEquipItemList.Add(new KeyValuePair<int, EquipItemBase>(i, equipItemBase));
            }
        }

        return resultEquipItemList;
    }


    public List<KeyValuePair<int, EquipItemBase>> GetEquipmentList(int classTypeIndex, int partsIndex)
    {
        List<KeyValuePair<int, EquipItemBase>> resultEquipItemList = new List<KeyValuePair<int, EquipItemBase>>();

        for (int i = 0; i < itemContainer[(int)ItemGroup.Equip].Count; ++i)
        {
            if (itemContainer[(int)ItemGroup.Equip][i] is EquipItemBase)
            {
                EquipItemBase equipItemBase = itemContainer[(int)ItemGroup.Equip][i] as EquipItemBase;

                if (equipItemBase.equipParts == partsIndex && equipItemBase.equipClass == classTypeIndex)
                    resultEquipItemList.Add(new KeyValuePair<int, EquipItemBase>(i, equipItemBase));
            }
        }

        if (resultEquipItemList.Count == 0)
            Debug.Log("ClassType: " + classTypeIndex + ", PartsType: " + partsIndex + " (resultEquipItemList.Count is 0)");

        return resultEquipItemList;
    }


	public bool GetBattleEmptySlot()
	{
		int idx = (int)ItemGroup.Present;

		// Only the Present group is checked. With inventoryCount still zero this returns false.
		if (itemContainer[idx].Count >= inventoryCount[idx])
			return false;

		return true;
	}


    public bool GetSlotItemCheck(int type)
	{
		return GetSlotItemCheck(type, 1);
	}


    public bool GetEquipSlotItemCheck(int type)
	{
        if (itemContainer == null)
			return false;


		ItemGroup itemGroup = GetItemCategoryByType(type);
		List<ItemBase> findItemList = itemContainer[(int)itemGroup].FindAll((item) => item.type == type);


		if (findItemList.Count == 0)
			return GetEquipEmptySlotCheck(type);


		// Every stack with at least one unit takes away one from the total. For Equip entries of
		// count 1 this leaves 0 (three entries: 3 − 3), so the answer comes from the capacity
		// check.
		int itemCount = GetItemCount(type);


		for (int i = findItemList.Count - 1; i >= 0; i--)
		{
			if (findItemList[i].count >= 1)
				itemCount--;
		}

		if (itemCount == 0)
			return GetEquipEmptySlotCheck(type);
		else if (itemCount >= 1)
			return true;

		return false;
	}


	public bool GetSlotItemCheck(int type, int count)
	{
        if (itemContainer == null)
			return false;


		ItemGroup itemGroup = GetItemCategoryByType(type);
		List<ItemBase> findItemList = itemContainer[(int)itemGroup].FindAll((item) => item.type == type);


		if (findItemList.Count == 0)
            return GetEmptySlotCheck(type);


		// Taking 100 away for each full stack leaves the units in partial stacks. With stacks 100
		// and 60 that leaves 60: adding 30 fits (90), but adding 50 (110) needs a free slot.
		int itemCount = GetItemCount(type);


		for (int i = findItemList.Count - 1; i >= 0; i--)
		{
			if (findItemList[i].count >= _MaxOverlapItemCount)
				itemCount -= _MaxOverlapItemCount;
		}

		if (itemCount == 0)
			return GetEmptySlotCheck(type);
		else if (itemCount + count > _MaxOverlapItemCount)
			return GetEmptySlotCheck(type);

		return true;
	}


	public bool GetSlotBattleItemCheck()
	{
		int iLength = (int)ItemGroup.None;

		for (int i = 0; i < iLength; i++)
		{
			// Only Present and Consumable are checked; the other groups may be full.
			if ((i == (int)ItemGroup.Present || i == (int)ItemGroup.Consumable) && itemContainer[i].Count >= inventoryCount[i])
				return false;
		}

		return true;
	}


    public bool GetMakeItemCheck (int type, int count)
    {
        switch ((ItemGold)type)
        {
            case ItemGold.gold: // 골드
                if (UserInfo.instance.account.gold >= count)
                    return true;
                else
                    return false;

            case ItemGold.pearl: // 펄
                // Pearl affordability is left to UserInfo.canBuyItemByCash instead of comparing an
                // account field.
                if (UserInfo.instance.canBuyItemByCash(count))
                    return true;
                else
                    return false;

            case ItemGold.heart: // 하트
                if (UserInfo.instance.account.heart >= count)
                    return true;
                else
                    return false;

            // Exp and every non-currency type end up here and are checked against the units held
            // in the inventory.
            default:
                if (itemContainer == null)
                    return false;

                if(GetItemCount(type) >= count)
                    return true;
                else
                    return false;
        }
    }


	public bool GetEquipEmptySlotCheck(int type)
	{
		int tempIdx = (int)GetItemCategoryByType(type);

		// Looks at entry count only. The stack sizes are ignored.
		if (itemContainer[tempIdx].Count < inventoryCount[tempIdx])
			return true;

		return false;
	}


	public bool GetEmptySlotCheck(int type)
	{
		return GetEmptySlotCheck(type, false, 1);
	}


	public bool GetEmptySlotCheck(int type, int addCount)
	{
		return GetEmptySlotCheck(type, false, addCount);
	}


	public bool GetEmptySlotCheck(int type, bool isCollect, int addCount)
	{
		int tempIdx = (int)GetItemCategoryByType(type);

		if (tempIdx == (int)ItemGroup.None)
			return false;

		List<ItemBase> findItemList = itemContainer[tempIdx].FindAll((item) => item.type == type);
		int itemsCount              = 0;


		// A free entry in the group is enough, whatever the count to add.
		if (itemContainer[tempIdx].Count < inventoryCount[tempIdx])
			return true;

		for (int i = 0; i < itemContainer[tempIdx].Count; i++)
		{
			if (itemContainer[tempIdx][i].type == type)
			{
				itemsCount++;
				// Only the last matching stack in list order is tested, when itemsCount reaches
				// the number of matches. The test count + addCount − 1 < 100 means the add must
				// fit: 95 with addCount 5 passes, while 95 with 6 fails. If isCollect is true,
				// this path never passes.
				if (itemsCount == findItemList.Count && itemContainer[tempIdx][i].count + (addCount - 1) < _MaxOverlapItemCount && !isCollect)
					return true;
			}
		}

		return false;
	}


    public bool GetEmptySlotCheck()
	{
        int size = (int)ItemGroup.None;
		for (int i = 0; i < size; i++)
		{
			// Deco is skipped, so a full Deco group does not make the whole inventory count as
			// full.
			if (i == (int)ItemGroup.Deco)
				continue;

			if (itemContainer[i].Count >= inventoryCount[i])
				return false;
		}

		return true;
	}

	public int InventoryItemTotalCount(int group)
	{
		// Counts entries (stacks), not units.
		return itemContainer [group].Count;
	}


	public void Backup()
	{
        // Each call replaces the earlier snapshot. GetRemainItemList and DiffItemList read this
        // dictionary, so Backup must run first; if it has never run, they hit a null reference.
        backupItemContainer = new Dictionary<string, ItemBase.BackupData>();

        for (int i = 0; i < itemContainer.Length; ++i)
        {
            foreach (ItemBase item in itemContainer[i])
            {
                if (!backupItemContainer.ContainsKey(item.keyString))
                {
                    ItemBase.BackupData backupData = new ItemBase.BackupData();

                    backupData.KeyString = item.keyString;
                    // Stores the total units of the type, not just this stack, so each key is
                    // written once, on the first stack seen.
                    backupData.Count = InventoryMgr.instance.GetItemCount(TableInfo.instance.GetItemInfoWithKeyString(item.keyString).type);

                    backupItemContainer.Add(item.keyString, backupData);
                }
            }
        }


		// Currency values are saved next to the items so callers can compare them with the account
		// later.
		bCash = UserInfo.instance.account.cash;
		bHeart = UserInfo.instance.account.heart;
		bGold = UserInfo.instance.account.gold;
	}


	public List<ItemBase.BackupData> GetRemainItemList()
	{
		List<ItemBase.BackupData> itemList = new List<ItemBase.BackupData>();

		for (int i = 0; i < itemContainer.Length; i++)
		{
			// Each group is compared on its own, and the results are joined in group order.
			List<ItemBase.BackupData> newItemList = DiffItemList(itemContainer[i]);

			foreach (ItemBase.BackupData item in newItemList)
				itemList.Add(item);
		}

		return itemList;
	}


	public List<ItemBase.BackupData> DiffItemList(List<ItemBase> b)
	{
		List<ItemBase.BackupData> a = new List<ItemBase.BackupData>();

		foreach (ItemBase item in b)
		{
			bool isMatch = false;

			// Skips keys already in the result, so one item type held in several stacks is
			// reported once.
			foreach (ItemBase.BackupData oldItem in a)
			{
				if (oldItem.KeyString == item.keyString)
					isMatch = true;
			}

			if (backupItemContainer.ContainsKey(item.keyString) && !isMatch)
			{
				ItemBase.BackupData tempA    = new ItemBase.BackupData();
				tempA.KeyString              = item.keyString;
				tempA.Count                  = InventoryMgr.instance.GetItemCount(TableInfo.instance.GetItemInfoWithKeyString(item.keyString).type);
				// Reports only gains. With 40 backed up and 65 now, the entry has Count 25, and no
				// entry is added when the total stayed the same or dropped.
				tempA.Count                  -= backupItemContainer[item.keyString].Count;

				if(tempA.Count > 0) {
					a.Add (tempA);
				}
			} 


			if (!backupItemContainer.ContainsKey(item.keyString) && !isMatch)
			{
				// A key missing from the snapshot is a new item, so its whole current total counts
				// as gained.
				ItemBase.BackupData tempA    = item.Backup();
				tempA.Count                  = InventoryMgr.instance.GetItemCount(item.type);
				a.Add(tempA);
			}
		}

		return a;
	}
}
