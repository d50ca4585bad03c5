using System.Collections;
using UnityEngine;

public class Glitch2 : MonoBehaviour
{
    private bool playGlitch = false;

    public float punchAmount;
    public float punchFrequency;

    private void Start()
    {
        // Random.value is at most 1, so the clamp always gives a repeat interval of 1 second.
        InvokeRepeating("EnableGlitch", 0, Mathf.Clamp(Random.value, 1, 3));
    }

    private void Update()
    {
        if (playGlitch)
        {
            StartCoroutine(Glitch());
        }
    }

    private void EnableGlitch()
    {
        // punchFrequency acts as the chance per tick; 0.3 gives a glitch on about 30% of ticks.
        if (Random.value < punchFrequency)
        {
            this.playGlitch = true;
        }
    }

    private IEnumerator Glitch()
    {
        // Cleared first so Update starts this only once per enabled tick.
        this.playGlitch = false;
        iTween.PunchPosition(this.gameObject, new Vector3(Random.Range(-this.punchAmount, this.punchAmount), 0, 0), .5f);
        // Needs a UI2DSprite on the same object; alpha lands between 0.5 and 0.8.
        GetComponent<UI2DSprite>().alpha = Mathf.Clamp(Random.value, .5f, .8f);
        yield return new WaitForSeconds(.1f);
        GetComponent<UI2DSprite>().alpha = 1;

    }
}
