using UnityEngine;

namespace Utilities
{
	/// <summary>
	/// The in-house base behaviour that MonoSingleton&lt;T&gt; builds on; it adds nothing to
	/// MonoBehaviour that the game uses.
	/// </summary>
	public class EMonoBehaviour : MonoBehaviour
	{
	}
}
