/*
 * Sends each click on a fight-club menu element to the shared FightClubManager singleton, choosing
 * the action by substrings of the clicked object's name: going back, picking one of three buttons,
 * or handling a notice dialog whose checkbox edits a pending flag that Agree commits and Cancel
 * discards.
 */
using UnityEngine;

public class FightClubButtonScript : MonoBehaviour
{
    void OnClick()
    {
        // These are separate ifs, not else-ifs, so a name that contains several keys runs every
        // matching branch in order.
        if (gameObject.name.Contains("Back"))
        {
            TransitionManager.instance.TransitionTo("mainmenu");
        }

        if (gameObject.name.Contains("Button0"))
        {
            FightClubManager.instance.selectedButtonIndex = 0;
            FightClubManager.instance.ShadeUnselectedButtons();
        }

        if (gameObject.name.Contains("Button1"))
        {
            FightClubManager.instance.selectedButtonIndex = 1;
            FightClubManager.instance.ShadeUnselectedButtons();
        }

        if (gameObject.name.Contains("Button2"))
        {
            FightClubManager.instance.selectedButtonIndex = 2;
            FightClubManager.instance.ShadeUnselectedButtons();
        }

        if (gameObject.name.Contains("Panel") && FightClubManager.instance.showNotice)
        {
            FightClubManager.instance.notice.SetActive(true);
        }

        if (gameObject.name.Contains("Check") || gameObject.name.Contains("Uncheck"))
        {
            // This flips only the pending value; showNotice stays the same until Agree or Cancel.
            if (FightClubManager.instance.showNoticeTempValue)
            {
                FightClubManager.instance.showNoticeTempValue = false;
            }
            else
            {
                FightClubManager.instance.showNoticeTempValue = true;
            }
        }

        if (gameObject.name.Contains("Agree"))
        {
            FightClubManager.instance.showNotice = FightClubManager.instance.showNoticeTempValue;
            FightClubManager.instance.notice.SetActive(false);
        }

        if (gameObject.name.Contains("Cancel"))
        {
            // Resetting the pending value makes the next toggle start from the committed setting.
            FightClubManager.instance.showNoticeTempValue = FightClubManager.instance.showNotice;
            FightClubManager.instance.notice.SetActive(false);
        }
    }
}
