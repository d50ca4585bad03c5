/*
 * Shows one stat row of the upgrade panel, including the current stat value, how many upgrade
 * steps are bought out of the maximum, the gain per step and its price. Each property setter
 * stores its value and updates its own child label at once. The partition setters also animate the
 * slider to current divided by max.
 */
using UnityEngine;

public class StatsUpgradeElement : MonoBehaviour {
	public CharacterData.StatType type;

	private FilledSpriteControllerLeftAlign _bar;

	private UISliderController _slider;
	public UISliderController slider {
		get { return _slider; }
	}

	/// <summary>
	/// Starts at -1, so a fill computed before maxPartition is first set comes out negative.
	/// </summary>
	private float _maxPartition = -1;
	public float maxPartition {
		get { return _maxPartition; }
		set {
			_maxPartition = value; 
			// Shown with a leading slash, so a max of 10 reads "/10" next to the current count.
			_maxPartitionLabel.text = "/" + _maxPartition;
			_slider.SetValue(_currentPartition / _maxPartition, true, -1f, 0.3f);
		}
	}

	private float _currentPartition;
	public float currentPartition {
		get { return _currentPartition; }
		set {
			_currentPartition = value; 
			_currentPartitionLabel.text = ""+_currentPartition;
			// Animates from the slider's present value to the new ratio, so 3 of 10 moves the fill
			// to 0.3.
			_slider.SetValue(_currentPartition / _maxPartition, true, slider.GetValue(), 0.3f);
		}
	}

	private float _price = -1;
	public float price{
		get { return _price; }
		set {
			_price = value; 
			// The "#" format rounds to a whole number and gives an empty string for zero.
			_priceLabel.text = _price.ToString("#");
		}
	}
	
	private float _currentStats = -1;
	public float currentStats{
		get {
			return _currentStats;
		}
		
		set {
			_currentStats = value;

			// Rounded before formatting, so 41.6 shows as "42"; a zero stat shows as an empty
			// label.
			_currentStatsLabel.text = Mathf.Round(_currentStats).ToString("#");
		}
	}
	
	private float _statsAdded = -1;
	public float statsAdded{
		get {
			return _statsAdded;
		}
		
		set {
			_statsAdded = value;
			_statsAddedLabel.text = "+" + _statsAdded.ToString("#");
		}
	}
	
	private UILabel _currentPartitionLabel;
	private UILabel _maxPartitionLabel;
	private UILabel _priceLabel;
	private UILabel _currentStatsLabel;
	private UILabel _statsAddedLabel;
	
	void Awake(){
		Initialize();
	}

	/// <summary>
	/// Finds the slider, bar and labels by child path; these children must exist or the lookups
	/// fail.
	/// </summary>
	public void Initialize(){
		_slider = transform.FindChild("StatSlider").GetComponent<UISliderController>();
		_bar = transform.FindChild("Indicator").GetComponent<FilledSpriteControllerLeftAlign>();
		_currentStatsLabel = transform.FindChild("CurrentStats").GetComponent<UILabel>();
		_currentPartitionLabel = transform.FindChild("CurrentPartition").GetComponent<UILabel>();
		_maxPartitionLabel = transform.FindChild("MaxPartition").GetComponent<UILabel>();
		_statsAddedLabel = transform.FindChild("StatsAdded").GetComponent<UILabel>();
		_priceLabel = transform.FindChild("UpgradeButton/Price").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Method forms of the property setters, with the same label and slider effects.
	/// </summary>
	public void SetCurrentPartition(float currentPartition){
		this.currentPartition = currentPartition;
	}
	
	public void SetMaxPartition(float maxPartition){
		this.maxPartition = maxPartition;
	}
	
	public void SetCurrentStats(float currentStats){
		this.currentStats = currentStats;
	}
	
	public void SetStatsAdded(float statsAdded){
		this.statsAdded = statsAdded;
	}
	
	public void SetPrice(float price){
		this.price = price;
	}
}
