/// <summary>
/// Listing singleton that the main menu drops (instance = null) when the player's data is deleted,
/// so that it is built again on next use. It holds no rows yet: nothing reads from it.
/// </summary>
public class DialogListingData
{
	private static DialogListingData _instance = null;
	public static DialogListingData instance {
		get { return _instance ?? (_instance = new DialogListingData ()); }
		set { _instance = value; }
	}
}
