using UnityEngine;

/// <summary>
/// The special attack's glow around the fighting member; SpawnManager turns it off during intros.
/// </summary>
public class SpecialController : MonoBehaviour
{
	public ParticleSystem specialGlowEffect;

	private bool _enableSpecialGlowEmission = true;
	public bool enableSpecialGlowEmission {
		get { return _enableSpecialGlowEmission; }
		set { specialGlowEffect.enableEmission = _enableSpecialGlowEmission = value; }
	}
}
