/*
 * Holds the object's world rotation at its Start value every frame.
 */
using UnityEngine;

public class FixRotation : MonoBehaviour {

    Quaternion qStart = Quaternion.identity;

    void Start()
    {
        qStart = transform.rotation;
    }

    void Update()
    {
        transform.rotation = qStart;
    }

}
