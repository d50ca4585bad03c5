/*
 * Animates a "tap" prompt by swapping between two finger images and two label font sizes every
 * interval seconds. Each enable restarts the cycle with the second finger shown and the larger
 * font from the range's y value.
 */
using UnityEngine;

public class TapToStandUp : MonoBehaviour {
	
	public UILabel tapLabel;
	public Vector2 tapLabelFontSizeRange;
	
	public GameObject fingerTap1;
	public GameObject fingerTap2;
	
	public float interval;
	
	float t = 0;
	bool isFingerTap2Shown = false;

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
	
	void OnEnable() {
		t = 0;
		isFingerTap2Shown = true;
		tapLabel.fontSize = (int)tapLabelFontSizeRange.y;
		fingerTap1.SetActive(!isFingerTap2Shown);
		fingerTap2.SetActive(isFingerTap2Shown);
	}
	
	void Update() {
		t += Time.deltaTime;
		
		if(t >= interval) {
			// The state being left decides the new look: when the second finger was showing, the
			// font switches to the range's x value and the first finger appears.
			tapLabel.fontSize = (int)(isFingerTap2Shown ? tapLabelFontSizeRange.x : tapLabelFontSizeRange.y);
			fingerTap1.SetActive(isFingerTap2Shown);
			fingerTap2.SetActive(!isFingerTap2Shown);
			isFingerTap2Shown = !isFingerTap2Shown;
			t = 0;
		}
	}
}
