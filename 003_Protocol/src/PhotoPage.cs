/*
 * Displays a user's photo: SetMaterial first applies the given material, then asks NetworkBase to
 * load that index's image onto this object; a tap destroys the object.
 */
using UnityEngine;

public class PhotoPage :   GUIControllerBase
{
    private Material mat;
    private UIButton btn;

    public PhotoPage()   {}

    void Start()
    {
        btn = GetComponent<UIButton>();
        btn.SetInputDelegate(OnClick);
    }

    public void SetMaterial(long idx, Material smallMat)
    {
        transform.GetComponent<MeshRenderer>().material = smallMat;
        NetworkBase.getInstance().LoadImage(idx, transform, false, 0);
    }

    void OnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Destroy(gameObject);
        }
    }
}
