using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioAssistant : MonoBehaviour
{
	public static AudioAssistant main;

	private AudioSource music;
	private AudioSource sfx;

	public AudioClip musicTrack;
	public AudioClip loadingTrack;
	public AudioClip luckyTrack;

	// Effects are found by clip name, e.g. Shot("click") plays the clip named "click".
	public List<AudioClip> clips = new List<AudioClip>();

	void Awake()
	{
		main = this;

		// The first AudioSource plays music, the second plays effects; missing ones are added.
		AudioSource[] audios = GetComponents<AudioSource>();
		music = audios.Length > 0 ? audios[0] : gameObject.AddComponent<AudioSource>();
		sfx = audios.Length > 1 ? audios[1] : gameObject.AddComponent<AudioSource>();

		mixBuffer.Clear();
		StartCoroutine(MixBufferRoutine());
	}

	public void PlayMusic()
	{
		Play(musicTrack);
	}

	public void PlayLoadingMusic()
	{
		Play(loadingTrack);
	}

	public void PlayLuckyMusic()
	{
		Play(luckyTrack);
	}

	void Play(AudioClip track)
	{
		if (track && music.clip != track)
		{
			StopCoroutine("CrossFade");
			StartCoroutine("CrossFade", track);
		}
	}

	bool fading;

	void Update()
	{
		// A music toggle in the settings applies at once, except during a fade.
		if (!fading)
		{
			music.volume = AssistantSetting.musicVolume;
		}
	}

	IEnumerator CrossFade(AudioClip to)
	{
		fading = true;
		float delay = 1;

		if (music.clip != null)
		{
			// Unscaled time, so a paused game still fades.
			while (delay > 0)
			{
				music.volume = delay * AssistantSetting.musicVolume;
				delay -= Time.unscaledDeltaTime;
				yield return 0;
			}
		}

		music.clip = to;
		music.Play();

		while (delay < 1)
		{
			music.volume = delay * AssistantSetting.musicVolume;
			delay += Time.unscaledDeltaTime;
			yield return 0;
		}

		fading = false;
	}

	static List<string> mixBuffer = new List<string>();

	static float mixBufferClearDelay = 0.05f;

	IEnumerator MixBufferRoutine()
	{
		while (true)
		{
			// A clip name starts at most once per 0.05 s window.
			yield return new WaitForSeconds(mixBufferClearDelay);
			mixBuffer.Clear();
		}
	}

	public static void Shot(string clip)
	{
		if (!main || mixBuffer.Contains(clip))
		{
			return;
		}
		AudioClip c = main.clips.Find(a => a && a.name == clip);
		if (!c)
		{
			return;
		}
		mixBuffer.Add(clip);

		main.sfx.volume = AssistantSetting.soundVolume;
		main.sfx.PlayOneShot(c);
	}
}
