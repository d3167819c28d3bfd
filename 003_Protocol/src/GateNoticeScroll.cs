/*
 * A horizontal scroll list that, after each base LateUpdate, measures how far every item sits from
 * the list's x position relative to the viewable width and calls ShowCurrentPage with the index of
 * each item close enough to count as current.
 */
using UnityEngine;

public class GateNoticeScroll : UIScrollList 
{
    private const float MinScale=0.88f;
    private const float MaxScale=0.99f;
    private Vector3 mItemscale=new Vector3(MaxScale, MaxScale, 1.0f);
    
    public System.Action<int> ShowCurrentPage;
	
	public override void LateUpdate( )
	{
		base.LateUpdate( );
		float scrollListX = this.transform.position.x - 0.0f;
		for(int i=0;i<items.Count;++i)
		{
			// val falls from 0.99 as an item moves off center. Example: an item offset by 5% of
			// the viewable width gives 0.94, which is above MinScale, so it is reported. Offsets
			// beyond 11% clamp to 0.88 and are not reported.
			float val =MaxScale- Mathf.Abs( ( items[i].transform.position.x - scrollListX ) / viewableArea.x );
			float scale  = Mathf.Clamp(val , MinScale, MaxScale );
			if(scale>MinScale)
			{
				if(ShowCurrentPage!=null) { ShowCurrentPage( items[i].Index ); }
			}
		}
	}
	
	public void DeleteItemsTex( )
	{
		for( int i =0 ; i< items.Count; ++i )
		{
			( ( IUIObject )items[i] ).transform.FindChild("Image").renderer.material.mainTexture = null;
			Resources.UnloadUnusedAssets( );
		}
	}
	
}
