using System;
using UnityEngine;
using Xunit;

// The main menu's features (gambling table, extortion, hourly cash, events, gifts, new-feature panel):
// a profile with a gang, and the main menu opened past its opening chain.
public abstract class MainMenuFeatureTest : GameTest
{
	protected const string DAILY_REWARD_OK = "DailyRewardManager/DailyRewardPopup/OK";

	protected MainMenuFeatureTest()
	{
		PlayerDataController pdata = PlayerDataController.instance;
		pdata.gangIndex = 0;
		pdata.AddMemberDefaultGang("Hero");
	}

	// The gift and the new-feature panel were already seen, so the opening chain shows neither.
	protected static void SeenOpeningPopups()
	{
		PlayerDataController.instance.didReceiveMechaBugmanSet = true;
		SaveData.instance.SetInt("NewFeatureCanShowAgain", 0);
	}

	// Loads the main menu and closes the first popup of its opening chain: the daily reward, or the
	// promotion when the day's reward was given.
	protected static MainMenuManager LoadMainMenu()
	{
		Run("scene mainmenu");
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(DAILY_REWARD_OK) != null || GenericPopupManager.instance.isShown, 30f));
		Run(GameObject.Find(DAILY_REWARD_OK) != null ? "click " + DAILY_REWARD_OK : "click GenericPopup/OK");
		return UnityEngine.Object.FindObjectOfType<MainMenuManager>();
	}

	// Loads the main menu and plays its opening chain to the end: the footer buttons are enabled.
	protected static MainMenuManager OpenMainMenu()
	{
		MainMenuManager menu = LoadMainMenu();
		Assert.True(PlayerLoop.RunUntil(() => menu.footer.activeSelf && menu.gambleButton.isEnabled, 30f));
		return menu;
	}
}

// The high/low gambling table of the main menu, then its rules: where the stake comes from, what a
// win and a loss do, and quitting.
public class GambleTests : MainMenuFeatureTest
{
	const string UI = "GambleHighLowManager/GambleUI/";
	const string BET = "click " + UI + "BetTakeWin/BetButton";
	const string TAKE = "click " + UI + "BetTakeWin/TakeWinningsButton";
	const string HIGH = "click " + UI + "HighLow/HighButton";
	const string LOW = "click " + UI + "HighLow/LowButton";
	const string QUIT = "click " + UI + "QuitGambleButton";
	// The first deal fades the cards in; later ones first clear the previous pair.
	const string FIRST_DEAL = "wait 3.5";
	const string NEXT_DEAL = "wait 5";
	// The hidden card turns, then the result shows and the buttons come back.
	const string REVEAL = "wait 2.5";

	public GambleTests()
	{
		SeenOpeningPopups();
	}

	// The hidden card is drawn when the guess is made: seeds the draw to give this value (1-13).
	static void NextHiddenCard(int value)
	{
		for (int seed = 1; ; seed++)
		{
			UnityEngine.Random.InitState(seed);
			if (UnityEngine.Random.Range(1, 53) % 13 == value % 13)
			{
				UnityEngine.Random.InitState(seed);
				return;
			}
		}
	}

	static string Guess(string button, int hiddenCard)
	{
		NextHiddenCard(hiddenCard);
		return Run(button, REVEAL, "dump");
	}

	[Fact]
	public void WinTwiceThenTakeTheWinningsIntoGold()
	{
		PlayerDataController.instance.gold = 10;
		MainMenuManager menu = OpenMainMenu();

		string screen = Run("click MainMenu/Footer/GambleButton", "dump");
		Assert.Contains(UI + "Gold: 10\n", screen);
		Assert.Contains(UI + "Winnings: 0\n", screen);
		Assert.Contains(UI + "Bet: 1\n", screen);
		Assert.Contains(UI + "Reward: 2\n", screen);
		Assert.Contains(UI + "BetTakeWin/TakeWinningsButton/Label: " + Localization.Get("Cancel") + "\n", screen);
		GambleHighLowManager gamble = UnityEngine.Object.FindObjectOfType<GambleHighLowManager>();
		Assert.Equal(gamble.playerTablePositions[0], menu.mainMenuCharacters[0].gameObject.transform.position);

		// The first stake is paid from gold; a king beats any revealed card (4-10).
		screen = Run(BET, FIRST_DEAL, "dump");
		Assert.Contains(UI + "Gold: 9\n", screen);
		Assert.Contains(UI + "Cards/CardRevealed/Name: ", screen);
		screen = Guess(HIGH, 13);
		Assert.Contains(UI + "Cards/CardHidden/Name: King\n", screen);
		Assert.Contains(UI + "Result: " + Localization.Get("Win") + "\n", screen);
		Assert.Contains(UI + "Winnings: 2\n", screen);
		Assert.Contains(UI + "BetTakeWin/TakeWinningsButton/Label: " + Localization.Get("TakeWinnings") + "\n", screen);

		// The winnings cover the next stake of 2, so gold stays; an ace is below any revealed card.
		screen = Run(BET, NEXT_DEAL, "dump");
		Assert.Contains(UI + "Gold: 9\n", screen);
		Assert.Contains(UI + "Winnings: 0\n", screen);
		screen = Guess(LOW, 1);
		Assert.Contains(UI + "Winnings: 4\n", screen);
		// Each win raises the stake by one and the reward to twice the stake.
		Assert.Contains(UI + "Bet: 3\n", screen);
		Assert.Contains(UI + "Reward: 6\n", screen);

		Run(TAKE, "wait 1");
		Assert.Equal(13, PlayerDataController.instance.gold);
		Assert.Null(GameObject.Find("GambleHighLowManager/GambleUI"));
		Assert.Equal(menu.mainMenuCharacters[0].mainMenuPos, menu.mainMenuCharacters[0].gameObject.transform.localPosition);
		Assert.True(menu.canSetFocus);
	}

