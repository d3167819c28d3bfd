/*
 * Builds store list rows and maps pearl counts to store product IDs for the active purchase
 * platform. makeItem filters a table entry by country, then dispatches on GlobalSceneController's
 * purchase type to a per-platform maker. Each maker skips entries whose productID is the literal
 * text "null" and passes the rest to CreateStoreItem. CreateStoreItem fills the row's image, sale
 * label, currency icon, title and price, and stores the StoreInfo on both the button and the
 * container so tap handlers can read it back. GetProductID picks the TStore or Google table.
 */
using UnityEngine;

/// <summary>
/// 상품 등록
/// </summary>
public class ProductMaker 
{
    #region 상품 정보 처리
	public ProductMaker()
	{	
	}

	/// <summary>
	/// Only TStore and GooglePlay have ID tables here, so AppStore and any other purchase type
	/// return string.Empty, as do pearl counts missing from the chosen table.
	/// </summary>
	public static string GetProductID(int pearlCount)
	{
		switch (GlobalSceneController.instance.purchaseType) 
		{
		case PurchaseType.TStore:
			return ProductMaker.TStoreProductID(pearlCount);
		case PurchaseType.GooglePlay:
			return ProductMaker.GoogleProductID(pearlCount);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Info 정보를 넣는다.
	/// </summary>
	protected static TableInfo.StoreInfo getInfo( TableInfo.StoreInfo storeInfo)
	{
		// Builds a new StoreInfo and copies only the fields assigned below; any other field, such
		// as price or productID, keeps the default of a new StoreInfo.
		TableInfo.StoreInfo newInfo = new TableInfo.StoreInfo(); 
		
		newInfo.index			= storeInfo.index		;
		newInfo.title			= storeInfo.title		;
		newInfo.type			= storeInfo.type		;
		newInfo.infomation		= storeInfo.infomation		;
		newInfo.explanation		= storeInfo.explanation	;
		newInfo.infomation		= storeInfo.infomation;
		newInfo.imagePos			= storeInfo.imagePos			;
		newInfo.typeIndex		= storeInfo.typeIndex;
		newInfo.albaCoupon = storeInfo.albaCoupon;
		return newInfo;		
	}

	/// <summary>
	///  앱스토어용 UI 
	/// </summary>
	protected static UIListItemContainer makeAppStoreItem(TableInfo.StoreInfo storeInfo, UIListItemContainer con)
	{
		if (storeInfo.productID == "null"){
			return null;
		}
		
		// App Store rows display price1: price is overwritten before CreateStoreItem, which shows
		// price through CheckPrice.
		TableInfo.StoreInfo copy  = storeInfo;
		copy.price = storeInfo.price1;
		
		// The true flag only changes which currency sprite region is used when selltype is 0.
		return CreateStoreItem(copy, true, con);
	}

	protected static UIListItemContainer makeGoogleItem(TableInfo.StoreInfo storeInfo, UIListItemContainer con)
	{
		if (storeInfo.productID == "null")
		{
			return null;
		}

		return CreateStoreItem(storeInfo, false, con);
	}

	protected static UIListItemContainer makeTStoreItem(TableInfo.StoreInfo storeInfo, UIListItemContainer con)
	{
		if (storeInfo.productID == "null")
		{
			return null;
		}
		
		return CreateStoreItem(storeInfo, false, con);
	}

	/// <summary>
	///  하단부분
	/// </summary>
	protected static UIListItemContainer CreateStoreItem(TableInfo.StoreInfo storeInfo, bool IsAppStore, UIListItemContainer con)
	{
		SimpleSprite photo		= (SimpleSprite)con.GetElement("Image" );
		Transform    SalePic	= con.GetElement("SalePic").transform;
		
		Singleton<MtrlMgr>.instance.ItemSetTexture(photo.transform, storeInfo.imageIndex);
		// Entries below the ITEM tile type are cut from the atlas at imagePos; the rest, after
		// ItemSetTexture assigns their texture, get their UVs reset to the shared rectangle.
		if(storeInfo.imageIndex < (int)TilePixelPosType.ITEM)
		{
			photo.SetLowerLeftPixel(storeInfo.imagePos);
		}
		else
		{
			photo.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);									//uv 를 초기화 시켜준다.
		}
		
		SimpleSprite simpleSprite	= (SimpleSprite)con.GetElement("TypePic" );
		
		//공통 이벤트 함수 
		CheckSale(SalePic, 				storeInfo.persent);
		
		// Runs after CheckSale, so this text replaces the sale label CheckSale just wrote.
		if(storeInfo.PlusOne == 1)
		{
			((SpriteText)SalePic.FindChild("name" ).GetComponent("SpriteText")).Text = Singleton<LanguageMgr>.instance.GetEtc(50882).explanation;
		}
		
		// 결제 타입에 따른 자원이미지 구분		
		if(storeInfo.selltype == 0){
			
			if (IsAppStore){
				simpleSprite.SetLowerLeftPixel( 709,  27);
			}
			else{
				simpleSprite.SetLowerLeftPixel( 735,  27);
			}
		}
		else if(storeInfo.selltype ==1 ){
			simpleSprite.SetLowerLeftPixel( 568,  27);
		}
		else if(storeInfo.selltype ==2 ){
			simpleSprite.SetLowerLeftPixel( 597,  27);
		}
		
		BTButton btButton			= (BTButton)con.GetElement("Base"    );	

		// 버튼의 데이타를 세팅 (이벤트에서 처리 하기 위해)
		btButton.data				= storeInfo;
		btButton.Text				= storeInfo.title;
		
		// 가격 및 구매 글씨 처리
		CheckPrice(con, storeInfo);
		
		// 버튼의 전체 데이타 정보
		con.data					= storeInfo;
		return con;
	}

	protected static void CheckPrice(UIListItemContainer con, TableInfo.StoreInfo data)
	{
		// explainType 0 selects one format string and any other value selects another; both
		// receive infomation as the {0} argument.
		if(data.explainType == 0) {
			((UIButton)((BTButton)con.GetElement("Explain" ))).Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50761).explanation, data.infomation.ToString());
		}
		else {
			((UIButton)((BTButton)con.GetElement("Explain" ))).Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50762).explanation, data.infomation.ToString());
		}
        ((UIButton)((BTButton)con.GetElement("PriceBase"))).Text = data.price;
	}

	/// <summary>
	/// persent is the price as a percentage of the base: 100 hides the label, above 100 uses the
	/// increase text and below uses the discount text, both showing the distance from 100. For
	/// example, 80 shows 20 with the discount text and 125 shows 25 with the increase text. The
	/// label's local z is set to 5 when hidden and -10 when shown.
	/// </summary>
	protected static void CheckSale(Transform tr, int persent)
	{
		Vector3 pos = tr.transform.localPosition;
		SpriteText sprFont = (SpriteText)tr.FindChild("name").GetComponent(typeof(SpriteText));

		if (persent == 100){ // 0% 할인일때
			sprFont.Text = string.Empty;
			pos.z = 5;
		}
		else {			
			if (persent > 100)
			{	//*이벤트 //%인상
				sprFont.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50760).explanation,Mathf.Abs(100 - persent).ToString());
			} else {			
				sprFont.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50797).explanation,Mathf.Abs(100 - persent).ToString());
			}
		
			pos.z = -10;
		}
		tr.transform.localPosition = pos;
	}
	#endregion

	#region 제품 아이템 처리(상품 리스트 처리)
	/// 운영체제에 따라서 아이템 만들기
	/// </summary>
	public static UIListItemContainer makeItem(TableInfo.StoreInfo storeInfo, UIListItemContainer con)
	{
        // An entry is built only when its CountryCode is "COMMON" or equals the enum name of the
        // current country type; otherwise null is returned and no row is made.
        if (storeInfo.CountryCode == "COMMON" || GlobalSceneController.instance.countryType.ToString() == storeInfo.CountryCode)
        {
            switch (GlobalSceneController.instance.purchaseType)
            {
                case PurchaseType.AppStore:
                    return makeAppStoreItem(storeInfo, con); // 앱스토어
                case PurchaseType.TStore:
                    return makeTStoreItem(storeInfo, con); // TStore
                case PurchaseType.GooglePlay:
                    return makeGoogleItem(storeInfo, con); // 구글
                default:
                    return null;
            }
        }
        return null;
	}
	#endregion
	
	#region Sotre Product ID
	/// <summary>
	/// Unlisted pearl counts fall through to default and return string.Empty.
	/// </summary>
	public static string TStoreProductID(int pearlCount)
	{	
		string ProductID = string.Empty;
		
		switch (pearlCount) 
		{
		case 21:
			ProductID = "0900652994";
			break;
		case 37:
			ProductID = "0900652995";
			break;
		case 65:
			ProductID = "0900652996";
			break;
		case 141:
			ProductID = "0900652997";
			break;
		case 400:
			ProductID = "0900652998";
			break;
		case 800:
			ProductID = "0900652999";
			break;
		case 1800:
			ProductID = "0900653000";
			break;
		default:
			break;
		}
		
		return ProductID;
	}

	/// <summary>
	/// Same lookup for Google Play, which also lists 450 and 2000; unmatched counts return
	/// string.Empty.
	/// </summary>
	public static string GoogleProductID(int pearlCount)
	{	
		string ProductID = string.Empty;
		
		switch (pearlCount) 
		{
		case 450:
			ProductID = "0900495751"; // 주간
			break;
		case 21:
			ProductID = "0900493932";
			break;
		case 37:
			ProductID = "0900495747";
			break;
		case 65:
			ProductID = "0900495749";
			break;
		case 141:
			ProductID = "0900495750";
			break;
		case 1800:
			ProductID = "0900495762";
			break;
		case 400:
			ProductID = "0900495760";
			break;
		case 800:
			ProductID = "0900495761";
			break;
		case 2000:
			ProductID = "0900495756";
			break;
		default:
			break;
		}
		
		return ProductID;
	}
	#endregion
}
