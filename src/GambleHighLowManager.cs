/*
 * Runs a high/low card gamble for gold over a 3D table scene. Show poses up to three main-menu
 * characters at the table and resets the stake to 1 gold for a 2 gold reward. Bet takes the stake
 * from accumulated winnings when they cover it and from the player's gold otherwise, then
 * DealCards deals a revealed card of 4 to 10 and a hidden card before enabling High and Low. A
 * choice draws a hidden value different from the revealed one and flips it, and the flip callback
 * runs CheckResult, where a win raises the next stake and a loss resets it. Winnings reach the
 * player's gold only through OnClickTakeWinnings; Hide tears the scene down and returns the
 * characters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GambleHighLowManager : MonoBehaviour
{
	/// <summary>
	/// Caps how many main-menu characters are posed at the table; the three pose arrays below are
	/// sized to match.
	/// </summary>
	private const int MAX_TABLE_PLAYERS = 3;
	private const float INITIAL_CHANCE_OF_WINNING = 0.5f;
    private const float LOWEST_CHANCE_OF_WINNING = 0.2f;
    
	private GameObject mainMenuShade;

	public GameObject nguiRoot;

	public GameObject scene;
	public UI2DSprite blackScreen;
	public GameObject blackScreenGlitch;

	/// <summary>
	/// True until the first deal, which fades the card container in instead of clearing previous
	/// cards.
	/// </summary>
	private bool isFirstBet;
	private bool betIsHigh;
	/// <summary>
	/// True from a placed bet until CheckResult finishes; the quit flow uses it to choose between
	/// leaving without payout and cashing out.
	/// </summary>
	private bool isBetting;

	/// <summary>
	/// Current stake; Win and Lose always set the reward to twice the stake.
	/// </summary>
	private int goldBet;
	private int goldReward;
	private int totalCashWinnings;
	private int totalGoldWinnings;
	/// <summary>
	/// Starts at 0.5 for a bet paid from gold and drops by 0.05 for each bet paid from winnings,
	/// never below 0.2.
	/// </summary>
	private float chanceOfWinning;

	public UILabel currentGoldLabel;
	public UILabel winningsLabel;
	public UILabel betLabel;
	public UILabel rewardLabel;
	public UILabel resultLabel;

	public UILabel betTakeWinButtonLabel;
	public GameObject betTakeWinButton;
	public GameObject highLowButton;
	public Collider highButtonCollider;
	public Collider lowButtonCollider;

	public UIWidget cardContainer;
	public PlayingCard cardRevealed;
	public PlayingCard cardHidden;
	public PlayingCard3D cardRevealed3D;
	public PlayingCard3D cardHidden3D;

	private List<MainMenuManager.MainMenuCharacter> mainMenuChars = new List<MainMenuManager.MainMenuCharacter>();
	public Vector3[] playerTablePositions = new Vector3[MAX_TABLE_PLAYERS];
	public Vector3[] playerTableRotations = new Vector3[MAX_TABLE_PLAYERS];
	public MainMenuManager.CharacterAnimationType[] playerTableAnimations = new MainMenuManager.CharacterAnimationType[MAX_TABLE_PLAYERS];

	/// <summary>
	/// Set by the quit popup's Yes button and consumed when the popup's close callback runs.
	/// </summary>
	private bool willQuitGamble;

	public void Show()
	{
		MainMenuManager.instance.canSetFocus = false;

        AudioManager.instance.play_sfx("Audio/SFX2.0/Gamble", Vector3.zero, 1.0f);
		
		// GameObject.Find returns only active objects, so this path must already be active the first
		// time Show runs; Hide deactivates it, so later calls keep the object found then.
		if (mainMenuShade == null) mainMenuShade = GameObject.Find("GachaManager/CenterAnchor/Background");
		mainMenuShade.gameObject.SetActive(true);

		nguiRoot.SetActive(true);
		scene.SetActive(true);

		MoveCharactersToTable();

		highLowButton.SetActive(false);
		betTakeWinButton.SetActive(true);
		betTakeWinButtonLabel.text = Localization.Get("Cancel");

		isFirstBet = true;
		isBetting = false;
		goldBet = 1;
		goldReward = 2;
		totalCashWinnings = 0;
		totalGoldWinnings = 0;
		currentGoldLabel.text = PlayerDataController.instance.gold.ToString();
		winningsLabel.text = totalGoldWinnings.ToString();
		betLabel.text = goldBet.ToString();
		rewardLabel.text = goldReward.ToString();
	}

	public void Hide()
	{
		// String-based stop then start keeps only one hide sequence running; the other coroutines
		// here use the same pattern.
		StopCoroutine("HideCoroutine");
		StartCoroutine("HideCoroutine");
	}

	private IEnumerator HideCoroutine()
	{
		cardHidden.ResetCard();
		cardRevealed.ResetCard();
		cardContainer.gameObject.SetActive(false);
		cardHidden3D.ResetCard();
		cardRevealed3D.ResetCard();

		nguiRoot.SetActive(false);
		scene.SetActive(false);
		mainMenuShade.gameObject.SetActive(false);
		HeaderScript.instance.UpdateHeaderDisplay();

        ReturnCharactersToMainMenu();

        // Main-menu focus returns only half a second after the scene is hidden.
        yield return new WaitForSeconds(0.5f);

        MainMenuManager.instance.canSetFocus = true;
	}

	private IEnumerator DealCards()
	{
		// The first deal fades the card container in over 0.5 s; later deals first wait for
		// ClearCards to flip and take back the previous pair.
		if (isFirstBet)
		{
			isFirstBet = false;
			cardContainer.gameObject.SetActive(true);
			cardContainer.alpha = 0;
			TweenAlpha.Begin(cardContainer.gameObject, 0.5f, 1);
			yield return new WaitForSeconds(0.6f);
		}
		else
		{
			StopCoroutine("ClearCards");
			yield return StartCoroutine("ClearCards");
		}
		
		SetRevealedCardValue();
		cardRevealed3D.Deal();
		yield return new WaitForSeconds(0.2f);

		cardHidden3D.Deal();
		yield return new WaitForSeconds(0.8f);

		RevealRevealedCard();
		yield return new WaitForSeconds(1.5f);

		// Colliders are enabled only after the whole deal, so High and Low cannot be pressed while
		// cards are moving.
		highButtonCollider.enabled = true;
		lowButtonCollider.enabled = true;
	}

	private void SetRevealedCardValue()
	{
        // Random.Range(1, 53) gives 1 to 52 and % 13 gives 0 to 12; rerolling until 4 to 10 leaves
        // both higher and lower values possible.
        int randomNum = Random.Range(1, 53) % 13;
        while(randomNum < 4 || randomNum > 10)
        {
            randomNum = Random.Range(1, 53) % 13;
        }

        if (randomNum == 0)
		{
			randomNum = 13;
		}

		cardRevealed.SetCardValue(randomNum);
		cardRevealed3D.SetCardValue(randomNum);
	}

	private void SetHiddenCardValue()
	{
        // Rerolled until it differs from the revealed card, so ties cannot occur; a 0, e.g. 26 %
        // 13, becomes 13, giving 1 to 13 overall.
        int randomNum = Random.Range(1, 53) % 13;
        while(randomNum == cardRevealed.GetCardValue())
        {
            randomNum = Random.Range(1, 53) % 13;
        }

        if (randomNum == 0)
		{
			randomNum = 13;
		}

		cardHidden.SetCardValue(randomNum);
		cardHidden3D.SetCardValue(randomNum);
	}

	private IEnumerator ClearCards()
	{
		cardHidden.Flip(null);
		cardRevealed.Flip(null);
		cardHidden3D.Flip();
		yield return new WaitForSeconds(0.2f);

		cardRevealed3D.Flip();
		yield return new WaitForSeconds(0.6f);

		cardHidden3D.Undeal();
		yield return new WaitForSeconds(0.2f);

		cardRevealed3D.Undeal();
		yield return new WaitForSeconds(1.0f);
	}

	private void RevealRevealedCard()
	{
		cardRevealed.Flip(null);
		cardRevealed3D.Flip();
	}

	private void RevealHiddenCard()
	{
		// The 2D flip's callback starts CheckResult, so the result waits for the hidden card to be
		// shown.
		cardHidden.Flip(OnHiddenCardRevealed);
		cardHidden3D.Flip();
	}

	private void OnHiddenCardRevealed()
	{
		StopCoroutine("CheckResult");
		StartCoroutine("CheckResult");
	}

	private void Bet()
	{
		// Stakes come from winnings while they cover the stake, e.g. winnings 2 against stake 2
		// leaves 0 winnings and the player's gold untouched; otherwise gold is charged and the
		// chance resets.
		if (totalGoldWinnings < goldBet)
		{
			// Without enough gold a popup is shown and all state and buttons stay unchanged.
			if (PlayerDataController.instance.gold < goldBet)
			{
                GamblePopupManager.instance.ShowGenericOKPopup(Localization.Get("InsufficientGold"), Localization.Get("YouNeed") + " " + goldBet + " " + Localization.Get("GoldToBet"), Color.yellow, .1f);
				return;
			}

			PlayerDataController.instance.gold -= goldBet;
			chanceOfWinning = INITIAL_CHANCE_OF_WINNING;
		}
		else
		{
			totalGoldWinnings -= goldBet;

			chanceOfWinning -= 0.05f;
			chanceOfWinning = Mathf.Clamp(chanceOfWinning, LOWEST_CHANCE_OF_WINNING, INITIAL_CHANCE_OF_WINNING);
		}

		isBetting = true;
		currentGoldLabel.text = PlayerDataController.instance.gold.ToString();
		winningsLabel.text = totalGoldWinnings.ToString();

		resultLabel.gameObject.SetActive(false);

		betTakeWinButton.SetActive(false);
		highLowButton.SetActive(true);
		// Restores the button scale left at 1.5 by the previous High or Low press.
		highButtonCollider.transform.localScale = Vector3.one;
		lowButtonCollider.transform.localScale = Vector3.one;
		highButtonCollider.enabled = false;
		lowButtonCollider.enabled = false;

		StopCoroutine("DealCards");
		StartCoroutine("DealCards");
	}

	private IEnumerator High()
	{
		betIsHigh = true;
		highButtonCollider.enabled = false;
		lowButtonCollider.enabled = false;
		
		// Both buttons are disabled at once so only one choice counts per deal.
		TweenScale.Begin(highButtonCollider.gameObject, 0.2f, Vector3.one * 1.5f);

		// The hidden value is drawn at the moment of choice, after the revealed card is known.
		SetHiddenCardValue();
		yield return new WaitForSeconds(0.4f);

		RevealHiddenCard();
	}

	private IEnumerator Low()
	{
		betIsHigh = false;
		highButtonCollider.enabled = false;
		lowButtonCollider.enabled = false;

		TweenScale.Begin(lowButtonCollider.gameObject, 0.2f, Vector3.one * 1.5f);

		SetHiddenCardValue();
		yield return new WaitForSeconds(0.4f);

		RevealHiddenCard();
	}

	public void OnClickBet()
	{
        AudioManager.instance.play_sfx("Audio/SFX2.0/Cash pick-up large", Vector3.zero, 1.0f);
        Bet();
	}

	public void OnClickHigh()
	{
        AudioManager.instance.play_sfx("Audio/SFX2.0/Bet_High", Vector3.zero, 1.0f);
        StopCoroutine("High");
		StartCoroutine("High");
	}

	public void OnClickLow()
	{
        AudioManager.instance.play_sfx("Audio/SFX2.0/Bet_High", Vector3.zero, 1.0f);
        StopCoroutine("Low");
		StartCoroutine("Low");
	}

	public void OnClickTakeWinnings()
	{
        if (totalGoldWinnings > 0 || totalCashWinnings > 0)
        {
            AudioManager.instance.play_sfx("Audio/SFX2.0/Cash-Gold Medium", Vector3.zero, 1.0f);
        }
        else
        {
            AudioManager.instance.play_sfx("Audio/SFX2.0/Stats", Vector3.zero, 1.0f);
        }

        // Adds accumulated winnings to gold before hiding; with no winnings this just leaves the
        // table.
        PlayerDataController.instance.gold += totalGoldWinnings;
		Hide();
	}

	private IEnumerator CheckResult()
	{
		// A win needs the hidden card strictly above the revealed one for High or strictly below
		// it for Low; every other case loses.
		if (betIsHigh && cardRevealed.GetCardValue() < cardHidden.GetCardValue())
		{
			Win();
		}
		else if (!betIsHigh && cardRevealed.GetCardValue() > cardHidden.GetCardValue())
		{
			Win();
		}
		else
		{
			Lose();
		}

		yield return new WaitForSeconds(1.0f);
		
		betTakeWinButton.SetActive(true);

		// The button becomes Take Winnings when there is something to collect, otherwise Cancel.
		if (totalGoldWinnings > 0)
		{
			betTakeWinButtonLabel.text = Localization.Get("TakeWinnings");
		}
		else
		{
			betTakeWinButtonLabel.text = Localization.Get("Cancel");
		}

		highLowButton.SetActive(false);
		isBetting = false;
	}

	private void Win()
	{
		// Trace from the start: stake 1, reward 2; a win gives winnings 2, stake 2, reward 4; the
		// next bet takes 2 from winnings, and another win gives winnings 4, stake 3, reward 6.
		totalGoldWinnings += goldReward;
		goldBet += 1;
		goldReward = goldBet * 2;
		betLabel.text = goldBet.ToString("n0");
		rewardLabel.text = goldReward.ToString("n0");

		winningsLabel.text = totalGoldWinnings.ToString("n0");

		resultLabel.text = Localization.Get("Win");
		resultLabel.gameObject.SetActive(true);
		resultLabel.transform.localScale = Vector3.zero;
		TweenScale.Begin(resultLabel.gameObject, 0.2f, Vector3.one);

        AudioManager.instance.play_sfx("Audio/SFX2.0/Cash-Gold Rare", Vector3.zero, 1.0f);
    }

	private void Lose()
	{
		// A loss wipes all unclaimed winnings and returns to stake 1, reward 2.
		totalGoldWinnings = 0;
		goldBet = 1;
		goldReward = goldBet * 2;
		betLabel.text = goldBet.ToString();
		rewardLabel.text = goldReward.ToString();
		winningsLabel.text = totalGoldWinnings.ToString();

		resultLabel.text = Localization.Get("Lose");
		resultLabel.gameObject.SetActive(true);
		resultLabel.transform.localScale = Vector3.zero;
		TweenScale.Begin(resultLabel.gameObject, 0.2f, Vector3.one);

        AudioManager.instance.play_sfx("Audio/SFX2.0/Bet_Lose", Vector3.zero, 1.0f);
    }

    private void MoveCharactersToTable()
    {
		// The list is kept so ReturnCharactersToMainMenu later resets the same characters.
		mainMenuChars = MainMenuManager.instance.mainMenuCharacters;

		// Position, rotation and animation are matched by index, so character i takes slot i.
		for (int i = 0; i < MAX_TABLE_PLAYERS && i < mainMenuChars.Count; i++)
		{
			mainMenuChars[i].gameObject.transform.position = playerTablePositions[i];
			mainMenuChars[i].gameObject.transform.eulerAngles = playerTableRotations[i];
			mainMenuChars[i].PlayAnimation(playerTableAnimations[i]);
		}
    }

    private void ReturnCharactersToMainMenu()
    {
		for (int i = 0; i < MAX_TABLE_PLAYERS && i < mainMenuChars.Count; i++)
		{
			// Restores each character's stored main-menu position and rotation, and its default
			// animation.
			mainMenuChars[i].gameObject.transform.position = mainMenuChars[i].mainMenuPos;
			mainMenuChars[i].gameObject.transform.rotation = mainMenuChars[i].mainMenuRot;
			mainMenuChars[i].PlayAnimation();
		}
    }
	
	public void OnClickQuitGamble()
	{
		string message;

		// The message depends on state: mid-bet, holding winnings, or nothing at stake.
		if (isBetting)
		{
			message = Localization.Get("QuitGambleMsg1");
		}
		else if (totalGoldWinnings > 0)
		{
			message = Localization.Get("QuitGambleMsg2");
		}
		else
		{
			message = Localization.Get("QuitGambleMsg3");
		}

        GamblePopupManager.instance.ShowGenericYesNoPopup(Localization.Get("Exit"), message, OnClickQuitGamblePopupYes, null, OnClickQuitGamblePopupClose, Color.yellow, .1f);
	}

	private void OnClickQuitGamblePopupYes()
	{
		willQuitGamble = true;
        GamblePopupManager.instance.HidePopup();
	}

	private void OnClickQuitGamblePopupClose()
	{
		if (willQuitGamble)
		{
			willQuitGamble = false;

			// Quitting mid-bet hides without paying out; otherwise it goes through
			// OnClickTakeWinnings, which adds any winnings to gold.
			if (isBetting)
			{
				Hide();
			}
			else
			{
				OnClickTakeWinnings();
			}
		}
	}
}
