/*
 * Keeps the sound, music and notification toggles, stores them in PlayerPrefs as JSON under the
 * "Setting" key, and shows them on the buttons. Start sets the static instance, loads the saved
 * values, picks each button's sprite and fills the static volumes that the audio code reads. Each
 * click handler flips its flag, updates the sprite and volume, then saves.
 */
using OnePF;
using UnityEngine;
using UnityEngine.UI;

public class AssistantSetting : MonoBehaviour
{
	public static AssistantSetting main;

	public bool m_sound;
	public bool m_music;
	public bool m_notification;

	public GameObject btnSound;
	public GameObject btnMusic;

	public Sprite[] m_spriteSound;
	public Sprite[] m_spriteMusic;

	bool clicked;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		main = this;

		LoadSetting();

		if (btnSound)
		{
			// Sprite index 0 means on and 1 means off, so each sprite array needs at least two
			// entries.
			btnSound.GetComponent<Image>().sprite = m_spriteSound[m_sound ? 0 : 1];
		}
		if (btnMusic)
		{
			btnMusic.GetComponent<Image>().sprite = m_spriteMusic[m_music ? 0 : 1];
		}

		musicVolume = m_music ? 0.6f : 0;
		soundVolume = m_sound ? 1 : 0;
	}

	/// <summary>
	/// These start at the "on" levels. Start and the click handlers set them to 0.6/1 when on and 0
	/// when off.
	/// </summary>
	public static float musicVolume = 0.6f;
	public static float soundVolume = 1;

	public void OnClick_Sound()
	{
		m_sound = !m_sound;
		btnSound.GetComponent<Image>().sprite = m_spriteSound[m_sound ? 0 : 1];

		soundVolume = m_sound ? 1 : 0;

		SaveSetting();
	}

	public void OnClick_Music()
	{
		m_music = !m_music;
		btnMusic.GetComponent<Image>().sprite = m_spriteMusic[m_music ? 0 : 1];

		musicVolume = m_music ? 0.6f : 0;

		SaveSetting();
	}

	public void OnClick_Setting()
	{
		UIServer.main.ShowPage("Setting");
	}

	public void OnClick_Notification()
	{
		m_notification = !m_notification;
		SaveSetting();
	}

	public void OnClick_Home()
	{
		SessionAssistant.main.QuitImmediately();
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SaveSetting()
	{
		JSON json = new JSON();
		json["sound"] = m_sound;
		json["music"] = m_music;
		json["notification"] = m_notification;

		string text = json.serialized;
		PlayerPrefs.SetString("Setting", text);
	}

	public void LoadSetting()
	{
		string text = PlayerPrefs.GetString("Setting", string.Empty);

		// When nothing is saved yet, every setting defaults to on.
		if (text == string.Empty)
		{
			m_sound = true;
			m_music = true;
			m_notification = true;
		}
		else
		{
			JSON json = new JSON();
			json.serialized = text;

			m_sound = json.ToBoolean("sound");
			m_music = json.ToBoolean("music");
			m_notification = json.ToBoolean("notification");
		}

		// Saving right away stores the first-run defaults as JSON.
		SaveSetting();
	}

}
