using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class FBLikesEvent : MonoBehaviour
{
	public bool isActive { get; set; }
	public IEnumerator ShowEventPopup() { throw new NotImplementedException(); }
	public void ShowRewardClaimConfirmationPopup() { throw new NotImplementedException(); }
}
