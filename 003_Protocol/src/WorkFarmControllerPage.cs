/*
 * Drives a popup for one farm structure that sends a worker to it. Init stores the structure and
 * picks a tree, fishing hole or artifact job from its keyString prefix and the workers available.
 * It then sets the icon to match and wires both buttons. A tap on the active background hands the
 * first eligible worker to LandMgr and closes the popup; with no eligible worker the type stays
 * NONE, the buttons are moved on z, and the inactive background opens a lack-of-workers popup.
 * GetFarmInfoType and SendWorkerActor hold the same worker-type lists, so the two must change
 * together.
 */
using UnityEngine;
using System;

public class WorkFarmControllerPage : GUIScaleZoomControll
{
    private enum FarmInfoType
    {
        NONE = -1,
        TREE,
        FISHING_HOLE,
        ARTI_FACT
    }

    public BTButton background_BTB;
    public BTButton inActiveBackground_BTB;
    public SimpleSprite actorIcon_SS;
    
    private StructureController _farmInfoStrCon;

    /// <summary>
    /// Stays NONE until Init runs. While it is NONE, SendWorkerActor sends no worker and
    /// SetActorIcon changes nothing.
    /// </summary>
    private FarmInfoType _farmInfoType = FarmInfoType.NONE;

    /// <summary>
    /// Each job has three vectors: the icon's on-screen size, the lower-left atlas pixel of its
    /// image and that image's pixel size. SetActorIcon applies one set.
    /// </summary>
    private Vector2 TREE_OBJ_SIZE = new Vector2(80, 90);
    private Vector2 TREE_UVPOS = new Vector2(373, 855);
    private Vector2 TREE_TEXTURE_SIZE = new Vector2(50, 60);

    private Vector2 FISHING_HOLE_OBJ_SIZE = new Vector2(65, 90);
    private Vector2 FISHING_HOLE_UVPOS = new Vector2(469, 855);
    private Vector2 FISHING_TEXTURE_SIZE = new Vector2(42, 60);

    private Vector2 ARTI_FACT_OBJ_SIZE = new Vector2(70, 82);
    private Vector2 ARTI_FACT_UVPOS = new Vector2(422, 855);
    private Vector2 ARTI_TEXTURE_SIZE = new Vector2(48, 60);    

    public void Init(StructureController strCon)
    {
        if(strCon == null)
        {
            Debug.LogError("ERROR. WorkFarmControllerPage - Init() : strCon is null");
        }
        _farmInfoStrCon = strCon;        
        // This runs after the structure is stored, because GetFarmInfoType reads its keyString,
        // and before SetActorIcon, which reads the type.
        _farmInfoType = GetFarmInfoType();
        SetActorIcon();

        background_BTB.SetInputDelegate(Background_BTB_Click);
        inActiveBackground_BTB.SetInputDelegate(InActiveBackground_BTB_Click);

        // With no job available, the inactive background moves to z -10 and the active background
        // and icon move to z 10, which changes their depth order.
        if(_farmInfoType == FarmInfoType.NONE)
        {
            Vector3 btnVec = inActiveBackground_BTB.transform.localPosition;
            btnVec.z = -10;
            inActiveBackground_BTB.transform.localPosition = btnVec;

            btnVec = background_BTB.transform.localPosition;
            btnVec.z = 10;
            background_BTB.transform.localPosition = btnVec;

            btnVec = actorIcon_SS.transform.localPosition;
            btnVec.z = 10;
            actorIcon_SS.transform.localPosition = btnVec;

        }
    }
    
