using UnityEngine;

/// <summary>
/// The main menu's header: the player's cash, gold and level, and the cash and gold buttons that
/// open the store.
/// </summary>
public class HeaderScript : MonoBehaviour
{
	public static HeaderScript instance { get; set; }

	public UILabel cashLabel;
	public UILabel goldLabel;
	public UILabel levelLabel;

	/// <summary>The header items shown or hidden together (the cash, gold and level displays).</summary>
	public GameObject[] headerItems;
	/// <summary>The buttons switched on and off together (cash and gold open the store).</summary>
	public UIButton[] headerButtons;

	protected PlayerDataController _playerDataController;
	protected PlayerDataController playerDataController {
		get { return _playerDataController ?? (_playerDataController = PlayerDataController.instance); }
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		UpdateHeaderDisplay();
	}

	public void UpdateCash()
	{
		cashLabel.text = playerDataController.cash.ToString("N0");
	}

	public void UpdateHeaderDisplay()
	{
		UpdateCash();
		goldLabel.text = playerDataController.gold.ToString("N0");
		levelLabel.text = Localization.Get("Level") + " " + playerDataController.userLevel;
	}

	public void EnableHeaderButtons(bool enable)
	{
		for (int i = 0; i < headerButtons.Length; i++) {
			headerButtons[i].isEnabled = enable;
		}
	}

	/// <summary>
	/// Showing the items also refreshes them, since cash and gold may have changed while hidden.
	/// </summary>
	public void EnableHeaderItems(bool enable)
	{
		for (int i = 0; i < headerItems.Length; i++) {
			headerItems[i].SetActive(enable);
		}
		if (enable) {
			UpdateHeaderDisplay();
		}
	}
}