	[Fact]
	public void ALossWipesTheWinningsAndTheNextStakeComesFromGold()
	{
		PlayerDataController.instance.gold = 10;
		OpenMainMenu();
		Run("click MainMenu/Footer/GambleButton", BET, FIRST_DEAL);
		Guess(HIGH, 13);
		Run(BET, NEXT_DEAL);

		// An ace is not higher than the revealed card.
		string screen = Guess(HIGH, 1);

		Assert.Contains(UI + "Result: " + Localization.Get("Lose") + "\n", screen);
		Assert.Contains(UI + "Winnings: 0\n", screen);
		Assert.Contains(UI + "Bet: 1\n", screen);
		Assert.Contains(UI + "Reward: 2\n", screen);
		Assert.Contains(UI + "BetTakeWin/TakeWinningsButton/Label: " + Localization.Get("Cancel") + "\n", screen);
		Assert.Contains(UI + "Gold: 8\n", Run(BET, "dump"));
	}

	[Fact]
	public void BettingWithTooLittleGoldShowsThePopupAndDealsNothing()
	{
		PlayerDataController.instance.gold = 0;
		OpenMainMenu();

		string screen = Run("click MainMenu/Footer/GambleButton", BET, "wait 0.5", "dump");

		Assert.Contains("popup: GamblePopup\n", screen);
		Assert.Contains("GamblePopup/Title: " + Localization.Get("InsufficientGold") + "\n", screen);
		Assert.Equal(Color.yellow, GamblePopupManager.instance.titleLabel.color);
		Assert.Null(GameObject.Find(UI + "HighLow"));
		Assert.NotNull(GameObject.Find(UI + "BetTakeWin"));
		Run("click GamblePopup/OK");
		Assert.DoesNotContain("popup: GamblePopup\n", Run("dump"));
	}

	[Fact]
	public void QuittingMidBetAsksThenClosesWithoutPayingBack()
	{
		PlayerDataController.instance.gold = 10;
		OpenMainMenu();
		Run("click MainMenu/Footer/GambleButton", BET, FIRST_DEAL);

		string screen = Run(QUIT, "wait 0.5", "dump");
		Assert.Contains("GamblePopup/Message: " + Localization.Get("QuitGambleMsg1") + "\n", screen);
		Run("click GamblePopup/Yes", "wait 1");

		Assert.Null(GameObject.Find("GambleHighLowManager/GambleUI"));
		Assert.Equal(9, PlayerDataController.instance.gold);

		// The table opens again.
		Run("click MainMenu/Footer/GambleButton");
		Assert.NotNull(GameObject.Find("GambleHighLowManager/GambleUI"));
	}

	[Fact]
	public void QuittingAfterAWinAsksThenPaysTheWinningsOut()
	{
		PlayerDataController.instance.gold = 10;
		OpenMainMenu();
		Run("click MainMenu/Footer/GambleButton", BET, FIRST_DEAL);
		Guess(HIGH, 13);

		string screen = Run(QUIT, "wait 0.5", "dump");
		Assert.Contains("GamblePopup/Message: " + Localization.Get("QuitGambleMsg2") + "\n", screen);
		Run("click GamblePopup/Yes", "wait 1");

		Assert.Null(GameObject.Find("GambleHighLowManager/GambleUI"));
		Assert.Equal(11, PlayerDataController.instance.gold);
	}

	[Fact]
	public void QuittingWithNothingOnTheTableAsksAndNoStays()
	{
		OpenMainMenu();
		Run("click MainMenu/Footer/GambleButton");

		string screen = Run(QUIT, "wait 0.5", "dump");
		Assert.Contains("GamblePopup/Message: " + Localization.Get("QuitGambleMsg3") + "\n", screen);
		Run("click GamblePopup/No", "wait 1");

		Assert.NotNull(GameObject.Find("GambleHighLowManager/GambleUI"));
		Assert.DoesNotContain("popup: GamblePopup\n", Run("dump"));
	}
}
