using UnityEngine;

/// <summary>
/// The settings popup. Each of the sound (SFX) and music (BGM) switches is a pair of buttons, one
/// shown at a time: the "on" button while it is on (tapping it switches it off) and the "off" button
/// while it is off. The popup opens on the saved settings; SaveSettings saves what it shows, under
/// the keys AudioManager reads.
/// </summary>
public class SettingsController : MonoBehaviour
{
	public GameObject sfxOn;
	public GameObject sfxOff;
	public GameObject bgmOn;
	public GameObject bgmOff;

	private bool isSFXOn;
	private bool isBGMOn;

	private SaveData _saveData;
	protected SaveData saveData {
		get { return _saveData ?? (_saveData = SaveData.instance); }
	}

	void OnEnable()
	{
		isSFXOn = saveData.GetInt(AudioManager.SFX_ON_KEY, 1) == 1;
		isBGMOn = saveData.GetInt(AudioManager.BGM_ON_KEY, 1) == 1;
		ShowSwitches();
	}

	/// <summary>Run by the SFX buttons after they have switched the sound.</summary>
	public void SwitchSFX()
	{
		isSFXOn = !isSFXOn;
		ShowSwitches();
	}

	/// <summary>Run by the BGM buttons after they have switched the music.</summary>
	public void SwitchBGM()
	{
		isBGMOn = !isBGMOn;
		ShowSwitches();
	}

	public void SaveSettings()
	{
		saveData.SetInt(AudioManager.SFX_ON_KEY, isSFXOn ? 1 : 0);
		saveData.SetInt(AudioManager.BGM_ON_KEY, isBGMOn ? 1 : 0);
	}

	void ShowSwitches()
	{
		sfxOn.SetActive(isSFXOn);
		sfxOff.SetActive(!isSFXOn);
		bgmOn.SetActive(isBGMOn);
		bgmOff.SetActive(!isBGMOn);
	}
}
