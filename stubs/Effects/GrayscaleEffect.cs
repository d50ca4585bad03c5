// Stand-in for Unity's Standard Assets GrayscaleEffect image effect: only switched on and off
// (nothing is drawn here).
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
