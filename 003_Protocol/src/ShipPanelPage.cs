/*
 * Instantiates the ShipPanel prefab from resources on Start, deactivated, and exposes it through
 * shipObj. shipObj is null until Start has run.
 */
using UnityEngine;

public class ShipPanelPage : MonoBehaviour
{
    private GameObject shipObject;

    public GameObject shipObj
    {
        get { return shipObject; }
    }
    private void Start()
    {
        shipObject = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab_UI/Main/ShipPanel")) as GameObject;
        shipObject.SetActiveRecursively(false);
    }

    private void Update()
    {

    }
}
