using UnityEngine;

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
		GameObject anchor = FeatureObjects.Child(gacha, "CenterAnchor");
		FeatureObjects.Child(anchor, "Background");

		GamblePopupManager popups = AddGamblePopup();

		GameObject managerObject = new GameObject("GambleHighLowManager");
		managerObject.SetActive(false);
		GambleHighLowManager gamble = managerObject.AddComponent<GambleHighLowManager>();

		// The 2D table (NGUI), hidden until Show.
		GameObject ui = FeatureObjects.Child(managerObject, "GambleUI");
		ui.SetActive(false);
		gamble.nguiRoot = ui;
		gamble.currentGoldLabel = FeatureObjects.Label(ui, "Gold");
		gamble.winningsLabel = FeatureObjects.Label(ui, "Winnings");
		gamble.betLabel = FeatureObjects.Label(ui, "Bet");
		gamble.rewardLabel = FeatureObjects.Label(ui, "Reward");
		gamble.resultLabel = FeatureObjects.Label(ui, "Result");
		gamble.resultLabel.gameObject.SetActive(false);

		// Bet and Take winnings (Cancel before any win) show together between hands.
		gamble.betTakeWinButton = FeatureObjects.Child(ui, "BetTakeWin");
		FeatureObjects.Button(gamble.betTakeWinButton, "BetButton", gamble.OnClickBet);
		UIButton take = FeatureObjects.Button(gamble.betTakeWinButton, "TakeWinningsButton", gamble.OnClickTakeWinnings);
		gamble.betTakeWinButtonLabel = FeatureObjects.Label(take.gameObject, "Label");

		// High and Low show while a hand is played.
		gamble.highLowButton = FeatureObjects.Child(ui, "HighLow");
		gamble.highLowButton.SetActive(false);
		gamble.highButtonCollider = FeatureObjects.Button(gamble.highLowButton, "HighButton", gamble.OnClickHigh).GetComponent<Collider>();
		gamble.lowButtonCollider = FeatureObjects.Button(gamble.highLowButton, "LowButton", gamble.OnClickLow).GetComponent<Collider>();

		FeatureObjects.Button(ui, "QuitGambleButton", gamble.OnClickQuitGamble);

		GameObject cards = FeatureObjects.Child(ui, "Cards");
		cards.SetActive(false);
		gamble.cardContainer = cards.AddComponent<UIWidget>();
		gamble.cardRevealed = AddCard(cards, "CardRevealed");
		gamble.cardHidden = AddCard(cards, "CardHidden");

		// The 3D table scene with the dealt cards, hidden until Show.
		GameObject table = FeatureObjects.Child(managerObject, "GambleTable");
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

		GameObject gambleButton = FeatureObjects.Child(menu.footer, "GambleButton");
		menu.gambleButton = FeatureObjects.Button(gambleButton, gamble.Show);
	}

	static GamblePopupManager AddGamblePopup()
	{
		GameObject popup = new GameObject("GamblePopup");
		popup.SetActive(false);
		GameObject managerObject = new GameObject("GamblePopupManager");
		managerObject.SetActive(false);
		GamblePopupManager manager = managerObject.AddComponent<GamblePopupManager>();
		manager.popup = popup;
		manager.titleLabel = FeatureObjects.Label(popup, "Title");
		manager.messageLabel = FeatureObjects.Label(popup, "Message");
		manager.okButton = FeatureObjects.Button(popup, "OK", manager.OnClickOK).gameObject;
		manager.yesButton = FeatureObjects.Button(popup, "Yes", manager.OnClickYes).gameObject;
		manager.noButton = FeatureObjects.Button(popup, "No", manager.OnClickNo).gameObject;
		managerObject.SetActive(true);
		return manager;
	}

	// A 2D card: its sprite on the card itself, the face labels under Contents, and its spoken name.
	static PlayingCard AddCard(GameObject parent, string name)
	{
		GameObject cardObject = FeatureObjects.Child(parent, name);
		PlayingCard card = cardObject.AddComponent<PlayingCard>();
		card.cardSprite = cardObject.AddComponent<UI2DSprite>();
		card.cardFront = Resources.Load<Sprite>("Sprites/Gamble/card_front");
		card.cardBack = Resources.Load<Sprite>("Sprites/Gamble/card_back");
		card.cardSprite.sprite2D = card.cardBack;
		card.cardContents = FeatureObjects.Child(cardObject, "Contents");
		card.cardContents.SetActive(false);
		card.labelTop = FeatureObjects.Label(card.cardContents, "Top");
		card.labelMain = FeatureObjects.Label(card.cardContents, "Main");
		card.labelBot = FeatureObjects.Label(card.cardContents, "Bottom");
		card.cardLabel = FeatureObjects.Label(cardObject, "Name");
		card.cardLabel.gameObject.SetActive(false);
		return card;
	}

	// A 3D card lying face down on the deck, dealt to its place on the table.
	static PlayingCard3D AddCard3D(GameObject parent, string name, Vector3 dealedPos)
	{
		GameObject cardObject = FeatureObjects.Child(parent, name);
		PlayingCard3D card = cardObject.AddComponent<PlayingCard3D>();
		card.labelTop = FeatureObjects.Child(cardObject, "Top").AddComponent<TextMesh>();
		card.labelMain = FeatureObjects.Child(cardObject, "Main").AddComponent<TextMesh>();
		card.labelBot = FeatureObjects.Child(cardObject, "Bottom").AddComponent<TextMesh>();
		card.deckPos = new Vector3(0f, 0f, 0.3f);
		card.dealedPos = dealedPos;
		card.ResetCard();
		return card;
	}
}

// Object helpers shared by the feature scene parts (gamble, extortion, events).
static class FeatureObjects
{
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		if (parent != null)
			child.transform.SetParent(parent.transform);
		return child;
	}

	public static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}

	// An NGUI button: a collider for the tap and a UIButton whose onClick runs the handler.
	public static UIButton Button(GameObject parent, string name, EventDelegate.Callback onClick)
	{
		return Button(Child(parent, name), onClick);
	}

	public static UIButton Button(GameObject buttonObject, EventDelegate.Callback onClick)
	{
		buttonObject.AddComponent<BoxCollider>();
		UIButton button = buttonObject.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(onClick));
		return button;
	}
}
