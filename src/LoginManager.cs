/*
 * Runs the login screen's intro animation and name entry. Start registers the input callbacks,
 * makes the buttons transparent and launches ShowLoginItemsCoroutine. That coroutine slides in the
 * chosen gang's sprite, types out the header one character at a time, slides in the text box and
 * buttons, and then waits for FillOutTextBoxCoroutine to type the prompt. Both coroutines share
 * _isFillOutAnimating with OnTextInputChange, so the first keystroke during the prompt animation
 * stops them and unlocks the input. HideLoginItems later removes the items in sequence and hands
 * control to the "mainmenu" transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LoginManager : MonoBehaviour
{
  /// <summary>
  /// Only the first LoginManager to run Start is stored here; later instances never overwrite it.
  /// </summary>
  public static LoginManager instance;

  public GameObject headerBlock;
  public UILabel headerLabel;
  public GameObject fbButton;
  public GameObject cancelButton;
  public GameObject orText;
  public UILabel textBox;
  public UIInput textInput;
  public GameObject textBoxBlock;
  public GameObject submitButton;
  public GameObject fbProfile;

  public List<GameObject> playerSprites = new List<GameObject>();

  /// <summary>
  /// Each typed character pushes the covering block this far right along local x. Because the
  /// typing loop runs length + 1 times, a 6-character string moves the block 7 × 17.5 = 122.5
  /// units.
  /// </summary>
  float headerBlockOffset = 17.5f;
  float textBoxBlockOffset = 17.5f;

  private Vector3 targetPosition;

  #region PDataController Prop

  private PlayerDataController _pdataController;

  /// <summary>
  /// Looks up PlayerDataController.instance lazily on first use and caches it, so the lookup
  /// happens after that singleton has had a chance to initialise.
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
  /// The order matters here: callbacks are attached and the alphas are zeroed before the intro
  /// coroutine starts, so the fades in MoveLeft begin from transparent.
  /// </summary>
  void Start ()
  {
    if (!instance)
    {
      instance = this;
    }

    // We can't set this property at editor time. This must be at runtime.
    textInput.onValidate += OnTextInputValidate;

    // Init these to be transparent so we can fade them in
    fbButton.GetComponent<UI2DSprite>().alpha = 0f;
    orText.GetComponent<UI2DSprite>().alpha = 0f;
    cancelButton.GetComponent<UI2DSprite>().alpha = 0f;
    submitButton.GetComponent<UI2DSprite>().alpha = 0f;

    // Clicking through to a skip works only through this delegate, and OnTextInputChange clears it
    // after the first use.
    textInput.onChange.Add(new EventDelegate(OnTextInputChange));

    // This is started by name because OnTextInputChange can stop a coroutine by its string name
    // only if it was started that way.
    StartCoroutine("ShowLoginItemsCoroutine");
  }

  void OnDestroy()
  {
    // Removes the handler that Start added, so the input never calls back into a destroyed
    // manager.
    textInput.onValidate -= OnTextInputValidate;
  }

  /// <summary>
  /// Keeps letters, digits and whitespace, and maps every other character to '\0'.
  /// </summary>
  char OnTextInputValidate(string text, int charIndex, char addedChar)
  {
    return (char.IsLetterOrDigit(addedChar) || char.IsWhiteSpace(addedChar))
      ? addedChar
      : '\0';
  }

  /// <summary>
  /// This flag is true from the start of FillOutTextBoxCoroutine until it finishes or a keystroke
  /// cuts it short. OnTextInputChange acts only while it is set.
  /// </summary>
  private bool _isFillOutAnimating;

  /**
   * The first time the user inputs a character in the text field,
   * stop all the ongoing animations and show the input field
   */
  void OnTextInputChange()
  {
    if (_isFillOutAnimating)
    {
      // Both coroutines are stopped because ShowLoginItemsCoroutine waits on
      // FillOutTextBoxCoroutine. If only the inner one stopped, the outer one would be left
      // waiting.
      StopCoroutine("ShowLoginItemsCoroutine");
      StopCoroutine("FillOutTextBoxCoroutine");

      // Hide the black box thingy
      textBoxBlock.SetActive(false);
      // Show the player input at once
      textInput.UpdateLabel();
      _isFillOutAnimating = false;

      // Enable interactions with the input field and the proceed button
      textInput.GetComponent<BoxCollider>().enabled = true;
      // FillOutTextBoxCoroutine disables this collider and would re-enable it only at its end, so
      // it has to be turned back on here.
      submitButton.GetComponent<BoxCollider>().enabled = true;

      // Clear callbacks so we won't re-execute
      textInput.onChange.Clear();
    }
  }

  IEnumerator ShowLoginItemsCoroutine()
  {
    // gangIndex must be a valid index into playerSprites. The same sprite's transform is passed to
    // DelayCoroutine for its Stats and Name children.
    int gangIndex = PlayerDataController.instance.gangIndex;
    // Show the selected gang starter dude's sprite
    MoveLeft(playerSprites[gangIndex], 0.2f, 0.3f);

    // Show the stats and the name of the selected gang
    StartCoroutine("DelayCoroutine", playerSprites[gangIndex].transform);

    yield return new WaitForEndOfFrame();

    headerBlock.SetActive(true);
    string defaultStr = Localization.Get("SignIn");
    // The loop runs from 0 to Length inclusive, so the last pass shows the whole string. Each step
    // plays a beep and waits 0.075 s, so 6 characters take about 0.525 s.
    for (int i = 0; i <= defaultStr.Length; i++)
    {
      headerLabel.text = defaultStr.Substring(0, i);

      AudioManager.instance.play_sfx("Audio/SFX/KeystrokeBeep", Vector3.zero, 1f);

      var hBlockPos = headerBlock.transform.localPosition;
      hBlockPos.x += headerBlockOffset;
      headerBlock.transform.localPosition = hBlockPos;

      yield return new WaitForSeconds(0.075f);
    }

    yield return new WaitForEndOfFrame();

    // Hide the black box thingy
    headerBlock.SetActive(false);

    // Show the login text boxs and buttons one by one
    MoveLeft(textBox.gameObject);
    MoveLeft(submitButton);
    // Adds up frame time before each comparison and pauses about 0.25 s before the cancel button
    // slides in.
    for (float t = 0; (t += Time.deltaTime) < 0.25f; )
    {
      yield return new WaitForEndOfFrame();
    }
    MoveLeft(cancelButton);

    // Yielding the nested coroutine means this coroutine ends only after the prompt animation
    // ends, or when both are stopped together.
    yield return StartCoroutine("FillOutTextBoxCoroutine");
  }

  IEnumerator FillOutTextBoxCoroutine()
  {
    // The flag is set before the 0.5 s wait, so a keystroke during that wait already triggers the
    // skip in OnTextInputChange.
    _isFillOutAnimating = true;

    yield return new WaitForSeconds(0.5f);

    Vector3 blockPos = textBoxBlock.transform.localPosition;

    textInput.gameObject.SetActive(true);

    // Disable interactions with the proceed button
    submitButton.GetComponent<BoxCollider>().enabled = false;

    // Show the black box thingy
    textBoxBlock.SetActive(true);

    string defaultStr = Localization.Get("TypeName");
    // Uses the same reveal as the header loop, but writes to textBox and moves textBoxBlock.
    for (int i = 0; i <= defaultStr.Length; i++)
    {
      textBox.text = defaultStr.Substring(0, i);
      AudioManager.instance.play_sfx("Audio/SFX/KeystrokeBeep", Vector3.zero, 1f);

      var tBlockPos = textBoxBlock.transform.localPosition;
      tBlockPos.x += textBoxBlockOffset;
      textBoxBlock.transform.localPosition = tBlockPos;

      yield return new WaitForSeconds(0.075f);
    }

    // Holds the fully typed prompt for about 0.3 s before the block hides and the submit button
    // unlocks.
    for (float t = 0; (t += Time.deltaTime) < 0.3f; )
    {
      yield return new WaitForEndOfFrame();
    }

    // Hide the black box thingy
    textBoxBlock.SetActive(false);

    // Enable interactions with the proceed button
    submitButton.GetComponent<BoxCollider>().enabled = true;

    _isFillOutAnimating = false;
  }

  /// <summary>
  /// Moves the item 0.1 world units to the right, shows it, then tweens it back to its old position
  /// over 0.1 s, so it appears to slide left into place. Only items with a UI2DSprite also fade in.
  /// </summary>
  private void MoveLeft(GameObject item)
  {
    Vector3 oldPos = item.transform.position;
    item.transform.position = new Vector3(oldPos.x + 0.1f, oldPos.y, oldPos.z);
    item.SetActive(true);
    if (item.GetComponent<UI2DSprite>() != null)
    {
      StartCoroutine(MakeOpaqueCoroutine(item.GetComponent<UI2DSprite>()));
    }
    iTween.MoveTo(item, oldPos, 0.1f);
  }

  /// <summary>
  /// Tweens the item 0.1 world units to the right over 0.4 s, from wherever it is now.
  /// </summary>
  private void MoveRight(GameObject item)
  {
    item.SetActive(true);
    iTween.MoveTo(item, new Vector3(item.transform.position.x + 0.1f, item.transform.position.y, item.transform.position.z), 0.4f);
  }

  /// <summary>
  /// Works like the one-argument MoveLeft, but with a caller-chosen start offset and duration, and
  /// without a fade.
  /// </summary>
  private void MoveLeft(GameObject item, float offset, float time)
  {
    Vector3 oldPos = item.transform.position;
    item.transform.position = new Vector3(oldPos.x + offset, oldPos.y, oldPos.z);
    item.SetActive(true);
    iTween.MoveTo(item, oldPos, time);
  }

  /// <summary>
  /// The public entry point that starts the exit sequence.
  /// </summary>
  public void HideLoginItems()
  {
    StartCoroutine("HideLoginItemsCoroutine");
  }

  /// <summary>
  /// The header, input and cancel items go off at once. After that the sprite starts sliding right
  /// and is disabled 0.1 s later, and after another 0.1 s the submit button hides and the scene
  /// transition begins.
  /// </summary>
  IEnumerator HideLoginItemsCoroutine()
  {
    // Turn all the login items off
    headerLabel.gameObject.SetActive(false);
    fbButton.SetActive(false);
    orText.SetActive(false);
    textBox.gameObject.SetActive(false);
    textInput.gameObject.SetActive(false);
    cancelButton.SetActive(false);

    MoveRight(playerSprites[pdataController.gangIndex]);

    yield return new WaitForSeconds(0.1f);

    playerSprites[pdataController.gangIndex].SetActive(false);

    yield return new WaitForSeconds(0.1f);

    // The proceed button is hidden last
    submitButton.SetActive(false);

    TransitionManager.instance.TransitionTo("mainmenu", true);
  }

  /// <summary>
  /// Alpha rises by 5 per second, so a sprite starting at 0 passes 0.9 after about 0.18 s and then
  /// snaps to 1.
  /// </summary>
  IEnumerator MakeOpaqueCoroutine(UI2DSprite sprite)
  {
    while (sprite.alpha < 0.9f)
    {
      sprite.alpha += Time.deltaTime * 5;
      yield return new WaitForEndOfFrame();
    }
    if (sprite.alpha >= 0.9f)
    {
      sprite.alpha = 1f;
    }

    // Change the default value of the Button component to retain the color
    if (sprite.GetComponent<UIButton>() != null)
    {
      sprite.GetComponent<UIButton>().defaultColor = sprite.color;
    }
  }

  /// <summary>
  /// Filled from the Stats child's sliders by DelayCoroutine. DisplayStats writes indices 0 to 3 in
  /// the order attack, defence, health, stamina, so at least four sliders are needed.
  /// </summary>
  public UISlider[] playerStats;
  Transform gstats;

  IEnumerator DelayCoroutine(Transform t)
  {
    // Stats must exist under the sprite, and Name must hold a UILabel. A gangIndex of 2, for
    // example, shows the localized "Gang2" text.
    gstats = t.FindChild("Stats");

    yield return new WaitForEndOfFrame();
    // The sliders are collected after one frame wait.
    playerStats = gstats.GetComponentsInChildren<UISlider>();

    if (playerStats.Length > 0)
    {
      CharacterData cdata = pdataController.GetDefaultGangLeader();
      DisplayStats(
        cdata.GetCurrentLevelStatRatio( CharacterData.StatType.Attack),
        cdata.GetCurrentLevelStatRatio( CharacterData.StatType.Defence),
        cdata.GetCurrentLevelStatRatio( CharacterData.StatType.Health),
        cdata.GetCurrentLevelStatRatio( CharacterData.StatType.Stamina)
      );
    }

    // Show the name of the selected gang
    t.FindChild("Name").GetComponent<UILabel>().text = Localization.Get("Gang" + pdataController.gangIndex);
  }

  void DisplayStats(float attack, float defense, float health, float stamina)
  {
    playerStats[0].value = attack;
    playerStats[1].value = defense;
    playerStats[2].value = health;
    playerStats[3].value = stamina;
  }
}
