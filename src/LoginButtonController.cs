/*
 * Handles a login-screen button click, picking its action from the GameObject's name. Submit
 * checks the trimmed typed name, stores it in the shared player data and adds it to the default
 * gang. Cancel clears the gang choice and returns to character select.
 */
using UnityEngine;

public class LoginButtonController : MonoBehaviour {

	private PlayerDataController _pdataController;

    protected PlayerDataController pdataController {
        // Fetches the singleton on first use and caches it in the backing field.
        get { return _pdataController ?? (_pdataController = PlayerDataController.instance); }
    }

	private void OnClick()
	{
		AudioManager.instance.play_sfx("Audio/SFX/Beep", Vector3.zero, 1f);
		// Checks run in order, so a name containing both "Submit" and "Cancel" takes the Submit
		// branch.
		if(gameObject.name.Contains("Submit"))
		{
			string enteredName = LoginManager.instance.textBox.text.Trim();
			// Both sides are uppercased, so any casing of the localized placeholder is rejected.
			if(string.IsNullOrEmpty(enteredName) || enteredName.ToUpper() == Localization.Get("TypeName").ToUpper())
			{
				Debug.LogError("NAME is either empty or \"Type Your Name Here\"");
				GenericPopupManager.instance.ShowInvalidNamePopup(Localization.Get("LoginError1"), .1f);
				return;
			}
			// A true result means the name is refused.
			if(DialogueFilter.Instance.FilterName(enteredName))
			{
				GenericPopupManager.instance.ShowInvalidNamePopup(Localization.Get("LoginError2"), .1f);
				return;
			}
			pdataController.name = enteredName;
			pdataController.AddMemberDefaultGang(pdataController.name = enteredName);
			LoginManager.instance.HideLoginItems();
			Debug.Log("NAME " + PlayerDataController.instance.name);
			// Disabled only after a valid name, so a rejected entry can be retried.
			GetComponent<Collider>().enabled = false;
		}
		else if(gameObject.name.Contains("FB"))
		{
			GetComponent<Collider>().enabled = false;
		}
		else if(gameObject.name.Contains("Cancel"))
		{
			// -1 marks no gang chosen.
			pdataController.gangIndex=-1;
			TransitionManager.instance.TransitionTo("characterselect");
			GetComponent<Collider>().enabled = false;

		}
	}
}
