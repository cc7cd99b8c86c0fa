/*
 * Plays one background clip on this object's AudioSource and fades it when switching. Transition
 * stores the target sound and volume. If the current clip is playing, Update lowers the volume to
 * FadeOutThreshold, then FadeToNextClip swaps in the new clip. Update then raises the volume to
 * nextClipVolume. Awake sets the volume to 0, so the first clip also fades in.
 */
using UnityEngine;
using hawk;

[RequireComponent(typeof(AudioSource))]
public class FadeAudioSource : MonoBehaviourSingleton<FadeAudioSource>
{
	public enum FadeState
	{
		None,
		FadingOut,
		FadingIn
	}
	
	private AudioSource audioSource;
	private FadeState fadeState;
	
	public AudioClip Clip { get { return audioSource.clip; } }
	public bool IsPlaying { get { return audioSource.isPlaying; } }
	public bool Loop { get { return audioSource.loop; } }
	public float Volume { get { return audioSource.volume; } }
	/// <summary>
	/// At a FadeSpeed of 0.8 per second, fading out from 1.0 to 0.1 takes about 0.9 / 0.8 ≈ 1.1
	/// seconds.
	/// </summary>
	public float FadeOutThreshold = 0.1f;
	public float FadeSpeed = 0.8f;

	//taget clip
	private  GameConfigActorSound nextSoundConfig;
	private float nextClipVolume;

	public void Transition(string soundKey, float volume)
	{
		GameConfigActorSound data = MonoBehaviourSingleton<GameConfig>.GetSingleton().getActorSound(soundKey);

		// A key that resolves to nothing, or to the sound already pending, leaves the current fade
		// untouched.
		if (data  == null || data == nextSoundConfig) 
		{
			return;
		}

		nextSoundConfig = data;
		nextClipVolume = volume;
		
		if(audioSource.enabled)
		{
			if (IsPlaying)
			{
				// 淡出到某水平, 淡出完后再设置音量大小和播放
				fadeState = FadeState.FadingOut;
			}
			else
			{
				// 直接播放
				FadeToNextClip();
			}
		}
		else
		{
			FadeToNextClip();
		}

	}
	
	public void Play()
	{
		if (audioSource && audioSource.enabled && audioSource.clip)
		{
			fadeState = FadeState.FadingIn;
			audioSource.Play();
		}
	}
	public void Stop()
	{
		if (audioSource && audioSource.enabled && audioSource.clip)
		{
			audioSource.Stop();
			fadeState = FadeState.None;
		}
	}

	private void FadeToNextClip()
	{
		// The clip is loaded from "UIAudios/" plus the config's file name; its loop flag comes
		// from the config.
		audioSource.clip = GameUIUtil.getPrefeb<AudioClip>("UIAudios/" + nextSoundConfig.file);
		audioSource.loop = nextSoundConfig.isLoop;

		// The state is set to fading in even while the source is disabled, so Update picks up the
		// fade once the source is enabled again.
		fadeState = FadeState.FadingIn;
		if (audioSource.enabled)
			audioSource.Play();
	}
	
	void OnDisable()
	{
		audioSource.enabled = false;
		Stop();
	}
	void OnEnable()
	{
		// The source is enabled before Play, because Play only starts a source that is enabled and
		// has a clip.
		audioSource.enabled = true;
		Play();
	}

	// Use this for initialization
	void Awake ()
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!audioSource.enabled)
			return;
		
		if (fadeState == FadeState.FadingOut)
		{
			// 淡出到某水平, 淡出完后再设置音量大小和播放
			if (audioSource.volume > FadeOutThreshold)
				audioSource.volume -= FadeSpeed * Time.deltaTime;
			else
				FadeToNextClip();
		}
		else if (fadeState == FadeState.FadingIn)
		{
			if (audioSource.volume < nextClipVolume)
				audioSource.volume += FadeSpeed * Time.deltaTime;
			else
			{
				// The last step can overshoot, so the volume is clamped: fading in to 0.5 at 0.8
				// per second takes about 0.6 seconds, then snaps to exactly 0.5.
				audioSource.volume = nextClipVolume;
				fadeState = FadeState.None;
			}
		}
	}

}
