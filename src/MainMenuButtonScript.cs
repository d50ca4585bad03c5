/*
 * Handles clicks on every main-menu button. Each instance is given a buttonID in the inspector,
 * and OnClick dispatches on it to the shared singletons: MainMenuManager for panels and focus,
 * AudioManager for sounds and toggles, PlayerDataController for currency, and TeamManager and
 * StatsUpgradeController for team and stat actions. The store buttons remember which panel they
 * hid through MainMenuManager's active-panel flags, and CLOSE_STORE reads the same flags to
 * restore it. The two edit-team confirmation handlers pass a decision between them through
 * willExitWithoutSaving.
 */
using UnityEngine;
using System.Collections;

public class MainMenuButtonScript : MonoBehaviour
{
  #region PDataController

  private PlayerDataController _pdataController;

  /// <summary>
  /// Looks up PlayerDataController.instance lazily on first access and caches it.
  /// </summary>
  protected PlayerDataController pdataController
  {
    get
    {
      if (_pdataController == null)
      {
        _pdataController = PlayerDataController.instance;
      }
      return _pdataController;
    }
  }

  #endregion

  /// <summary>
  /// Unity stores serialized enums as integers, so inserting or reordering members here changes
  /// which action each button already set up in a scene performs.
  /// </summary>
  public enum Buttons
  {
    NULL,
    FIGHT,
    SETTINGS,
    ATTACK_UP,
    DEFENSE_UP,
    HEALTH_UP,
    STAMINA_UP,
    CASH,
    GOLD,
    GAME_CENTER,
    SFX_ON,
    SFX_OFF,
    BGM_ON,
    BGM_OFF,
    VIBRATION_ON,
    VIBRATION_OFF,
    DISCONNECT_FB,
    DELETE_DATA,
    CLOSE_SETTINGS,
    UPGRADE,
    SCROLL_UP,
    SCROLL_DOWN,
    CLOSE_UPGRADE,
    CLOSE_STORE,
    EDIT_TEAM,
    CLOSE_EDIT_TEAM,
    SAVE_EDIT_TEAM,
    NEW_TROOP,
    CLOSE_NEW_TROOP,
    BUY_GOLD,
    BUY_BUCKS,
    UPGRADE_ARROW_LEFT,
    UPGRADE_ARROW_RIGHT,
    BRAVERY_UP,
    LOYALTY_UP,
    PRESTIGE,
  }

  public Buttons buttonID;
  /// <summary>
  /// Set by the confirmation's Yes handler and read once by the popup-closed handler.
  /// </summary>
  private bool willExitWithoutSaving;

  PanelType type = PanelType.None;

  // Use this for initialization
  void Start()
  {
    // Sets the handheld activity indicator style to Large on Android.
    Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
  }

  /// <summary>
  /// The first child's name must be a plain integer, or int.Parse throws. The same rule holds for
  /// BuyCashCoroutine.
  /// </summary>
  IEnumerator BuyGoldCoroutine()
  {
    pdataController.gold += int.Parse(transform.GetChild(0).name);
    yield break;
  }

  IEnumerator BuyCashCoroutine()
  {
    pdataController.cash += int.Parse(transform.GetChild(0).name);
    yield break;
  }

  /// <summary>
  /// Credits gold by the purchased product's amount. It then detaches itself, so one subscription
  /// from a BUY_GOLD click credits one success.
  /// </summary>
  void OnItemPurchased(Product product)
  {
    pdataController.gold += product.productAmount;
    UnityStoreKit.OnPurchaseSuccess -= OnItemPurchased;
  }

  #region Buy Cash with Gold

