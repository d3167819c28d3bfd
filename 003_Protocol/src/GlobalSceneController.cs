using UnityEngine;

/// <summary>
/// Holder of the one persistent SceneController. The first use (Startup in scene 0, before any
/// scene carries a controller) creates it on a new GameObject; its own Start then makes it
/// persistent, and the copy that a later scene carries destroys itself in Awake because it is not
/// this instance. NetworkBase keeps this instance to run its requests on.
/// </summary>
public class GlobalSceneController
{
    private static SceneController mInstance;

    public static SceneController instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = Object.FindObjectOfType(typeof(SceneController)) as SceneController;
                if (mInstance == null)
                {
                    mInstance = new GameObject("SceneController").AddComponent<SceneController>();
                }
            }
            return mInstance;
        }
    }
}
