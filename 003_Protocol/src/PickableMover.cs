/*
 * Lets the player drag from this character to give it orders on battle maps. A touch that starts
 * on the character begins a drag, and a hovered enemy or boss gets a ring. Releasing either sets
 * that actor as the target or walks the character to the touched ground point. Update reads
 * PickController's shared ray hits each frame, keeps the touch state in isCurSelected and
 * isDragging, and calls PickStart, PickMoving and PickTarget in that order over one touch.
 * DrawLines then shows or hides the guide lines from that same state. In the Main scene, Update
 * only reacts to a click on this object.
 */
using UnityEngine;

public class PickableMover : MonoBehaviour
{
    public CameraController camCtlr;
    /// <summary>
    /// Holds layer indices, not bit masks. FindPickable compares each hit's layer against these
    /// entries, so only Hero, Enemy and Ground objects can be picked.
    /// </summary>
    private int[] pickMask = {
		LayerMask.NameToLayer("Hero"),
		LayerMask.NameToLayer("Enemy"),
		LayerMask.NameToLayer("Ground"),
	};

    /// <summary>
    /// The object under the pointer during a drag, other than this one. PickTarget acts only when
    /// the release object equals it.
    /// </summary>
    private GameObject overObj = null;
	
	/// <summary>
	/// Set only at touch release and cleared again at the end of PickTarget. While it is non-null,
	/// drag updates are skipped.
	/// </summary>
	private GameObject selectedObj = null;
	
	private TotalRayCastHit totalHitList = null;
	private RaycastHit[] hitArray = null;

    private bool isCurSelected = false;
	
	private bool isDragging = false;
    private bool isHideLines = false;

    private Vector3 lineOrigin = new Vector3(0.0f, 0.1f, 0.0f);
    private VectorLine myCircleLine = null;               // 내 캐릭터의 원형 라인
    private VectorLine forTargetLine = null;              // 아이템 안고 있을 때만 나오는 라인
    private VectorLine forTargetCircleLine = null;        // 아이템 안고 있을 때만 나오는 원형 라인
    private VectorLine targetCircleLine1 = null;          // 보스, 가고자 하는 포인트 라인
    private VectorLine targetCircleLine2 = null;          // 적에게 가는 라인

    /// <summary>
    /// Radius of the ring around this character. The guide line also starts this far out, so it
    /// begins at the ring's edge.
    /// </summary>
    private float myCircleR = 1.25f;
    /// <summary>
    /// Radius of the ring at the pointer's ground point. The guide line stops this far short of
    /// that point.
    /// </summary>
    private float forTargetCircleR = 0.7f;

    private GameObject groundObject = null;

    // Use this for initialization
    void Start( )
    {
        // Replaces any inspector value with the first CameraController in the scene, whose move
        // and zoom input is switched off during a drag.
        camCtlr = FindObjectOfType( typeof( CameraController ) ) as CameraController;

        // The ground collider used for every pointer raycast differs per scene. DrawLines and
        // PickTarget both rely on it being found here.
        if( GlobalSceneController.instance.currentScene == SceneType.Main )
            groundObject = GameObject.Find( "land_vc/island/island_field_001" );
        else
            groundObject = GameObject.Find( "Collider" ).transform.FindChild( "Ground" ).gameObject;

        // 라인 초기화
        InitLines( );
    }

