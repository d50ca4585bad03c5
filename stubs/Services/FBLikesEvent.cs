// Stand-in for the Facebook-likes event popup: nothing is liked here, so its popup chain ends at
// once and shows nothing.
using System.Collections;
using UnityEngine;

public class FBLikesEvent : MonoBehaviour
{
	public bool isActive { get; set; }

	public IEnumerator ShowEventPopup()
	{
		yield break;
	}

	public void ShowRewardClaimConfirmationPopup()
	{
	}
}
