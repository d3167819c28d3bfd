/*
 * Builds and animates short-lived reward popups, each an image sprite with a count label that
 * rises for a set time and then destroys itself. The static Drop helpers choose an atlas cell or
 * an item index and a start point, then call a MakeItem overload. MakeItem creates the
 * "UI_Prefab/DropItemPage" prefab through GUIControlMgr, either attached to a MonoBehaviour or as
 * a free effect at a position. It then runs SetMember to find the child sprite and label and
 * SetImageAndCont to fill them, after which the helper calls Move to start the timer. Combined
 * helpers stack several popups by giving each later one a more negative reviseY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropItemControllPage : GUIControllerBase
{
	/// <summary>
	/// Child sprite "DropItem" and label "Count", found by SetMember; every setter below needs them
	/// found first.
	/// </summary>
	SimpleSprite dropImage;
	SpriteText dropCount;

	//움직임 정보(위치, 시간)
	private const int mMoveDistance = 40;
	/// <summary>
	/// Seconds since Move was called; reset to 0 there and compared with time in Update.
	/// </summary>
	private float currentTime;
	/// <summary>
	/// Anchor that Update measures from on each frame for effect popups; the attached path does not
	/// read it.
	/// </summary>
	private Vector2 destPosition = Vector2.zero;
	/// <summary>
	/// Lifetime in seconds; Update destroys the object once currentTime reaches it, so a zero
	/// moveTime removes the popup on its first Update.
	/// </summary>
	private float time = 1f;
	/// <summary>
	/// Fixed offsets added to the position in Update; callers pass negative reviseY values to stack
	/// popups below one another.
	/// </summary>
	private int reviseMoveY;
	private int reviseMoveX;

	//보정값
	static Vector2 goldPos = new Vector2(2, 0) ;
	/// <summary>
	/// Like goldPos, these are cells on a 64-pixel grid that callers multiply by 64, giving
	/// lower-left pixels (128,0) for gold, (0,256) for perl and (64,0) for heart.
	/// </summary>
	static Vector2 perlPos = new Vector2(0, 4);
	static Vector2 heartPos = new Vector2(1, 0) ;
	/// <summary>
	/// Default rise: helpers without an explicit target use pos + (0,30), and ObjRePos adds this 30
	/// to y.
	/// </summary>
	static Vector2 defaultMove = new Vector2(0f, 30);
	/// <summary>
	/// Default lifetime in seconds for helpers that take no moveTime.
	/// </summary>
	static float defaultMoveTime = 3f;
	/// <summary>
	/// Left and downward shift of the exp popup relative to the item or coin popup in the Vector3
	/// combination helpers.
	/// </summary>
	static float offsetY = 20;			//높이 차이
	static float offsetX = 20;			//가로길이 차이
	/// <summary>
	/// z value assigned to effect popups on each frame in Update.
	/// </summary>
	private const int mDepth = 200;					// depth

	/// <summary>
	/// Set by Move; until then Update neither moves nor destroys the object.
	/// </summary>
	private bool movable;

	public SimpleSprite pic;
	
	/// <summary>
	/// Must run before the other setters; otherwise the dropImage/dropCount null checks in
	/// SetImageAndCont skip all their work.
	/// </summary>
	public void SetMember()
	{
		dropImage = transform.FindChild( "DropItem" ).GetComponent<SimpleSprite>();
		dropCount = transform.FindChild( "Count" ).GetComponent<SpriteText>();
	}

	/// <summary>
	/// Applies texture page index to dropImage through MtrlMgr; it needs SetMember to have run
	/// first.
	/// </summary>
	public void SetImageMaterial( int index )
	{
		Singleton<MtrlMgr>.instance.ItemSetTexture( dropImage.transform, index );
	}

	/// <summary>
	/// Fills the label using language entry 50456 as the format string with count as its argument,
	/// then points the sprite at lower-left pixel size on its atlas, for example heartPos*64 =
	/// (64,0).
	/// </summary>
	public void SetImageAndCont( Vector2 size, int count)
	{
		if( dropImage != null && dropCount != null )
		{
			dropCount.Text = string.Format( Singleton<LanguageMgr>.instance.GetEtc(50456).explanation, count.ToString() );
			dropImage.SetLowerLeftPixel( size ); 
			dropImage.UpdateUVs();
		}
	}

	/// <summary>
	/// Writes the same label text, then picks the picture from the item index, either as an
	/// attached 3D building model or as a sprite cell.
	/// </summary>
	public void SetImageAndCont(int itemIndex, int count)
	{
		if (dropImage != null && dropCount != null)
		{
			dropCount.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50456).explanation, count.ToString());

			//3d건물이면
			if (Singleton<TableInfo>.instance.Check3DBuilding(itemIndex))
			{
				//기존 이미지 비활성화
				dropImage.gameObject.SetActiveRecursively(false);
				//빌딩번호 가져와서 3D 건물 붙이기
				Singleton<GameInfo>.instance.CreateBuild(dropImage.transform, Singleton<TableInfo>.instance.Get3DBuildingKeyString(itemIndex), 0.5f);
			}
			else
			{

				// The value returned here is applied as the lower-left pixel of the cell; a zero
				// vector means no item image, so the equipment lookup is tried instead.
				Vector2 size = Singleton<TableInfo>.instance.GetItemImageSize(dropImage.transform, itemIndex);

				//아이템 이미지 없으면 장비 이미지 확인후 세팅
				if (size == Vector2.zero)
				{
					size = Singleton<TableInfo>.instance.GetEquipmentImageSize(dropImage.transform, itemIndex);
				}

				TableInfo.ItemInfo _info = Singleton<TableInfo>.instance.GetItemInfo(itemIndex);

				dropImage.SetLowerLeftPixel(size);
				dropImage.UpdateUVs();

				// GetComponentInChildren also checks dropImage itself; an InvenText equal to the
				// literal string "NULL" clears the detail text, and anything else is filled by
				// SetItemCount with 1.
				SpriteText deatilText = dropImage.GetComponentInChildren<SpriteText>();
				if (_info.InvenText == "NULL")
				{	
					deatilText.Text = string.Empty;
				}
				else
				{
					Singleton<GameInfo>.instance.SetItemCount(deatilText, _info, 1);
				}
			}
		}
	}

	/// <summary>
	/// Resets elapsed time and stores the anchor, lifetime and offsets, which turns on movement in
	/// Update; calling it again restarts the timer.
	/// </summary>
	public void Move( Vector2 pos, float moveTime, int moveY, int moveX = 0)
	{
		currentTime = 0;
		reviseMoveY = moveY;
		movable = true;
		destPosition = pos;
		time = moveTime;
		reviseMoveX = moveX;
	}

	/// <summary>
	/// Attached sprite-cell popup whose movement is anchored at attachObj's current transform
	/// position.
	/// </summary>
	public static GUIControllerBase DropItem(MonoBehaviour attachObj, Vector2 imagePos, int count, Vector2 destPos,  float moveTime, int reviseY)
	{
		GUIControllerBase itemControll = MakeItem(attachObj, imagePos, count);

		DropItemControllPage page = itemControll as DropItemControllPage;

		if( page != null )
		{
			page.Move( attachObj.transform.position, moveTime, reviseY ) ;
		}		
		return itemControll;
	}

	/// <summary>
	/// Free sprite-cell popup that is spawned at pos and anchored at pos as well.
	/// </summary>
	public static GUIControllerBase DropItem(Vector2 pos, Vector2 imagePos, int count, Vector2 destPos, float moveTime, int reviseY)
	{		
		GUIControllerBase itemControll = MakeItem( pos, imagePos, count);
		
		DropItemControllPage page = itemControll as DropItemControllPage;
		
		if( page != null )
		{
			page.Move( pos, moveTime, reviseY);
		}		
		
		return itemControll;
	}	
	
	/// <summary>
	/// Attached creation path: GUIControlMgr registers the prefab to attachObj with
	/// ATTACHTYPE.DropItem; if the result is not a DropItemControllPage, it is returned unfilled.
	/// </summary>
	static GUIControllerBase MakeItem(MonoBehaviour attachObj, Vector2 imagePos, int count)
	{
		GUIControllerBase itemControll = ManagerBase<GUIControlMgr>.instance.AddAttachObj( "UI_Prefab/DropItemPage", attachObj, ATTACHTYPE.DropItem );
		
		DropItemControllPage page = itemControll as DropItemControllPage;
		
		if( page != null )
		{				
			page.SetMember();
			page.SetImageAndCont( imagePos, count );
		}
		
		return itemControll;
	}

	static GUIControllerBase MakeItem(MonoBehaviour attachObj, int itemIndex, int count)
	{
		GUIControllerBase itemControll = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/DropItemPage", attachObj, ATTACHTYPE.DropItem);

		DropItemControllPage page = itemControll as DropItemControllPage;

		if (page != null)
		{
			page.SetMember();
			page.SetImageAndCont(itemIndex, count);
		}

		return itemControll;
	}
	
	/// <summary>
	/// Effect creation path: the prefab comes from AddEffectObj and is placed at pos directly.
	/// </summary>
	static GUIControllerBase MakeItem(Vector2 pos, Vector2 imagePos, int count )
	{
		GUIControllerBase itemControll = ManagerBase<GUIControlMgr>.instance.AddEffectObj( "UI_Prefab/DropItemPage" );	

		itemControll.transform.position = pos;		
		
		DropItemControllPage page = itemControll as DropItemControllPage;
		
		if( page != null )
		{				
			page.SetMember();
			
			page.SetImageAndCont( imagePos, count  );
		}
		
		return itemControll;
	}

	static GUIControllerBase MakeItem(Vector2 pos, int itemIndex, int count)
	{
		GUIControllerBase itemControll = ManagerBase<GUIControlMgr>.instance.AddEffectObj("UI_Prefab/DropItemPage");

		itemControll.transform.position = pos;

		DropItemControllPage page = itemControll as DropItemControllPage;

		if (page != null)
		{
			page.SetMember();

			page.SetImageAndCont(itemIndex, count);
		}

		return itemControll;
	}

	/// <summary>
	/// Free item-index popup moving toward destPos; reviseX defaults to 0, while DropExp passes
	/// -32.
	/// </summary>
	public static GUIControllerBase DropItem(Vector2 pos, int itemIndex, int count, Vector2 destPos,  float moveTime, int reviseY, int reviseX = 0 )
	{
		GUIControllerBase itemControll = MakeItem( pos, itemIndex, count);
		
		DropItemControllPage itemControllPage = itemControll as DropItemControllPage;

		if (itemControllPage != null)
		{
			itemControllPage.Move(destPos, moveTime, reviseY, reviseX);
		}
		
		return itemControll;
	}

	public static GUIControllerBase DropItem(MonoBehaviour attachObj, int itemIndex, int count, Vector2 destPos, float moveTime, int reviseY, int reviseX = 0)
	{
		GUIControllerBase itemControll = MakeItem(attachObj, itemIndex, count);
		
		DropItemControllPage itemControllPage = itemControll as DropItemControllPage;

		if (itemControllPage != null)
		{
			itemControllPage.Move(destPos, moveTime, reviseY, reviseX);
		}
		
		return itemControll;
	}


	/// <summary>
	/// Uses target pos+(0,30) and lifetime 3 s; for pos (100,200) the popup starts at (100,
	/// 230+reviseY) and rises 40 over 3 s.
	/// </summary>
	public static GUIControllerBase DropItem(Vector2 pos, int itemIndex, int count, int reviseY)
	{		
		return DropItem( pos, itemIndex, count, pos+defaultMove, defaultMoveTime, reviseY, 0);
	}

	/// <summary>
	/// Only drops z and uses x and y as given, with no camera conversion.
	/// </summary>
	public static GUIControllerBase DropItem(Vector3 pos, int itemIndex, int count, int reviseY = 0)
	{
		return DropItem(new Vector2(pos.x, pos.y), itemIndex, count, reviseY);
	}

	/// <summary>
	/// A null obj returns null without logging; otherwise the popup is attached with target
	/// ObjRePos(obj).
	/// </summary>
	public static GUIControllerBase DropItem(MonoBehaviour obj, int itemIndex, int count, int reviseY = 0)
	{
		if( obj != null )
		{
			GUIControllerBase itemControll = DropItem( obj, itemIndex, count, ObjRePos(obj), defaultMoveTime, reviseY, 0);

			return itemControll;
		}
		return null;
	}

	/// <summary>
	/// Heart cell heartPos*64 = (64,0).
	/// </summary>
	public static GUIControllerBase DropHeart(Vector2 pos, int count, Vector2 destPos,float moveTime, int reviseY)
	{
		return DropItem( pos, heartPos*64, count, destPos, moveTime, reviseY) ;		
	}

	public static GUIControllerBase DropHeart(Vector2 pos, int count,  int reviseY)
	{
		return DropHeart( pos, count, pos + defaultMove, defaultMoveTime, reviseY );
	}


	/// <summary>
	/// Converts the world position to screen space through the main camera when one exists;
	/// otherwise it uses x and y unchanged.
	/// </summary>
	public static GUIControllerBase DropHeart(Vector3 pos, int count,  int reviseY = 0)
	{
		Vector3 screenpos = pos;
		if(Camera.mainCamera != null)		
			screenpos = Camera.mainCamera.WorldToScreenPoint( pos );

		return DropHeart( new Vector2(screenpos.x, screenpos.y), count, reviseY );
	}

	/// <summary>
	/// A null obj logs "obj is null" and returns null.
	/// </summary>
	public static GUIControllerBase DropHeart(MonoBehaviour obj, int count, int reviseY = 0)
	{
		GUIControllerBase itemControll = null;
		if( obj != null )
		{
			itemControll = DropItem( obj, heartPos*64, count, ObjRePos(obj),  defaultMoveTime, reviseY) ;

		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );

		return itemControll;
	}
	
	/// <summary>
	/// obj must be non-null; returns its x and y raised by defaultMove.y, for example (5,10,0)
	/// becomes (5,40).
	/// </summary>
	public static Vector2 ObjRePos( MonoBehaviour obj )
	{
		Vector2 repos;
		repos.x = obj.transform.position.x;
		repos.y = obj.transform.position.y + defaultMove.y;

		return repos;
	}

	public static GUIControllerBase DropCoin(Vector2 pos, int count, int reviseY)
	{
		return DropCoin( pos, count, pos + defaultMove, defaultMoveTime, reviseY );
	}

	/// <summary>
	/// Only drops z, with no camera conversion, unlike DropHeart(Vector3).
	/// </summary>
	public static GUIControllerBase DropCoin(Vector3 pos, int count, int reviseY = 0)
	{
		return DropCoin(new Vector2(pos.x, pos.y), count, reviseY);
	}

	/// <summary>
	/// Gold cell goldPos*64 = (128,0).
	/// </summary>
	public static GUIControllerBase DropCoin(Vector2 pos, int count, Vector2 destPos, float moveTime, int reviseY)
	{
		return DropItem( pos, goldPos*64, count, destPos, moveTime, reviseY) ;		
	}

	public static GUIControllerBase DropCoin(MonoBehaviour obj, int count, int reviseY = 0)
	{
		GUIControllerBase itemControll = null;
		if( obj != null )
		{
			itemControll = DropItem( obj, goldPos*64, count, ObjRePos(obj), defaultMoveTime, reviseY);
			
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return itemControll;
	}


	public static GUIControllerBase DropPerl(Vector2 pos, int count, int reviseY)
	{
		return DropPerl( pos, count, pos+defaultMove, defaultMoveTime, reviseY );
	}

	public static GUIControllerBase DropPerl(Vector3 pos, int count, int reviseY = 0)
	{
		return DropPerl(new Vector2(pos.x, pos.y), count, reviseY);
	}

	/// <summary>
	/// Perl cell perlPos*64 = (0,256).
	/// </summary>
	public static GUIControllerBase DropPerl(Vector2 pos, int count, Vector2 destPos, float moveTime, int reviseY)
	{
		return DropItem( pos, perlPos*64, count, destPos, moveTime, reviseY) ;		
	}
	
	public static GUIControllerBase DropPerl(MonoBehaviour obj, int count, int reviseY = 0)
	{
		GUIControllerBase itemControll = null;
		if( obj != null )
		{
			itemControll = DropItem( obj, perlPos*64, count, ObjRePos(obj), defaultMoveTime, reviseY);
			
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return itemControll;
	}

	public static GUIControllerBase DropExp(Vector2 pos, int count, int reviseY )
	{
		return DropExp( pos, count, pos+defaultMove, defaultMoveTime, reviseY );
	}

	/// <summary>
	/// No camera conversion; x and y are taken directly.
	/// </summary>
	public static GUIControllerBase DropExp(Vector3 pos, int count, int reviseY = 0 )
	{
		Vector3 screenpos = pos;

		return DropExp(new Vector2(screenpos.x, screenpos.y), count, reviseY);
	}

	/// <summary>
	/// Builds an item-index-1 popup shifted 32 left, runs SetMember again, hides the picture,
	/// writes language entry 50455 with count into the label, and moves the label onto the hidden
	/// image so the text stands alone.
	/// </summary>
	public static GUIControllerBase DropExp(Vector2 pos, int count, Vector2 destPos, float moveTime, int reviseY)
	{
		GUIControllerBase itemControll = DropItem( pos,1, count, destPos, moveTime, reviseY, -32) ;		
		DropItemControllPage pc = itemControll as DropItemControllPage;
		
		if(pc != null)
		{
			pc.SetMember();
			pc.dropImage.Hide(true);
			pc.dropCount.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50455).explanation, count.ToString());
			pc.dropCount.transform.position = pc.dropImage.transform.position;
		}
		
		return itemControll;
	}

	/// <summary>
	/// Same steps attached to obj, using GetComponent rather than a cast; a null obj logs and
	/// returns null.
	/// </summary>
	public static GUIControllerBase DropExp(MonoBehaviour obj, int count, int reviseY = 0)
	{
		if( obj != null )
		{
			GUIControllerBase itemControll = DropItem( obj, 1, count, ObjRePos(obj), defaultMoveTime, reviseY, -32);
			
			DropItemControllPage pc = itemControll.GetComponent<DropItemControllPage>();
			
			if(pc != null)
			{
				pc.SetMember();
				pc.dropImage.Hide(true);
				pc.dropCount.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50455).explanation, count.ToString());
				pc.dropCount.transform.position = pc.dropImage.transform.position;
			}
			
			return itemControll;
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return null;
	}


	/// <summary>
	/// Plays the item harvest sound and converts pos to screen space if a camera exists; when exp
	/// &gt; 0, the exp popup goes 20 left and 20 down with reviseY -32.
	/// </summary>
	public static GUIControllerBase DropItemAndExp(Vector3 pos, int itemIndex, int itemCount, int exp)
	{
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_harvest_item_001");
		Vector3 screenpos = pos;
		if(Camera.mainCamera != null)
			screenpos = Camera.mainCamera.WorldToScreenPoint( pos );

		int reviseHeight = 0;
		GUIControllerBase itemControll = DropItem( new Vector2(screenpos.x, screenpos.y), itemIndex, itemCount, 0) ;
		
		if( exp > 0 )
		{
			reviseHeight -= 32;
			DropExp(new Vector2(screenpos.x - offsetX, screenpos.y - offsetY), exp, reviseHeight);
		}
		
		return itemControll;
	}

	/// <summary>
	/// For users above level 20, item indices 1, 2, 16 and 17 show no exp popup; without a main
	/// camera it returns null after only the sound has played.
	/// </summary>
	public static GUIControllerBase DropItemAndExp(MonoBehaviour obj, int itemIndex, int itemCount, int exp)
	{
		if( obj != null )
		{
			if(Singleton<UserInfo>.instance.GetMyInfo().level > 20)
			{
				if(itemIndex == 1 || itemIndex == 2 || itemIndex == 16 || itemIndex == 17)
				{
					exp = 0;
				}
			}
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_harvest_item_001");
			if(Camera.mainCamera != null)
			{
				Vector3 screenpos = Camera.mainCamera.WorldToScreenPoint(obj.transform.position);
				
				int reviseHeight = 0;
				GUIControllerBase itemControll = DropItem( obj, itemIndex, itemCount, 0);
				
				DropItemControllPage pc = itemControll as DropItemControllPage;
				
				if( exp > 0 )
				{
					reviseHeight -= 32;					
					DropExp(obj, exp, reviseHeight);
				}
				
				return pc;
			}
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return null;
	}

	/// <summary>
	/// The exp popup is placed offsetX/offsetY left of and below the coin, with reviseY passed as
	/// 0.
	/// </summary>
	public static GUIControllerBase DropCoinAndExp(Vector3 pos, int gold, int exp)
	{
		SoundMgr.instance.PlayClip("Sound/Main/se_ui_harvest_gold_001");
		Vector3 screenpos = pos;
		if(Camera.mainCamera != null)
			screenpos = Camera.mainCamera.WorldToScreenPoint( pos );

		int reviseHeight = 0;
		GUIControllerBase coinControll = DropCoin( new Vector2(screenpos.x, screenpos.y), gold, 0) ;
		
		if( exp > 0 )
		{
			reviseHeight -= 32;			
			DropExp(new Vector2(screenpos.x-offsetX, screenpos.y-offsetY), exp, 0);
		}
		
		return coinControll;
	}

	/// <summary>
	/// Needs a main camera like DropItemAndExp, and returns the coin popup.
	/// </summary>
	public static GUIControllerBase DropCoinAndExp(MonoBehaviour obj, int gold, int exp)
	{
		if( obj != null )
		{
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_harvest_gold_001");
			if(Camera.mainCamera != null)
			{
				int reviseHeight = 0;
				GUIControllerBase coinControll = DropCoin( obj, gold, 0);

				DropItemControllPage pc = coinControll as DropItemControllPage;

				if( exp > 0 )
				{
					reviseHeight -= 32;					
					DropExp(obj, exp, reviseHeight);
				}

				return pc;
			}
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return null;
	}
	
	/// <summary>
	/// Offsets stack as coin 0, exp -32, heart -87; if exp is 0 the heart sits at -55. There is no
	/// camera check here.
	/// </summary>
	public static GUIControllerBase DropCoinAndExpAndHeart(MonoBehaviour obj, int gold, int exp, int heart)
	{
		if( obj != null )
		{
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_harvest_gold_001");
			int reviseHeight = 0;
			GUIControllerBase coinControll = DropCoin( obj, gold, 0);
			DropItemControllPage pc = coinControll as DropItemControllPage;
			if( exp > 0 )
			{
				reviseHeight -= 32;	
				DropExp(obj, exp, reviseHeight);
			}
				
			if( heart > 0 )
			{
				reviseHeight -= 55;	
				DropHeart(obj, heart, reviseHeight);
			}
			
			return pc;
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return null;
	}
	
	/// <summary>
	/// Heart and exp share one screen point; the exp popup is offset only by reviseY -32.
	/// </summary>
	public static GUIControllerBase DropHeartAndExp(Vector3 pos, int heart, int exp)
	{
		Vector3 screenpos = pos;
		if(Camera.mainCamera != null)
			screenpos = Camera.mainCamera.WorldToScreenPoint( pos );

		int reviseHeight = 0;
		GUIControllerBase coinControll = DropHeart( new Vector2(screenpos.x, screenpos.y + reviseHeight), heart, 0) ;
		if( exp > 0 )
		{
			reviseHeight -= 32;	
			DropExp(new Vector2(screenpos.x, screenpos.y), exp, reviseHeight);
		}
		
		return coinControll;
	}

	public static GUIControllerBase DropHeartAndExp(MonoBehaviour obj, int heart, int exp)
	{
		if( obj != null )
		{
			int reviseHeight = 0;
			GUIControllerBase heartControll = DropHeart( obj, heart, 0);
			
			DropItemControllPage pc = heartControll as DropItemControllPage;
			
			if( exp > 0 )
			{
				reviseHeight -= 32;					
				DropExp(obj, exp, reviseHeight);
			}
			
			return pc;
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return null;
	}


	/// <summary>
	/// Exp is skipped at level 20 or above for indices 1, 2, 16 and 17; the heart then sits at -55,
	/// or at -87 when exp is shown.
	/// </summary>
	public static GUIControllerBase DropItemAndExpAndHeart(MonoBehaviour obj,int itemIndex,  int itemCount, int exp, int heart)
	{
		if( obj != null )
		{
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_harvest_item_001");
			int reviseHeight = 0;
			GUIControllerBase itemControll = DropItem( obj, itemIndex, itemCount, reviseHeight);
			
			DropItemControllPage pc = itemControll as DropItemControllPage;
			
			if( exp > 0 )
			{
				bool skipExp = false;
				if(Singleton<UserInfo>.instance.GetMyInfo().level >= 20)
				{
					if(itemIndex == 1 || itemIndex == 2 || itemIndex == 16 || itemIndex == 17)
					{
						skipExp = true;
					}
				}
				
				if(!skipExp)
				{
					reviseHeight -= 32;					
					DropExp(obj, exp, reviseHeight);
				}
			}
			
			if( heart > 0 )
			{
				reviseHeight -= 55;	
				DropHeart(obj, heart, reviseHeight);
			}
			
			return pc;			
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return null;
	}


	/// <summary>
	/// Offsets grow only for popups that are shown: with all four, item 0, exp -32, heart -87, coin
	/// -142; with exp and heart both 0, the coin sits at -55.
	/// </summary>
	public static GUIControllerBase DropItemAndExpAndHeartAndCoin(MonoBehaviour obj, int itemIndex, int itemCount, int exp, int heart, int gold)
	{
		if( obj != null )
		{
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_harvest_item_001");
			int reviseHeight = 0;
			GUIControllerBase itemControll = DropItem( obj, itemIndex, itemCount, reviseHeight);
			
			DropItemControllPage pc = itemControll as DropItemControllPage;
			
			if( exp > 0 )
			{
				reviseHeight -= 32;					
				DropExp(obj, exp, reviseHeight);
			}
			
			if( heart > 0 )
			{
				reviseHeight -= 55;	
				DropHeart(obj, heart, reviseHeight);
			}
			if( gold > 0 )
			{
				reviseHeight -= 55;	
				DropCoin(obj, gold, reviseHeight);
			}
			
			return pc;			
		}
		else
			Singleton<GameInfo>.instance.DebugLog( "obj is null" );
		
		return null;
	}





	/// <summary>
	/// Runs _DropItems on GlobalSceneController so it can wait a frame, and always returns null.
	/// </summary>
	public static GUIControllerBase DropItems(Vector3 pos, List<ItemBase.BackupData> list)
	{
		GlobalSceneController.instance.StartCoroutine(_DropItems(pos, list));
		return null;
	}

	public static IEnumerator _DropItems(Vector3 pos, List<ItemBase.BackupData> list)
	{
		yield return new WaitForEndOfFrame();

		// Starts high and works down using integer division; for 4 items this is 2*55+15 = 125.
		int reviseHeight = list.Count/2 * 55 + 15;

		// Gold and heart amounts are the current account values minus the stored bGold/bHeart, and
		// each is shown only when positive.
		int gold = Singleton<UserInfo>.instance.account.gold - Singleton<InventoryMgr>.instance.bGold ;
		int crystal =  Singleton<UserInfo>.instance.account.heart - Singleton<InventoryMgr>.instance.bHeart ;
		//동전, 하트가 한개 이상이면 먼저 출력
		if(gold > 0)
		{
			// pos is a Vector3, so the coin uses raw x and y while DropHeart(Vector3) converts
			// through the main camera. Example with 4 items: coin 125, heart 70, then 40 after the
			// -30, and items at -24, -88, -152, -216.
			DropCoin(pos, gold, reviseHeight);
		}
		if(crystal > 0)
		{
			reviseHeight -= 55;	
			DropHeart(pos, crystal, reviseHeight);
		}
		reviseHeight -= 30;

		foreach (ItemBase.BackupData data in list)
		{
			// The item index is the table entry's type found by KeyString; pos and pos+(0,30) are
			// narrowed to Vector2.
			TableInfo.ItemInfo _info = Singleton<TableInfo>.instance.GetItemInfoWithKeyString(data.KeyString);
			reviseHeight -= 64;

			Vector3 Move = new Vector3(0f, 30f, 0f);
			DropItemss(pos, _info.type, (int)(data.Count), pos + Move, defaultMoveTime, reviseHeight, 0);
		}

		// Input is unlocked only after every popup has been created.
		UIManager.instance.UnlockInput();
	}

	/// <summary>
	/// Same steps as DropItem(Vector2, int, ...): an effect popup at pos moving toward destPos.
	/// </summary>
	public static GUIControllerBase DropItemss(Vector2 pos, int itemIndex, int count, Vector2 destPos,  float moveTime, int reviseY, int reviseX = 0)
	{
		GUIControllerBase itemControll = MakeItem( pos, itemIndex, count);
		
		DropItemControllPage itemControllPage = itemControll as DropItemControllPage;

		if (itemControllPage != null)
		{
			itemControllPage.Move(destPos, moveTime, reviseY, reviseX);
		}
		
		return itemControll;
	}

	/// <summary>
	/// Skips entries whose count or index is below 1; the first shown entry gets offset 0, and each
	/// later one moves down 55 for the four crop indices or 64 otherwise, decided by its own index.
	/// Example: [30000, 500, 30001] gives 0, -64, -119.
	/// </summary>
	public static void DropItems(MonoBehaviour obj, List<ItemBase.rewardItemData> list )
	{
		if(obj == null)
			return;
		
		int reviseHeight = 0;
		int temp = 0;
		for(int i=0; i<list.Count; i++)
		{
			if(list[i].count < 1 || list[i].index < 1) continue;
			
			if(temp != 0  )
			{
				switch(list[i].index)
				{
				case 30000:		//벼
				case 30001:		// 밀
				case 30002:		//깻잎
				case 30005:		//콩
					reviseHeight -= 55;
					break;
				default:
					reviseHeight -= 64;
					break;
				
				}
			}
			DropItem(obj, list[i].index, list[i].count, reviseHeight);
			
			temp++;
		}
	}

	/// <summary>
	/// Same layout at a position; each entry goes through DropItem(Vector3, ...), which uses x and
	/// y without a camera.
	/// </summary>
	public static void DropItems(Vector3 pos, List<ItemBase.rewardItemData> list )
	{	
		int reviseHeight = 0;
		int temp = 0;
		for(int i=0; i<list.Count; i++)
		{
			if(list[i].count < 1 || list[i].index < 1) continue;
			
			if(temp != 0  )
			{
				switch(list[i].index)
				{
				case 30000:		//벼
				case 30001:		// 밀
				case 30002:		//깻잎
				case 30005:		//콩
					reviseHeight -= 55;
					break;
				default:
					reviseHeight -= 64;
					break;
				
				}
			}
			DropItem(pos, list[i].index , list[i].count, reviseHeight);
			
			temp++;
		}
	}
	


	protected override void Update ()
	{
		base.Update();

		if(movable)
		{
			currentTime += Time.deltaTime;

			// Lifetime is over, so movement stops and the object is destroyed.
			if(currentTime >= time)
			{
				movable = false;
				Destroy( gameObject );
			}
			else if(mUIType == UITYPE.Effect  )
			{
				// Recomputed from the stored anchor: anchor + offsets + 40*(elapsed/lifetime)
				// upward; anchor (100,230), reviseY -32, lifetime 3, at 1.5 s gives (100,218,200).
				Vector3 pos = destPosition + Vector2.up*reviseMoveY + Vector2.right*reviseMoveX + Vector2.up*mMoveDistance * (currentTime/ time);
				pos.z = mDepth;
				transform.position = pos;
			}
			else
			{
				// The popup's owner is gone, so the popup is removed; Unity's Destroy takes effect
				// after the frame, so the line below still runs.
				if( mAttachMono == null )
				{
					Destroy( gameObject );
				}
				// Adds the offsets and scaled rise to the current position on each frame, so the
				// movement builds from wherever the object is now.
				Vector3 pos = transform.position + Vector3.up*reviseMoveY + Vector3.right*reviseMoveX + Vector3.up*mMoveDistance * (currentTime/ time);
				transform.position =  pos;
			}
		}
	}
}
