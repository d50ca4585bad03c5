using UnityEngine;

/// <summary>
/// The fight club screen: three choices (the picked one stays lit, the others are shaded) and a
/// notice that tapping the panel shows, until the player ticks "don't show again" and agrees.
/// That choice is saved; ticking alone only changes the pending value.
/// </summary>
public class FightClubManager : MonoBehaviour
{
	const string SHOW_NOTICE_KEY = "fightClubShowNotice";

	public static FightClubManager instance { get; private set; }

	// Button0, Button1 and Button2, in index order.
	public UIButton[] buttons;
	public GameObject notice;
	// The notice's check box: "Check" shows while the notice will show again (tapping it ticks
	// "don't show again"), "Uncheck" while it is ticked.
	public GameObject checkBox;
	public GameObject uncheckBox;

	public int selectedButtonIndex { get; set; }

	public bool showNotice {
		get { return SaveData.instance.GetInt(SHOW_NOTICE_KEY, 1) == 1; }
		set { SaveData.instance.SetInt(SHOW_NOTICE_KEY, value ? 1 : 0); }
	}

	private bool _showNoticeTempValue;
	/// <summary>
	/// The check box's value, copied to showNotice by Agree.
	/// </summary>
	public bool showNoticeTempValue {
		get { return _showNoticeTempValue; }
		set {
			_showNoticeTempValue = value;
			checkBox.SetActive(value);
			uncheckBox.SetActive(!value);
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		showNoticeTempValue = showNotice;
	}

	public void ShadeUnselectedButtons()
	{
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].defaultColor = i == selectedButtonIndex ? Color.white : Color.gray;
		}
	}
}
