/*
 * Acts as a scene-wide music controller that maps tags to GameMusicTransformData entries and
 * transitions between them. An on/off setting is kept in PlayerPrefs. The first instance to wake
 * becomes the singleton and builds the tag map. TransitionTo starts the tagged transition and can
 * stop every other entry once the duration has passed. StopAllMusic stops the entries at once, or
 * fades their playing sources out in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMusicController : MonoBehaviour
{

	[SerializeField]
	public UnityEngine.Audio.AudioMixerGroup battleEffectSoundGroup;

	[SerializeField]
	GameMusicTransformData[] transformDatas;

	public const float TIME_TRANSFORM = 0.5f;

	private static MainMusicController _instance;

	private Dictionary<GameMusicTransformDataTag, GameMusicTransformData> tagMapToData = new Dictionary<GameMusicTransformDataTag, GameMusicTransformData>();

	public bool isEnableMusic = true;

	public static MainMusicController GetSingleton()
	{
		return _instance;
	}

	void Awake()
	{
		// Later instances skip all setup, so their entries never enter the map and GetSingleton
		// keeps returning the first instance.
		if (_instance == null)
		{
			_instance = this;

			// Music is on when the key has never been saved.
			this.isEnableMusic = PlayerPrefs.GetInt("MUSIC_TOGGLE", 1) == 1;

			// For a duplicate tag, the first entry is kept and a warning is logged.
			foreach(var o in transformDatas)
			{
				if (!tagMapToData.ContainsKey(o.tag))
				{
					tagMapToData.Add(o.tag, o);
				}
				else
				{
					GameUtil.LogWarning("SOUND", "duplicated tag " + ((int)o.tag).ToString());
				}
			}
		}
	}

	public void ToggleMusic()
	{
		this.isEnableMusic = !this.isEnableMusic;
		PlayerPrefs.SetInt("MUSIC_TOGGLE", this.isEnableMusic ? 1 : 0);

		if (this.isEnableMusic)
		{
			//DoNothing
		}
		else
		{
			// Switching music on starts nothing; music plays again only with the next
			// TransitionTo.
			this.StopAllMusic();
		}
	}
    // Use this for initialization
    void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public AudioSource generateAudioSource()
	{
		return this.gameObject.AddComponent<AudioSource> ();
	}
	//DefaultAC :use for first loop
	public AudioSource TransitionTo(GameMusicTransformDataTag tag, float duration, bool isStopOtherWhenTransformCompleted,AudioClip DefaultAC = null)
	{
		GameUtil.Log("SOUND", "Transform to " + (int)tag + " time " + duration, false);
        if (!this.isEnableMusic) {
			return null;
		}
		// Every tag passed in must be in the map, because the dictionary indexer throws for a
		// missing key.
		GameMusicTransformData transData = this.tagMapToData [tag];
		if (transData != null) 
		{
            if (DefaultAC != null && transData.audioClips.Length > 0) 
			{
				transData.audioClips[0] = DefaultAC;
				transData.audioSources.Clear ();
			}
			// A pending stop or fade of an earlier transition would silence this one.
			this.StopAllCoroutines ();
			transData.TransitionTo (duration);

			if (isStopOtherWhenTransformCompleted) 
			{
				// A later TransitionTo stops all coroutines, so it cancels this delayed stop if it
				// comes before the duration ends.
				this.StartCoroutine (stopOtherMusicAfter (tag, duration));
			}
		}
		return this.GetComponent<AudioSource>();

	}

	IEnumerator stopOtherMusicAfter(GameMusicTransformDataTag tag, float duration)
	{
		yield return new WaitForSeconds(duration);
		this.stopOtherExcept (tag);
	}

	public void StopAllMusic(float fadeOutTime = 0)
	{
		// A fadeOutTime of 0 stops every non-null entry in the same frame.
		if (fadeOutTime == 0) {

            foreach (var dataObj in transformDatas)
            {
                if (dataObj != null)
                {
                    dataObj.stop();
                }
            }
        }
		else
		{
			StartCoroutine(MusicFaceOut(fadeOutTime));
		}
	}

	IEnumerator MusicFaceOut(float fadeOutTime)
	{
		foreach(var data in transformDatas)
		{
			if(data != null)
			{
				foreach(var audioSource in data.audioSources)
				{
					float initVolume = audioSource.volume;
					// Volume falls by 1/fadeOutTime per second, so with a 2-second fade a source
					// at 0.6 goes silent in about 1.2 seconds.
					float preTime = 1 / fadeOutTime;
					if(!audioSource.isPlaying)
					{
						continue;
					}

					// Sources fade one after another, not together: each loop runs over frames
					// until its source reaches 0 and stops, and only then does the next playing
					// source begin.
					while(true)
					{
						initVolume += -1 * Time.deltaTime * preTime;
						if(initVolume < 0 || initVolume > 1)
						{
							initVolume = Mathf.Clamp01(initVolume);
							audioSource.volume = initVolume;

							if(initVolume == 0)
								audioSource.Stop();
							break;
						}

						audioSource.volume = initVolume;
						yield return 1;
					}
				}
			}
		}
	}

	void stopOtherExcept(GameMusicTransformDataTag tag)
	{
		foreach (GameMusicTransformData data in this.transformDatas) {
			if (data.tag != tag) {
				data.stop ();
			}
		}
	}

}
