/*
 * Splits a patrol area into four rectangles on the XZ plane and counts how many player characters
 * stand in each. The constructor always allocates four slots and fills them from scene objects
 * named GuideRect1 to GuideRect4. EnterPC, LeavePC and TransitionBound keep the hasPlayers
 * counters up to date. GetAdjustBound picks the least occupied rectangle, and MakeRandomPos
 * samples a point inside a chosen rectangle and fits it to the ground or a nearby structure with a
 * raycast.
 */
using UnityEngine;

public class RandomPatrolMgr : Singleton<RandomPatrolMgr>
{
    /// <summary>
    /// The rect stores world x in x/xMax and world z in y/yMax. hasPlayers is the number of
    /// characters currently counted inside it.
    /// </summary>
    public struct BoundBase
    {
        public Rect rect;
        public int hasPlayers;
    }
    public BoundBase[] bounds;
    public RandomPatrolMgr()
    {
        // If MakeBound finds no guides, all four rects stay zero-sized and GetBoundIndex returns
        // -1 for every position.
        bounds = new BoundBase[4];
        MakeBound();
    }

    /// <summary>
    /// Splits CollideMgr.cellRect into quadrants. With x=0, y=0, width 100 and height 60: A is
    /// (0,0)-(50,30), B is (50,0)-(100,30), C is (0,30)-(50,60) and D is (50,30)-(100,60).
    /// </summary>
    void UpdateBound()
    {
        Rect cellBoundary = ManagerBase<CollideMgr>.instance.cellRect;
        float width = cellBoundary.width * 0.5f;
        float height = cellBoundary.height * 0.5f;
        //A영역 
        bounds[0].rect = Rect.MinMaxRect(
                                    cellBoundary.x,
                                    cellBoundary.y,
                                    cellBoundary.x + width,
                                    cellBoundary.y + height);
        //B영역
        bounds[1].rect = Rect.MinMaxRect(
                                    cellBoundary.x + width,
                                    cellBoundary.y,
                                    cellBoundary.x + cellBoundary.width,
                                    cellBoundary.y + height);
        //C영역
        bounds[2].rect = Rect.MinMaxRect(
                                    cellBoundary.x,
                                    cellBoundary.y + height,
                                    cellBoundary.x + width,
                                    cellBoundary.y + cellBoundary.height);
        //D영역
        bounds[3].rect = Rect.MinMaxRect(
                                    cellBoundary.x + width,
                                    cellBoundary.y + height,
                                    cellBoundary.x + cellBoundary.width,
                                    cellBoundary.y + cellBoundary.height);
    }

