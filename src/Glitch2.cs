/*
 * Jolts a UI sprite at random. A repeating check, on an interval drawn once at start, sets a flag
 * with probability punchFrequency. The next Update then starts a coroutine that punches the object
 * sideways by up to punchAmount and dims it for a tenth of a second.
 */
using System.Collections;
using UnityEngine;

public class Glitch2 : MonoBehaviour
{
    private bool playGlitch = false;

    public float punchAmount;
    public float punchFrequency;

    private void Start()
    {
        // A repeat interval between 1 and 3 seconds.
        InvokeRepeating("EnableGlitch", 0, Random.Range(1f, 3f));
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
        if (Random.value < punchFrequency)
        {
            this.playGlitch = true;
        }
    }

    private IEnumerator Glitch()
    {
        // The flag is cleared first, so each trigger starts only one coroutine.
        this.playGlitch = false;
        iTween.PunchPosition(this.gameObject, new Vector3(Random.Range(-this.punchAmount, this.punchAmount), 0, 0), .5f);
        GetComponent<UI2DSprite>().alpha = Mathf.Clamp(Random.value, .5f, .8f);
        yield return new WaitForSeconds(.1f);
        GetComponent<UI2DSprite>().alpha = 1;

    }
}