    /**
     * 라인 초기화
     */
    private void InitLines ()
    {
        Material vectorMat = Singleton<ResourceMgr>.instance.Load( "Material/VectorLineGlow" ) as Material;

        Color c = new Color( 6 / 255f, 200 / 255f, 255 / 255f, 0.9f );
        
        // 홀로 움직일 때 내 캐릭터 주변 원
        myCircleLine = new VectorLine( name + "_MyCircleLine", new Vector3[21], c, vectorMat, 10f, LineType.Continuous, Joins.Weld );
        // Each ring has 21 points for 20 segments, the last point closing the circle.
        Vector.MakeEllipseInLine( myCircleLine, lineOrigin, transform.up, myCircleR, myCircleR, 20 );
        
        // 아이템 안을 상태의 타겟 주변 라인
        forTargetLine = new VectorLine( name + "_ToTargetLine", new Vector3[2], c, vectorMat, 8f, LineType.Continuous, Joins.None );
        
        // 아이템 안을 상태의 가고자 하는 원
        forTargetCircleLine = new VectorLine( name + "_ToTargetCircleLine", new Vector3[21], c, vectorMat, 8f, LineType.Continuous, Joins.Weld );
        Vector.MakeEllipseInLine( forTargetCircleLine, lineOrigin, transform.up, forTargetCircleR, forTargetCircleR, 20 );

        // 타겟의 주변 라인. 보스용
        targetCircleLine1 = new VectorLine( name + "_TargetCircleLine", new Vector3[21], c, vectorMat, 15f, LineType.Continuous, Joins.Weld );
        // The boss ring (2.7) is wider than the enemy ring (1.0). PickMoving places both on the
        // hovered actor's transform.
        Vector.MakeEllipseInLine( targetCircleLine1, lineOrigin, transform.up, 2.7f, 2.7f, 20 );
        
        // 타겟의 주변 라인. 가고자 하는 위치
        targetCircleLine2 = new VectorLine( name + "_TargetCircleLine", new Vector3[21], c, vectorMat, 15f, LineType.Continuous, Joins.Weld );
        Vector.MakeEllipseInLine( targetCircleLine2, lineOrigin, transform.up, 1f, 1f, 20 );
    }

