/// <summary>
/// How a character's level growth is spread over the stats (see RandomCharacterStatListing).
/// Saved and sent by name, so renaming a value breaks saved characters.
/// </summary>
public enum CharacterStatType
{
	Balanced,
	Brawler,
	Tank,
	Runner
}
