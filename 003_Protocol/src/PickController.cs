/*
 * Turns single-finger touches into picked scene objects and UI hits each frame. Update rebuilds
 * the world-camera and UICamera rays, then, when enabled, runs the world raycast into
 * totalRayCastHit, walks the UI hits to set firstUI, and finally runs PickObj, which reads both.
 * That order matters because PickObj ignores world objects whenever firstUI is set. A click counts
 * only when the touch begins and ends on the same object, and it is exposed for one frame through
 * clickObj, which GetClickObj consumes.
 */
using VK;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Orders RaycastHit values by ascending distance through the non-generic IComparer, unboxing each
/// object; Array.Sort uses it so index 0 is the nearest hit.
/// </summary>
public class RaycastSorter : IComparer {
    public int Compare(object x, object y) {
        RaycastHit a = (RaycastHit)x;
        RaycastHit b = (RaycastHit)y;
        return a.distance.CompareTo(b.distance);
    }
}

/// <summary>
/// Holds a sorted hit array from RaycastAll by reference; TotalRayCastAll creates one only for a
/// non-empty array, so a null totalRayCastHit means no world hit.
/// </summary>
public class TotalRayCastHit {
    public RaycastHit[] rayResult { get; private set; }
    public TotalRayCastHit(RaycastHit[] rayList) {
        rayResult = rayList;
    }

}

public class PickController : ManagerBase<PickController> {
    Ray ray;
    Ray uiRay;
    RaycastHit[] raycastHits;
    RaycastHit[] uiRaycastHits;

    /// <summary>
    /// downObj keeps the object under the finger at touch-down across frames, until the next
    /// touch-down, a UI hit or Invalidate replaces or clears it.
    /// </summary>
    public GameObject downObj;
    public GameObject upObj;

    public TotalRayCastHit totalRayCastHit { get; private set; }
    public TotalRayCastHit uiRayCastHit { get; private set; }

    private Camera uiCamera;

    /// <summary>
    /// When false, Update still rebuilds the rays and clears firstUI but skips raycasting and
    /// picking, so totalRayCastHit and clickObj keep their last values.
    /// </summary>
    public bool enabled = true;

    /// <summary>
    /// Dropping downObj means the next touch-up cannot complete a click with the earlier
    /// touch-down.
    /// </summary>
    public void Invalidate() {
        downObj = null;
    }


    public PickController() {
    }

    public override void Update() {
        ResetRay();

        //process raycast
        if (!enabled) {
            return;
        }

        TotalRayCastAll();
        UIRay();
        PickObj();
    }

    /** AllInOne **/
    public GameObject clickObj {
        get;
        private set;
    }

    /// <summary>
    /// Returns the pending click once and clears it, so a second caller in the same frame gets
    /// null; isClick leaves it in place.
    /// </summary>
    public GameObject GetClickObj() {
        if (clickObj != null) {
            GameObject obj = clickObj;
            clickObj = null;
            return obj;
        }
        return null;
    }


    public GameObject firstUI { get; private set; }
    private void PickObj() {
        // Cleared at the start of each pick, so a click lasts only for the frame of the touch-up.
        clickObj = null;

        // Any UI hit this frame cancels a pending world click, because downObj is dropped as well.
        if (firstUI != null) {
            downObj = null;
            upObj = null;
            return;
        }

        if (UnityEngine.Input.touchCount == 1 && TempUtil.GetTouchDown(0)) {
            downObj = GetFirstGameObject();
        } else if (UnityEngine.Input.touchCount == 1 && TempUtil.GetTouchUp(0)) {
            upObj = GetFirstGameObject();
            // Only a touch that starts and ends on the same object counts; a drag onto another
            // object gives no click.
            if (downObj != null && downObj == upObj) {
                clickObj = upObj;

                // Climbs parents until the next parent is one of the three container objects or
                // there is none. Example: a hit on a child Roof under House under BuildingObjs
                // yields House.
                while (clickObj.transform.parent != null &&
                          clickObj.transform.parent.name != "BuildingObjs" &&
                          clickObj.transform.parent.name != "WorkerObjs" &&
                          clickObj.transform.parent.name != "LandMonObjs") {
                    clickObj = clickObj.transform.parent.gameObject;
                }
            } else {
                clickObj = null;
            }
        }

        // Two or more fingers, or none, clear the click.
        if (UnityEngine.Input.touchCount != 1) {
            clickObj = null;
        }
    }

