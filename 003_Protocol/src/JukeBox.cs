/*
 * Plays game audio from a persistent sound manager object. Awake puts four AudioSources on the
 * SoundMgr GameObject: one looping music source and three effect sources. AddClip and
 * DuplicateClip add per-clip child GameObjects to a Hashtable. PlayBGM and PlayClip load clips by
 * name through AssetBundleMgr and play them on the shared sources. StopClip, IsPlaying and
 * SweepMemory work on the Hashtable entries, and SweepMemory destroys registered clip objects
 * other than the one named like currentBGM. Awake must run before any other call, since the
 * sources and the table are created there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class JukeBox : MonoBehaviour 
{
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so playBGM is true unless a nonzero value
	/// was stored. Within this class only PlayRandomBGM checks it; PlayBGM checks OptionMgr
	/// instead.
	/// </summary>
	public bool playBGM = (PlayerPrefs.GetInt("playBGM") == 0) ? true : false;
	public bool playEffect = (PlayerPrefs.GetInt("playEffect") == 0) ? true : false;
	
	public class SoundName
	{
		public string	select			= "Sound/Main/se_ui_menu_select_001";
		public string	scroll			= "Sound/se_ui_menu_scroll_001";
		public string	sail			= "Sound/se_ui_menu_sail_001";
		public string	makeSuccess		= "Sound/Main/se_ui_make_success_001";
		public string	makeFail		= "Sound/Main/se_ui_make_fail_001";
		public string	success			= "Sound/Main/se_ui_make_001";
		public string	fail			= "Sound/Main/se_ui_fail_001";
		public string	tabSelect		= "Sound/se_ui_menu_tab_001";
		public string	shop			= "Sound/Main/se_ui_shop_001";
		public string	popup			= "Sound/Main/se_ui_menu_popup_001";
	}
	
	/// <summary>
	/// Maps a clip name, or a clone name from DuplicateClip, to the GameObject holding that clip's
	/// own AudioSource.
	/// </summary>
	private Hashtable			jukeBox;
	private string[]			bgmList;
	private GameObject			bgmObj;
	private List<AudioSource>	mSFX = new List<AudioSource>();
	/// <summary>
	/// Holds the names created by DuplicateClip. SweepMemory also appends every registered name
	/// here as its worklist, then empties out the names it handles.
	/// </summary>
	private List<string>		playOnceList;
	/// <summary>
	/// Name of the track on mBGM. PlayBGM uses it to skip a repeat request, and StopClip and
	/// SweepMemory skip any table entry with the same name.
	/// </summary>
	private string				currentBGM;
	private AudioSource			mBGM;
	private string				mBGMName;
	private int					count;
	private SoundName			_soundName;
	private float				globalBGMVolume = 0.6f;
	private float				globalEffectVolume = 0.8f;
	
	public SoundName soundName
	{
		get
		{
			return _soundName;
		}
	}
	
	public void Awake()
	{
		jukeBox = new Hashtable();
		playOnceList = new List<string>();
		currentBGM = null;
		_soundName = new SoundName();
		
		// Requires an active GameObject named SoundMgr. The first source added is the music
		// source, and the next three form the effect pool that PlayClip cycles through.
		mBGM = GameObject.Find("SoundMgr").AddComponent<AudioSource>();
		mSFX.Add(GameObject.Find("SoundMgr").AddComponent<AudioSource>());
		mSFX.Add(GameObject.Find("SoundMgr").AddComponent<AudioSource>());
		mSFX.Add(GameObject.Find("SoundMgr").AddComponent<AudioSource>());
	}
	
	public void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public void AddClip(string name)
	{
		// Null, empty and the literal "nothing" are rejected with an error log before any asset
		// load.
		if(name == null || name == string.Empty || string.Compare(name, "nothing") == 0)
		{
			Debug.LogError("SoundMgr : AddClip() - Null Argument Exception");
			return;
		}
		
		
		// A name that is already registered is left as it is, so repeated AddClip calls load the
		// asset only once.
		if(jukeBox.ContainsKey(name)) return;
		
		UnityEngine.Object sound = null;
		sound = Singleton<AssetBundleMgr>.instance.Load<AudioClip>(name);
		
		if(sound == null)
		{
			Debug.Log("SoundMgr : AddClip() - Can't Find Sound Resource : " + name);
			return;
		}
		
		// Each clip gets its own child GameObject so it can be stopped or queried by name. Setting
		// ignoreListenerVolume makes its level independent of AudioListener.volume.
		GameObject obj = new GameObject(name);
		obj.transform.parent = transform;
		obj.AddComponent("AudioSource");
		obj.audio.clip = sound as AudioClip;
		obj.audio.ignoreListenerVolume = true;
		
		DontDestroyOnLoad(obj);
		
		jukeBox.Add(name, obj);
	}
	
	/// <summary>
	/// Requires the name to have been registered by AddClip, because the copy is instantiated from
	/// that entry. The suffix counts up until it is free: if "hit (Clone) 0" is already in
	/// playOnceList, the second pass returns "hit (Clone) 1". The returned name is the key for
	/// StopClip and IsPlaying.
	/// </summary>
	public string DuplicateClip(string name)
	{
		string strClipName = name;
		int		i = 0;
		do
		{
			name = strClipName + " (Clone) " + i++;
		}
		while(playOnceList.Contains(name));
		playOnceList.Add(name);
		
		GameObject obj = GameObject.Instantiate(jukeBox[strClipName] as GameObject) as GameObject;
		obj.name = name;
		obj.transform.parent = transform;
		
		DontDestroyOnLoad(obj);
		
		jukeBox.Add(name, obj);
		
		return name;
	}
	
	public void PlayBGM(string name)
	{
		// Returns early when the music option is off, or when the requested name is already
		// current, so a repeated call doesn't restart the track. StopBGM clears currentBGM, so the
		// same track can be started again after a stop.
		if(Singleton<OptionMgr>.instance.GetBGM() == false) return;
		if(name == currentBGM) return;
		
		UnityEngine.Object sound = null;
		sound = Singleton<AssetBundleMgr>.instance.Load<AudioClip>(name);
		if(sound == null)
		{
			Debug.Log("SoundMgr : PlayBGM() - Can't Find Sound Resource : " + name);
			return;
		}
		mBGMName = name;
		currentBGM = name;
		// The single music source is reused: assigning a new clip replaces whatever was playing,
		// and the track loops at globalBGMVolume.
		mBGM.clip = sound as AudioClip;
		mBGM.volume = globalBGMVolume;
		mBGM.loop = true;
		mBGM.Play();
	}
	
	public void PlayRandomBGM(bool isPlayFirst, params string[] names)
	{
		if(!playBGM) return;
		if(names.Length == 0) return;
		
		// Random.Range with int bounds excludes the upper bound, so three names give index 0, 1 or
		// 2.
		PlayBGM(names[UnityEngine.Random.Range(0, names.Length)]);
	}
	
	public void PlayRandomBGM(params string[] names)
	{
		PlayRandomBGM(false, names);
	}
	
	public void PlayClip(string name, bool isLoop = false)
	{
		if(Singleton<OptionMgr>.instance.GetFxSound() == false) { return; }
		
		if(name == null || name == string.Empty || string.Compare(name, "nothing") == 0)
		{
			Debug.LogError("SoundMgr : PlayClip() - Null Argument Exception");
			return;
		}
		
		// Loads the asset on every call and doesn't use the AddClip table, so these effects can't
		// be stopped through StopClip.
		AudioClip		sound = Singleton<AssetBundleMgr>.instance.Load<AudioClip>(name);
		if(sound == null)
		{
			return;
		}
		
		// Effects rotate through the three pooled sources. Calls 1, 2 and 3 use sources 0, 1 and
		// 2, and call 4 wraps back to source 0, cutting off whatever it was still playing,
		// including a looped effect.
		mSFX[count].clip = sound;
		mSFX[count].loop = isLoop;
		mSFX[count].volume = globalEffectVolume;
		mSFX[count].Play();
		
		count++;
		if(count == mSFX.Count)
		{
			count = 0;
		}
	}
	
	public void PlayRandomClip(params string[] clips)
	{
		PlayClip(clips[UnityEngine.Random.Range(0, clips.Length)]);
	}
	
	public void StopClip(string name)
	{
		if(name == null) return;
		
		if(jukeBox.ContainsKey(name))
		{
			// A key whose value is null is removed from the table instead of being stopped.
			if(jukeBox[name] != null)
			{
				if((jukeBox[name] as GameObject) != null)
				{
					(jukeBox[name] as GameObject).audio.Stop();
				}
			}
			else
			{
				jukeBox.Remove(name);
			}
		}
	}
	
	public void StopClip()
	{
		// Stops every registered clip object except the one named like the current music track.
		// mBGM itself is left playing.
		foreach(GameObject obj in jukeBox.Values)
		{
			if(obj == null) continue;
			if(obj.name == currentBGM) continue;
			
			obj.audio.Stop();
		}
	}
	
	public void StopBGM()
	{
		if(mBGM.clip != null)
		{
			mBGM.Stop();
			currentBGM = null;
		}
	}
	
	public void PauseBGM()
	{
		if(mBGM.clip != null)
		{
			mBGM.audio.Pause();
		}
	}
	
	public void ResumeBGM()
	{
		if(mBGM.clip != null)
		{
			mBGM.Play();
		}
	}
	
	public void StopAllClip()
	{
		// StopClip runs first because it reads currentBGM to skip the music entry; StopBGM then
		// clears currentBGM.
		StopClip();
		StopBGM();
	}
	
	public void SweepMemory()
	{
		// The first pass stops every registered object except the current music entry and queues
		// its name. The second pass then destroys each queued object that is not playing and drops
		// it from both collections.
		foreach(GameObject obj in jukeBox.Values)
		{
			if(obj == null) continue;
			if(obj.name == currentBGM) continue;
			
			obj.audio.Stop();
			playOnceList.Add(obj.name);
		}
		
		for(int i = 0; i < playOnceList.Count; i++)
		{
			// A name can be queued twice. On its second visit the key is already gone, so the
			// Hashtable indexer yields null and the slot is only cleared.
			if((jukeBox[playOnceList[i]] as GameObject) == null)
			{
				jukeBox.Remove(playOnceList[i]);
				// Slots are blanked rather than removed so that the index loop doesn't skip the
				// next name; RemoveAll drops the blanks afterwards.
				playOnceList[i] = string.Empty;
				continue;
			}
			
			if((jukeBox[playOnceList[i]] as GameObject).audio.isPlaying) continue;
			
			if((jukeBox[playOnceList[i]] as GameObject) != null) Destroy(jukeBox[playOnceList[i]] as GameObject);
			jukeBox.Remove(playOnceList[i]);
			playOnceList[i] = string.Empty;
		}
		
		playOnceList.RemoveAll(delegate(string item) { return (item == string.Empty); });
		
		// Every name in bgmList is removed from the table before bgmObj is stopped and destroyed.
		// bgmList is reset to null on every call.
		if(bgmObj != null)
		{
			for(int i = 0; i < bgmList.Length; i++)
			{
				if(jukeBox.Contains(bgmList[i]))
				{
					jukeBox.Remove(bgmList[i]);
				}
			}
			
			bgmObj.audio.Stop();
			Destroy(bgmObj);
			bgmObj = null;
		}
		
		bgmList = null;
	}
	
	public bool IsPlaying(string name)
	{
		// An unregistered name returns false instead of throwing.
		if(jukeBox.ContainsKey(name) == false)
		{
			return false;
		}
		else
		{
			return (jukeBox[name] as GameObject).audio.isPlaying;
		}
	}
}
