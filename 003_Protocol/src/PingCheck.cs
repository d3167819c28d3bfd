/*
 * A singleton MonoBehaviour that the Instance getter finds by the GameObject name "PingCheck", or
 * creates on a new object of that name. Its CheckPing coroutine loops forever: it waits a random
 * 45 to 57 seconds, sends a ping through ProtocolMgr and counts it in pingCount. The Nullable
 * class converts to true for any non-null instance.
 */
using UnityEngine;
using System.Collections;

public class Nullable
{
	public static implicit operator bool( Nullable o ) { return o == null ? false : true; }
}

public class PingCheck : MonoBehaviour
{
    public const float pingInterval = 60;
    public int pingCount;
    private static PingCheck instance;
    public static PingCheck Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("PingCheck");
                if (go != null)
                {
                    instance = go.GetComponent<PingCheck>();
                }
                else
                {
                    GameObject pingObject = new GameObject("PingCheck");
                    instance = pingObject.AddComponent<PingCheck>();
                }
            }
            return instance;
        }
        private set { }
    }
    void Awake()
    {
    }

    public void StopPingCheck()
    {
    }
    public void StartPingCheck()
    {
    }
    IEnumerator CheckPing()
    {
        while (true)
        {
            // The random wait always stays below pingInterval of 60 seconds.
            yield return new WaitForSeconds(Random.Range(45f, 57.0f));
            ProtocolMgr.instance.SendPing();
            pingCount++;
        }
    }
}
