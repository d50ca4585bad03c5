using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Gives the daily cash reward and shows its popup, at most once a calendar day: the day of the
/// last reward is saved, and a later main-menu start on the same day shows nothing.
/// </summary>
public class DailyRewardManager : MonoBehaviour
{
	private const int DAILY_CASH_REWARD = 100;
	private const string LAST_REWARD_DATE_KEY = "DailyRewardDate";

	public GameObject popup;
	public UILabel messageLabel;

	private PlayerDataController _playerDataController;
	protected PlayerDataController playerDataController {
		get { return _playerDataController ?? (_playerDataController = PlayerDataController.instance); }
	}

	private SaveData _saveData;
	protected SaveData saveData {
		get { return _saveData ?? (_saveData = SaveData.instance); }
	}

	public bool isShown {
		get { return popup.activeSelf; }
	}

	/// <summary>
	/// On the first call of a day the reward is given and saved with the day, and the popup opens
	/// (true); otherwise nothing happens (false).
	/// </summary>
	public bool WillShowDailyRewardPopup()
	{
		string today = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		if (saveData.GetString(LAST_REWARD_DATE_KEY, string.Empty) == today) {
			return false;
		}
		saveData.SetString(LAST_REWARD_DATE_KEY, today);
		playerDataController.cash += DAILY_CASH_REWARD;

		messageLabel.text = Localization.Get("DailyRewardDesc") + " " + DAILY_CASH_REWARD.ToString("N0");
		popup.SetActive(true);
		return true;
	}

	/// <summary>The popup's OK button.</summary>
	public void OnClickOK()
	{
		AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1.0f);
		popup.SetActive(false);
		HeaderScript.instance.UpdateCash();
	}
}
