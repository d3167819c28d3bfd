/*
 * Singleton manager storing NPCBase objects by integer ID in ManagerBase's hashtable.
 */
using UnityEngine;

public class NPCMgr : ManagerBase<NPCMgr, NPCBase>
{

}
