/*
 * Describes one music layer: a set of clips routed to one mixer group, plus a mixer snapshot.
 * TransitionTo blends the mixer to that snapshot over the given duration and restarts the layer's
 * sources, which MainMusicController creates on first use as looping sources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[Serializable]
public class GameMusicTransformData
{
	public GameMusicTransformDataTag tag;
	[SerializeField]
	public AudioClip [] audioClips;
	[SerializeField]
	public AudioMixerGroup audioMixerGroup;
	[SerializeField]
	public  AudioMixerSnapshot snapshot;

	public List<AudioSource> audioSources = new List<AudioSource>();

	public void TransitionTo(float duration)
	{
		Debug.Log ("TransitionTo:" + tag.ToString ());
		snapshot.TransitionTo(duration);

		play ();
	}

	public void play()
	{
		tryToGenerateAudioSource ();
		// Stopping before playing makes all of the layer's sources restart together from the
		// beginning.
		stop ();
		foreach (AudioSource src in audioSources) {
			src.Play();
		}
	}

	public void stop()
	{
		foreach (AudioSource src in audioSources) {
			src.Stop();
		}
	}

	void tryToGenerateAudioSource()
	{
		// Sources are created only when their count differs from the clip count, so repeated play
		// calls reuse the same sources.
		if (audioClips != null && audioClips.Length != audioSources.Count) {
			foreach (AudioClip clip in audioClips) {
				AudioSource src = MainMusicController.GetSingleton().generateAudioSource();
				src.clip = clip;
				src.outputAudioMixerGroup = audioMixerGroup;
				src.loop = true;
				src.Play();
				audioSources.Add(src);
			}
		}
	}
}
