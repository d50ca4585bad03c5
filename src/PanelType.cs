/// <summary>
/// The main menu's open panel; only None is used.
/// </summary>
public enum PanelType
{
	None,
}
