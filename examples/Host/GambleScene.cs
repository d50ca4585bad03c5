using UnityEngine;
using static Scenes;

// The main menu's high/low gambling table: its manager with the labels, buttons and cards it is wired
// to, the table popup, the shade it looks up by path, and the gamble button that opens it.
public static class GambleScene
{
	[ScenePart("mainmenu")]
	static void AddGambleTable()
	{
		MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();

		// Show looks the shade up by this path, so it is active from the start.
		GameObject gacha = new GameObject("GachaManager");
		GameObject anchor = Child(gacha, "CenterAnchor");
		Child(anchor, "Background");

		AddGamblePopup();

		GameObject managerObject = new GameObject("GambleHighLowManager");
		managerObject.SetActive(false);
		GambleHighLowManager gamble = managerObject.AddComponent<GambleHighLowManager>();

		// The 2D table (NGUI), hidden until Show.
		GameObject ui = Child(managerObject, "GambleUI");
		ui.SetActive(false);
		gamble.nguiRoot = ui;
		gamble.currentGoldLabel = Label(ui, "Gold");
		gamble.winningsLabel = Label(ui, "Winnings");
		gamble.betLabel = Label(ui, "Bet");
		gamble.rewardLabel = Label(ui, "Reward");
		gamble.resultLabel = Label(ui, "Result");
		gamble.resultLabel.gameObject.SetActive(false);

		// Bet and Take winnings (Cancel before any win) show together between hands.
		gamble.betTakeWinButton = Child(ui, "BetTakeWin");
		Button(gamble.betTakeWinButton, "BetButton", gamble.OnClickBet);
		UIButton take = Button(gamble.betTakeWinButton, "TakeWinningsButton", gamble.OnClickTakeWinnings);
		gamble.betTakeWinButtonLabel = Label(take.gameObject, "Label");

		// High and Low show while a hand is played.
		gamble.highLowButton = Child(ui, "HighLow");
		gamble.highLowButton.SetActive(false);
		gamble.highButtonCollider = Button(gamble.highLowButton, "HighButton", gamble.OnClickHigh).GetComponent<Collider>();
		gamble.lowButtonCollider = Button(gamble.highLowButton, "LowButton", gamble.OnClickLow).GetComponent<Collider>();

		Button(ui, "QuitGambleButton", gamble.OnClickQuitGamble);

		GameObject cards = Child(ui, "Cards");
		cards.SetActive(false);
		gamble.cardContainer = cards.AddComponent<UIWidget>();
		gamble.cardRevealed = AddCard(cards, "CardRevealed");
		gamble.cardHidden = AddCard(cards, "CardHidden");

		// The 3D table scene with the dealt cards, hidden until Show.
		GameObject table = Child(managerObject, "GambleTable");
		table.SetActive(false);
		gamble.scene = table;
		gamble.cardRevealed3D = AddCard3D(table, "CardRevealed3D", new Vector3(-0.1f, 0f, 0f));
		gamble.cardHidden3D = AddCard3D(table, "CardHidden3D", new Vector3(0.1f, 0f, 0f));

		// Up to three gang members sit around the table.
		gamble.playerTablePositions = new Vector3[] { new Vector3(-1f, 0f, 1f), new Vector3(0f, 0f, 1.5f), new Vector3(1f, 0f, 1f) };
		gamble.playerTableRotations = new Vector3[] { new Vector3(0f, 135f, 0f), new Vector3(0f, 180f, 0f), new Vector3(0f, 225f, 0f) };
		gamble.playerTableAnimations = new MainMenuManager.CharacterAnimationType[] {
			MainMenuManager.CharacterAnimationType.Sit1,
			MainMenuManager.CharacterAnimationType.Sit2,
			MainMenuManager.CharacterAnimationType.Sit3
		};
		managerObject.SetActive(true);

		GameObject gambleButton = Child(menu.footer, "GambleButton");
		menu.gambleButton = Button(gambleButton, gamble.Show);
	}

	static GamblePopupManager AddGamblePopup()
	{
		GameObject popup = new GameObject("GamblePopup");
		popup.SetActive(false);
		GameObject managerObject = new GameObject("GamblePopupManager");
		managerObject.SetActive(false);
		GamblePopupManager manager = managerObject.AddComponent<GamblePopupManager>();
		manager.popup = popup;
		manager.titleLabel = Label(popup, "Title");
		manager.messageLabel = Label(popup, "Message");
		manager.okButton = Button(popup, "OK", manager.OnClickOK).gameObject;
		manager.yesButton = Button(popup, "Yes", manager.OnClickYes).gameObject;
		manager.noButton = Button(popup, "No", manager.OnClickNo).gameObject;
		managerObject.SetActive(true);
		return manager;
	}

	// A 2D card: its sprite on the card itself, the face labels under Contents, and its spoken name.
	static PlayingCard AddCard(GameObject parent, string name)
	{
		GameObject cardObject = Child(parent, name);
		PlayingCard card = cardObject.AddComponent<PlayingCard>();
		card.cardSprite = cardObject.AddComponent<UI2DSprite>();
		card.cardFront = Resources.Load<Sprite>("Sprites/Gamble/card_front");
		card.cardBack = Resources.Load<Sprite>("Sprites/Gamble/card_back");
		card.cardSprite.sprite2D = card.cardBack;
		card.cardContents = Child(cardObject, "Contents");
		card.cardContents.SetActive(false);
		card.labelTop = Label(card.cardContents, "Top");
		card.labelMain = Label(card.cardContents, "Main");
		card.labelBot = Label(card.cardContents, "Bottom");
		card.cardLabel = Label(cardObject, "Name");
		card.cardLabel.gameObject.SetActive(false);
		return card;
	}

	// A 3D card lying face down on the deck, dealt to its place on the table.
	static PlayingCard3D AddCard3D(GameObject parent, string name, Vector3 dealedPos)
	{
		GameObject cardObject = Child(parent, name);
		PlayingCard3D card = cardObject.AddComponent<PlayingCard3D>();
		card.labelTop = Child(cardObject, "Top").AddComponent<TextMesh>();
		card.labelMain = Child(cardObject, "Main").AddComponent<TextMesh>();
		card.labelBot = Child(cardObject, "Bottom").AddComponent<TextMesh>();
		card.deckPos = new Vector3(0f, 0f, 0.3f);
		card.dealedPos = dealedPos;
		card.ResetCard();
		return card;
	}
}
