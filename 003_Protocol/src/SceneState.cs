/*
 * Base scene state with a data flag and a scene flag: OnEnter clears them and marks data loaded,
 * SceneLoaded marks the scene loaded, and CheckLoading is true only when both are set.
 */
using UnityEngine;

public class SceneState
{
    public SceneType type;
    public bool isDataLoading;
    protected bool isSceneLoading;
    protected bool isCompleteLoading;
    public bool m_bReBattle = false;

    public SceneState()
    {
    }

    public virtual void Initialize()
    {
        isDataLoading = false;
        isSceneLoading = false;
        isCompleteLoading = false;
    }

    public virtual void OnEnter()
    {
        isDataLoading = false;
        isSceneLoading = false;
        isCompleteLoading = false;

        // A subclass that overrides DataLoaded can hold back the data flag and so keep
        // SceneLoadingProcess waiting.
        DataLoaded();
    }

    public virtual void ForceImgChg() { }

    public virtual void OnLeave()
    {
    }

    public virtual void SceneLoaded()
    {
        isSceneLoading = true;
    }

    public virtual void DataLoaded()
    {
        isDataLoading = true;
    }

    public virtual bool CheckLoading()
    {
        return isDataLoading && isSceneLoading;
    }

    public void aaa()
    {
	}

    public virtual void CompleteLoading()
    {
    }
}
