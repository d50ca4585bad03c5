// Stand-in for a camera path point component (origin unclear): only looked up, holds nothing.
using UnityEngine;

public class CameraPath : MonoBehaviour
{
}
