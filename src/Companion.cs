/// <summary>
/// A pet: one row of PetListing. Its stats add to the stats of the character it follows.
/// </summary>
public class Companion
{
	public float attack { get; private set; }
	public float defence { get; private set; }
	public float health { get; private set; }
	public float stamina { get; private set; }
	public float loyalty { get; private set; }
	public float bravery { get; private set; }

	public Companion (float attack, float defence, float health, float stamina, float loyalty, float bravery)
	{
		this.attack = attack;
		this.defence = defence;
		this.health = health;
		this.stamina = stamina;
		this.loyalty = loyalty;
		this.bravery = bravery;
	}
}
