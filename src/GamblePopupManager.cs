using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The gambling table's own popup: a title in the given colour, a message, and either an OK button or
/// Yes and No buttons. It closes as GenericPopupManager's does: a button runs its callback, and when
/// the callback neither hides the popup nor opens another one, the button hides it. Hiding runs the
/// closed callback after the popup is gone, so a Yes that sets a flag and hides lets the closed
/// callback act on the flag. A popup opened while another is up replaces it.
/// </summary>
public class GamblePopupManager : MonoBehaviour
{
	public static GamblePopupManager instance;

	// Root of the popup, inactive while no popup is shown.
	public GameObject popup;
	public UILabel titleLabel;
	public UILabel messageLabel;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;

	private Action onYes;
	private Action onNo;
	private Action onClosed;
	// Shown, or waiting for its delay.
	private bool isActive;
	// Counts popups opened, so a button can tell whether its callback opened another.
	private int openCount;

	void Awake()
	{
		instance = this;
	}

	public void ShowGenericOKPopup(string title, string message, Color color, float delay)
	{
		Open(title, message, color, delay, null, okButton);
	}

	public void ShowGenericYesNoPopup(string title, string message, Action onYes, Action onNo, Action onClosed, Color color, float delay)
	{
		Open(title, message, color, delay, onClosed, yesButton, noButton);
		this.onYes = onYes;
		this.onNo = onNo;
	}

	/// <summary>
	/// Hides the popup (or drops one still waiting for its delay), then runs its closed callback.
	/// </summary>
	public void HidePopup()
	{
		if (!isActive)
		{
			return;
		}

		StopCoroutine("ShowAfterDelayCoroutine");
		isActive = false;
		popup.SetActive(false);

		Action closed = onClosed;
		onYes = onNo = onClosed = null;
		if (closed != null)
		{
			closed();
		}
	}

	public void OnClickOK()
	{
		OnClickButton(null);
	}

	public void OnClickYes()
	{
		OnClickButton(onYes);
	}

	public void OnClickNo()
	{
		OnClickButton(onNo);
	}

	private void OnClickButton(Action callback)
	{
		int opened = openCount;
		if (callback != null)
		{
			callback();
		}
		if (openCount == opened)
		{
			HidePopup();
		}
	}

	private void Open(string title, string message, Color color, float delay, Action onClosed, params GameObject[] buttons)
	{
		HidePopup();
		openCount++;
		this.onClosed = onClosed;

		titleLabel.text = title;
		titleLabel.color = color;
		messageLabel.text = message;
		foreach (GameObject button in new GameObject[] { okButton, yesButton, noButton })
		{
			button.SetActive(Array.IndexOf(buttons, button) >= 0);
		}

		isActive = true;
		if (delay > 0)
		{
			StartCoroutine("ShowAfterDelayCoroutine", delay);
		}
		else
		{
			popup.SetActive(true);
		}
	}

	private IEnumerator ShowAfterDelayCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		popup.SetActive(true);
	}
}
