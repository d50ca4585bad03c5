using UnityEngine;

/// <summary>
/// The pet store of the main menu: shows and hides its panel.
/// </summary>
public class PetManager : MonoBehaviour
{
	public static PetManager instance { get; set; }

	public GameObject petPanel;

	void Awake()
	{
		instance = this;
	}

	public void ShowPetPanel()
	{
		petPanel.SetActive(true);
	}

	public void HidePetPanel()
	{
		petPanel.SetActive(false);
	}
}
