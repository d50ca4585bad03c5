using UnityEngine;

public class Flicker : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Both repeat every 1.5 s; right starts half a period later, so the punches alternate.
        InvokeRepeating("PunchLeft", 0.0f, 1.5f);
        InvokeRepeating("PunchRight", 0.75f, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void PunchLeft()
    {
        iTween.PunchPosition(gameObject, Vector3.left * 0.05f, 0.15f);
    }

    void PunchRight()
    {
        iTween.PunchPosition(gameObject, Vector3.right * 0.03f, 0.15f);
    }
}
