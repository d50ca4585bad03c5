using UnityEngine;

public static partial class Scenes
{
	// The generic popup the screens share: the root "GenericPopup" (inactive until a popup shows),
	// its Title and Message labels, an Icon, and the buttons OK, Yes, No, Store and Close. Every
	// scene builder whose scripts open popups calls this.
	public static GenericPopupManager AddGenericPopup()
	{
		GameObject popup = new GameObject("GenericPopup");
		popup.SetActive(false);
		GameObject managerObject = new GameObject("GenericPopupManager");
		managerObject.SetActive(false);
		GenericPopupManager manager = managerObject.AddComponent<GenericPopupManager>();
		manager.popup = popup;
		manager.titleLabel = NewPopupPart(popup, "Title").AddComponent<UILabel>();
		manager.messageLabel = NewPopupPart(popup, "Message").AddComponent<UILabel>();
		manager.icon = NewPopupPart(popup, "Icon").AddComponent<UI2DSprite>();
		manager.okButton = NewPopupButton(popup, "OK");
		manager.yesButton = NewPopupButton(popup, "Yes");
		manager.noButton = NewPopupButton(popup, "No");
		manager.storeButton = NewPopupButton(popup, "Store");
		manager.closeButton = NewPopupButton(popup, "Close");
		managerObject.SetActive(true);
		return manager;
	}

	static GameObject NewPopupPart(GameObject popup, string name)
	{
		GameObject part = new GameObject(name);
		part.transform.SetParent(popup.transform);
		return part;
	}

	static GameObject NewPopupButton(GameObject popup, string name)
	{
		GameObject button = NewPopupPart(popup, name);
		button.AddComponent<BoxCollider>();
		button.AddComponent<GenericPopupButton>();
		return button;
	}
}
