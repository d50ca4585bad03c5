/*
 * Shows a new-feature panel at most once per run, and only while a saved preference allows it;
 * closing it scales the panel down, deactivates it and stores the opposite of the don't-show-again
 * checkbox as that preference.
 */
using System.Collections;
using UnityEngine;

public class NewFeatureManager : MonoBehaviour {
    public GameObject panel;
    public GameObject centerAnchor;
    public UIToggle dontShowAgainCheckbox;
    private SaveData _saveData;
    /// <summary>
    /// -1 means not yet read from save data; otherwise 1 (may show) or 0.
    /// </summary>
    private int _canShowAgain = -1;
    /// <summary>
    /// Static, so it is shared by all instances; once one Show passes, no later Show in the same
    /// run opens the panel.
    /// </summary>
    private static bool isFirstRun = true;
    public bool isActive {
        get {
            return this.panel.activeSelf;
        }
    }
    private bool canShowAgain {
        get {
            if(this._canShowAgain == -1) {
                // Defaults to 1 when the key is missing, so the panel may show.
                this._canShowAgain = this.saveData.GetInt("NewFeatureCanShowAgain", 1);
            }
            return this._canShowAgain == 1;
        }
        set {
            this._canShowAgain = (value ? 1 : 0);
            this.saveData.SetInt("NewFeatureCanShowAgain", this._canShowAgain);
        }
    }
    protected SaveData saveData {
        get {
            return this._saveData ?? (this._saveData = SaveData.instance);
        }
    }
    public void Show() {
        if(NewFeatureManager.isFirstRun && this.canShowAgain) {
            NewFeatureManager.isFirstRun = false;
            this.panel.SetActive(true);
            this.centerAnchor.transform.localScale = Vector3.zero;
            iTween.ScaleTo(this.centerAnchor, Vector3.one, 0.3f);
        }
    }
    public void Hide() {
        this.StartCoroutine("HideCoroutine");
    }
    private IEnumerator HideCoroutine() {
        iTween.ScaleTo(this.centerAnchor, Vector3.zero, 0.3f);
        // Waits 0.4 s, a little past the 0.3 s scale tween, before deactivating the panel.
        yield return new WaitForSeconds(0.4f);
        this.panel.SetActive(false);
        this.canShowAgain = !this.dontShowAgainCheckbox.value;
        yield break;
    }
    public void OnDontShowAgainCheckboxValueChange() {
        AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1f);
    }
    public void OnClickCloseButton() {
        AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1f);
        this.Hide();
    }
}
