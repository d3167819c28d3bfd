/*
 * Shows StrCon's UI attachment while this object's renderer is visible to any camera, and hides it
 * otherwise.
 */
using UnityEngine;

public class UIAttachController : MonoBehaviour {

    public StructureController StrCon = null;

    private void OnBecameVisible()
    {
        StrCon.SetShowUIAttach(true);
    }

    private void OnBecameInvisible()
    {
        StrCon.SetShowUIAttach(false);
    }
}
