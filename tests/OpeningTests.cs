/*
 * Drives the opening and character-select scenes through GameTest's Run commands (scene, wait,
 * click, tap, type, dump) and checks the loaded level, the player data and the dumped screen text.
 * Waits are in seconds and must outlast the opening fade and the typed prompts, or taps and clicks
 * land on ignored or disabled controls. Restart is used to show that the name, the gang and the
 * sound switches survive a reload.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The opening screen and the name entry, then the popup, transition and audio rules they rest on.
public class OpeningTests : GameTest
{
	// Time for the name entry to type its prompts and enable Submit.
	const string PROMPTS_TYPED = "wait 4";

	[Fact]
	public void SkipOnFirstBootOpensCharacterSelect()
	{
		// The 3 s wait before Skip lets the opening fade end; at 1 s a tap is ignored, as
		// TapBeforeTheLoadingFadeEndsIsIgnored shows.
		Run("scene OpeningScreen", "wait 3", "click Skip", "wait 3");

		Assert.Equal("characterselect", Application.loadedLevelName);
		// The host stood in for the missing gang-select screen.
		Assert.Equal(0, PlayerDataController.instance.gangIndex);
	}

	[Fact]
	public void TapWithAGangChosenOpensMainMenu()
	{
		// A gangIndex of 0 counts as a chosen gang, so the tap skips name entry.
		PlayerDataController.instance.gangIndex = 0;

		Run("scene OpeningScreen", "wait 3", "tap Title", "wait 3");

		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void EmptyNameIsRefusedWithAPopup()
	{
		Run("scene characterselect", PROMPTS_TYPED, "click Submit", "wait 0.5");

		string screen = Run("dump");
		// dump gives one line per element as path: text, and the trailing newline makes each match
		// cover the whole line rather than a prefix.
		Assert.Contains("popup: GenericPopup\n", screen);
		Assert.Contains("GenericPopup/Message: " + Localization.Get("LoginError1") + "\n", screen);
		Assert.Equal("characterselect", Application.loadedLevelName);
	}

	[Fact]
	public void FilteredNameIsRefusedWithAPopup()
	{
		Run("scene characterselect", PROMPTS_TYPED, "type NameInput idiot", "click Submit", "wait 0.5");

		// LoginError2 is not the empty-name LoginError1, so the popup tells a filtered name apart
		// from a missing one.
		Assert.Contains("GenericPopup/Message: " + Localization.Get("LoginError2") + "\n", Run("dump"));
		Assert.Equal("characterselect", Application.loadedLevelName);

		// Another name typed in its place is taken.
		Run("click GenericPopup/OK", "wait 0.5", "type NameInput Bob", "click Submit", "wait 2");
		Assert.Equal("Bob", PlayerDataController.instance.name);
	}

	[Fact]
	public void GoodNameSavesTheGangAndOpensMainMenu()
	{
		Run("scene characterselect", PROMPTS_TYPED, "type NameInput Bob", "click Submit", "wait 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// Restart reloads saved data, so the name and gang read next were stored by Submit, and
		// Skip now goes straight to MainMenu.
		Restart();
		Assert.Equal("Bob", PlayerDataController.instance.name);
		Assert.Equal(0, PlayerDataController.instance.gangIndex);
		Run("scene OpeningScreen", "wait 3", "click Skip", "wait 3");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CancelClearsTheGangAndReturnsToCharacterSelect()
	{
		Run("scene characterselect", PROMPTS_TYPED);
		LoginManager before = LoginManager.instance;

		Run("click Cancel");
		// The gang is cleared at once, before the 1.5 s wait lets the scene reload and gangIndex
		// return to 0.
		Assert.Equal(-1, PlayerDataController.instance.gangIndex);
		Run("wait 1.5");

		Assert.Equal("characterselect", Application.loadedLevelName);
		// A different LoginManager instance shows the scene was really reloaded, not just left in
		// place.
		Assert.NotSame(before, LoginManager.instance);
		Assert.Equal(0, PlayerDataController.instance.gangIndex);
	}

	[Fact]
	public void TapBeforeTheLoadingFadeEndsIsIgnored()
	{
		Run("scene OpeningScreen", "wait 1", "tap Title", "wait 3");

		Assert.Equal("OpeningScreen", Application.loadedLevelName);
	}

	[Fact]
	public void NameTypedDuringThePromptTakesOverAtOnce()
	{
		// At 2 s the name prompt is still being typed and Submit is disabled.
		Run("scene characterselect", "wait 2", "type NameInput Bob");

		Assert.Contains("CharacterSelect/NameInput/Label: Bob\n", Run("dump"));
		// An empty result from the click shows that the disabled Submit did nothing, even though
		// the label already reads Bob.
		Assert.Equal("", Run("click Submit"));
	}

	[Fact]
	public void SoundSwitchesAreSavedAndHonoured()
	{
		// Both switches are turned off before Restart, so the silence checked below must come from
		// the saved settings.
		AudioManager.instance.setSFXOn(false);
		AudioManager.instance.setBGMOn(false);
		Restart();

		AudioManager audio = AudioManager.instance;
		audio.play_sfx("Audio/SFX/Beep", Vector3.zero, 1f);
		audio.play_bgm("Audio/BGM/Gangster 3");
		Assert.DoesNotContain(audio.GetComponents<AudioSource>(), s => s.isPlaying);

		audio.setBGMOn(true);
		audio.setSFXOn(true);
		audio.play_sfx("Audio/SFX/Beep", Vector3.zero, 1f);
		// The expected order follows the AudioSource components, not the calls; the BGM clip,
		// asked for while muted, is playing after setBGMOn(true) without a second play_bgm.
		Assert.Equal(new[] { "Gangster 3", "Beep" }, audio.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray());
	}
}
