/*
 * Plays UI sounds through an AudioSourceManager, and music through two AudioSources created in
 * Awake. PlayMusic alternates between the two, so a new track can fade in while the old one fades
 * out. Clips are loaded by config key and cached by key. MusicClip holds the clip the next
 * PlayMusic will use, and a fade-out clears it. Fade coroutines are kept in fields so a new stop
 * or play can cancel the fade in progress.
 */
using UnityEngine;
using hawk;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSourceManager))]
public class UISoundHandler : MonoBehaviourSingleton<UISoundHandler> {
	private AudioSourceManager asManager;

	private AudioSource CurAudio;

	private AudioSource MusicSource;
	private AudioSource MusicSource1;
	private AudioSource MusicSource2;
	private AudioClip MusicClip;
	private Dictionary<string, AudioClip> MusicCache = new Dictionary<string, AudioClip>();
	private Coroutine FadeOutCoroutine;
	private AudioSource FadeOutSource;
	private Coroutine FadeInCoroutine;
	public void PreloadMusic(string key)
	{
		// An unknown key leaves MusicClip unchanged, while a failed load sets it to null and
		// caches nothing.
		if (MusicCache.ContainsKey (key)) {
			MusicClip = MusicCache [key];
		} else {
			GameConfigActorSound config = MonoBehaviourSingleton<GameConfig>.GetSingleton ().getActorSound (key);
			if (config != null) {
				string SoundPath = GameUtil.generateSoundPath (config);
				MusicClip = GameUIUtil.getPrefeb<AudioClip> (SoundPath);
				if (MusicClip != null)
					MusicCache [key] = MusicClip;
			}
		}
	}
	public float GetMusicTime()
	{
		// Both time getters read the source last chosen by PlayMusic, and return 0 before anything
		// has played.
		return MusicSource ? MusicSource.time : 0;
	}
	public float GetMusicTotalTime()
	{
		return MusicSource && MusicSource.clip ? MusicSource.clip.length : 0;
	}
	public void StopMusic(bool ClearData = false)
	{
		if (MusicSource) {
			// A fade-in still running would hold the volume up against the fade-out.
			if (FadeInCoroutine != null)
				StopCoroutine (FadeInCoroutine);
			if (FadeOutCoroutine != null) {
				StopCoroutine (FadeOutCoroutine);
				// A fade-out cut short on the other source would leave it playing at part volume.
				if (FadeOutSource != MusicSource)
					FadeOutSource.Stop ();
			}
			FadeOutSource = MusicSource;
			FadeOutCoroutine = StartCoroutine(MusicFadeOut (MusicSource, 0.5f, ClearData));
		}
	}
	public AudioSource PlayMusic(string key, bool ForceLoadData = false, float fromTime = 0.0f, bool isFadeOut = true)
	{
		// Each call switches to the other source: the first call uses MusicSource1, then 2, then 1
		// again, leaving the previous source free to fade out.
		if (MusicSource == null)
			MusicSource = MusicSource1;
		else MusicSource = (MusicSource == MusicSource1) ? MusicSource2 : MusicSource1;
		
		// A non-null MusicClip is played even when the key differs, unless ForceLoadData is set.
		if (MusicClip == null || ForceLoadData) {
			PreloadMusic (key);
		}
		MusicSource.clip = MusicClip;
		MusicSource.time = fromTime;
		MusicSource.Play();
		// Without fading, the track starts at full volume; with isFadeOut set, it starts silent
		// and rises over 0.5 seconds.
		MusicSource.volume = 1;
		if (isFadeOut) {
			MusicSource.volume = 0;
			if (FadeInCoroutine != null)
				StopCoroutine (FadeInCoroutine);
			FadeInCoroutine = StartCoroutine (MusicFadeIn (MusicSource, 0.5f));
		}
		return MusicSource;
	}
	IEnumerator MusicFadeOut(AudioSource pMusic, float fadeTime, bool clearData)
	{
		MusicClip = null;
		AudioSource music = pMusic;
		float speed = -1.0f / fadeTime;
		// Volume is forced to 1 first, so every fade-out takes about fadeTime whatever the level
		// was: 0.5 seconds at a rate of -2 per second.
		music.volume = 1;
		while (music.volume > 0) {
			music.volume += speed * Time.deltaTime;
			yield return 0;
		}
		music.volume = 0;
		music.Stop();
		if (clearData)
			music.clip = null;
		// Clearing the handle tells StopMusic that no fade-out is pending.
		FadeOutCoroutine = null;
	}
	IEnumerator MusicFadeIn(AudioSource pMusic, float fadeTime)
	{
		AudioSource music = pMusic;
		float speed = 1.0f / fadeTime;
		music.volume = 0;
		while (music.volume < 1) {
			music.volume += speed * Time.deltaTime;
			yield return 0;
		}
		music.volume = 1;
		FadeInCoroutine = null;
	}
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void Awake()
	{
		// Both music sources are created here, so PlayMusic must not run before Awake.
		this.asManager = this.GetComponent<AudioSourceManager> ();
		this.MusicSource1 = this.gameObject.AddComponent<AudioSource> ();
		this.MusicSource2 = this.gameObject.AddComponent<AudioSource> ();
	}

	public void StopAllSound()
	{
		if(asManager != null)
		{
			asManager.stopAllSound ();
		}
	}

	public AudioSource playSound(string key, UnityEngine.Audio.AudioMixerGroup forceGroup = null)
	{
        
        GameConfigActorSound config = MonoBehaviourSingleton<GameConfig>.GetSingleton().getActorSound(key);
        if (config != null)
        {
            // CurAudio holds only the latest sound, and is null when the key has no config.
            CurAudio = asManager.play(config, false, 1.0f, 1.0f, forceGroup);
        }
        else
        {
            CurAudio = null;
        }
        return CurAudio;
    }

    public void PauseMusic()
    {
        if (MusicSource)
            MusicSource.Pause();
    }

    public void ResumeMusic()
    {
        if (MusicSource)
            MusicSource.Play();
    }
}
