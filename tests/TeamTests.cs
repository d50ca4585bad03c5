/*
 * Drives the edit-team popup, the new-troops popup and the fight club scene through scripted
 * clicks and waits, then checks the saved team order, on-screen labels and manager flags. Each
 * test first builds its setup with the helpers, which save extra minions or pending troops. It
 * then opens the screen, sends commands through Run and reads the results back from pdata, Label
 * and GameObject.Find. Several tests call Restart to show which choices persist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Edit team, new troops and the fight club: changing the fighting team reloads the menu's
// models, a pending troop recruited and another sold, the fight club's choices, notice and Back;
// then the team rules (the leader stays, the team stays full, Save without closing, the selected
// member's upgrades) and the notice's Cancel.
public class TeamTests : MainMenuTest
{
	/// <summary>
	/// EDIT_TEAM and NEW_TROOPS end in a slash so a child name can be appended. NOTICE has no
	/// trailing slash, so callers add "/Check", "/Agree" and the like themselves.
	/// </summary>
	const string EDIT_TEAM = "EditTeamPopUp/";
	const string NEW_TROOPS = "NewTroopsPopup/";
	const string NOTICE = "FightClub/NoticePopup";

	// A saved level-`level` minion, as a battle's win leaves it.
	static CharacterData NewMinion(int level)
	{
		CharacterData cdata = CharacterListingData.instance.CreateRandomEnemyCharacter("Tyler", level, 1, DBGender.Male);
		cdata.autoSave = true;
		cdata.Save();
		return cdata;
	}

	// A troop won in battle and waiting for the new-troops screen, kept as
	// EndScreenStatsPopupManager keeps it.
	static CharacterData NewPendingTroop(int level)
	{
		CharacterData troop = NewMinion(level);
		// The existing pending dictionary is reused when the key is present, so repeated calls add
		// up. Entries are keyed by uid, so saving the same troop twice keeps a single entry.
		Dictionary<string, string> pending = SaveData.instance.HasKey(EndScreenStatsPopupManager.NEW_TROOPS_KEY) ? SaveData.instance.GetDictionary<string>(EndScreenStatsPopupManager.NEW_TROOPS_KEY) : new Dictionary<string, string>();
		pending[troop.uid] = troop.modelName;
		SaveData.instance.SetDictionary<string>(EndScreenStatsPopupManager.NEW_TROOPS_KEY, pending);
		return troop;
	}

	// Opens the main menu, then the edit-team popup from the upgrade panel.
	static MainMenuManager OpenEditTeam()
	{
		MainMenuManager menu = OpenMainMenu();
		Run("click MainMenu/Footer/UpgradeButton", "wait 1", "click UpgradesPopup/EditTeam", "wait 1");
		Assert.True(menu.editTeamIsActive);
		return menu;
	}

	static string[] ActiveUids()
	{
		return Enumerable.Range(0, pdata.GetActiveMembersCount).Select(i => pdata.GetActiveMember(i).uid).ToArray();
	}

	// ---- Edit team, new troops and the fight club ----

	[Fact]
	public void BenchingAFighterForABenchedMemberReloadsTheMenuWithTheNewTeam()
	{
		CharacterData fifth = NewMinion(1);
		pdata.AddMember(fifth);
		MainMenuManager menu = OpenEditTeam();
		// The uid is taken before the swap. With five members and four active slots, member 4
		// starts on the bench.
		string benched = pdata.GetMember(1).uid;
		Assert.Equal(Localization.Get("TeamMemberOut"), Label(EDIT_TEAM + "Members/Member4/Status"));

		Run("click Member1");
		Assert.Equal(Localization.Get("TeamMemberOut"), Label(EDIT_TEAM + "Members/Member1/Status"));
		// One fighter benched leaves three of four slots filled.
		Assert.Equal("3/4", Label(EDIT_TEAM + "TeamCount"));
		Run("click Member4", "click " + EDIT_TEAM + "Close", "wait 1");

		// The fifth member fights in the benched one's place, and the menu shows the new team.
		Assert.Equal(fifth.uid, pdata.GetActiveMember(1).uid);
		// The swap puts the benched member into the bench slot at index 4.
		Assert.Equal(benched, pdata.GetMember(4).uid);
		Assert.Equal(ActiveUids(), menu.mainMenuCharacters.Select(c => c.cdata.uid).ToArray());
		// The change took effect through Close, not through Save.
		Assert.False(TeamManager.instance.hasBeenSaved);
		Assert.False(menu.editTeamIsActive);
		Assert.NotNull(GameObject.Find("UpgradesPopup"));

		// Restart checks that the new order was stored, not just held in memory.
		Restart();
		Assert.Equal(fifth.uid, pdata.kTeamMembers[1]);
		Assert.Equal(benched, pdata.kTeamMembers[4]);
	}

	[Fact]
	public void RecruitAddsAPendingTroopToTheGangAndSellTradesAnotherForCash()
	{
		CharacterData recruit = NewPendingTroop(2);
		CharacterData sold = NewPendingTroop(3);
		OpenEditTeam();
		int cash = pdata.cash;

		Run("click " + EDIT_TEAM + "NewTroops", "wait 1");
		Assert.Equal(recruit.userName, Label(NEW_TROOPS + "Troops/Troop0/Name"));
		Assert.Equal(sold.userName, Label(NEW_TROOPS + "Troops/Troop1/Name"));
		Run("click Troop0/Recruit", "click Troop1/Sell");

		Assert.Equal(recruit.uid, pdata.kTeamMembers.Last());
		Assert.DoesNotContain(sold.uid, pdata.kTeamMembers);
		// The sold troop was level 3, so cash grows by three times the per-level price; a price of
		// 50 would add 150.
		Assert.Equal(cash + 3 * NewTroopsManager.SELL_PRICE_PER_LEVEL, pdata.cash);
		// The header shows cash with group separators, as N0 formats it.
		Assert.Equal(pdata.cash.ToString("N0"), Label("MainMenu/Header/Cash/Amount"));
		// Both entries are gone, the recruited one and the sold one.
		Assert.Empty(SaveData.instance.GetDictionary<string>(EndScreenStatsPopupManager.NEW_TROOPS_KEY));
		// Selling also removes the troop's saved name key.
		Assert.False(SaveData.instance.HasKey("userName" + sold.uid));
		Assert.Null(GameObject.Find("Troop0"));

		// Back in edit team, the recruit waits on the bench.
		Run("click " + NEW_TROOPS + "Close", "wait 1");
		Assert.Null(GameObject.Find("NewTroopsPopup"));
		Assert.Equal(recruit.userName, Label(EDIT_TEAM + "Members/Member4/Name"));
		Assert.Equal(Localization.Get("TeamMemberOut"), Label(EDIT_TEAM + "Members/Member4/Status"));
	}

	[Fact]
	public void FightClubShadesTheOtherChoicesKeepsTheDontShowChoiceAndGoesBack()
	{
		Run("scene fightclub");
		FightClubManager club = FightClubManager.instance;

		Run("click Button1");
		// Button1 is index 1, so it stays white and the buttons on either side turn gray.
		Assert.Equal(new[] { Color.gray, Color.white, Color.gray }, club.buttons.Select(b => b.defaultColor).ToArray());

		Run("click Panel");
		// The dump output lists the open popup on its own line.
		Assert.Contains("popup: " + NOTICE + "\n", Run("dump"));
		Run("click " + NOTICE + "/Check");
		Assert.NotNull(GameObject.Find(NOTICE + "/Uncheck"));
		// Clicking Check swaps it for Uncheck, which shows the tick.
		Assert.Null(GameObject.Find(NOTICE + "/Check"));
		Run("click " + NOTICE + "/Agree");
		Assert.Null(GameObject.Find(NOTICE));
		// Agreeing while ticked turns the notice off.
		Assert.False(club.showNotice);

		Run("click Panel");
		Assert.Null(GameObject.Find(NOTICE));

		Run("click Back");
		// Waits up to five seconds for the MainMenu scene to finish loading.
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "MainMenu", 5f));

		// The choice is saved.
		Restart();
		Run("scene fightclub", "click Panel");
		Assert.Null(GameObject.Find(NOTICE));
	}

	// ---- Rules they rest on ----

	[Fact]
	public void TheLeaderCannotBeBenchedAndAFullTeamTakesNoMorePicks()
	{
		pdata.AddMember(NewMinion(1));
		OpenEditTeam();

		// Member0 is the leader, so that click leaves it in the team. Member4 cannot join because
		// the team is still full.
		Run("click Member0", "click Member4");

		Assert.Equal(Localization.Get("TeamMemberIn"), Label(EDIT_TEAM + "Members/Member0/Status"));
		Assert.Equal(Localization.Get("TeamMemberOut"), Label(EDIT_TEAM + "Members/Member4/Status"));
		Assert.Equal("4/4", Label(EDIT_TEAM + "TeamCount"));
	}

	[Fact]
	public void ATeamLeftShortIsNotSavedAndCloseDropsThePicks()
	{
		pdata.AddMember(NewMinion(1));
		MainMenuManager menu = OpenEditTeam();
		string[] team = pdata.kTeamMembers.ToArray();
		MainMenuManager.MainMenuCharacter model = menu.mainMenuCharacters[0];

		// Save is pressed with only three fighters, so nothing is stored.
		Run("click Member2", "click " + EDIT_TEAM + "Save");
		Assert.Equal("3/4", Label(EDIT_TEAM + "TeamCount"));
		Run("click " + EDIT_TEAM + "Close", "wait 1");

		Assert.Equal(team, pdata.kTeamMembers.ToArray());
		// Close drops the picks and leaves the menu's model objects untouched, so the same
		// instance is still in place.
		Assert.Same(model, menu.mainMenuCharacters[0]);
		Run("click UpgradesPopup/EditTeam", "wait 1");
		// Reopening the popup shows the stored full team again.
		Assert.Equal("4/4", Label(EDIT_TEAM + "TeamCount"));
	}

	[Fact]
	public void SaveKeepsThePopupOpenWithTheNewOrderAndCloseThenReloads()
	{
		CharacterData fifth = NewMinion(1);
		pdata.AddMember(fifth);
		MainMenuManager menu = OpenEditTeam();

		// Swaps member 3 out for the fifth member, then saves.
		Run("click Member3", "click Member4", "click " + EDIT_TEAM + "Save");

		Assert.Equal(fifth.uid, pdata.kTeamMembers[3]);
		Assert.True(TeamManager.instance.hasBeenSaved);
		Assert.Equal(fifth.userName, Label(EDIT_TEAM + "Members/Member3/Name"));
		Assert.Equal(Localization.Get("TeamMemberIn"), Label(EDIT_TEAM + "Members/Member3/Status"));
		// Save does not reload the menu's models; the Close at the next step does.
		Assert.DoesNotContain(menu.mainMenuCharacters, c => c.cdata == fifth);

		Run("click " + EDIT_TEAM + "Close", "wait 1");
		Assert.Contains(menu.mainMenuCharacters, c => c.cdata == fifth);
	}

	[Fact]
	public void UpgradeFromEditTeamShowsTheMemberLastClicked()
	{
		OpenEditTeam();
		CharacterData member = pdata.GetMember(2);

		// Member2 is the last member clicked, so Upgrade opens the stats upgrade for that member.
		Run("click Member2", "click " + EDIT_TEAM + "Upgrade", "wait 1");

		Assert.Same(member, TeamManager.instance.lastSelectedMember.cdata);
		Assert.Same(member, StatsUpgradeController.instance.currentCharacter);
	}

	[Fact]
	public void CancelLeavesTheNoticeShowing()
	{
		// Ticks the box, then cancels the notice.
		Run("scene fightclub", "click Panel", "click " + NOTICE + "/Check", "click " + NOTICE + "/Cancel");

		Assert.Null(GameObject.Find(NOTICE));
		// Cancel closes the notice but leaves it switched on.
		Assert.True(FightClubManager.instance.showNotice);
		Run("click Panel");
		Assert.NotNull(GameObject.Find(NOTICE));
		// The unsaved tick was dropped: the notice opens unticked.
		Assert.NotNull(GameObject.Find(NOTICE + "/Check"));
	}
}
