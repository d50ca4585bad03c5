using UnityEngine;

/// <summary>
/// Marks the exercise dummy: UMACharacterExercise adds it after copying the blueprint's IK, hit
/// reaction, capsule and rigidbody. Nothing reads any member of it, so it has no behaviour.
/// </summary>
public class ExerciseDummyController : MonoBehaviour
{
}
