using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UMACharacterMainMenu : UMACharacter
{
	private IEnumerator Start ()
    {
        // waiting to be sure both the UMACharacter classes and
        // the classic UMA DynamicCharacterAvtar Start() are completed before apply custom changes
	    yield return new WaitForEndOfFrame ();
        SetupCharacter();
	}

    private void SetupCharacter()
    {
        // Layer 16 and the "Player" tag take effect only once Start has waited a frame, after the
        // base character setup has finished.
        gameObject.layer = 16;
        gameObject.tag = "Player";

        CapsuleCollider charCollider = gameObject.AddComponent<CapsuleCollider> ();
        // Center at y=1 with height 2 makes the capsule span from y=0 to y=2, feet to head;
        // direction 1 aligns it with the Y axis.
        charCollider.center = new Vector3 (0f, 1f, 0f);
        charCollider.radius = 0.3f;
        charCollider.height = 2f;
        charCollider.direction = 1;
    }

}
