/*
 * Builds the opening screen and the character select scene from empty objects, giving each game
 * script the children, sprites and buttons its fields reference. Each root is built inactive and
 * activated last, so the scripts start with their references already set. The character select
 * builder also picks a gang when none has been chosen and adds the generic popup before it builds
 * the screen.
 */
using UnityEngine;
using static Scenes;

// The opening screen and the name entry (character select), with the objects their scripts use.
public static class OpeningScenes
{
	// One gang per leader: LoginManager shows playerSprites[gangIndex].
	const int GANG_COUNT = 14;

	[Scene("OpeningScreen")]
	static void BuildOpeningScreen()
	{
		GameObject screen = new GameObject("OpeningScreen");
		screen.SetActive(false);
		OpeningScreenController controller = screen.AddComponent<OpeningScreenController>();
		// The controller shakes the camera it finds among its children.
		GameObject camera = Child(screen, "Camera");
		camera.AddComponent<Camera>();
		// The MainCamera tag lets Camera.main find this camera; the local position puts it 10
		// units back along z.
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		GameObject background = Child(screen, "Background");
		background.SetActive(false);
		// The list is added to, not assigned, so a new OpeningScreenController must already have
		// backgroundList set.
		controller.backgroundList.Add(background);
		controller.title = Child(screen, "Title");
		controller.title.AddComponent<Rigidbody>().isKinematic = true;
		controller.shade = NewSprite(screen, "Shade", 1f);
		controller.indicator = NewSprite(screen, "Indicator", 1f);
		controller.loadPercent = NewSprite(screen, "LoadPercent", 1f);
		GameObject skip = Child(screen, "Skip");
		skip.AddComponent<BoxCollider>();
		skip.AddComponent<OpeningScreenButtonController>();
		screen.SetActive(true);
	}

	[Scene("characterselect")]
	static void BuildCharacterSelect()
	{
		// The gang-select screen is not among the game's scripts: stand in for it.
		PlayerDataController pdata = PlayerDataController.instance;
		// -1 means no gang has been chosen; choosing gang 0 keeps LoginManager's
		// playerSprites[gangIndex] in range.
		if (pdata.gangIndex == -1)
		{
			pdata.gangIndex = 0;
			Debug.Log("host: no gang chosen and the gang-select screen is not among the game's scripts; chose gang 0");
		}
		Scenes.AddGenericPopup();

		GameObject screen = new GameObject("CharacterSelect");
		screen.SetActive(false);
		LoginManager login = screen.AddComponent<LoginManager>();
		login.headerBlock = Child(screen, "HeaderBlock");
		login.headerBlock.SetActive(false);
		login.headerLabel = Child(screen, "Header").AddComponent<UILabel>();
		login.fbButton = NewLoginButton(screen, "FB");
		login.orText = NewSprite(screen, "Or", 0f).gameObject;
		login.orText.SetActive(false);
		login.cancelButton = NewLoginButton(screen, "Cancel");
		login.submitButton = NewLoginButton(screen, "Submit");
		GameObject input = Child(screen, "NameInput");
		input.SetActive(false);
		input.AddComponent<BoxCollider>();
		login.textInput = input.AddComponent<UIInput>();
		GameObject label = Child(input, "Label");
		label.SetActive(false);
		login.textBox = label.AddComponent<UILabel>();
		// The input and LoginManager's textBox share one UILabel.
		login.textInput.label = login.textBox;
		login.textBoxBlock = Child(screen, "TextBoxBlock");
		login.textBoxBlock.SetActive(false);
		// One hidden child per gang, Gang0 to Gang13, added in order so that playerSprites[i] is
		// gang i.
		for (int i = 0; i < GANG_COUNT; i++)
		{
			GameObject gang = Child(screen, "Gang" + i);
			gang.SetActive(false);
			GameObject stats = Child(gang, "Stats");
			foreach (string stat in new[] { "Attack", "Defence", "Health", "Stamina" })
				Child(stats, stat).AddComponent<UISlider>();
			Child(gang, "Name").AddComponent<UILabel>();
			login.playerSprites.Add(gang);
		}
		screen.SetActive(true);
	}

	static UI2DSprite NewSprite(GameObject parent, string name, float alpha)
	{
		UI2DSprite sprite = Child(parent, name).AddComponent<UI2DSprite>();
		sprite.alpha = alpha;
		return sprite;
	}

	// A login button (routed by its name), hidden until the screen shows it.
	static GameObject NewLoginButton(GameObject parent, string name)
	{
		GameObject button = NewSprite(parent, name, 0f).gameObject;
		// The BoxCollider gives clicks and taps on the button something to hit.
		button.AddComponent<BoxCollider>();
		button.AddComponent<LoginButtonController>();
		button.SetActive(false);
		return button;
	}
}
