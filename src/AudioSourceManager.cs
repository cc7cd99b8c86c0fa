/*
 * Pools AudioSource components on this GameObject so sounds can play without adding a new
 * component each time. A play call takes a source from _pool, or adds a new one and registers it
 * in _maps under a generated name. It then sets the source up, starts it and records it in _used.
 * Update moves sources that have stopped playing from _used back to _pool, and stop or
 * stopAllSound do the same at once. A static on/off switch, stored in PlayerPrefs, blocks every
 * play call while it is off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using hawk;

public class AudioSourceManager : MonoBehaviour {
	/// <summary>
	/// Idle sources ready for reuse; getAudioSouce takes from the end, so the most recently
	/// reclaimed source is reused first.
	/// </summary>
	private LinkedList<AudioSource> _pool = new LinkedList<AudioSource>();
	private LinkedList<AudioSource> _used = new LinkedList<AudioSource>();
	
	/// <summary>
	/// Holds every source this manager has ever created, keyed by its generated name, whether it is
	/// idle or in use.
	/// </summary>
	private Dictionary<string, AudioSource> _maps = new Dictionary<string, AudioSource>();

	public int audioId{private set; get;}
	
	public string othername{ private set; get;}
	
	static public bool isEnableSound;

	/// <summary>
	/// Shared by all instances, so each manager gets a distinct prefix: the first is
	/// "AudioSourceManager0", the next "AudioSourceManager1".
	/// </summary>
	static int audioSourceManagerId;
	private string generateAudioSourceName()
	{
		// Post-increment makes names unique per manager, for example "AudioSourceManager0_0" then
		// "AudioSourceManager0_1", so _maps.Add never meets a duplicate key.
		return othername + "_" + this.audioId ++;
	}

	static string generateAudioSourceManagerName()
	{
		return "AudioSourceManager" + (audioSourceManagerId ++);
	}

	[SerializeField]
	public AudioMixerGroup defaultAudioMixerGroup;

	void Awake()
	{
		// The switch is static, so every manager's Awake reloads it from PlayerPrefs, with 1 (on)
		// as the default.
		this.othername = AudioSourceManager.generateAudioSourceManagerName ();

		//Sound switch
		isEnableSound = PlayerPrefs.GetInt("SOUND_TOGGLE", 1) == 1;
	}

	public static void ToggleSound()
	{
		isEnableSound = !isEnableSound;
		PlayerPrefs.SetInt ("SOUND_TOGGLE", isEnableSound ? 1 : 0);

		if (isEnableSound) {
			// The click sound only plays when turning sound on, because play calls return null
			// while sound is off.
			MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound ("OnButtonClick");
		}
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		//we process the used list in this update function
		if(this._used.Count > 0)
		{
			for(LinkedListNode<AudioSource> used = this._used.First, next = null; used != null; used = next)
			{
				// Next is read before reclaiming, because removing the node from _used detaches it
				// and its Next becomes null.
				next = used.Next;
				if(!used.Value.isPlaying)
				{
					this.reclaimAudioSource(used);
				}
			}
		}
	}

	private AudioSource getAudioSouce()
	{
		AudioSource src = null;
		
		//if we have somesouce we can use it
		if(this._pool.Count > 0)
		{
			//get the last one
			src = this._pool.Last.Value;
			this._pool.RemoveLast();

			GameUtil.Log("SOUND", "claim old audiosource" + src.name);
		}
		
		//if we didn't get one, let create a new one
		if(src == null)
		{
			// A new source is only added to _maps here; a reused source was already registered
			// when it was created.
			src = (this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource);
			
			string name = this.generateAudioSourceName();
			
			this._maps.Add(name, src);

			GameUtil.Log("SOUND", "Create new audiosource" + src.name);
		}
		
		return src;
	}
	
	private void reclaimAudioSource(LinkedListNode<AudioSource> node)
	{
		if(node != null)
		{
			// Clearing the clip releases the reference before the source goes back to the pool.
			node.Value.clip = null;
			this._used.Remove(node);
			this._pool.AddLast(node.Value);

			GameUtil.Log("SOUND", "Reclaim audiosource " + node.Value.name);
		}
	}
	
	public AudioSource play(AudioClip clip, bool loop = false, float pitch = 1.0f, float volume = 1.0f, AudioMixerGroup forceGroup = null)
	{
		// Returns null both when sound is off and when the clip is null, so callers must handle a
		// missing source.
		if (!isEnableSound)
			return null;
		
		if(clip != null)
		{
			AudioSource src = this.getAudioSouce();
			
			if(src != null)
			{
				src.clip = clip;
				// When no group is forced, the inspector-assigned default mixer group is used.
				src.outputAudioMixerGroup = forceGroup == null ? defaultAudioMixerGroup : forceGroup;
				src.loop = loop;
				src.pitch = pitch;
				src.volume = volume;
				
				src.Play();
				
				this._used.AddLast(src);

				GameUtil.Log ("SOUND", "Play " + src.name + "sound " + src.clip.name);
				
				return src;
			}
		}
		
		return null;
	}

	public AudioSource play(GameConfigActorSound config, bool loop = false, float pitch = 1.0f, float volume = 1.0f, AudioMixerGroup forceGroup = null)
	{
		if (config != null) {

			string path = GameUtil.generateSoundPath(config);

			GameUtil.LogWarning("Play Sound", "Play Sound:"+ path);


			AudioClip soundclip = GameUIUtil.getPrefeb<AudioClip>(path);

			// If the clip fails to load it is null, and the clip overload returns null.
			return play(soundclip, loop, pitch, volume,forceGroup);
		}
		return null;
	}

	public AudioSource play(string soundKey, bool loop = false, float pitch = 1.0f, float volume = 1.0f, AudioMixerGroup forceGroup = null)
	{
		// Resolves the key through GameConfig; an unknown key yields null without playing
		// anything.
		GameConfigActorSound data = MonoBehaviourSingleton<GameConfig>.GetSingleton().getActorSound (soundKey);
		if (data != null) {
			return play(data, loop, pitch, volume,forceGroup);
		}

		return null;
	}

    public void stopAllSound()
    {
        // Walks _maps rather than _used, so reclaiming nodes from _used during the loop does not
        // disturb the enumeration.
        foreach( KeyValuePair<string, AudioSource> pair in _maps)
        {
            AudioSource src = pair.Value;
            if(src != null && src.isPlaying)
            {
                LinkedListNode<AudioSource>  listNode = this._used.Find(src);
                if (listNode != null)
                {
                    src.Stop();
                    this.reclaimAudioSource(listNode);
                }
            }
        }
    }

	/// <summary>
	/// The name must be a generated key such as "AudioSourceManager0_2". Returns true only if that
	/// source was playing and still listed in _used.
	/// </summary>
	public bool stop(string name)
	{
		AudioSource src = null;
		
		this._maps.TryGetValue(name, out src);
		
		if(src != null && src.isPlaying)
		{
			LinkedListNode<AudioSource>  listNode = this._used.Find(src);
			
			if(listNode != null)
			{
				src.Stop();
				
				this.reclaimAudioSource(listNode);

				return true;
			}
		}
		
		return false;
	}

}
