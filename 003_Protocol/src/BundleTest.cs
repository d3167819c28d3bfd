/*
 * Draws an on-screen diagnostic panel with platform, memory, storage paths, Unity cache figures
 * and the most recent log message. On start it checks whether a fixed remote bundle is cached at
 * version 0 and, if so, loads a same-named file from persistentDataPath through the cache. Three
 * seconds later it downloads the remote bundle through LoadFromCacheOrDownload and logs the error
 * or success. The log callback is tied to enable and disable, so messages are captured only while
 * the component is active.
 */
using UnityEngine;
using System.Collections;

public class BundleTest : MonoBehaviour
{
    /// <summary>
    /// Holds the request started by TestDownload.
    /// </summary>
    WWW savedWWW;
    float progressValue = 0f;
    /// <summary>
    /// Overwritten on every log message, so only the latest message and its stack trace are shown.
    /// </summary>
    public string output = string.Empty;
    public string stack = string.Empty;

    void OnEnable()
    {
        // Only one log handler is registered at a time, and passing null in OnDisable removes it.
        Application.RegisterLogCallback(HandleLog);
    }
    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace;
    }

    void OnGUI()
    {
        // GetTotalMemory(true) forces a garbage collection before measuring, and OnGUI can run
        // several times per frame.
        GUILayout.Box(string.Format("Platform : {0}"
                                      + " \n" + "TargetFrameRate : {1}"
                                      + " \n" + "SystemLanguage : {2}"
                                      + " \n" + "InternetReachability : {3}"
                                      + " \n" + "GraphicsMemoryS : {4}"
                                      + " \n" + "SystemMemoryS : {5}"
                                      + " \n" + "GCMemory : {6}"
                                      , Application.platform
                                      , Application.targetFrameRate
                                      , Application.systemLanguage
                                      , Application.internetReachability
                                      , SystemInfo.graphicsMemorySize
                                      , SystemInfo.systemMemorySize
                                      , System.GC.GetTotalMemory(true)));

        GUILayout.Label(string.Format("dataPath : {0}"
                                      + " \npersistentDataPath : {1}"
                                      + " \nstreamingAssetsPath : {2}"
                                      + " \ntemporaryCachePath : {3}"
                                      , Application.dataPath
                                      , Application.persistentDataPath
                                      , Application.streamingAssetsPath
                                      , Application.temporaryCachePath));


        GUILayout.Space(20);

        DrawChachingInfo();

        GUILayout.Space(20);

        if (savedWWW != null)
        {
        }
    }

    void DrawChachingInfo()
    {
        // The N0 format adds group separators with no decimals, so 1234567 shows as "1,234,567"
        // under an English culture.
        GUILayout.Box(string.Format("Ready : {0}"
                      + " \nEnabled : {1}"
                      + " \nSpaceOccupied : {2:N0}"
                      + " \nSpaceFree : {3:N0}"
                      + " \nMaximumAvailableDiskSpace : {4:N0}"
                      + " \nExpirationDelay : {5}"
                      , Caching.ready
                      , Caching.enabled
                      , Caching.spaceOccupied
                      , Caching.spaceFree
                      , Caching.maximumAvailableDiskSpace
                      , Caching.expirationDelay));
    }

    // Use this for initialization
    IEnumerator Start()
    {
        Debug.Log(Caching.IsVersionCached("ftp://203.0.113.47/Prefab.unity3d", 0));
        // Start runs as a coroutine, so the cached load starts here and then runs alongside the
        // wait below.
        if (Caching.IsVersionCached("ftp://203.0.113.47/Prefab.unity3d", 0))
        {
            StartCoroutine(TestCachedBundleLoad());
        }

        yield return new WaitForSeconds(3f);

        // Runs after the three-second wait whether or not the cached load has finished.
        StartCoroutine(TestDownload());
    }

    IEnumerator TestDownload()
    {
        string url = "ftp://203.0.113.47/Prefab.unity3d";
        // With version 0, an entry already cached for this URL is used; otherwise the file is
        // downloaded and stored in the cache.
        savedWWW = WWW.LoadFromCacheOrDownload(url, 0);

        // Wait for download to complete
        yield return savedWWW;

        if (savedWWW.error != null)
        {
            Debug.Log(savedWWW.error);
        }
        else
        {
            Debug.Log("DONE!!");
        }

        yield return null;
    }

    IEnumerator TestCachedBundleLoad()
    {
        var strPath = "file://" + Application.persistentDataPath + "/Prefab.unity3d";
        Debug.Log(strPath);

        var www = WWW.LoadFromCacheOrDownload(strPath, 0);

        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(strPath + " : DONE!!");
        }
    }
}
