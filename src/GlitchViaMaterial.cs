using UnityEngine;

/// <summary>
/// SpawnManager adds it when missing (in a property nothing reads); no member of it is used.
/// </summary>
public class GlitchViaMaterial : MonoBehaviour
{
}
