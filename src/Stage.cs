using System;
using System.Globalization;

/// <summary>
/// One row of StageListing: the battle scene to load, who is fought there and what a win gives.
/// </summary>
public class Stage
{
	public Stage(string[] cells)
	{
		sceneName = cells[0];
		districtName = cells[1];
		stageName = cells[2];
		enemyCount = int.Parse(cells[3], CultureInfo.InvariantCulture);
		isLeader = bool.Parse(cells[4]);
		areaIndex = int.Parse(cells[5], CultureInfo.InvariantCulture);
		period = cells[6];
		gangModelName = cells[7];
		enemyLevel = int.Parse(cells[8], CultureInfo.InvariantCulture);
		xp = float.Parse(cells[9], CultureInfo.InvariantCulture);
		cash = int.Parse(cells[10], CultureInfo.InvariantCulture);
	}

	public string sceneName { get; private set; }
	// Typed by IntroSequenceManager when the stage starts.
	public string districtName { get; private set; }
	public string stageName { get; private set; }
	// Every enemy fought, the leader included; at least 1 (a wave brings one enemy or more).
	public int enemyCount { get; private set; }
	// The last enemy is the rival gang's leader, and the last wave brings him in.
	public bool isLeader { get; private set; }
	// District index; enemies grow 5 % stronger per area.
	public int areaIndex { get; private set; }
	// The ambience's average-period key (a header of AmbienceListing after its '-').
	public string period { get; private set; }
	// Model of the rival gang's leader; the other enemies are minions of that gang.
	public string gangModelName { get; private set; }
	public int enemyLevel { get; private set; }
	// Given to every fighter of the team on a win, with the cash to the player.
	public float xp { get; private set; }
	public int cash { get; private set; }
}
