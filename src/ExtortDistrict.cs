using System;
using UnityEngine;

/// <summary>
/// One district of the extortion map. Its button raises OnExtort; while its cooldown runs the button is
/// hidden and the label counts down the time left.
/// </summary>
public class ExtortDistrict : MonoBehaviour
{
	public event Action<ExtortDistrict> OnExtort;

	public string districtName;
	/// <summary>
	/// Percentage 0-100.
	/// </summary>
	public float successRate;
	/// <summary>
	/// Hours.
	/// </summary>
	public float cooldownDuration;
	public int cashReward;
	public UIButton extortButton;
	public UILabel cooldownLabel;

	public DateTime cooldownTime { get; set; }

	/// <summary>
	/// Unlocking shows the district on the map.
	/// </summary>
	public bool isUnlocked {
		set { gameObject.SetActive(value); }
	}

	public bool onCooldown {
		get { return DateTime.Now < cooldownTime; }
	}

	public int CashReward()
	{
		return cashReward;
	}

	void Update()
	{
		bool cooling = onCooldown;

		extortButton.gameObject.SetActive(!cooling);
		cooldownLabel.gameObject.SetActive(cooling);

		if (cooling)
		{
			TimeSpan left = cooldownTime - DateTime.Now;
			cooldownLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}
	}

	public void OnClickExtort()
	{
		if (OnExtort != null)
		{
			OnExtort(this);
		}
	}
}
