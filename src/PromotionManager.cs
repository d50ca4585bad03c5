using UnityEngine;

/// <summary>
/// Offers a promotion (a gold sale) when the main menu opens, once the promotion timer has run out.
/// The timer counts play time; ResetTimer restarts it. The first offer of a run comes at once.
/// The manager lives on its own object across scene loads; setting instance to null drops it, its
/// timer and its current promotion, and the next get creates a new one.
/// </summary>
public class PromotionManager : MonoBehaviour
{
	private const float PROMOTION_INTERVAL = 180f; // seconds of play between two offers

	private static PromotionManager _instance;
	public static PromotionManager instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("PromotionManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<PromotionManager>();
			}
			return _instance;
		}
		set {
			if (_instance != null && _instance != value) {
				Destroy(_instance.gameObject);
			}
			_instance = value;
		}
	}

	private Promotion _currentPromotion;
	/// <summary>The promotion on offer, or null; kept by the manager instance.</summary>
	public static Promotion currentPromotion {
		get { return _instance != null ? _instance._currentPromotion : null; }
		set { instance._currentPromotion = value; }
	}

	private float elapsedTime = PROMOTION_INTERVAL;

	void Update()
	{
		elapsedTime += Time.deltaTime;
	}

	public void ResetTimer()
	{
		elapsedTime = 0f;
	}

	/// <summary>
	/// With no promotion current and the timer run out, a promotion becomes current, the timer
	/// restarts and its popup opens (true); otherwise nothing happens (false).
	/// </summary>
	public bool WillShowPromotionPopup()
	{
		if (_currentPromotion != null || elapsedTime < PROMOTION_INTERVAL) {
			return false;
		}
		_currentPromotion = new Promotion();
		ResetTimer();
		GenericPopupManager.instance.ShowGenericOKPopup(Localization.Get("Promotion"), Localization.Get("PromotionDesc"), Color.yellow);
		return true;
	}

	public bool CheckPromoIfAvailable()
	{
		return _currentPromotion != null;
	}
}
