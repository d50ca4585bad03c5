using System.Collections.Generic;

/// <summary>
/// The other player of a multiplayer match and the team they fight with.
/// </summary>
public class Opponent
{
	List<CharacterData> _team;
	public List<CharacterData> team {
		get { return _team ?? (_team = new List<CharacterData> ()); }
	}
}
