using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The edit-team popup: an entry per gang member, in team order. The first GetActiveMembersCount
/// members fight, the leader always; tapping another member picks it to fight or benches it.
/// Saving lets each picked benched member take the place of a benched fighter, so the team stays
/// full: while fewer members are picked than it holds, nothing is saved. Tapping a member also
/// selects it for the upgrade panel opened from this popup.
/// </summary>
public class TeamManager : MonoBehaviour
{
	public static TeamManager instance { get; private set; }

	// Copied once for each member under memberGrid; the template itself stays inactive.
	public TeamMemberEntry memberTemplate;
	public Transform memberGrid;
	// Picked members out of the team's size, e.g. "3/4".
	public UILabel teamCountLabel;

	/// <summary>
	/// Set when a saved change moved members in or out of the team, until the menu reloads its
	/// models.
	/// </summary>
	public bool hasBeenSaved { get; set; }

	public TeamMemberEntry lastSelectedMember { get; private set; }

	private List<TeamMemberEntry> entries = new List<TeamMemberEntry>();

	private PlayerDataController _pdataController;
	protected PlayerDataController pdataController { get { return _pdataController ?? (_pdataController = PlayerDataController.instance); } }

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		ShowMembers();
	}

	/// <summary>
	/// The Save button: saves the picks when the team is full and shows the team in its new order.
	/// </summary>
	public void SaveChanges()
	{
		if (Commit()) {
			ShowMembers();
		}
	}

	/// <summary>
	/// On closing: saves the picks when the team is full; otherwise they are dropped, and the popup
	/// shows the saved team when it opens again.
	/// </summary>
	public void Save()
	{
		Commit();
	}

	/// <summary>
	/// The leader is only selected; a fighter is benched; a benched member is picked while the
	/// team has room.
	/// </summary>
	public void OnClickMember(TeamMemberEntry entry)
	{
		lastSelectedMember = entry;
		if (entry == entries[0]) {
			return;
		}
		if (!entry.isPicked && PickedCount() >= pdataController.GetActiveMembersCount) {
			return;
		}
		entry.isPicked = !entry.isPicked;
		UpdateTeamCount();
	}

	/// <summary>
	/// Swaps each benched fighter with a picked benched member. False when the counts differ (the
	/// team is not full): then nothing is saved.
	/// </summary>
	bool Commit()
	{
		int activeCount = pdataController.GetActiveMembersCount;
		List<int> benched = new List<int>();
		List<int> called = new List<int>();
		for (int i = 0; i < entries.Count; i++) {
			if (i < activeCount && !entries[i].isPicked) {
				benched.Add(i);
			} else if (i >= activeCount && entries[i].isPicked) {
				called.Add(i);
			}
		}
		if (benched.Count != called.Count) {
			return false;
		}
		for (int i = 0; i < benched.Count; i++) {
			pdataController.SwapMembers(benched[i], called[i]);
		}
		if (benched.Count > 0) {
			hasBeenSaved = true;
		}
		return true;
	}

	void ShowMembers()
	{
		for (int i = 0; i < entries.Count; i++) {
			// Off at once, so a new entry's name finds only the new entry.
			entries[i].gameObject.SetActive(false);
			Destroy(entries[i].gameObject);
		}
		entries.Clear();

		int activeCount = pdataController.GetActiveMembersCount;
		for (int i = 0; i < pdataController.kTeamMembers.Count; i++) {
			TeamMemberEntry entry = Instantiate(memberTemplate);
			entry.gameObject.name = "Member" + i;
			entry.transform.SetParent(memberGrid);
			entry.gameObject.SetActive(true);
			entry.SetMember(pdataController.GetMember(i), i < activeCount);
			entries.Add(entry);
		}
		lastSelectedMember = entries.Count > 0 ? entries[0] : null;
		UpdateTeamCount();
	}

	int PickedCount()
	{
		return entries.FindAll(e => e.isPicked).Count;
	}

	void UpdateTeamCount()
	{
		teamCountLabel.text = PickedCount() + "/" + pdataController.GetActiveMembersCount;
	}
}
