/// <summary>
/// Listing singleton that the main menu drops (instance = null) when the player's data is deleted,
/// so that it is built again on next use. It holds no rows yet: nothing reads from it.
/// </summary>
public class NameListingData
{
	private static NameListingData _instance = null;
	public static NameListingData instance {
		get { return _instance ?? (_instance = new NameListingData ()); }
		set { _instance = value; }
	}
}
