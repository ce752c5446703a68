using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps which sounds play on which channel and whether each channel is muted; nothing is heard.
/// A named channel (such as "bgm") plays one sound at a time, so a new sound there replaces the
/// old one; sounds without a channel share "sfx" and play side by side. A sound that does not loop
/// ends after its clip's length. The music and sound options saved by the settings screen mute
/// "bgm" and "switch" from the start.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private const string DEFAULT_CHANNEL = "sfx";
	private const string SOUND_PATH = "Sounds/";

	public class Sound
	{
		public string name;
		public string channel;
		public AudioClip clip;
		public bool loop;
		public bool muted;
		public float startTime;
		public bool isPlaying;
	}

	private static SoundManager instance;

	private readonly List<Sound> sounds = new List<Sound>();
	private readonly Dictionary<string, bool> mutedChannels = new Dictionary<string, bool>();

	public static SoundManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("SoundManager").AddComponent<SoundManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		if (PlayerPrefs.HasKey("music_toggle"))
		{
			mutedChannels["bgm"] = PlayerPrefs.GetInt("music_toggle") == 0;
		}
		if (PlayerPrefs.HasKey("sound_toggle"))
		{
			mutedChannels["switch"] = PlayerPrefs.GetInt("sound_toggle") == 0;
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Update()
	{
		sounds.RemoveAll(s =>
		{
			if (s.loop || Time.time < s.startTime + (s.clip != null ? s.clip.length : 0f))
			{
				return false;
			}
			s.isPlaying = false;
			return true;
		});
	}

	/// <summary>
	/// Starts the sound after delay seconds; null for an empty name.
	/// </summary>
	public Sound PlaySound(string name, string channel = null, int delay = 0, bool loop = false)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		channel = string.IsNullOrEmpty(channel) ? DEFAULT_CHANNEL : channel;
		if (channel != DEFAULT_CHANNEL)
		{
			sounds.FindAll(s => s.channel == channel).ForEach(StopSound);
		}
		Sound sound = new Sound
		{
			name = name,
			channel = channel,
			clip = Resources.Load<AudioClip>(SOUND_PATH + name),
			loop = loop,
			muted = IsChannelMuted(channel),
			startTime = Time.time + delay,
			isPlaying = true
		};
		sounds.Add(sound);
		return sound;
	}

	public void StopSound(Sound sound)
	{
		if (sound != null)
		{
			sound.isPlaying = false;
			sounds.Remove(sound);
		}
	}

	/// <summary>
	/// Stops every playing sound of that name.
	/// </summary>
	public void StopSound(string name)
	{
		sounds.FindAll(s => s.name == name).ForEach(StopSound);
	}

	public void StopAllSound()
	{
		new List<Sound>(sounds).ForEach(StopSound);
	}

	public void SetChannelMuteStatus(string channel, bool mute)
	{
		mutedChannels[channel] = mute;
		foreach (Sound s in sounds)
		{
			if (s.channel == channel)
			{
				s.muted = mute;
			}
		}
	}

	private bool IsChannelMuted(string channel)
	{
		bool mute;
		return mutedChannels.TryGetValue(channel, out mute) && mute;
	}
}
