// Stand-in for the EZ GUI kit (a locally modified copy): panels (with the local SHOW_MODE), the panel
// manager's layer helper and the UI manager (with the local AllUnlockInput). Showing a panel activates it
// and starts its transition; dismissing starts the back transition.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE { DEFAULT_MODE, BACK_MODE }

	public static void SetLayerRecursively (GameObject go, int layer)
	{
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++)
			SetLayerRecursively(go.transform.GetChild(i).gameObject, layer);
	}
}

public class UIPanelBase : MonoBehaviour
{
	public bool deactivateAllOnDismiss;
	public EZTransition[] transitions = new EZTransition[] { new EZTransition("Bring In"), new EZTransition("Dismiss") };

	public EZTransition GetTransition (UIPanelManager.SHOW_MODE mode)
	{
		return transitions[(int)mode];
	}

	public virtual void BringIn ()
	{
		gameObject.SetActive(true);
		GetTransition(UIPanelManager.SHOW_MODE.DEFAULT_MODE).Start();
	}

	public virtual void Dismiss ()
	{
		GetTransition(UIPanelManager.SHOW_MODE.BACK_MODE).Start();
		if (deactivateAllOnDismiss)
			gameObject.SetActive(false);
	}
}

public class UIBistateInteractivePanel : UIPanelBase
{
	public void Reveal ()
	{
		BringIn();
	}

	public void Hide ()
	{
		Dismiss();
	}
}

public class EZCameraSettings
{
	public Camera camera;
}

public class UIManager : MonoBehaviour
{
	static UIManager s_instance;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	public bool blockInput;
	protected int inputLockCount;

	// The scene's UI manager, made on first use when the scene has none.
	public static UIManager instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_instance;
		}
	}

	protected void Awake ()
	{
		s_instance = this;
	}

	public void LockInput ()
	{
		inputLockCount++;
	}

	public void UnlockInput ()
	{
		if (inputLockCount > 0)
			inputLockCount--;
	}

	// Local copy: drops every lock at once.
	public void AllUnlockInput ()
	{
		inputLockCount = 0;
	}
}
