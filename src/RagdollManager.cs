/// <summary>
/// Only the type of UMACharacter's ragdollManager field, which nothing assigns or reads: the battle
/// body's ragdoll parts are built by UMACharacterGameScene itself.
/// </summary>
public class RagdollManager
{
}
