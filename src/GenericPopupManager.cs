using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class GenericPopupManager
{
	public static GenericPopupManager instance { get; set; }
	public bool isActive { get; set; }
	public bool isShown { get; set; }
	public void HidePopup() { throw new NotImplementedException(); }
	public void ShowGenericOKPopup(string title, string message, Color color) { throw new NotImplementedException(); }
	public void ShowGenericYesNoPopup(string title, string message, Action onYes, Action onNo, Action onClosed, float delay = 0) { throw new NotImplementedException(); }
	public void ShowExitInGamePopup(string message, Action onYes, Action onNo, Action onClosed) { throw new NotImplementedException(); }
	public void ShowInsufficientCashPopup(string message, Action onOK, Action onStore, Action onClosed) { throw new NotImplementedException(); }
	public void ShowPrestigeConfirmationPopup(string title, string message, Action onYes, Action onNo, Action onClosed) { throw new NotImplementedException(); }
	public void ShowGiftReceivedPopup(string title, string giftName, string message1, string message2, Sprite sprite, Action onOK, float delay) { throw new NotImplementedException(); }
	public void ShowItemReceivedPopup(string title, string itemName, string message, Sprite sprite, Action onOK, float delay) { throw new NotImplementedException(); }
	public void ShowExtortionPopup(string message, float delay) { throw new NotImplementedException(); }
	public void ShowExtortionTutorialPopup(string message, float delay) { throw new NotImplementedException(); }
	public void ShowInvalidNamePopup(string message, float delay) { throw new NotImplementedException(); }
}
