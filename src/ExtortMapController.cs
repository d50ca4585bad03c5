/*
 * Runs the district extortion screen. When a district raises its extort event, a coroutine fills a
 * progress bar in random-sized steps while a parallel schedule of short sprite flashes plays. A
 * roll against the district's success rate then decides the outcome. Success pays cash, doubled if
 * the player accepts an ad in a yes/no popup; failure swaps in the fail bar. Either way the
 * district's cooldown is set, and every district's cooldown is written to player data as strings
 * that OnEnable parses back in list order. isPopupOnScreen keeps the glow and resolve loops
 * running until CloseExtortPopup clears it, and isExtortOngoing blocks closing mid-run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using System;

public class ExtortMapController : MonoBehaviour
{
    public bool testMode;
    public UIButton cheatButton;
    public List<ExtortDistrict> districtsList;
    public float animationDuration;
    public float animationSmoothness;
    public GameObject ExtortPopup;
    public UISlider progressBar;
    public GameObject failProgressBar;
    public GameObject SpritePanel;
    public List<UI2DSprite> sprites;
    public UI2DSprite districtBG;
    /// <summary>
    /// Captured in Start from the background's initial local position; CloseExtortPopup puts the
    /// background back there.
    /// </summary>
    private Vector3 districtBgOrigin = new Vector3();
	public UIPanel EffectsPanel;
    public GameObject CompletionLabel;
    public GameObject FailureLabel;
    public UIPanel FailureEffectPanel;
    public UIPanel CompletionEffectPanel;

	public UILabel extortionText;
	/// <summary>
	/// True from the start of StartExtortion until the outcome is resolved; CloseExtortPopup
	/// refuses to close while it is set.
	/// </summary>
	private bool isExtortOngoing = false;
    /// <summary>
    /// Set when an extortion starts and cleared only by CloseExtortPopup; the glow and resolve
    /// coroutines loop for as long as it stays true.
    /// </summary>
    private bool isPopupOnScreen = false;

    /// <summary>
    /// Remembered for Reward and RewardWithAds, which run later as popup callbacks and take no
    /// argument.
    /// </summary>
    private ExtortDistrict extortedDistrict;

	public List<AudioClip> SFXClips;
	public List<AudioClip> ambienceClips;
	public AudioClip extortionClip;
    public AudioClip successSFXClip;
    public AudioClip failSFXClip;

    private PlayerDataController _pdataController;
    protected PlayerDataController pdataController
    {
        // Lazily caches the PlayerDataController singleton on first access.
        get { return _pdataController ?? (_pdataController = PlayerDataController.instance); }
    }

    // Use this for initialization
    void Start ()
    {
        foreach (var district in districtsList)
        {
            // Subscribed once in Start; each district's extort event then starts a full extortion
            // run through OnExtort.
            district.OnExtort += OnExtort;
        }
        districtBgOrigin = districtBG.transform.localPosition;
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    void OnDisable()
    {
        // Focus is given back to the main menu a quarter second after the map is disabled;
        // OnEnable takes it away again.
        Invoke("SetFocusOn", 0.25f);
    }

    void SetFocusOn()
    {
        MainMenuManager.instance.canSetFocus = true;
    }

    void OnEnable()
    {
        if (testMode)
        {
            cheatButton.gameObject.SetActive(true);
        }

        // The tutorial popup appears only the first time, and the flag is kept in player data so
        // it does not repeat.
        if(!pdataController.hasSeenExtortTutorial)
        {
            GenericPopupManager.instance.ShowExtortionTutorialPopup(Localization.Get("ExtortTut"), .1f);
            pdataController.hasSeenExtortTutorial = true;
        }

        // One district per five stage levels plus one: stages 0 to 4 unlock 1 district, stage 12
        // unlocks 3.
        int districtCount = (pdataController.stageLevel / 5) + 1;

        foreach (var district in districtsList)
        {
            // Every district object is deactivated here; the unlocked flag set below is what
            // distinguishes them.
            district.gameObject.SetActive(false);
        }

		for(int i = 0; i < districtCount; i++)
		{
			districtsList[i].isUnlocked = true;
		}

		// Cooldowns are restored by index, so the stored list must follow districtsList order;
		// extra entries on either side are ignored.
		for(int i = 0; i < pdataController.extortCooldowns.Count && i < districtsList.Count; i++)
		{
			// Parses the strings written by SaveCooldowns; both Convert.ToDateTime and
			// DateTime.ToString use the current culture.
			districtsList[i].cooldownTime = Convert.ToDateTime(pdataController.extortCooldowns[i]);
		}

        MainMenuManager.instance.canSetFocus = false;
    }

    void OnExtort(ExtortDistrict district)
    {
        StartCoroutine(StartExtortion(district));
        // The glow and resolve loops started later in the run keep going only while this stays
        // true.
        isPopupOnScreen = true;
    }

    private IEnumerator StartExtortion(ExtortDistrict district)
    {
		isExtortOngoing = true;
        // Shows the animation panel, popup and normal progress bar, and hides failure visuals left
        // from a previous run.
        SetObjectsActive(true, new GameObject[] {SpritePanel.gameObject, ExtortPopup.gameObject, progressBar.gameObject});
        SetObjectsActive(false, new GameObject[] {failProgressBar.gameObject, CompletionLabel, FailureLabel});
		// Flashes run alongside the progress loop below, timed against the same animationDuration.
		StartCoroutine(PlayAnimations());

		foreach(AudioClip clip in ambienceClips)
		{
			AudioManager.instance.play_sfx(clip, false);
		}

        AudioManager.instance.play_sfx(extortionClip, false);
		extortionText.gameObject.SetActive(true);
		extortionText.text = Localization.Get("ExtortingFrom") + " " + district.districtName + "...";
        
        float fillAmount = 0;
        float timeRemaining = animationDuration;
        progressBar.value = 0;

        // Each step waits a random 0.1 to 0.95 s and advances the bar by that wait divided by
        // animationDuration, so the bar fills in about animationDuration seconds; e.g. with a 5 s
        // duration a 0.5 s step adds 0.1.
        while (fillAmount < 1)
        {
            float maxSmoothness = .95f;
			// this is to make the animation smooth even when the user increases the animation duration
			// we limit the maxSmoothness to prevent the last frames to take too long to play & cause
			// the animation to appear as if it's stuck
			if (maxSmoothness > timeRemaining * 100) {
				maxSmoothness = timeRemaining;
			}
			// Float Random.Range from 10 to maxSmoothness*100, divided by 100, gives the wait in
			// seconds.
			float smoothness = UnityEngine.Random.Range(10, maxSmoothness * 100)/100;
            float increment = smoothness / animationDuration;
            yield return new WaitForSeconds(smoothness);
            fillAmount += increment;
            progressBar.value = fillAmount;

            // timeRemaining shrinks with each wait, which caps maxSmoothness once little time is
            // left.
            timeRemaining -= smoothness;
        }

        // The outcome is decided only after the bar reaches 1.
        ResolveExtortion(district);

        // ResolveAnimation fades EffectsPanel for as long as the popup stays on screen.
        StartCoroutine(ResolveAnimation(EffectsPanel));
		isExtortOngoing = false;
    }

    void ResolveExtortion(ExtortDistrict district)
    {
        // Success when a roll of 0 to 99 is at most successRate; e.g. successRate 30 succeeds on
        // 31 of the 100 values.
        if (ExtortSuccess(district.successRate))
        {
            // Stored before the popup so the later callback knows which district to pay.
            extortedDistrict = district;;

            if(AdManager.Instance.CanShowAds())
            {
                // Yes pays double and plays an ad through RewardWithAds; No pays the normal amount
                // through Reward.
                GenericPopupManager.instance.ShowGenericYesNoPopup(Localization.Get("DoubleUp"), Localization.Get("DoubleUpAds"), RewardWithAds, Reward, null, .1f);
			}
            else
            {
                Reward();
            }

            CompletionLabel.gameObject.SetActive(true);
            StartCoroutine(GlowAnimation(CompletionEffectPanel));

            AudioManager.instance.play_sfx(successSFXClip, false);
        }
        else
        {
            FailureLabel.gameObject.SetActive(true);
			StartCoroutine(GlowAnimation(FailureEffectPanel));

            extortionText.text = Localization.Get("ExtortTextFail") + " " + district.districtName;
            progressBar.gameObject.SetActive(false);
            failProgressBar.gameObject.SetActive(true);

            AudioManager.instance.play_sfx(failSFXClip, false);
        }

        // The cooldown starts on both success and failure, cooldownDuration hours from now, and
        // all cooldowns are saved at once.
        district.cooldownTime = DateTime.Now.AddHours(district.cooldownDuration);
		SaveCooldowns();
        AudioManager.instance.stopSFX(extortionClip);
    }

    void Reward()
    {
        int reward = extortedDistrict.CashReward();
        // "c0" formats the reward as currency with no decimals in the current culture.
        extortionText.text = Localization.Get("ExtortTextSuccess") + " " + reward.ToString("c0") + " " + Localization.Get("From") + " " + extortedDistrict.districtName;

        pdataController.cash += reward;
        HeaderScript.instance.UpdateCash();
    }

    void RewardWithAds()
    {
        // Same as Reward but doubled; it also closes the yes/no popup and shows the ad.
        int reward = extortedDistrict.CashReward() * 2;
        extortionText.text = Localization.Get("ExtortTextSuccess") + " " + reward.ToString("c0") + " " + Localization.Get("From") + " " + extortedDistrict.districtName;

        pdataController.cash += reward;
        HeaderScript.instance.UpdateCash();

        GenericPopupManager.instance.HidePopup();
        AdManager.Instance.ShowAds();
    }

    bool ExtortSuccess(float successRate)
    {
        // Integer Random.Range excludes its maximum, so the roll is 0 to 99.
        int randomNum = UnityEngine.Random.Range(0, 100);

        if(randomNum > successRate)
        {
            return false;
        }

        return true;
    }

    public void CloseExtortPopup()
    {
		// Closing is ignored while the progress bar is still running.
		if(isExtortOngoing)
		{
			return;
		}
		
        ExtortPopup.gameObject.SetActive(false);
        districtBG.transform.localPosition = districtBgOrigin;
        // Clearing this ends the glow loop and the resolve loop, which then hides EffectsPanel and
        // stops all sound effects.
        isPopupOnScreen = false;

    }

    public void CloseExtortMap()
    {
        GenericPopupManager.instance.HidePopup();
        MainMenuManager.instance.closeExtortMap();
    }

    public void CloseExtortConfirmation()
    {
        // Only the Yes path, CloseExtortMap, does anything; dismissing leaves the map open.
        GenericPopupManager.instance.ShowGenericYesNoPopup(Localization.Get("Exit"), Localization.Get("ExitExtort"), CloseExtortMap, null, null, 0f);
    }

	void SaveCooldowns()
	{
	    // One string per district in districtsList order, locked or not, matching the index-based
	    // load in OnEnable.
	    List<string> cooldowns = new List<string>();

        foreach (var district in districtsList)
        {
            cooldowns.Add(district.cooldownTime.ToString());
        }

		pdataController.extortCooldowns = cooldowns;
    }

	void DisableExtortButtons()
	{
        foreach (var district in districtsList)
        {
            district.extortButton.gameObject.SetActive(false);
        }		
	}

    void EnableExtortButtons()
    {
        foreach (var district in districtsList)
        {
            // Districts still on cooldown keep their buttons hidden.
            if(!district.onCooldown)
            {
                district.extortButton.gameObject.SetActive(true);
            }
        }
    }

    void SetRandomSprites()
    {
        // Each sprite draws a distinct number from 1 to 6, removed after use, so no two flash
        // sprites share an image.
        List<int> spriteIndeces = new List<int>{1, 2, 3, 4, 5, 6};
        int randomIndex = 0;

        string spriteName = "Sprites/ExtortionMap/AnimationPopup/AnimationSprites/extort_popup_animation";
        
        foreach (var sprite in sprites)
        {
            randomIndex = spriteIndeces[UnityEngine.Random.Range(0, spriteIndeces.Count)];
            sprite.sprite2D = Resources.Load<Sprite>(spriteName + randomIndex);
            spriteIndeces.Remove(randomIndex);
        }

        // Integer range, so the background is one of variants 1 to 11.
        randomIndex = UnityEngine.Random.Range(1, 12);
        spriteName = "Sprites/ExtortionMap/AnimationPopup/AnimationSprites/DistrictBG/extort_popup_districtBg";
        districtBG.sprite2D = Resources.Load<Sprite>(spriteName + randomIndex);
    }

	private IEnumerator GlowAnimation(UIPanel glowPanel)
	{
		glowPanel.gameObject.SetActive(true);
		// Alpha climbs by 0.03 and falls by 0.025 every 0.015 s, bouncing between 0 and 1 until
		// the popup closes.
		float increment = .03f;
        while (isPopupOnScreen)
        {
            glowPanel.alpha += increment;
            if(glowPanel.alpha >= 1)
            {
                increment = -.025f;
            }
            else if(glowPanel.alpha <= 0)
            {
                increment = .03f;
            }
            yield return new WaitForSeconds(.015f);
        }
	}

    private IEnumerator ResolveAnimation(UIPanel flashPanel)
    {
		EffectsPanel.gameObject.SetActive(true);
        float increment = .075f;

        // Starts near full; once alpha reaches 1 the sprite panel is hidden and alpha only falls,
        // by 0.1 every 0.05 s.
        flashPanel.alpha = .9f;
		
        while (isPopupOnScreen)
        {
            flashPanel.alpha += increment;

            if(flashPanel.alpha >= 1)
            {
                SpritePanel.gameObject.SetActive(false);
                increment = -.1f;
            }

            yield return new WaitForSeconds(.05f);
        }

		EffectsPanel.gameObject.SetActive(false);
        AudioManager.instance.stop_allsfx();
    }

	private IEnumerator FlashAnimation(float duration, Dictionary<UI2DSprite,float> spritePositions)
	{
        // Every flash reloads the sprite images and the district background.
        SetRandomSprites();
		EffectsPanel.gameObject.SetActive(true);

        EffectsPanel.alpha = 1;
		
        foreach (var sprite in sprites)
        {
            // Sprites chosen for this flash move to their stored x position; the rest are hidden.
            if(spritePositions.ContainsKey(sprite))
            {
                sprite.gameObject.SetActive(true);
                Vector3 spritePos = sprite.transform.localPosition;
                sprite.transform.localPosition = new Vector3(spritePositions[sprite], spritePos.y, spritePos.z);
            }
            else
            {
                sprite.gameObject.SetActive(false);
            }
        }

        int randomIndex = UnityEngine.Random.Range(0, SFXClips.Count());
        AudioClip randomClip = SFXClips[randomIndex];
        AudioManager.instance.play_sfx(randomClip, false);

        yield return new WaitForSeconds(duration);

		EffectsPanel.gameObject.SetActive(false);

        foreach (var sprite in sprites)
        {
            sprite.gameObject.SetActive(false);
        }
	}

    private IEnumerator PlayAnimations()
    {
        Dictionary<float, Dictionary<UI2DSprite, float>> animations = new Dictionary<float, Dictionary<UI2DSprite, float>>();
        // Flash moments as fractions of animationDuration; each gets a precomputed set of one or
        // two distinct sprites, each with an x position from -220 to 219.
        List<float> timings = new List<float>{.05f, .3f, .6f, .7f, .8f, .95f};

        foreach (var t in timings)
        {
            Dictionary<UI2DSprite, float> dic = new Dictionary<UI2DSprite, float>();

            List<int> spriteIndeces = Enumerable.Range(0, sprites.Count).ToList();
            // Integer range, so 1 or 2 sprites.
            int spriteCount = UnityEngine.Random.Range(1, 3);
            int randomSprite = 0;
            
            for(int i = 0; i < spriteCount; i++)
            {
                randomSprite = UnityEngine.Random.Range(0, spriteIndeces.Count);
                int randomPos = UnityEngine.Random.Range(-220, 220);

                dic.Add(sprites[spriteIndeces[randomSprite]], randomPos);
                spriteIndeces.RemoveAt(randomSprite);

            }

            animations.Add(t, dic);
        }

        float timeDiff = 0;

        foreach (var t in timings)
        {
            // Turns each absolute time into a wait since the previous flash; e.g. with
            // animationDuration 4 the first flash comes after 0.2 s and the second 1.0 s later, at
            // 1.2 s.
            float waitTime = t * animationDuration - timeDiff;
            yield return new WaitForSeconds(waitTime);
            timeDiff += waitTime;
            // Each flash lasts 0.05 s and is started without waiting on it, so the schedule keeps
            // its own timing.
            StartCoroutine(FlashAnimation(.05f, animations[t]));

            animations.Remove(t);
        }
    }

    void SetObjectsActive(bool active, GameObject[] objects)
    {
        foreach (var o in objects)
        {
            o.SetActive(active);
        }
    }

    IEnumerator Wait(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }

    public void Cheat()
    {
        foreach (var district in districtsList)
        {
            // Unlocks only the first inactive district per call.
            if(!district.gameObject.activeSelf)
            {
                district.isUnlocked = true;
                return;
            }
        }
    }
}
