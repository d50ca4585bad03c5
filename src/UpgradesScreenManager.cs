using System.Collections;
using UnityEngine;

/// <summary>
/// The upgrade screen's category panel: it grows in when the screen opens and shrinks away before
/// the screen closes.
/// </summary>
public class UpgradesScreenManager : MonoBehaviour
{
	public static UpgradesScreenManager instance { get; set; }

	public GameObject categories;

	void Awake()
	{
		instance = this;
	}

	public void ShowUpgradeCategoriesCoroutine()
	{
		StopAllCoroutines();
		categories.SetActive(true);
		categories.transform.localScale = Vector3.zero;
		iTween.ScaleTo(categories, Vector3.one, 0.3f);
	}

	public void HideUpgradeCategoriesCoroutine()
	{
		StopAllCoroutines();
		StartCoroutine(HideUpgradeCategories());
	}

	IEnumerator HideUpgradeCategories()
	{
		iTween.ScaleTo(categories, Vector3.zero, 0.3f);
		yield return new WaitForSeconds(0.3f);
		categories.SetActive(false);
	}
}
