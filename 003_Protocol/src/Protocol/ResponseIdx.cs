namespace Protocol
{
	/// <summary>
	/// Reply numbers that ItemProtocol and QuestProtocol switch on; a reply carries the number of its
	/// request, so these are the Item and Quest packet numbers.
	/// </summary>
	public enum ResponseIdx : int
	{
		ITEM_SET				= (int)Item.s_item,
		ITEM_USE				= (int)Item.s_use,
		ITEM_SALE				= (int)Item.s_sale,
		ITEM_BUY_LIST			= (int)Item.storelist,
		ITEM_SYS_COMBINE		= (int)Item.s_combine,
		REGEN_USE				= (int)Item.s_uselanditem,
		REGEN_INFO				= (int)Item.s_info,
		ITEM_REFRESH			= (int)Item.s_refresh_info,
		ITEM_OPEN				= (int)Item.s_open_tbox,
		SALE_MERCHANT_DOC		= (int)Item.s_sale_merchant,
		ITEM_PURCHASE			= (int)Item.buy,
		ITEM_HISTORY			= (int)Item.purchase_History,

		QUEST_LIST				= (int)Quest.quest_get_list,
		QUEST_START				= (int)Quest.quest_set_start,
		QUEST_SYS_COMPLETE		= (int)Quest.quest_set_complete,
		QUEST_SET_COMPLETE		= (int)Quest.quest_set_pearl_complete,	// 진주로 완료
	}
}
