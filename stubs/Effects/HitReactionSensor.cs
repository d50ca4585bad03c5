// Stand-in for a hit reaction sensor component (origin unclear): only copied, holds nothing.
using UnityEngine;

public class HitReactionSensor : MonoBehaviour
{
}
