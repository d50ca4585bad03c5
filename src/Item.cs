/// <summary>
/// One row of ItemListing. "NA" in specialEffect, setID and setName means none.
/// </summary>
public class Item
{
	public string id { get; private set; }
	public string name { get; private set; }
	public ItemType type { get; private set; }
	public float attack { get; private set; }
	public float health { get; private set; }
	/// <summary>Critical chance in percent.</summary>
	public float critical { get; private set; }
	public string specialEffect { get; private set; }
	public string setID { get; private set; }
	public string setName { get; private set; }
	/// <summary>Sprite name under Resources/Textures/UI/&lt;type&gt;/.</summary>
	public string shopSpriteName { get; private set; }

	public Item (string id, string name, ItemType type, float attack, float health, float critical, string specialEffect, string setID, string setName, string shopSpriteName)
	{
		this.id = id;
		this.name = name;
		this.type = type;
		this.attack = attack;
		this.health = health;
		this.critical = critical;
		this.specialEffect = specialEffect;
		this.setID = setID;
		this.setName = setName;
		this.shopSpriteName = shopSpriteName;
	}

	// Localization keys hold the id, so a missing translation (Localization.Get returns the key)
	// still contains it: that is how the item popups tell a missing one.
	public string localizedName {
		get { return Localization.Get ("Item" + id); }
	}

	public string localizedSpecialEffect {
		get { return Localization.Get ("Effect" + specialEffect); }
	}

	public string localizedSetName {
		get { return Localization.Get ("Set" + setID); }
	}
}
