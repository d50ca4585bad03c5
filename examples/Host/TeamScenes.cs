using UnityEngine;
using static Scenes;

// The main menu's edit-team popup (TeamManager: an entry MemberN per gang member in team order, N
// from 0 = the leader; clicking one picks or benches it) and new-troops popup (NewTroopsManager: an
// entry TroopN per troop won, with its Recruit and Sell buttons), their MainMenuButtonScript buttons
// and the upgrade panel's EditTeam button; and the fight club scene.
public static class TeamScenes
{
	[ScenePart("mainmenu")]
	static void AddTeamPopups()
	{
		MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();

		// The upgrade panel opens the edit-team popup.
		MainMenuScene.MenuButton(menu.upgradesPanel, "EditTeam", MainMenuButtonScript.Buttons.EDIT_TEAM);

		GameObject editTeam = menu.editTeamPopUp ?? Popup("EditTeamPopUp");
		TeamManager team = editTeam.AddComponent<TeamManager>();
		team.teamCountLabel = Label(editTeam, "TeamCount");
		team.memberGrid = Child(editTeam, "Members").transform;
		GameObject memberTemplate = Child(editTeam, "MemberTemplate");
		memberTemplate.SetActive(false);
		memberTemplate.AddComponent<BoxCollider>();
		TeamMemberEntry entry = memberTemplate.AddComponent<TeamMemberEntry>();
		entry.nameLabel = Label(memberTemplate, "Name");
		entry.statusLabel = Label(memberTemplate, "Status");
		team.memberTemplate = entry;
		MainMenuScene.MenuButton(editTeam, "Save", MainMenuButtonScript.Buttons.SAVE_EDIT_TEAM);
		MainMenuScene.MenuButton(editTeam, "Close", MainMenuButtonScript.Buttons.CLOSE_EDIT_TEAM);
		MainMenuScene.MenuButton(editTeam, "NewTroops", MainMenuButtonScript.Buttons.NEW_TROOP);
		// Opens the upgrade panel on the member last clicked.
		MainMenuScene.MenuButton(editTeam, "Upgrade", MainMenuButtonScript.Buttons.UPGRADE);
		menu.editTeamPopUp = editTeam;

		GameObject newTroops = menu.newTroopsPopup ?? Popup("NewTroopsPopup");
		NewTroopsManager troops = newTroops.AddComponent<NewTroopsManager>();
		troops.troopGrid = Child(newTroops, "Troops").transform;
		GameObject troopTemplate = Child(newTroops, "TroopTemplate");
		troopTemplate.SetActive(false);
		NewTroop troop = troopTemplate.AddComponent<NewTroop>();
		troop.name = Label(troopTemplate, "Name");
		troop.smallIcon = Child(troopTemplate, "Icon").AddComponent<UI2DSprite>();
		TroopButton(troop, "Recruit", NewTroopButton.Buttons.RECRUIT);
		TroopButton(troop, "Sell", NewTroopButton.Buttons.SELL);
		troops.troopTemplate = troop;
		MainMenuScene.MenuButton(newTroops, "Close", MainMenuButtonScript.Buttons.CLOSE_NEW_TROOP);
		menu.newTroopsPopup = newTroops;
	}

	// The fight club: Back, the three choices and the panel, and the notice the panel opens with its
	// check box (Check while the notice will show again, Uncheck once "don't show again" is ticked),
	// Agree and Cancel. Every button is routed by FightClubButtonScript on its name.
	[Scene("fightclub")]
	static void BuildFightClub()
	{
		GameObject root = new GameObject("FightClub");
		FightClubManager manager = root.AddComponent<FightClubManager>();
		FightClubButton(root, "Back");
		manager.buttons = new UIButton[3];
		for (int i = 0; i < manager.buttons.Length; i++)
			manager.buttons[i] = FightClubButton(root, "Button" + i).AddComponent<UIButton>();
		FightClubButton(root, "Panel");

		GameObject notice = Child(root, "NoticePopup");
		notice.SetActive(false);
		Label(notice, "Message").text = Localization.Get("FightClubNotice");
		manager.checkBox = FightClubButton(notice, "Check");
		manager.checkBox.AddComponent<UILabel>().text = Localization.Get("DontShowAgain");
		manager.uncheckBox = FightClubButton(notice, "Uncheck");
		manager.uncheckBox.AddComponent<UILabel>().text = Localization.Get("DontShowAgain");
		FightClubButton(notice, "Agree");
		FightClubButton(notice, "Cancel");
		manager.notice = notice;
	}

	static void TroopButton(NewTroop troop, string name, NewTroopButton.Buttons buttonID)
	{
		GameObject button = Child(troop.gameObject, name);
		button.AddComponent<BoxCollider>();
		NewTroopButton script = button.AddComponent<NewTroopButton>();
		script.buttonID = buttonID;
		script.troop = troop;
	}

	static GameObject FightClubButton(GameObject parent, string name)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		button.AddComponent<FightClubButtonScript>();
		return button;
	}
}
