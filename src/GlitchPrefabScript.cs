/*
 * Holds references to two sprites; Start and Update do nothing.
 */
using UnityEngine;

public class GlitchPrefabScript : MonoBehaviour
{
    public UI2DSprite sprite1;
    public UI2DSprite sprite2;

	void Start ()
    {
    }

	void Update ()
    {
	}
}
