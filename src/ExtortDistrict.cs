using System;
using UnityEngine;

/// <summary>
/// One district of the extortion map. Its button raises OnExtort; while its cooldown runs the button is
/// hidden.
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
		extortButton.gameObject.SetActive(!onCooldown);
	}

	public void OnClickExtort()
	{
		if (OnExtort != null)
		{
			OnExtort(this);
		}
	}
}
