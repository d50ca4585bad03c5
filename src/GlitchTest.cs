/*
 * Flickers a UI sprite every frame. With a 5% chance it widens slightly and darkens by up to 15%
 * toward black. Otherwise it returns to a uniform 0.56 scale, white, and 0.9 alpha.
 */
using UnityEngine;

public class GlitchTest : MonoBehaviour
{
    void Start ()
    {
    }

	void Update ()
    {
	    if (Random.value < .05f)
        {
            transform.localScale = new Vector3(UnityEngine.Random.Range(.57f, .6f), .56f, .56f);
            GetComponent<UI2DSprite>().color = Color.Lerp(Color.white, Color.black, Mathf.Clamp(Random.value, 0, .15f));
        }
        else
        {
            transform.localScale = new Vector3(.56f, .56f, .56f);
            GetComponent<UI2DSprite>().color = Color.white;
            GetComponent<UI2DSprite>().alpha = .9f;         
        }
	}
}
