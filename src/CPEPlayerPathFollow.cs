using UnityEngine;

/// <summary>
/// Looked up by SpawnManager in a property nothing reads; no member of it is used.
/// </summary>
public class CPEPlayerPathFollow : MonoBehaviour
{
}
