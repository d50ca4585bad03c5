using UnityEngine;

public class Flicker : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Both repeat every 1.5 s; right starts 1.5 s later, so the punches alternate.
        InvokeRepeating("PunchLeft", 0.0f, 1.5f);
        InvokeRepeating("PunchRight", 1.5f, 1.5f);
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
