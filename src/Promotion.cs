/// <summary>
/// A promotion offered to the player: while one is current the store shows its gold sales.
/// </summary>
public class Promotion
{
}
