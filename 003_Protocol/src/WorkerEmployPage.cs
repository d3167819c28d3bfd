/*
 * A page listing the workers that can be hired. Start finds the object the worker is for, either
 * the clicked object or the one LandMgr reports, and destroys the page if neither exists. It then
 * reads the worker table, sorts the entries by level, creates one list item per entry with the
 * table row as its Data, freezes the camera, disables picking, announces the panel and moves the
 * page in front of the UI camera. SelectedItem checks the player's level, money and worker limits
 * before asking for confirmation and handing the hire to LandMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorkerEmployPage : GUIControllerBase
{
	/* Attributes */
	public WorkerListItem scrollList;
    public GameObject workerItemPrefab;

	public UIButton exitButton;
	public SpriteText title;

	private GameObject tempObj;
	private GameObject backSkin;
	public bool isFirst = true;

	/* Unity Functions */
	protected void Start( )
	{
		title.Text = Singleton<LanguageMgr>.instance.GetEtc( 50267 ).explanation;
		tempObj = ManagerBase<PickController>.instance.GetClickObj( );
		
		if( tempObj == null )
		{
			tempObj = ManagerBase<LandMgr>.instance.CheckWorkerEmployPage( );
			if( tempObj == null )
			{
				Destroy( gameObject );
				return;
			}
		}
		
		List<WorkerInfo> workConditionRankedList = new List<WorkerInfo>( );
		
		WorkerInfo tWorkerInfo = new WorkerInfo( );
		Hashtable workListHashTable = new Hashtable( );

		int i;
		// Keys 0 through Count are probed and missing ones skipped. Example: a table keyed 1 to 5
		// has Count 5, so i runs 0 to 5 and reads keys 1 to 5.
		for( i = 0 ; i < Singleton<TableInfo>.instance.workerTable.Count + 1 ; i++ )
		{
			if( Singleton<TableInfo>.instance.workerTable.Contains( i ) )
			{
				TableInfo.WorkerInfo t = Singleton<TableInfo>.instance.workerTable[ i ] as TableInfo.WorkerInfo;
				tWorkerInfo.level = t.level;
				tWorkerInfo.info = t;
				tWorkerInfo.index = i;
				
				workConditionRankedList.Add( tWorkerInfo );
				
			}
		}

		workConditionRankedList = Singleton<SortMgr>.instance.WorkListSortLevel( workConditionRankedList );
		for( i = 0 ; i < workConditionRankedList.Count ; i++ )
		{
			// The hashtable is keyed by sorted position, so the following loop creates items in
			// level order.
			workListHashTable.Add( i, workConditionRankedList[ i ].info );
		}

		for( i = 0 ; i < workListHashTable.Count ; i++ )
		{
			// Items are created only while a prefab is assigned; with none the list stays empty.
			if( workListHashTable.Contains( i ) == true && workerItemPrefab != null )
				(scrollList.CreateItem( workerItemPrefab ) as UIListItemContainer).Data = workListHashTable[ i ] as TableInfo.WorkerInfo;
		}
		GameObject kk = GameObject.Find( "Main Camera" );
		kk.GetComponent<MainCameraController>( ).isFreezed = true;
		ManagerBase<PickController>.instance.enabled = false;
		
		scrollList.ResetObjects( );
		
		EventSystem.instance.Notify( GameEventID.UI_Show_Panel, GetType( ).ToString( ), 0, 0 );
		
		Camera cam = GameObject.Find( "EZ_GUI_Group" ).transform.FindChild( "UICamera" ).gameObject.camera;
		Vector3 temp = cam.transform.position;
		// The page takes the UI camera's x and y but keeps its own z.
		temp.z = transform.position.z;
		transform.position = temp;
		
		exitButton.AddInputDelegate( ExitButtonClick );
	}
	
	private void ExitButtonClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip( );
			SoundMgr.instance.PlayClip( "Sound/Main/se_ui_menu_select_001" );
			
			// Leaving without a choice stops the worker timer and clears makeWorker before
			// closing.
			ManagerBase<LandMgr>.instance.WorkerTimer( false );
			ManagerBase<LandMgr>.instance.makeWorker = false;
			ClosePage( );
		}
	}
	
    /// <summary>
    /// The checks run in order: a level below the worker's does nothing; too little gold or cash
    /// shows the matching popup and closes the page; the max worker count and the farm's
    /// workerLevel block free workers, and 30 workers block any, all without a message; otherwise a
    /// confirmation box is shown.
    /// </summary>
    private void SelectedItem( )
    {
		UIListItemContainer item = scrollList.LastClickedControl.transform.parent.GetComponent< UIListItemContainer >( );
		TableInfo.WorkerInfo info = ( TableInfo.WorkerInfo )item.Data;

        // The farm row is looked up by the account level; its workerLevel caps how many free
        // workers may be hired.
        TableInfo.FarmsInfo farmInfo = ( TableInfo.FarmsInfo )Singleton< TableInfo >.instance.farmTable[ Singleton< UserInfo >.instance.account.level ];
		
		if( Singleton< UserInfo >.instance.account.level < info.level )
			return;
		else if( Singleton< UserInfo >.instance.account.gold < info.price )
		{
			ShowPopup( 1 /*금액이 모자랍니다 팝업*/ );
			ClosePage( );
		}
		else if( Singleton< UserInfo >.instance.canBuyItemByCash( info.cash ) == false )
		{
			ShowPopup( 2 /*펄이 모자랍니다 팝업*/ );
			ClosePage( );
		}
		else if( Singleton< UserInfo >.instance.totalWorkerCount >= Singleton<UserInfo>.instance.config.maxWorkerCount && info.cash == 0 )
		{
			
		}
		else if( Singleton< UserInfo >.instance.totalWorkerCount >= farmInfo.workerLevel && info.cash == 0 )
		{
			
		}
        else if( Singleton< UserInfo >.instance.WorkerCount >= 30 )
        {
        	
        }
		else
		{
			SoundMgr.instance.StopClip( );
			SoundMgr.instance.PlayClip( SoundMgr.instance.soundName.select );
			EtcKeyStringLocale etcKeyString = Singleton<LanguageMgr>.instance.GetEtc(info.keyString);
			// The confirmation text formats the worker's guide and explanation strings into the
			// localized template.
			PopupTypeWarning workBuy = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50908).explanation, string.Format(Singleton<LanguageMgr>.instance.GetEtc(50917).explanation, etcKeyString.guide, etcKeyString.explanation));
            workBuy.SetButtonType(new ButtonType[]{ButtonType.okay, ButtonType.cancel});
			workBuy.button1Click = () =>
			{
				ManagerBase<LandMgr>.instance.WorkerTimer( true );
				// On OK the worker timer is started and LandMgr hires the worker of this typeIndex
				// for the object found in Start.
				ManagerBase<LandMgr>.instance.WorkerButtonClick( tempObj, info.typeIndex );
				
				ClosePage( );
			};
		}
    }
	
	public void ClosePage()
	{
		Destroy(gameObject);
		// Unity defers Destroy until the end of the frame, so this notify still runs with the page
		// present.
		EventSystem.instance.Notify( GameEventID.UI_Close_Panel, GetType().ToString(), 0, 0 );
	}
	
	private void ShowPopup( int type )
	{
		// 1 shows the gold shortage popup and 2 the cash one; any other value shows nothing.
		if( type == 1 )
		{
			GUIPopupController.instance.CreatePopup_LackOfMoney( Popup_LackOfMoney.LackState.gold );
		}
		else if( type == 2 )
		{
			GUIPopupController.instance.CreatePopup_LackOfMoney( Popup_LackOfMoney.LackState.cash );
		}
	}
}
