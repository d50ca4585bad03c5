using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton that reads the stage listing once, on first access of instance. Row i
/// (after the header) is the stage played at PlayerDataController.stageLevel i.
/// </summary>
public class StageListingData
{
	private const string STAGE_LISTING_PATH = "TextAssets/StageListing"; // Inside Resources

	private List<Stage> stages = new List<Stage>();

	private StageListingData()
	{
		Initialize();
	}

	private static StageListingData _instance = null;
	public static StageListingData instance {
		get { return _instance ?? (_instance = new StageListingData()); }
		// Assigning null makes the next get read the listing again.
		set { _instance = value; }
	}

	private void Initialize()
	{
		string[] lines = (Resources.Load(STAGE_LISTING_PATH) as TextAsset).text.Split('\n');
		// Row 0 is the header.
		for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++)
		{
			if (string.IsNullOrEmpty(lines[lineIndex])) continue;

			stages.Add(new Stage(lines[lineIndex].Split(',')));
		}
	}

	public int stageCount { get { return stages.Count; } }

	/// <summary>
	/// The stage at the player's stage level, or null when that level has no stage.
	/// </summary>
	public Stage GetCurrentStage()
	{
		int stageLevel = PlayerDataController.instance.stageLevel;
		return stageLevel >= 0 && stageLevel < stages.Count ? stages[stageLevel] : null;
	}
}
