/*
 * Runs two stage intro displays. Intro 1 shows a panel, slides it to x = 250, and types the
 * district, the stage name and the current time letter by letter with a beep each. It then slides
 * the panel back and hides it. Intro 2 fills its labels at once, grows the panel vertically, shows
 * the labels for about two seconds, then squashes and hides it. Starting an intro does not stop
 * one already running.
 */
using System.Collections;
using UnityEngine;

public class IntroSequenceManager : MonoBehaviour
{
    public GameObject intro1Objects;
    public GameObject intro2Objects;

    public UILabel districtLabel1;
    public UILabel stageLabel1;
    public UILabel timeLabel1;

    public UILabel districtLabel2;
    public UILabel stageLabel2;

	void Start ()
    {
    }

	void Update ()
    {
	}

    public void StartIntro1(string districtName, string stageName)
    {
        StartCoroutine(Intro1Coroutine(districtName, stageName));
    }

    public void StartIntro2(string districtName, string stageName)
    {
        StartCoroutine(Intro2Coroutine(districtName, stageName));
    }

    private IEnumerator Intro1Coroutine(string districtName, string stageName)
    {
        intro1Objects.SetActive(true);

        yield return new WaitForSeconds(1f);

        // Captured after the one-second wait, so the closing slide returns the panel to this x.
        Vector2 initialPosition = (Vector2)intro1Objects.transform.localPosition;
        iTween.MoveTo(intro1Objects, iTween.Hash("x", 250, "islocal", true, "easeType", iTween.EaseType.easeOutQuart, "time", .5f));
        yield return new WaitForSeconds(.75f);
        
        // i runs to Length inclusive, so the last step shows the full name. Step 0 shows an empty
        // label and also beeps, so a five-letter name beeps six times.
        for (int i = 0; i <= districtName.Length; i++)
        {
            this.districtLabel1.text = districtName.Substring(0, i);
            AudioManager.instance.play_sfx("Audio/SFX/KeystrokeBeep", Vector3.zero, 1);
            // Counts fixed timesteps, not real time. With fixedDeltaTime at 0.02, t reaches 0.02
            // and 0.04, yielding twice, then exits at 0.06. Each letter therefore lasts a set
            // number of frames.
            for (float t = 0; (t += Time.fixedDeltaTime) < .05f; )
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(.1f);
        
        for (int i = 0; i <= stageName.Length; i++)
        {
            this.stageLabel1.text = stageName.Substring(0, i);
            AudioManager.instance.play_sfx("Audio/SFX/KeystrokeBeep", Vector3.zero, 1);
            for (float t = 0; (t += Time.fixedDeltaTime) < .07f; )
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(.2f);

        // A 24-hour hour followed by the AM/PM designator of the current culture.
        string timeString = System.DateTime.Now.ToString("HH:mm tt");
        for (int i = 0; i <= timeString.Length; i++)
        {
            this.timeLabel1.text = timeString.Substring(0, i);
            AudioManager.instance.play_sfx("Audio/SFX/KeystrokeBeep", Vector3.zero, 1);
            for (float t = 0; (t += Time.fixedDeltaTime) < .05f; )
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(1f);

        iTween.MoveTo(intro1Objects, iTween.Hash("x", initialPosition.x, "islocal", true, "easeType", iTween.EaseType.easeOutQuart, "time", .5f));
        yield return new WaitForSeconds(.75f);

        intro1Objects.SetActive(false);
    }

    private IEnumerator Intro2Coroutine(string districtName, string stageName)
    {
        this.districtLabel2.text = districtName;
        this.stageLabel2.text = stageName;

        // ScaleFrom animates from a zero height back to the panel's present scale, so the panel
        // grows open.
        iTween.ScaleFrom(intro2Objects, iTween.Hash("y", 0, "easeType", iTween.EaseType.easeOutQuad, "time", .3f));

        intro2Objects.SetActive(true);

        yield return new WaitForSeconds(.3f);

        this.districtLabel2.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        this.stageLabel2.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        this.districtLabel2.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        this.stageLabel2.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();

        iTween.ScaleTo(intro2Objects, iTween.Hash("y", 0, "easeType", iTween.EaseType.easeInQuad, "time", .2f));

        // The wait outlasts the 0.2-second squash, so the tween finishes before the panel is
        // deactivated.
        yield return new WaitForSeconds(.25f);

        intro2Objects.SetActive(false);
    }
}
