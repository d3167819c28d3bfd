/*
 * Plays a short box-opening animation, then reveals an item. Start adds a black backdrop, wires
 * both buttons to close the popup, and starts a coroutine chain that steps the box sprite through
 * a 2x2 frame sheet about every 0.1 seconds. After three steps, the title and item picture scale
 * up and the picture moves up and to the right. SetImage fills the picture and title for an item
 * index.
 */
using UnityEngine;
using System.Collections;

public class PopupTypeItemOpen : GUIControllerBase
{

	public SimpleSprite mItemBackPic;
	public SimpleSprite mItemPic;	
	
	public UIButton ExitButton;
	public UIButton OKbutton;
	public SpriteText title;
	private const float MaxTicTime = 0.1f;  		// 아이템 상자의 스프라이트 하나를 출력하는 시간
	private int		count;							// 아이템 상자의 스프라이트 출력하도록 사용하는 카운트
	private float	ticTime;						// 아이템 상자의 스프라이트 출력하도록 사용하는 타이머		
	
	//=========================================================================
	// MonoBehaviour class interface
	//=========================================================================

	protected void Start()
    {
		_Init();
		StartCoroutine(PicAni());
	}
    	
	//=========================================================================
	// member functions
	//=========================================================================
	
	void _Init()
	{
		count = 0;
		ticTime = 0;
		
		// make black back skin Start.
		GameObject obj	= Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab_UI/Common/BlackSkin")) as GameObject;
		obj.transform.parent = transform;
		// Parented to the popup so it is destroyed with it, and offset to z 15.
		obj.transform.localPosition = new Vector3(0, 0, 15);
		
		// Click function add
		ExitButton.SetInputDelegate(ExitClick);
		OKbutton.SetInputDelegate(ExitClick);
	}
	
	IEnumerator PicAni()
	{
		Rect uvrect = mItemBackPic.GetUVs();
		// Waits until at least 0.1 seconds of frame time have built up, then passes the current
		// UVs to PicAction, which may start this coroutine again.
		while(MaxTicTime > ticTime)
        {
            ticTime += Time.deltaTime;
			yield return 0;
		}
		PicAction(ref uvrect);	
	}
		
	void PicAction(ref Rect uvrect)
	{
		// Three frame changes follow the first frame. Example starting at (0,0): x becomes 0.5,
		// then x resets to 0 with y at 0.5, then x becomes 0.5 again, ending at (0.5,0.5).
		if (count < 3)  // itembox 이미지가 3장이라 그 만큼 반복...
		{
			float tempx = uvrect.x;
			float tempy = uvrect.y;
			CheckRect(ref tempx, ref tempy);
			uvrect.x = tempx;
			uvrect.y = tempy;
			mItemBackPic.SetUVs(uvrect);
			ticTime = 0;
			count ++;
			StartCoroutine(PicAni());
		}
		else
		{
			ItemAction();
		}
	}
	
	void CheckRect(ref float x,ref float y)
	{
		if (x < 0.49f)
		{
			x+=0.5f;
		}
		else
		{
			x = 0;
			y+= 0.5f;
		}
	}
	
	void ItemAction()
	{
		Vector3 pos = mItemPic.gameObject.transform.position;
		iTween.ScaleTo(title.gameObject, Vector3.one, 1.0f);
		iTween.ScaleTo(mItemPic.gameObject, Vector3.one, 1.0f);
		// Moves the picture 40 units up and 20 right of its world position over one second while
		// it scales.
		iTween.MoveTo(mItemPic.gameObject, pos + Vector3.up *  40 + Vector3.right * 20, 1.0f);
	}
	
	#region ---- Public ----
	
	public void SetImage(int index)
	{
		TableInfo.ItemInfo ItemTable = Singleton<TableInfo>.instance.GetItemInfo(index);
		// Items with a non-positive type leave the picture and title unchanged.
		if (ItemTable.type > 0)
		{
			mItemPic.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(mItemPic.transform, ItemTable.type));
			title.Text = string.Format (Singleton<LanguageMgr>.instance.GetEtc(50423).explanation, Singleton<LanguageMgr>.instance.GetItem(index).name);
			mItemPic.UpdateUVs();	
		}
	}
	
	#endregion
	
	#region --- Event Click Handler ----------------------
	public void ExitClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			Destroy(gameObject);
		}
	}
	#endregion
}