    public bool isClick(GameObject obj) {
        if (clickObj != null && obj != null && obj == clickObj) {
            return true;
        }

        return false;
    }

 
    private Ray GetDefaultRay() {
        // Falls through to a default Ray with zero origin and direction when there is no touch or
        // no main camera.
        if (UnityEngine.Input.touchCount > 0 && UnityEngine.Camera.main != null) {
            return UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.touches[0].position);
        } else if (UnityEngine.Camera.main != null) {
            if (UnityEngine.Input.touchCount == 1) {
                return UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.touches[0].position);
            }
        }
        return new Ray();
    }


    private Ray GetDefaultUIRay() {
        // UICamera is looked up by name on every call and cached in uiCamera; only a single touch
        // produces a ray.
        GameObject uiCameraObj = UnityEngine.GameObject.Find("UICamera");
        if (uiCameraObj != null) {
            uiCamera = uiCameraObj.GetComponent<Camera>();

            if (uiCamera != null) {
                if (UnityEngine.Input.touchCount == 1) {
                    return uiCamera.ScreenPointToRay(UnityEngine.Input.touches[0].position);
                }
            }
        }
        return new Ray();
    }
    /** AllInOne End**/



    public GameObject GetFirstUI() {
        // Clears firstUI until UIRay runs again; the return value is null.
        firstUI = null;
        return firstUI;
    }


    private void ResetRay() {
        // firstUI is reset every frame before anything else, even when picking is disabled.
        firstUI = null;
        ray = GetDefaultRay();
        uiRay = GetDefaultUIRay();
    }


    public void Reset() {
        totalRayCastHit = null;
    }

    public void TotalRayCastAll() {
        TotalRayCastAll(GetDefaultRay());
    }
    private void UIRay() {
        // Hits arrive nearest first. Each is climbed toward the root: an object with
        // AutoSpriteControlBase becomes firstUI and ends the search at once, while an object with
        // GUIControllerBase stops the climb and is kept as the current candidate.
        uiRaycastHits = RaycastAll(GetDefaultUIRay());
        UnityEngine.Debug.DrawRay(GetDefaultRay().origin, GetDefaultRay().direction);

        if (uiRaycastHits.Length > 0) {     
            for (int i = 0; i < uiRaycastHits.Length; i++) {
                var obj = uiRaycastHits[i].collider.gameObject;

                while (true) {

                    // GUIControllerBase is checked before AutoSpriteControlBase, so an object
                    // holding both counts as a page and does not end the search.
                    GUIControllerBase guicontroller = obj.GetComponent<GUIControllerBase>();
                    if (guicontroller != null) {
                        break;
                    }
                    AutoSpriteControlBase aut = obj.GetComponent<AutoSpriteControlBase>();
                    if (aut != null) {
                        firstUI = obj;
                        return;
                    }

                    if (obj.transform.parent != null) {
                        obj = obj.transform.parent.gameObject;
                    } else {
                        obj = null;
                        break;
                    }
                }

                // Later hits overwrite earlier ones, but a hit that climbs to the root without a
                // page or control leaves firstUI as an earlier hit set it.
                if (obj != null) {
                    firstUI = obj;
                }
            }
        } else {
            firstUI = null;
        }
    }

    public void TotalRayCastAll(Ray ray) {
        // Without a main camera this returns early and totalRayCastHit keeps whatever the previous
        // call stored.
        if (UnityEngine.Camera.main == null) {
            return;
        }

        totalRayCastHit = null;

        UnityEngine.Vector2 v2Vec = UnityEngine.Camera.main.WorldToScreenPoint(ray.origin);

        v2Vec.y = UnityEngine.Screen.height - v2Vec.y;

        RaycastHit[] rayHit = RaycastAll(ray);

        if (rayHit.Length > 0) {
            totalRayCastHit = new TotalRayCastHit(rayHit);
        }
    }

    private RaycastHit[] SortedCastRayAll() {
        raycastHits = UnityEngine.Physics.RaycastAll(ray);
        System.Array.Sort(raycastHits, new RaycastSorter());
        return raycastHits;
    }

    public RaycastHit[] RaycastAll(Ray ray) {
        raycastHits = UnityEngine.Physics.RaycastAll(ray);
        System.Array.Sort(raycastHits, new RaycastSorter());
        return raycastHits;
    }

    public RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) {
        // layerMask here is a layer index that is shifted into a mask: passing 8 casts against
        // layer 8 only (mask 256).
        raycastHits = UnityEngine.Physics.RaycastAll(ray, distance, 1 << layerMask);
        System.Array.Sort(raycastHits, new RaycastSorter());
        return raycastHits;
    }

    public RaycastHit[] RaycastAll(UnityEngine.Vector3 vPos, UnityEngine.Vector3 vDirection, float distance, int layerMask) {
        raycastHits = UnityEngine.Physics.RaycastAll(vPos, vDirection, distance, 1 << layerMask);
        UnityEngine.Debug.DrawRay(ray.origin, ray.direction, UnityEngine.Color.white);
        System.Array.Sort(raycastHits, new RaycastSorter());
        return raycastHits;
    }

    public RaycastHit[] RaycastAll(UnityEngine.Vector3 vPos, UnityEngine.Vector3 vDirection) {
        return RaycastAll(new Ray(vPos, vDirection));
    }

    public GameObject GetFirstGameObject() {
        // A nearest hit named BackSkin is skipped in favour of the next hit when there is one; if
        // it is the only hit, it is returned.
        if (IsOnlyObject() && totalRayCastHit.rayResult.Length > 0 && totalRayCastHit.rayResult[0].collider) {
            if (totalRayCastHit.rayResult[0].collider.gameObject.name == "BackSkin" && totalRayCastHit.rayResult.Length >= 2) {
                return totalRayCastHit.rayResult[1].collider.gameObject;
            } else if (totalRayCastHit.rayResult[0].collider.gameObject) {
                return totalRayCastHit.rayResult[0].collider.gameObject;
            }
        }

        return null;
    }

    public UnityEngine.Vector3 GetFirstPoint() {
        if (IsOnlyObject() && totalRayCastHit.rayResult.Length > 0) {
            return totalRayCastHit.rayResult[0].point;
        }

        // Vector3.zero is returned when there is no world hit.
        return UnityEngine.Vector3.zero;
    }

    public GameObject GetFirstGameObject(Ray ray) {
        // Casting this ray replaces totalRayCastHit, so other readers see this ray's result until
        // Update casts again.
        TotalRayCastAll(ray);

        if (IsOnlyObject() && totalRayCastHit.rayResult.Length > 0 && totalRayCastHit.rayResult[0].collider && totalRayCastHit.rayResult[0].collider.gameObject) {
            return totalRayCastHit.rayResult[0].collider.gameObject;
        }

        return null;
    }

    public bool isNull() {
        // Checks the shared instance rather than this object; true when that instance holds no
        // world hits.
        if (ManagerBase<PickController>.instance.totalRayCastHit != null && ManagerBase<PickController>.instance.totalRayCastHit.rayResult != null && ManagerBase<PickController>.instance.totalRayCastHit.rayResult.Length > 0) {
            return false;
        }

        return true;
    }

    public bool IsOnlyObject() {
        // True whenever at least one world hit is stored.
        if (totalRayCastHit != null && totalRayCastHit.rayResult.Length > 0) {
            return true;
        }

        return false;

    }
}
