/*
 * Plays background music with a fade-in and plays short sound effects by group name. Awake takes
 * the object's first two AudioSources for music and effects, registers the clip groups and starts
 * a loop that clears the recently-played list every 0.05 seconds. Shot uses that list to skip a
 * repeat of the same group within one window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioMenu : MonoBehaviour
{
	public static AudioMenu main;

	private AudioSource music;
	private AudioSource sfx;

	public AudioClip track;

	public AudioClip[] keng;
	public AudioClip[] nothing;

	void Awake()
	{
		main = this;

		// The object needs at least two AudioSource components: the first for music, the second
		// for effects.
		AudioSource[] audios = GetComponents<AudioSource>();
		music = audios[0];
		sfx = audios[1];

		// The dictionary is static, so clearing it first keeps Add from throwing on keys left by
		// an earlier instance.
		data.Clear();
		data.Add("Ka-Ching", keng);
		data.Add("nothing", nothing);

		StartCoroutine(MixBufferRoutine());
	}

	// Use this for initialization
	void Start()
	{
		PlayMusic();
	}

	public void PlayMusic()
	{
		if (track)
		{
			StartCoroutine(CrossFade(track));
		}
	}

	IEnumerator CrossFade(AudioClip to)
	{
		float delay = 1;

		if (music.clip != null)
		{
			// Fades out over about one second using unscaled time, so the fade still runs when
			// timeScale is 0.
			while (delay > 0)
			{
				music.volume = delay * AssistantSetting.musicVolume;
				delay -= Time.unscaledDeltaTime;
				yield return 0;
			}
		}

		music.clip = to;
		delay = 0;

		if (!music.isPlaying)
		{
			music.Play();
		}

		while (delay < 1)
		{
			music.volume = delay * AssistantSetting.musicVolume;
			delay += Time.unscaledDeltaTime;
			yield return 0;
		}

		music.volume = AssistantSetting.musicVolume;
	}

	// Update is called once per frame
	void Update()
	{
		music.volume = AssistantSetting.musicVolume;
	}

	static Dictionary<string, AudioClip[]> data = new Dictionary<string, AudioClip[]>();

	static float mixBufferClearDelay = 0.05f;

	static List<string> mixBuffer = new List<string>();

	IEnumerator MixBufferRoutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(mixBufferClearDelay);

			mixBuffer.Clear();
		}
	}

	public static void Shot(string clip)
	{
		// For example, two Shot("Ka-Ching") calls in the same frame play only one clip.
		if (data.ContainsKey(clip) && !mixBuffer.Contains(clip))
		{
			if (data[clip].Length == 0)
			{
				return;
			}

			mixBuffer.Add(clip);

			main.sfx.volume = AssistantSetting.soundVolume;
			// The integer Range excludes its maximum, so any index from 0 to Length-1 can be
			// picked.
			main.sfx.PlayOneShot(data[clip][UnityEngine.Random.Range(0, data[clip].Length)]);
		}
	}
}
