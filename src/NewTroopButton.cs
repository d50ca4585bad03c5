/*
 * Plays a click sound, then tells its linked troop to recruit or sell, based on the button's
 * configured ID.
 */
using UnityEngine;

public class NewTroopButton : MonoBehaviour {
	
	public enum Buttons {RECRUIT, SELL};

	public Buttons buttonID;
	public NewTroop troop;

	void OnClick() {
		AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
		
		switch (buttonID) {
		case Buttons.RECRUIT:
			troop.Recruit();
			break;
		case Buttons.SELL:
			troop.Sell();
			break;
		}
	}
}
