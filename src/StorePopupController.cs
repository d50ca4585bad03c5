using UnityEngine;

/// <summary>
/// The store popup: its gold sale tags show while a promotion is current.
/// </summary>
public class StorePopupController : MonoBehaviour
{
	public static StorePopupController instance { get; set; }

	public GameObject[] goldSaleItems;

	void Awake()
	{
		instance = this;
	}

	public void EnableGoldSales(bool enable)
	{
		for (int i = 0; i < goldSaleItems.Length; i++) {
			goldSaleItems[i].SetActive(enable);
		}
	}
}
