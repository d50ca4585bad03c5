/// <summary>
/// Equipment slots. Values must stay 0..5 without gaps: CharacterData builds its six item slots
/// from them, and the names are saved as slot keys.
/// </summary>
public enum ItemType
{
	Headgear = 0,
	UpperBody,
	LowerBody,
	Footgear,
	Handgear,
	Accessory
}