    private bool FindPickable( RaycastHit hit )
    {
        if( hit.transform == null )
            return false;

        int layer = hit.transform.gameObject.layer;
        for( int i = 0; i < pickMask.Length; i++ )
        {
            if( layer == pickMask[i] )
                return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update( )
    {
        totalHitList = ManagerBase<PickController>.instance.totalRayCastHit;
        
        if( GlobalSceneController.instance.currentScene == SceneType.Main )
        { // 메인 씬에서는 아래 처리를 안함. 밑의 처리는 전투맵에만 대응 된다.
            // In the Main scene, a click on this object calls CreateTemplePage and GetClickObj,
            // and no drag handling or line drawing follows.
            if( ManagerBase<PickController>.instance.clickObj == this.gameObject )
            {
                ManagerBase<UIFullController>.instance.CreateTemplePage( );
                ManagerBase<PickController>.instance.GetClickObj( );
            }
            return;
        }

        GameObject curSelectObj = null;
        // Keeps only pickable hits and takes the first in PickController's order. curSelectObj
        // stays null when nothing pickable was hit.
        if( totalHitList != null && totalHitList.rayResult.Length > 0 )
        {
            hitArray = System.Array.FindAll(
                totalHitList.rayResult,
                FindPickable
            );
            if( hitArray != null && hitArray.Length > 0 )
                curSelectObj = hitArray[0].collider.gameObject;
        }

        if( TempUtil.GetTouchDown( 0 ) )
        { // 터치(마우스) 한번 탁
            // A touch that begins on another object, or a repeated touch down while already
            // selected, is ignored. The return also skips DrawLines for that frame.
            if( this.gameObject != curSelectObj || isCurSelected )
                return;
            
            isCurSelected = true;
			isDragging = true;
			
			PickStart();
        }
        else if( TempUtil.GetTouch( 0 ) )
        { // 터치(마우스) 누른 상태 드래그
			if( !isCurSelected || !isDragging || selectedObj != null )
				return;

            overObj = ( ( this.gameObject == curSelectObj ) ? null : curSelectObj );

            PickMoving();
        }
        else if( TempUtil.GetTouchUp( 0 ) )
        { // 터치(마우스) 땟다.
			camCtlr.isMoveInput = true;
			camCtlr.isZoomInput = true;

            // Releasing over another pickable object, ground included, commits the pick. Releasing
            // over this object or over nothing pickable only ends the drag.
            if( curSelectObj != null && this.gameObject != curSelectObj && isCurSelected )
            {
                selectedObj = curSelectObj;
                PickTarget ();
            }

            isCurSelected = false;
            isDragging = false;
        }

		// 선택시 라인 보이게 하는 처리. 화면 터치시에 보이게 한다.
        DrawLines();
    }

    /**
     * 라인 그리기
     */
    private void DrawLines ()
    {
        if( isCurSelected && isDragging )
        {   // 캐릭터 주변 라인 그리기, 타겟 주변 라인 그리기
            myCircleLine.vectorObject.transform.position = transform.position;
            Vector.DrawLine3DAuto( myCircleLine );
            
            // 마우스(터치) 위치의 라인 그리기
            Ray r = Camera.main.ScreenPointToRay( Input.mousePosition );
            RaycastHit rayHit;
            // Casts against the ground collider alone, so the ring follows the pointer across the
            // ground even with actors in the way.
            if( groundObject.collider.Raycast( r, out rayHit, Mathf.Infinity ) )
            {
                Vector3 targetPos = rayHit.point;
                targetPos.y = 0.4f;
                // In the Main scene, when the account's tech is 1, points left of x = -18 are
                // pinned to -18. PickTarget applies the same clamp to the move goal.
                if( GlobalSceneController.instance.currentScene == SceneType.Main &&
                    Singleton<UserInfo>.instance.account.tech == 1 )
                {
                    if( rayHit.point.x < -18.0f )
                    {
                        targetPos.x = -18.0f;
                    }
                }
                
                Vector3 dir = targetPos - transform.position;
                dir.Normalize( );

                // Example: a character at (0, 0.4, 0) and a pointer at x = 10, z = 0 give
                // targetPos (10, 0.4, 0) and dir (1, 0, 0). The line then runs from (1.25, 0.5, 0)
                // to (9.3, 0.4, 0), from the edge of one ring to the edge of the other.
                forTargetLine.points3[0] = transform.position + lineOrigin + dir * myCircleR;
                forTargetLine.points3[1] = targetPos - dir * forTargetCircleR;
                Vector.DrawLine3D( forTargetLine );

                forTargetCircleLine.vectorObject.transform.position = targetPos;
                Vector.DrawLine3DAuto( forTargetCircleLine );
            }
        }
        else
        { // 선택 안된 상태이면, 라인들 안보이게 숨긴다.
            HideAllLine( );
        }
    }

	/**
	 * 드래그 시작 처리
	 */
    private void PickStart()
    {
        // Only the own ring and the guide lines are switched on here; PickMoving lights the enemy
        // and boss rings later.
        Vector.Active( myCircleLine, true );
        Vector.Active( forTargetLine, true );
        Vector.Active( forTargetCircleLine, true );

        iTween.PunchScale( myCircleLine.vectorObject, Vector3.one, 1f );

        // Camera panning and zooming stay off while the finger drags. Every touch up in Update
        // turns both back on.
        camCtlr.isMoveInput = false;
        camCtlr.isZoomInput = false;
    }

    /**
     * 드래그 중 처리
     */
    private bool PickMoving()
    {
        if( overObj == null )
            return false;

        // 선택 주변 영역 표시
        Vector.Active( targetCircleLine1, false );
        Vector.Active( targetCircleLine2, false );

        BattleActor targetActor = overObj.GetComponent<BattleActor>( );
        if( targetActor == null )
            return false;
        ActorType type = targetActor.pawnBaseData.actorType;
        if( type == ActorType.Boss )
        {   // 보스
            Vector.Active( targetCircleLine1, true );
            Vector.DrawLine3DAuto( targetCircleLine1, overObj.transform );
        }
        else if( type == ActorType.Enemy )
        {   // 몬스터
            Vector.Active( targetCircleLine2, true );
            Vector.DrawLine3DAuto( targetCircleLine2, overObj.transform );
        }

        return true;
    }

	/**
	 * 대상지 선택
	 */
    private void PickTarget()
    {
        // Acts only when the release object is the last object hovered during the drag; otherwise
        // the pick is dropped.
        if( selectedObj == overObj )
        {
            BattleActor targetActor = selectedObj.GetComponent<BattleActor>( );
			
			bool isGo = false;
            // A living boss or enemy becomes this character's target. A dead actor, another actor
            // type or an object without a BattleActor sends the character to the pointer's ground
            // point instead.
            if( targetActor != null && !targetActor.IsDie( ) )
            {
                ActorType type = targetActor.pawnBaseData.actorType;
                if( type == ActorType.Boss || type == ActorType.Enemy )
                {   // 선택한 대상이 적 혹은 보스
                    BattleActor vikingActor = gameObject.GetComponent<BattleActor>( );
                    vikingActor.SetTarget( targetActor );
                }
				else
					isGo = true;
            }
			else
				isGo = true;
			
			if( isGo )
			{   // 선택한 대상이 적, 보스가 아닌 경우는 타겟지로 간다.
				BattleActor vikingActor = gameObject.GetComponent<BattleActor>( );
				if( !vikingActor.IsDie( ) )
				{
					// 타겟 지점으로 가기;
					Ray r = Camera.main.ScreenPointToRay( Input.mousePosition );
					RaycastHit rayHit;
					if( groundObject.collider.Raycast( r, out rayHit, Mathf.Infinity ) )
					{
						Vector3 targetPos = rayHit.point;
                        if( GlobalSceneController.instance.currentScene == SceneType.Main &&
                            Singleton<UserInfo>.instance.account.tech == 1 )
                        {
                            if( rayHit.point.x < -18.0f )
                            {
                                targetPos.x = -18.0f;
                            }
                        }

						// Builds a two-node path from the current position to the goal. The goal
						// takes the character's own height, so the move stays level, and the path
						// index restarts at 0.
						vikingActor.nodeList = new Vector3[2];
						vikingActor.nodeList[0] = vikingActor.transform.position;
						vikingActor.nodeList[1] = targetPos;
                        vikingActor.nodeList[1].y = vikingActor.nodeList[0].y;
                        vikingActor.currentPathIndex = 0;

                        BaseActor.MoveToUsePathState state = vikingActor.GetNewState( EActorState.MoveToUsePathNode ) as BaseActor.MoveToUsePathState;

                        // 주민 끌고 다니면서 주민이 이탈하는 경우 방지 위해 추가
                        vikingActor.enableMoveAway = false;
                        // When the path move ends, moving away is re-enabled unless the battle has
                        // ended. If no GameControllerAlvevik exists, it stays disabled.
                        state.endFunc = delegate()
                        {
                            GameControllerAlvevik frameWork = FindObjectOfType( typeof( GameControllerAlvevik ) ) as GameControllerAlvevik;
                            if( frameWork != null )
                            {
                                vikingActor.enableMoveAway = ( frameWork.isBattleEnd ? false : true );
                            }
                        };

                        if( GlobalSceneController.instance.currentScene == SceneType.Main )
                        {
                            // Main scene only: after arriving, the character returns to
                            // patrolling, and a negative path index is reset to 0.
                            state.nextStateFunc = delegate()
                            {
                                vikingActor.StateMachine.ChangeState( vikingActor.GetNewState( EActorState.Patrol ) );

                                if( vikingActor.currentPathIndex < 0 )
                                    vikingActor.currentPathIndex = 0;
                            };
                        }
						vikingActor.StateMachine.ChangeState( state );
					}
				}
			}
        }
        selectedObj = null;
    }

    public void HideAllLine ()
    {
        // The rings can only light during a drag that PickStart began, and PickStart also lit
        // myCircleLine. An inactive own ring therefore means every line is already hidden, so idle
        // frames skip the five calls.
        if( !myCircleLine.active )
            return;

        Vector.Active( myCircleLine, false );
        Vector.Active( forTargetLine, false );
        Vector.Active( forTargetCircleLine, false );
        Vector.Active( targetCircleLine1, false );
        Vector.Active( targetCircleLine2, false );
    }
}