    #region Event Handlar
    private void Background_BTB_Click(ref POINTER_INFO ptr)
    {
        // Only a tap acts. Workers are tried in list order; the first one that SendWorkerActor
        // accepts is dispatched and the popup destroys itself. If none is accepted, the popup
        // stays open.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            foreach(WorkerActor actor in LandMgr.instance.workerActorList)
            {
                if(SendWorkerActor(actor, _farmInfoStrCon.gameObject))
                {
                    Destroy(gameObject);
                    break;
                }               
            }
        }
    }

    private void InActiveBackground_BTB_Click(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
           // The popup opens in its Worker lack state.
           GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.Worker);
        }
    }
    #endregion

    #region Priavte Method    
    private FarmInfoType GetFarmInfoType()
    {
        // Only non-null workers in a workable state are counted, per job, and one worker can add
        // to several counts.
        FarmInfoType farmInfoType = FarmInfoType.NONE;
        int tree_worker_Cnt = 0;
        int fishingHole_worker_Cnt = 0;
        int artifact_worker_Cnt = 0;

        foreach (WorkerActor workerActor in LandMgr.instance.workerActorList)
        {
            if (workerActor == null) continue;

            PawnBaseData pawndata = workerActor.GetComponent<PawnBaseData>();

            // HukaData, WinderData and CatData count for all three jobs; WukaData only for trees,
            // BeaverData only for fishing and WorkerDragonData only for artifacts.
            if (workerActor.IsWorkAbleState())
            {
                // Tree
                if (pawndata is WukaData || 
                    pawndata is HukaData || 
                    pawndata is WinderData || 
                    pawndata is CatData)
                {
                    tree_worker_Cnt++;
                }
            }

            if (workerActor.IsWorkAbleState())
            {
                // FishingHole
                if (pawndata is BeaverData ||
                    pawndata is HukaData || 
                    pawndata is WinderData || 
                    pawndata is CatData)
                {
                    fishingHole_worker_Cnt++;
                }
            }

            if (workerActor.IsWorkAbleState())
            {
                if (pawndata is WorkerDragonData ||
                    pawndata is HukaData ||
                    pawndata is WinderData ||
                    pawndata is CatData)
                {
                    artifact_worker_Cnt++;
                }
            }            
        }
        
        // The keyString prefix picks the job, checked in the order tree, fishinghole, artifact. A
        // job with zero eligible workers, or any other prefix, gives NONE.
        if(_farmInfoStrCon.structureInfo.keyString.StartsWith("tree"))
        {
            if(tree_worker_Cnt > 0)
                farmInfoType = FarmInfoType.TREE;
            else
                farmInfoType = FarmInfoType.NONE;
        }
        else if(_farmInfoStrCon.structureInfo.keyString.StartsWith("fishinghole"))
        {
            if(fishingHole_worker_Cnt > 0)
                farmInfoType = FarmInfoType.FISHING_HOLE;
            else
                farmInfoType = FarmInfoType.NONE;
        }
        else if (_farmInfoStrCon.structureInfo.keyString.StartsWith("artifact"))
        {
            if(artifact_worker_Cnt > 0)
                farmInfoType = FarmInfoType.ARTI_FACT;
            else
                farmInfoType = FarmInfoType.NONE;
        }

        return farmInfoType;
    }
    
    private bool SendWorkerActor(WorkerActor actor, GameObject farmObj)
    {
        // Returns true only for a non-null, workable worker that has PawnBaseData of a type
        // fitting the current job, after handing it to the matching LandMgr call.
        bool isSend = false;
        if (actor == null) return false;        
        
        PawnBaseData data = actor.GetComponent<PawnBaseData>();
        if (actor.IsWorkAbleState() == false || data == null) return false;
        
        switch(_farmInfoType)
        {
            case FarmInfoType.TREE:
                if (data is WukaData || data is HukaData || data is WinderData || data is CatData)
                {
                    LandMgr.instance.SendCutWood(actor, farmObj);
                    isSend = true;
                }
                break;
            case FarmInfoType.FISHING_HOLE:
                if (data is BeaverData || data is HukaData || data is WinderData || data is CatData)
                {
                    LandMgr.instance.SendFishing(actor, farmObj);
                    isSend = true;
                }                
                break;
            case FarmInfoType.ARTI_FACT:
                if (data is WorkerDragonData || data is HukaData || data is WinderData || data is CatData)
                {
                    LandMgr.instance.SendArtifact(actor, farmObj);                    
                    isSend = true;
                }
                break;
            default:
                break;
        }
        
        return isSend;
    }

    private void SetActorIcon()
    {
        // NONE leaves the icon's size and UV as they were.
        switch (_farmInfoType)
        {
            case FarmInfoType.TREE:                
                actorIcon_SS.SetSize(TREE_OBJ_SIZE.x, TREE_OBJ_SIZE.y);
                actorIcon_SS.SetPixelDimensions(TREE_TEXTURE_SIZE);
                actorIcon_SS.SetLowerLeftPixel(TREE_UVPOS);                
                break;
            case FarmInfoType.FISHING_HOLE:
                actorIcon_SS.SetSize(FISHING_HOLE_OBJ_SIZE.x, FISHING_HOLE_OBJ_SIZE.y);
                actorIcon_SS.SetPixelDimensions(FISHING_TEXTURE_SIZE);
                actorIcon_SS.SetLowerLeftPixel(FISHING_HOLE_UVPOS);                
                break;
            case FarmInfoType.ARTI_FACT:
                actorIcon_SS.SetSize(ARTI_FACT_OBJ_SIZE.x, ARTI_FACT_OBJ_SIZE.y);
                actorIcon_SS.SetPixelDimensions(ARTI_TEXTURE_SIZE);
                actorIcon_SS.SetLowerLeftPixel(ARTI_FACT_UVPOS);                
                break;
            default:
                break;
        }
    }
    #endregion
}
