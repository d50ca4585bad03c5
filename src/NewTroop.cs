/*
 * Shows one troop's name and icon, and passes recruit or sell requests for that troop to
 * NewTroopsManager.
 */
using UnityEngine;

public class NewTroop : MonoBehaviour {
	public CharacterData cdata;
	public UI2DSprite smallIcon;
	public UILabel name;

	public void SetValues(string name, Sprite sprite) {
		this.name.text = name;
		this.smallIcon.sprite2D = sprite;
	}
	
	public void Recruit() {
		NewTroopsManager.instance.Recruit(this);
	}
	
	public void Sell() {
		NewTroopsManager.instance.SellTroop(this);
	}
}
