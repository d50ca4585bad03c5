using UnityEngine;

/// <summary>
/// Holds the battle's pause button, hidden by SpawnManager during intros and at the end.
/// </summary>
public class PauseManager : MonoBehaviour
{
	public static PauseManager instance { get; private set; }

	public GameObject pauseButton;

	void Awake()
	{
		instance = this;
	}
}
