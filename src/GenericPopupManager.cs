using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The screens' shared popup: a title, a message and the buttons of its kind (OK, Yes, No, Store,
/// Close). A button runs its callback; when the callback neither hides the popup nor opens another
/// one, the button hides it. Hiding runs the closed callback on the next frame, once the callback
/// that hid it has returned: a Yes (or Store) that hides and sets a flag, in either order, lets the
/// closed callback act on the flag. A popup opened while another is up replaces it (the old one
/// is hidden first).
/// </summary>
public class GenericPopupManager : MonoBehaviour
{
	public static GenericPopupManager instance { get; private set; }

	// Root of the popup, inactive while no popup is shown.
	public GameObject popup;
	public UILabel titleLabel;
	public UILabel messageLabel;
	public UI2DSprite icon;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;
	public GameObject storeButton;
	public GameObject closeButton;

	private Action onOK;
	private Action onYes;
	private Action onNo;
	private Action onStore;
	private Action onClosed;
	private Color defaultTitleColor;
	// Requested, waiting for its delay.
	private bool isPending;
	// Hidden popups whose closed callback has not run yet.
	private int closingCount;
	// Counts popups opened, so a button can tell whether its callback opened another.
	private int openCount;

	/// <summary>
	/// The popup is on the screen.
	/// </summary>
	public bool isShown {
		get { return popup.activeSelf; }
	}

	/// <summary>
	/// A popup is on the screen, waiting for its delay, or hidden with its closed callback still to
	/// run.
	/// </summary>
	public bool isActive {
		get { return isOpen || closingCount > 0; }
	}

	private bool isOpen {
		get { return isPending || isShown; }
	}

	void Awake() {
		instance = this;
		defaultTitleColor = titleLabel.color;
	}

	public void ShowGenericOKPopup(string title, string message, Color color) {
		Open(title, message, null, 0f, null, okButton);
		titleLabel.color = color;
	}

	public void ShowGenericYesNoPopup(string title, string message, Action onYes, Action onNo, Action onClosed, float delay = 0) {
		Open(title, message, null, delay, onClosed, yesButton, noButton, closeButton);
		this.onYes = onYes;
		this.onNo = onNo;
	}

	public void ShowExitInGamePopup(string message, Action onYes, Action onNo, Action onClosed) {
		ShowGenericYesNoPopup(null, message, onYes, onNo, onClosed);
	}

	public void ShowInsufficientCashPopup(string message, Action onOK, Action onStore, Action onClosed) {
		Open(null, message, null, 0f, onClosed, okButton, storeButton, closeButton);
		this.onOK = onOK;
		this.onStore = onStore;
	}

	public void ShowPrestigeConfirmationPopup(string title, string message, Action onYes, Action onNo, Action onClosed) {
		ShowGenericYesNoPopup(title, message, onYes, onNo, onClosed);
	}

	public void ShowGiftReceivedPopup(string title, string giftName, string message1, string message2, Sprite sprite, Action onOK, float delay) {
		Open(title, giftName + "\n" + message1 + "\n" + message2, sprite, delay, null, okButton);
		this.onOK = onOK;
	}

	public void ShowItemReceivedPopup(string title, string itemName, string message, Sprite sprite, Action onOK, float delay) {
		Open(title, string.IsNullOrEmpty(message) ? itemName : itemName + "\n" + message, sprite, delay, null, okButton);
		this.onOK = onOK;
	}

	public void ShowExtortionPopup(string message, float delay) {
		Open(null, message, null, delay, null, okButton);
	}

	public void ShowExtortionTutorialPopup(string message, float delay) {
		Open(null, message, null, delay, null, okButton);
	}

	public void ShowInvalidNamePopup(string message, float delay) {
		Open(null, message, null, delay, null, okButton);
	}

	/// <summary>
	/// Hides the popup (or drops one still waiting for its delay); its closed callback runs on the
	/// next frame.
	/// </summary>
	public void HidePopup() {
		if (!isOpen) {
			return;
		}
		StopCoroutine("ShowAfterDelayCoroutine");
		isPending = false;
		popup.SetActive(false);
		Action closed = onClosed;
		onOK = onYes = onNo = onStore = onClosed = null;
		StartCoroutine(ClosedCoroutine(closed));
	}

	// Called by GenericPopupButton.
	internal void OnClickButton(GameObject button) {
		Action callback = button == okButton ? onOK
			: button == yesButton ? onYes
			: button == noButton ? onNo
			: button == storeButton ? onStore
			: null;
		int opened = openCount;
		if (callback != null) {
			callback();
		}
		if (openCount == opened && isOpen) {
			HidePopup();
		}
	}

	void Open(string title, string message, Sprite sprite, float delay, Action onClosed, params GameObject[] buttons) {
		HidePopup();
		openCount++;
		this.onClosed = onClosed;
		titleLabel.text = title;
		titleLabel.color = defaultTitleColor;
		titleLabel.gameObject.SetActive(!string.IsNullOrEmpty(title));
		messageLabel.text = message;
		icon.sprite2D = sprite;
		icon.gameObject.SetActive(sprite != null);
		foreach (GameObject button in new GameObject[] { okButton, yesButton, noButton, storeButton, closeButton }) {
			button.SetActive(Array.IndexOf(buttons, button) >= 0);
		}
		isPending = true;
		if (delay > 0) {
			StartCoroutine("ShowAfterDelayCoroutine", delay);
		} else {
			Appear();
		}
	}

	IEnumerator ShowAfterDelayCoroutine(float delay) {
		yield return new WaitForSeconds(delay);
		Appear();
	}

	IEnumerator ClosedCoroutine(Action closed) {
		closingCount++;
		yield return null;
		closingCount--;
		if (closed != null) {
			closed();
		}
	}

	void Appear() {
		isPending = false;
		popup.SetActive(true);
	}
}

/// <summary>
/// A button of the generic popup: NGUI's OnClick goes to the popup manager.
/// </summary>
public class GenericPopupButton : MonoBehaviour
{
	void OnClick() {
		GenericPopupManager.instance.OnClickButton(gameObject);
	}
}
