namespace Protocol
{
	/// <summary>
	/// Request numbers used by HeroProtocol, LandProtocol and ItemProtocol, taken from the Hero, Land
	/// and Item packet enums so the values match the server's.
	/// </summary>
	public enum Req : int
	{
		HERO_EMPLOY				= (int)Hero.s_employ,
		HERO_UNEMPLOY			= (int)Hero.s_unemploy,
		HERO_UPGRADE			= (int)Hero.s_upgrade,
		HERO_EQUIP				= (int)Hero.s_item,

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

		MY_LAND_MOB_INFO		= (int)Land.landmob_info,
		MY_LAND_MOB_ADD			= (int)Land.s_landmob_add,
		MY_LAND_MOB_KILL		= (int)Land.s_landmob_kill,
		MY_LAND_WORKER_INFO		= (int)Land.worker_info,
		MY_LAND_WORKER_ADD		= (int)Land.s_worker_add,
	}
}
