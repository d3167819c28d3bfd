/*
 * A closable text popup: a caller fills it through SetTitleAndExplain, which writes the title,
 * puts the text in the explanation's Description child and adds that container to the scroll list.
 * Tapping the exit button plays the select sound and destroys the whole page.
 */
using UnityEngine;

public class CommecialLaw : GUIControllerBase 
{
    public UIScrollList mScrolList;
    public UIButton exitButton;
    public SpriteText mTitle;
    public GameObject mExplanation;

    void Start()
    {
        exitButton.SetInputDelegate(exitClick);
	}
	
	// 법 관련 UI를 불러오는 내용 
	public void SetTitleAndExplain( string title, string explain )
	{
		SetText_shadow( mTitle, title );
		// The explanation object must have a child named Description, or FindChild returns null
		// and this line throws.
		GameObject descObj = mExplanation.transform.FindChild( "Description" ).gameObject;
		descObj.GetComponent<SpriteText>().Text = explain;
		
		mScrolList.AddItem( mExplanation.GetComponent<UIListItemContainer>( ) );
	}

    void exitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            Destroy(gameObject);
        }
    }
}