  void BuyCashWithGold()
  {
    // Strips every non-digit from the names of children 0 and 2. For example, "Cash500" becomes
    // 500 cash and "Gold25" becomes a price of 25.
    int desiredCash = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(transform.GetChild(0).name, @"[^0-9]", string.Empty));
    int priceInGold = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(transform.GetChild(2).name, @"[^0-9]", string.Empty));

    // When gold falls short of the price, nothing changes. With 30 gold and a price of 25, gold
    // drops to 5 and cash rises by 500.
    if (pdataController.gold >= priceInGold)
    {
      // The player deserves the item. Lets debit their wallet of the requisite amount.
      pdataController.gold -= priceInGold;
      pdataController.cash += desiredCash;
    }
  }

  #endregion

  void OnClick ()
  {
    if (this.buttonID == Buttons.BUY_GOLD)
    {
      // The handler is attached before Buy so a success reported during the call is not missed.
      // The product identifier is the first child's name.
      UnityStoreKit.OnPurchaseSuccess += OnItemPurchased;
      UnityStoreKit.Instance.Buy(transform.GetChild(0).name);
    }
    else if (this.buttonID == Buttons.BUY_BUCKS)
    {
      BuyCashWithGold();
    }
    else if (this.buttonID == Buttons.SETTINGS)
    {
      AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
      // Show the settings pop up
      MainMenuManager.instance.ShowSettingsPopUp();
      // Focus setting stays off while a popup is open, and every matching close branch sets it
      // back to true.
      MainMenuManager.instance.canSetFocus = false;
    }
    else if (this.buttonID == Buttons.CLOSE_SETTINGS)
    {
      AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
      // Closing the settings, the store, the upgrade popup or the edit-team popup restarts the
      // promotion timer.
      PromotionManager.instance.ResetTimer();

      // Hide the settings pop up
      MainMenuManager.instance.HideSettingsPopUp();
      MainMenuManager.instance.ShowObjects();
      MainMenuManager.instance.canSetFocus = true;
    }
    else if (this.buttonID == Buttons.GOLD && MainMenuManager.instance.isAnimating == false)
    {
      // The store stays closed during the tutorial. In that case the click returns before
      // isAnimating is set, so the next click is not blocked.
      if (PlayerDataController.instance.isTutorial)
      {
        return;
      }

      // Set before anything opens; while it stays true, the isAnimating guard on the GOLD and CASH
      // branches ignores both buttons.
      MainMenuManager.instance.isAnimating = true;
      AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

      // Hide the active panels
      if (MainMenuManager.instance.editTeamIsActive)
      {
        MainMenuManager.instance.editTeamPopUp.SetActive(false);
      }

      // The edit-team popup is hidden on its own. After that, at most one of upgrades, new troops
      // or customization is hidden, in that priority order.
      if (MainMenuManager.instance.upgradesPanelIsActive)
      {
        MainMenuManager.instance.upgradesPanel.SetActive(false);
      }
      else if (MainMenuManager.instance.newTroopsIsActive)
      {
        MainMenuManager.instance.newTroopsPopup.SetActive(false);
      }
      else if (MainMenuManager.instance.customizePanelIsActive)
      {
        CharacterCustomizationManager.instance.characterCustomizationViewCamera.gameObject.SetActive(false);
      }

      // Show the store pop up
      MainMenuManager.instance.storePopUp.SetActive(true);

      // Show the proper panel
      MainMenuManager.instance.ShowGold();
      MainMenuManager.instance.canSetFocus = false;
    }
    else if (this.buttonID == Buttons.CASH && MainMenuManager.instance.isAnimating == false)
    {
      if (PlayerDataController.instance.isTutorial == true)
      {
        return;
      }

      MainMenuManager.instance.isAnimating = true;
      AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

      // Hide the active panels
      if (MainMenuManager.instance.editTeamIsActive)
      {
        MainMenuManager.instance.editTeamPopUp.SetActive(false);
      }

      if (MainMenuManager.instance.upgradesPanelIsActive)
      {
        MainMenuManager.instance.upgradesPanel.SetActive(false);
      }
      else if (MainMenuManager.instance.newTroopsIsActive)
      {
        MainMenuManager.instance.newTroopsPopup.SetActive(false);
      }
      else if (MainMenuManager.instance.customizePanelIsActive)
      {
        CharacterCustomizationManager.instance.characterCustomizationViewCamera.gameObject.SetActive(false);
      }

      // Show the store pop up
      MainMenuManager.instance.storePopUp.SetActive(true);

      // Show the bucks panel
      MainMenuManager.instance.ShowBucks();
      MainMenuManager.instance.canSetFocus = false;
    }
    else if (this.buttonID == Buttons.CLOSE_STORE)
    {
      AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
      PromotionManager.instance.ResetTimer();

      // Hide the store pop up
      MainMenuManager.instance.HideStorePopUp();

      // Update the cash amount
      HeaderScript.instance.UpdateCash();

      // The first active panel is restored in the order upgrades, edit team, new troops,
      // customization, and the main objects return only when none is active. If both the upgrades
      // and edit-team flags are set, only the upgrades panel comes back.
      if (MainMenuManager.instance.upgradesPanelIsActive)
      {
        MainMenuManager.instance.upgradesPanel.SetActive(true);
      }
      else if (MainMenuManager.instance.editTeamIsActive)
      {
        MainMenuManager.instance.editTeamPopUp.SetActive(true);
      }
      else if (MainMenuManager.instance.newTroopsIsActive)
      {
        MainMenuManager.instance.newTroopsPopup.SetActive(true);
      }
      else if (MainMenuManager.instance.customizePanelIsActive)
      {
        CharacterCustomizationManager.instance.characterCustomizationViewCamera.gameObject.SetActive(true);
      }
      else
      {
        MainMenuManager.instance.ShowObjects();
      }

      MainMenuManager.instance.canSetFocus = true;
    }
    else if (this.buttonID == Buttons.FIGHT)
    {
      AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

      // Go to the stage level
      MainMenuManager.instance.ShowStageMapCoroutine();
      // The stage map is started first and the map point index is reset to -1 afterwards.
      pdataController.latestMapPointIndex = -1;
    }
	else if (this.buttonID == Buttons.SFX_OFF)
	{
	  AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

	  AudioManager.instance.setSFXOn(false);
	}
	else if (this.buttonID == Buttons.SFX_ON)
	{
	  AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

	  AudioManager.instance.setSFXOn(true);
	}
	else if (this.buttonID == Buttons.BGM_OFF)
	{
	  AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

	  AudioManager.instance.setBGMOn(false);
	}
	else if (this.buttonID == Buttons.BGM_ON)
	{
	  AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

	  AudioManager.instance.setBGMOn(true);
	}
	else if (this.buttonID == Buttons.VIBRATION_OFF)
	{
	  AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
	}
	else if (this.buttonID == Buttons.VIBRATION_ON)
	{
		AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
	}
	else if (this.buttonID == Buttons.GAME_CENTER)
	{
	  AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
	}
	else if (this.buttonID == Buttons.DISCONNECT_FB)
	{
	  AudioManager.instance.play_sfx("Audio/SFX/Beep", Vector3.zero, 1);
	}
  else if(this.buttonID == Buttons.DELETE_DATA)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Beep", Vector3.zero, 1);

    MainMenuManager.instance.DeleteDataConfirmation();
  }
  else if (this.buttonID == Buttons.ATTACK_UP)
  {
    // All six stat buttons, along with CLOSE_UPGRADE and EDIT_TEAM, ignore clicks while glitch
    // sprites are loading. They return before any sound plays.
    if (StatsUpgradeController.instance.isLoadingGlitchSprites)
    {
      return;
    }
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

    MainMenuManager.instance.UpgradeStats( CharacterData.StatType.Attack);
  }
  else if (this.buttonID == Buttons.DEFENSE_UP)
  {
    if (StatsUpgradeController.instance.isLoadingGlitchSprites)
    {
      return;
    }
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

    MainMenuManager.instance.UpgradeStats( CharacterData.StatType.Defence);
  }
  else if (this.buttonID == Buttons.STAMINA_UP)
  {
    if (StatsUpgradeController.instance.isLoadingGlitchSprites)
    {
      return;
    }
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

    MainMenuManager.instance.UpgradeStats( CharacterData.StatType.Stamina);
  }
  else if (this.buttonID == Buttons.HEALTH_UP)
  {
    if (StatsUpgradeController.instance.isLoadingGlitchSprites)
    {
      return;
    }
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

    MainMenuManager.instance.UpgradeStats( CharacterData.StatType.Health);
  }
  else if (this.buttonID == Buttons.BRAVERY_UP)
  {
    if (StatsUpgradeController.instance.isLoadingGlitchSprites)
    {
      return;
    }
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

    MainMenuManager.instance.UpgradeStats( CharacterData.StatType.Bravery);
  }
  else if (this.buttonID == Buttons.LOYALTY_UP)
  {
    if (StatsUpgradeController.instance.isLoadingGlitchSprites)
    {
      return;
    }
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

    MainMenuManager.instance.UpgradeStats( CharacterData.StatType.Loyalty);
  }
  else if (this.buttonID == Buttons.UPGRADE)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

    // Hides the edit-team popup if it is open, then the other main-menu objects. The header items
    // are re-enabled before the upgrade popup is shown.
    if (MainMenuManager.instance.editTeamIsActive)
    {
      MainMenuManager.instance.editTeamPopUp.SetActive(false);
    }

    // Hide other objects
    MainMenuManager.instance.HideObjectsForUpgradePopup();
    HeaderScript.instance.EnableHeaderItems(true);

    // Show the upgrade pop up
    MainMenuManager.instance.ShowUpgradePopUp();
    MainMenuManager.instance.canSetFocus = false;
  }
  else if (this.buttonID == Buttons.CLOSE_UPGRADE)
  {
    if (StatsUpgradeController.instance.isLoadingGlitchSprites)
    {
      return;
    }
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
    PromotionManager.instance.ResetTimer();

    // Hide the upgrade pop up
    MainMenuManager.instance.HideUpgradePopUp();

    // Reset the panel type
    MainMenuManager.instance.panelTpye = PanelType.None;

    // Show the other objects again
    MainMenuManager.instance.ShowObjects();
    // Closing the upgrade popup also resets panelTpye to None before the other objects are shown
    // again.
    MainMenuManager.instance.canSetFocus = true;
  }
  else if (this.buttonID == Buttons.EDIT_TEAM)
  {
    if (StatsUpgradeController.instance.isLoadingGlitchSprites)
    {
      return;
    }
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);

    // Hide the upgrade pop up
    MainMenuManager.instance.HideUpgradePopUp();
    HeaderScript.instance.EnableHeaderItems(true);
    // Swaps the upgrade popup for the edit-team popup, and header items stay enabled.
    MainMenuManager.instance.ShowEditTeamPopUp();
    MainMenuManager.instance.canSetFocus = true;
  }
  else if (this.buttonID == Buttons.CLOSE_EDIT_TEAM)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
    // Reloads the models only when this save set hasBeenSaved. Resetting the flag means a later
    // close reloads only after another save.
    TeamManager.instance.Save();
    if (TeamManager.instance.hasBeenSaved == true)
    {
      MainMenuManager.instance.ReloadModels();
      TeamManager.instance.hasBeenSaved = false;
    }

    PromotionManager.instance.ResetTimer();

    // Clears the edit-team flag before returning to the upgrade popup, so CLOSE_STORE and the GOLD
    // and CASH branches no longer treat edit team as open.
    MainMenuManager.instance.editTeamIsActive = false;

    // Hide the edit team pop up and show the upgrade pop up
    MainMenuManager.instance.editTeamPopUp.SetActive(false);
    MainMenuManager.instance.footer.SetActive(true);
    MainMenuManager.instance.ShowUpgradePopUp();
    MainMenuManager.instance.canSetFocus = true;
  }
  else if(this.buttonID == Buttons.SAVE_EDIT_TEAM)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
    // Saving stays in the edit-team popup. Only CLOSE_EDIT_TEAM leaves it.
    TeamManager.instance.SaveChanges();
  }
  else if(this.buttonID == Buttons.NEW_TROOP)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
    // NEW_TROOP and CLOSE_NEW_TROOP swap the new-troops and edit-team popups in opposite
    // directions.
    MainMenuManager.instance.ShowNewTroopsPopup();
    MainMenuManager.instance.HideEditTeamPopUp();
  }
  else if(this.buttonID == Buttons.CLOSE_NEW_TROOP)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
    MainMenuManager.instance.ShowEditTeamPopUp();
    MainMenuManager.instance.HideNewTroopsPopup();
  }
  else if(this.buttonID == Buttons.UPGRADE_ARROW_LEFT)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
    // Changing the selection is left to the upgrade controller that MainMenuManager holds.
    MainMenuManager.instance.statsUpgradeController.ChangeSelectedLeft();

  }
  else if(this.buttonID == Buttons.UPGRADE_ARROW_RIGHT)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
    MainMenuManager.instance.statsUpgradeController.ChangeSelectedRight();
  }
  else if(this.buttonID == Buttons.PRESTIGE)
  {
    AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
    MainMenuManager.instance.ShowPrestigeConfirmationPopup();
  }
  }

  /// <summary>
  /// The flag must be set before HidePopup, because the popup-closed handler reads it to decide
  /// whether to leave the edit-team screen.
  /// </summary>
  void OnClickEditTeamPopupExitConfirmationYes()
  {
    willExitWithoutSaving = true;
    GenericPopupManager.instance.HidePopup();
  }

  /// <summary>
  /// Any other way of closing the popup leaves the flag false, so nothing happens. The flag is
  /// cleared before acting, so each Yes is used only once.
  /// </summary>
  void OnPopupClosedEditTeamPopupExitConfirmation()
  {
    if (willExitWithoutSaving)
    {
      willExitWithoutSaving = false;
      PromotionManager.instance.ResetTimer();
      MainMenuManager.instance.HideEditTeamPopUp();
      MainMenuManager.instance.ShowObjects();
    }
  }
}
