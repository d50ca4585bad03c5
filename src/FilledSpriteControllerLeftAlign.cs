using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FilledSpriteControllerLeftAlign : MonoBehaviour
{
    private Sprite originalSprite;
    public bool reverse = false;
    private int index;
    private List<Sprite> sliceBank = new List<Sprite>();
    public float slice = 100;
    public Vector2 pivot = Vector2.zero;
    public float pixelsToScreen = 30;

    void Awake()
    {
        this.originalSprite = GetComponent<SpriteRenderer>().sprite;
        for (int i = 0; i <= (int)slice; i++)
        {
            // Slice i is i/slice of the width, so with slice at 100, slice 50 of a 200 px sprite
            // is 100 px wide and slice 100 is the whole sprite.
            Rect r = new Rect(0, 0, (originalSprite.rect.width * i) / slice, originalSprite.rect.height);

            sliceBank.Add(Sprite.Create(originalSprite.texture,
            r, pivot, pixelsToScreen));

        }
        this.Reset();
    }

    public void Reset()
    {
        // With reverse set this starts on the last slice (full), else on slice 0 (empty).
        GetComponent<SpriteRenderer>().sprite = sliceBank[reverse ? (sliceBank.Count - 1) : 0];
        this.UpdateFilledMeter(reverse ? 1 : 0);
    }

    public void FillMeter(float r)
    {
        // Ratio r maps to a slice index, e.g. 0.42 with slice 100 gives 42, clamped to 0..slice.
        index = (int)(slice * r);
        index = Mathf.Clamp(index, 0, (int)slice);
        for (int i = 0; i <= index; i++)
        {
            GetComponent<SpriteRenderer>().sprite = sliceBank[i];
        }
    }


    public void UpdateFilledMeter(float r)
    {


        index = (int)(slice * r);
        index = Mathf.Clamp(index, 0, (int)slice);

        // Guards against slice exceeding the number of slices built in Awake.
        if (index < sliceBank.Count)
        {
            GetComponent<SpriteRenderer>().sprite = sliceBank[index];
        }
    }

    IEnumerator FillMeter(float r, bool c)
    {
        index = (int)(slice * r);
        index = Mathf.Clamp(index, 0, (int)slice);
        if (index < sliceBank.Count)
        {
            int i = 0;
            float currentTime = 0.1f;
            float changeTime = 0.1f;
            while (i < index)
            {
                currentTime -= Time.deltaTime;
                // Ratio reaches 1 after 0.1 s, so the animation steps through the slices within
                // about that time.
                float currentRatio = 1f - (currentTime / changeTime); //percent
                currentRatio = Mathf.Clamp01(currentRatio); //lock between 0 and 1
                GetComponent<SpriteRenderer>().sprite = sliceBank[i]; //display index frame
                i = (int)(currentRatio * index); //recalculate what next integer displays based on current fill ratio
                yield return new WaitForEndOfFrame();
            }
            // Always ends on the exact target slice, since the loop exits before showing it.
            GetComponent<SpriteRenderer>().sprite = sliceBank[index];
        }
    }

    public void StartFillMeterCoroutine(float r, bool c = true)
    {
        // Stops any earlier fill so two animations never fight over the sprite.
        StopAllCoroutines();
        StartCoroutine(FillMeter(r, c));
    }
}
