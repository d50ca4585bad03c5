using UnityEngine;

/// <summary>
/// Marks a battle character's chest receiver (UMACharacterGameScene adds it); no member of it is used.
/// </summary>
public class AIBaseSensor : MonoBehaviour
{
}