    public void MakeBound()
    {
        // All four guide objects must exist, or every rect keeps its previous value.
        GameObject guide1 = GameObject.Find("GuideRect1");
        GameObject guide2 = GameObject.Find("GuideRect2");
        GameObject guide3 = GameObject.Find("GuideRect3");
        GameObject guide4 = GameObject.Find("GuideRect4");

        if (guide1 == null || guide2 == null || guide3 == null || guide4 == null)
        {
            return;
        }
        // Each rect is centred on its guide's position and spans the guide's localScale. A guide
        // at x=10, z=20 with scale x=4, z=6 gives (8,17)-(12,23), and any parent scale is ignored.
        try
        {
            //A영역 
            bounds[0].rect = Rect.MinMaxRect(
                                        guide1.transform.position.x - guide1.transform.localScale.x * 0.5f,
                                        guide1.transform.position.z - guide1.transform.localScale.z * 0.5f,
                                        guide1.transform.position.x + guide1.transform.localScale.x * 0.5f,
                                        guide1.transform.position.z + guide1.transform.localScale.z * 0.5f);
            //B영역
            bounds[1].rect = Rect.MinMaxRect(
                                        guide2.transform.position.x - guide2.transform.localScale.x * 0.5f,
                                        guide2.transform.position.z - guide2.transform.localScale.z * 0.5f,
                                        guide2.transform.position.x + guide2.transform.localScale.x * 0.5f,
                                        guide2.transform.position.z + guide2.transform.localScale.z * 0.5f);
            //C영역
            bounds[2].rect = Rect.MinMaxRect(
                                        guide3.transform.position.x - guide3.transform.localScale.x * 0.5f,
                                        guide3.transform.position.z - guide3.transform.localScale.z * 0.5f,
                                        guide3.transform.position.x + guide3.transform.localScale.x * 0.5f,
                                        guide3.transform.position.z + guide3.transform.localScale.z * 0.5f);
            //D영역
            bounds[3].rect = Rect.MinMaxRect(
                                        guide4.transform.position.x - guide4.transform.localScale.x * 0.5f,
                                        guide4.transform.position.z - guide4.transform.localScale.z * 0.5f,
                                        guide4.transform.position.x + guide4.transform.localScale.x * 0.5f,
                                        guide4.transform.position.z + guide4.transform.localScale.z * 0.5f);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    //최초 PC 픽스처가 가지는 영역
    public int EnterPC(Vector3 pcPos)
    {
        // Returns -1 without counting when the position lies outside every rect. Callers keep the
        // returned index for LeavePC or TransitionBound.
        int index = GetBoundIndex(pcPos);
        if (index > -1)
        {
            bounds[index].hasPlayers++;
        }
        return index;
    }
    //영역을 벗어나는 경우
    public void LeavePC(int boundindex)
    {
        // An index of -1 from EnterPC is accepted and changes nothing.
        if (boundindex > -1)
        {
            bounds[boundindex].hasPlayers--;
        }
    }

    /// <summary>
    /// PC의 뤼 영역벤 랜덤한 위치 생성
    /// </summary>
    /// <returns></returns>
    public Vector3 MakeRandomPos(int oldBound, int newBound)
    {
        // Random.Range with int arguments excludes the maximum, and the casts truncate, so a rect
        // spanning x 8.0 to 12.9 yields x from 8 to 11. The ray starts at height 100.
        Vector3 vFindRandomPos = new Vector3();
        vFindRandomPos.x = Random.Range((int)bounds[newBound].rect.x, (int)bounds[newBound].rect.xMax);
        vFindRandomPos.z = Random.Range((int)bounds[newBound].rect.y, (int)bounds[newBound].rect.yMax);
        vFindRandomPos.y = 100.0f;
        RaycastHit hit = new RaycastHit();
        // The direction is the sampled x, -10000 and z normalized, so it points mostly downward
        // with a tilt that grows with the sample's x and z. When the ray hits nothing, the point
        // is returned at height 100.
        Vector3 dir = new Vector3(vFindRandomPos.x, -10000, vFindRandomPos.z);
        dir = Vector3.Normalize(dir);
        if (Physics.Raycast(vFindRandomPos, dir, out hit))
        {
            // A hit on the StructureCollider layer keeps the sampled x and z and takes the hit
            // height.
            if (hit.collider.gameObject.layer == (int)eLayer.StructureCollider)
            {
                vFindRandomPos.y = hit.point.y;
                return vFindRandomPos;
            }
            else
            {
                // Any other hit moves the result to the hit object's position. If that object's
                // parent has a StructureController with mBldgIdx above 0, the point moves to the
                // structure's position, offset in +z by half of mSize.y plus 0.5.
                vFindRandomPos = hit.collider.gameObject.transform.position;
                GameObject parentObject = TempUtil.GetParent(hit.collider.gameObject);
                StructureController structureController = parentObject.GetComponent<StructureController>();
                if (structureController != null)
                {
                    if (structureController.mBldgIdx > 0)
                    {
                        vFindRandomPos = structureController.transform.position;
                        vFindRandomPos.z += structureController.mSize.y * 0.5f + 0.5f;
                    }
                }
            }
        }
        return vFindRandomPos;
    }

    /// <summary>
    /// Unlike LeavePC this does not accept -1; both indices must be 0 to 3.
    /// </summary>
    public void TransitionBound(int oldBoundIndex, int newBoundIndex)
    {
        bounds[oldBoundIndex].hasPlayers--;
        bounds[newBoundIndex].hasPlayers++;
    }

    /// <summary>
    /// Places a default cube primitive with the given position and scale.
    /// </summary>
    void MakeObject(Vector3 vPos, Vector3 vSclae)
    {
        GameObject plane = GameObject.CreatePrimitive(PrimitiveType.Cube);
        plane.transform.position = vPos;
        plane.transform.localScale = vSclae;
    }

    /// <summary>
    /// Comparisons are strict, so a point exactly on a rect edge, including the shared quadrant
    /// lines, belongs to no rect. Rects are tried in order A to D.
    /// </summary>
    public int GetBoundIndex(Vector3 pcPos)
    {
        for (int i = 0; i < 4; i++)
        {
            if (bounds[i].rect.x < pcPos.x && bounds[i].rect.xMax > pcPos.x && bounds[i].rect.y < pcPos.z && bounds[i].rect.yMax > pcPos.z)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Ties go to the lowest index because min changes only on a strictly smaller count; counts
    /// {2,1,1,3} return 1. When at most one character is counted in total, a random index from 0 to
    /// 3 is returned instead.
    /// </summary>
    public int GetAdjustBound()
    {
        int total = 0;
        int count = 0;
        int min = bounds[0].hasPlayers;
        for (int i = 0; i < 4; i++)
        {
            total += bounds[i].hasPlayers;
            if (min > bounds[i].hasPlayers)
            {
                count = i;
                min = bounds[i].hasPlayers;
            }
        }
        return total > 1 ? count : Random.Range(0, 4);
    }
}
