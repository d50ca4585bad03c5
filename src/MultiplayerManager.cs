using ExitGames.Client.Photon;

/// <summary>
/// Multiplayer state. Characters travel between players as Photon custom type CHARACTER_DATA_TYPE_CODE
/// (CharacterData.Serialize/Deserialize); the type is registered with Photon once, before any
/// member of this class is used.
/// </summary>
public class MultiplayerManager
{
	private const byte CHARACTER_DATA_TYPE_CODE = (byte)'C';

	static MultiplayerManager ()
	{
		PhotonPeer.RegisterType (typeof(CharacterData), CHARACTER_DATA_TYPE_CODE, CharacterData.Serialize, CharacterData.Deserialize);
	}

	private static MultiplayerManager _instance = null;
	public static MultiplayerManager instance {
		get { return _instance ?? (_instance = new MultiplayerManager ()); }
	}

	/// <summary>
	/// True while a multiplayer match is being played; the main menu clears it on return.
	/// </summary>
	public static bool isMultiplayer { get; set; }

	/// <summary>
	/// The opponent of the current match, chosen by matchmaking.
	/// </summary>
	public Opponent selectedOpponent { get; set; }
}
