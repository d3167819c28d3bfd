using System;
using UnityEngine;

public class ItemBase
{
    // 아이템 상태
    public enum STATE : int
    {
        INVENTORY = 0, // 인벤토리 안에 있는 상태
        CRATE     = 1,     // 창고에 간 상태 (창고 인벤 별도 존재 예정)
        POST      = 2,      // 우편함에 간 상태 (빅인벤 사용 예정)
        GIFT      = 3       // 선물한 상태
    }

    /// <summary>
    /// Starts at -1 and is not set by Initialize, so it stays -1 until assigned elsewhere;
    /// rewardItem and inviteRewardItem copy it as is.
    /// </summary>
    public int index = -1;			// key?
    public int type;				// 아이템 타입
    public InventoryMgr.ItemGroup itemGroup = InventoryMgr.ItemGroup.None;
    public int useType { get; protected set; }		// 아이템 사용 분류
    public bool isOverlap { get; protected set; }	// 아이템 중첩 가능 여부
    public string name = string.Empty;			// 아이템 이름
    public bool isSell;				// 판매 가능 여부
    public string texture;			// 아이템에 대한 이미지
    public int price;				// 아이템 가격
    public string keyString;		// 아이템의 실제 Bind DB Key
    public int page;				// 아이템 페이지

    protected int _count;			// 아이템 갯수
    /// <summary>
    /// Stores 0 for any value of 0 or below, 1 for any positive value when the item cannot stack,
    /// otherwise the value as given. Example: setting 5 on a non-stacking item stores 1.
    /// </summary>
    public int count { get { return _count; }set{_count = value > 0 ? isOverlap ? value : 1 : 0;} }
    public int sellType;

    public Action UseEvent;			// 외부 기능 추가용
    public Action<int> UseEventWithCount;

    public ItemBase() {}
    public ItemBase(InventoryMgr.ItemGroup itemGroup, TableInfo.ItemInfo itemInfo)
    {
        Initialize(itemGroup, itemInfo);
    }

    /// <summary>
    /// Copies table data but leaves index and count untouched; count is read before isOverlap is
    /// set, so set count only after Initialize.
    /// </summary>
    protected virtual void Initialize(InventoryMgr.ItemGroup _itemGroup, TableInfo.ItemInfo _itemInfo)
    {
        itemGroup = _itemGroup;
        type = _itemInfo.type;
        name = _itemInfo.name;
        isSell = _itemInfo.isSell;
        price = _itemInfo.sellPrice;
        sellType = (int)_itemInfo.sellType;
        useType = _itemInfo.useType;
        isOverlap = _itemInfo.isOverlap;
        keyString = _itemInfo.keyString;
        // page takes the table's imageType, not a separate page field.
        page = _itemInfo.imageType;
    }

    public rewardItemData rewardItem()
    {
        rewardItemData item = new rewardItemData();
        item.index = index;
        item.count = count;
        return item;
    }

    public inviteRewardData inviteRewardItem()
    {
        var item = new inviteRewardData();
        item.type = type;
        item.index = index;
        item.count = count;
        return item;
    }

    /// <summary>
    /// Backup keeps only count and keyString; Count is widened to long.
    /// </summary>
    public BackupData Backup()
    {
        var item = new BackupData();
        item.Count = count;
        item.KeyString = keyString;
        return item;
    }

    
    public class rewardItemData
    {
        public int index;
        public int count;
    }

    public class BackupData
    {
        public long Count;
        public string KeyString = string.Empty;
    }

    public struct inviteRewardData
    {
        public int type;
        public int index;
        public int count;
    }

}
