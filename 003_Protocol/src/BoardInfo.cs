/*
 * Attaches a notice tooltip to a board object, opens the board page with given text while the main
 * camera is frozen, and removes the tooltip when the board is destroyed.
 */
using UnityEngine;

public class BoardInfo : MonoBehaviour
{
    public BoardTooltipPage boardTooltip;
    public BoardTooltipPage.BackgroundType backgroundType;

    public long UniqueIndex;

	public void Start ()
	{
	    // A tooltip already assigned is kept; otherwise one is created with the board text.
	    if (boardTooltip == null)
	    {
            boardTooltip = BoardTooltipPage.Create(gameObject, backgroundType);
            boardTooltip.SetTooltipText(Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.boardText).explanation);
	    }
	}

    public void OpenPopup(string tmpText)
    {
        var boardUI = GUIControlMgr.instance.GetBoardInfoPage();
        // The camera is frozen before the board page opens, so the view stays still while the
        // popup is up.
        Camera.main.GetComponent<CameraController>().isFreezed = true;
        boardUI.SetBoardObject(gameObject, tmpText);
    }

    void OnDestroy()
    {
        if (boardTooltip != null)
        {
            Destroy(boardTooltip.gameObject);
        }
    }
}
