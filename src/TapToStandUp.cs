using UnityEngine;

public class TapToStandUp : MonoBehaviour {
	
	public UILabel tapLabel;
	public Vector2 tapLabelFontSizeRange;
	
	public GameObject fingerTap1;
	public GameObject fingerTap2;
	
	public float interval;
	
	float t = 0;
	bool b = false;

	public void SetActive(bool flag) {
		gameObject.SetActive(flag);
	}
	
	/// <summary>
	/// Each time it is shown, it starts at the large font with fingerTap2 visible.
	/// </summary>
	void OnEnable() {
		t = 0;
		b = true;
		tapLabel.fontSize = (int)tapLabelFontSizeRange.y;
		fingerTap1.SetActive(!b);
		fingerTap2.SetActive(b);
	}
	
	void Update() {
		t += Time.deltaTime;
		
		// Flips state every interval. t restarts at zero, so leftover time is dropped.
		if(t >= interval) {
			tapLabel.fontSize = (int)(b ? tapLabelFontSizeRange.x : tapLabelFontSizeRange.y);
			fingerTap1.SetActive(b);
			fingerTap2.SetActive(!b);
			b = !b;
			t = 0;
		}
	}
}
