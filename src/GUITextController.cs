/*
 * Puts this object at its parent's position as seen by the main camera in viewport coordinates (0
 * to 1 across the screen), with identity rotation.
 */
using UnityEngine;

public class GUITextController : MonoBehaviour {

    Transform parent;
    Transform selfTransform;

    // Use this for initialization
    void Start()
    {
        parent = transform.parent;
        selfTransform = transform;
        // A single call, placing the label before the first frame.
        Invoke("TEST", 0);

    }

    void TEST() {
        selfTransform.transform.position = Camera.main.WorldToViewportPoint(parent.transform.position);
        selfTransform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// This repeats the placement done in Update; LateUpdate runs after every Update, so a parent
    /// moved during Update is tracked in the same frame.
    /// </summary>
    void LateUpdate()
    {        
        selfTransform.transform.position = Camera.main.WorldToViewportPoint(parent.transform.position);
        selfTransform.rotation = Quaternion.identity;
    }

    void Update()
    {
        // Draws a scene-view debug line from the camera to the parent.
        Debug.DrawLine(Camera.main.transform.position, transform.parent.position);

        selfTransform.transform.position = Camera.main.WorldToViewportPoint(parent.transform.position);
        selfTransform.rotation = Quaternion.identity;
    }
}
