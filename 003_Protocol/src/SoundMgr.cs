/*
 * Provides one shared JukeBox and helpers that create audio sources. The static constructor runs
 * once, on first use of any static member, and creates a GameObject named SoundMgr carrying an
 * AudioListener and the JukeBox exposed as instance. GenerateAudio and GenerateAudioObj each
 * create a new GameObject with an AudioSource whose clip is loaded through AssetBundleMgr.
 */
using UnityEngine;

public class SoundMgr
{
    public static JukeBox instance
    {
        get;
        private set;
    }

    public static string BuildSoundPath;
    public static string HeroUpSound;

    public SoundMgr()
    {

    }
    static SoundMgr()
    {
        BuildSoundPath = "Sound/Build/Main/se_build_choice_001";
        HeroUpSound = "Sound/Main/se_hero_upgrade_001";

        if (SoundMgr.instance == null)
        {
            GameObject generatedGO = new GameObject("SoundMgr");
            generatedGO.AddComponent<AudioListener>();
            generatedGO.AddComponent<JukeBox>();
            SoundMgr.instance = generatedGO.GetComponent<JukeBox>();
        }
    }

    /// <summary>
    /// Each call creates a new unnamed GameObject that the caller owns. This variant returns the
    /// AudioSource, GenerateAudioObj the GameObject.
    /// </summary>
    public static AudioSource GenerateAudio(string audioPath, bool playOnAwake)
    {
        var generatedGO = new GameObject();
        generatedGO.AddComponent<AudioSource>();
        generatedGO.audio.playOnAwake = playOnAwake;
        generatedGO.audio.clip = Singleton<AssetBundleMgr>.instance.Load<AudioClip>(audioPath);

        return generatedGO.audio;
    }

    public static GameObject GenerateAudioObj(string audioPath, bool playOnAwake)
    {
        var generatedGO = new GameObject();
        generatedGO.AddComponent<AudioSource>();
        generatedGO.audio.playOnAwake = playOnAwake;
        generatedGO.audio.clip = Singleton<AssetBundleMgr>.instance.Load<AudioClip>(audioPath);

        return generatedGO;
    }
}
