using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects, loading clips by their Resources path. Created on first
/// use and kept across scene loads, so the music goes on from one screen to the next. The sound
/// and music switches are saved settings.
/// </summary>
public class AudioManager : MonoBehaviour
{
	// The saved sound and music switches (1 on, 0 off), also shown by SettingsController.
	public const string SFX_ON_KEY = "SFXOn";
	public const string BGM_ON_KEY = "BGMOn";

	private static AudioManager _instance;
	public static AudioManager instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("AudioManager").AddComponent<AudioManager>();
			}
			return _instance;
		}
	}

	private AudioSource bgmSource;
	// One source per sound playing; a source is reused for the same clip or once it has stopped.
	private readonly List<AudioSource> sfxSources = new List<AudioSource>();
	// Read from the saved values each time, so a delete of the saved data switches both back on.
	private bool isSFXOn { get { return PlayerPrefs.GetInt(SFX_ON_KEY, 1) == 1; } }
	private bool isBGMOn { get { return PlayerPrefs.GetInt(BGM_ON_KEY, 1) == 1; } }

	void Awake() {
		DontDestroyOnLoad(gameObject);
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
	}

	/// <summary>
	/// Every caller passes Vector3.zero: the sounds are not placed in the world.
	/// </summary>
	public void play_sfx(string path, Vector3 position, float volume) {
		play_sfx(path, position, volume, false);
	}

	/// <summary>
	/// The flag (the opening screen's tap passes true) selects nothing its caller shows; the sound
	/// plays as with the three-argument form.
	/// </summary>
	public void play_sfx(string path, Vector3 position, float volume, bool flag) {
		if (!isSFXOn) {
			return;
		}
		AudioClip clip = LoadClip(path);
		if (clip != null) {
			PlaySFX(clip, volume, false);
		}
	}

	/// <summary>
	/// A looping clip plays until stopSFX or stop_allsfx.
	/// </summary>
	public void play_sfx(AudioClip clip, bool loop) {
		if (isSFXOn && clip != null) {
			PlaySFX(clip, 1f, loop);
		}
	}

	/// <summary>
	/// Replaces the music; with music switched off the track is kept for when it is switched on.
	/// </summary>
	public void play_bgm(string path) {
		AudioClip clip = LoadClip(path);
		if (clip == null) {
			return;
		}
		bgmSource.clip = clip;
		if (isBGMOn) {
			bgmSource.Play();
		}
	}

	public void setSFXOn(bool on) {
		PlayerPrefs.SetInt(SFX_ON_KEY, on ? 1 : 0);
		if (!on) {
			stop_allsfx();
		}
	}

	public void setBGMOn(bool on) {
		PlayerPrefs.SetInt(BGM_ON_KEY, on ? 1 : 0);
		if (!on) {
			bgmSource.Stop();
		} else if (bgmSource.clip != null) {
			bgmSource.Play();
		}
	}

	public void stopSFX(AudioClip clip) {
		foreach (AudioSource source in sfxSources) {
			if (HoldsClip(source, clip)) {
				source.Stop();
			}
		}
	}

	public void stop_allsfx() {
		foreach (AudioSource source in sfxSources) {
			source.Stop();
		}
	}

	AudioClip LoadClip(string path) {
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null) {
			Debug.LogWarning("AudioManager: no audio clip at " + path);
		}
		return clip;
	}

	static bool HoldsClip(AudioSource source, AudioClip clip) {
		return clip != null && source.clip == clip;
	}

	void PlaySFX(AudioClip clip, float volume, bool loop) {
		AudioSource source = sfxSources.Find(s => HoldsClip(s, clip)) ?? sfxSources.Find(s => !s.isPlaying);
		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
			sfxSources.Add(source);
		}
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
	}
}
