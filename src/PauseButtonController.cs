using UnityEngine;

/// <summary>
/// The battle's pause button; its object starts active so that it registers.
/// </summary>
public class PauseButtonController : MonoBehaviour
{
	public static PauseButtonController instance { get; private set; }

	void Awake()
	{
		instance = this;
	}
}
