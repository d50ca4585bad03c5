/*
 * Reads a comma-separated text asset from Resources, skips its first line and any empty lines, and
 * groups each row into two tables keyed by the model name in column 0. One table holds default
 * recipes built from columns 1 to 3, and the other holds base-mesh recipes built from columns 1, 4
 * and 5. Loading happens in the private constructor, so it runs when the singleton accessor is
 * first read. Lookups scan a model's list for a matching slot number, or log an error and return
 * null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UMACharacterRecipeListingData
{
	private const string UMA_CHARACTER_SETUP_PATH = "TextAssets/UMACharacterRecipeListing"; // Inside Resources

	/// <summary>
	/// Each list keeps rows in file order; when slot numbers repeat, lookups return the earliest
	/// row.
	/// </summary>
	private Dictionary<string,List<UMACharacterSlotRecipe>> defaultRecipes = new Dictionary<string,List<UMACharacterSlotRecipe>>();
	private Dictionary<string,List<UMACharacterSlotRecipe>> baseMeshRecipes = new Dictionary<string,List<UMACharacterSlotRecipe>>();

	private UMACharacterRecipeListingData()
	{
		Initialize ();
	}

	private static UMACharacterRecipeListingData _instance = null;
	public static UMACharacterRecipeListingData instance {
		// A setter that stores null makes the next read rebuild the instance and reload the asset.
		get{ return (_instance == null) ? _instance = new UMACharacterRecipeListingData () : _instance;	}
		set { _instance = value; }
	}

	private void Initialize ()
	{
        string[] lines = (Resources.Load(UMA_CHARACTER_SETUP_PATH) as TextAsset).text.Split('\n');
        // Index 0 is the header row.
        for(int lineIndex=1; lineIndex < lines.Length; lineIndex++)
        {
            if (string.IsNullOrEmpty(lines[lineIndex])) continue;

            string[] cells = lines[lineIndex].Split(',');

            // For example, the row "A,2,S,O,MS,MO" adds (2, S, O) here and (2, MS, MO) below, both
            // under "A"; a non-numeric column 1 makes int.Parse throw.
            UMACharacterSlotRecipe defaultRecipe = new UMACharacterSlotRecipe(int.Parse(cells[1]), cells[2], cells[3]);
            if(defaultRecipes.ContainsKey(cells[0]))
            {
                defaultRecipes[cells[0]].Add(defaultRecipe);
            }
            else
            {
                List<UMACharacterSlotRecipe> recipeList = new List<UMACharacterSlotRecipe>();
                recipeList.Add(defaultRecipe);
                defaultRecipes.Add(cells[0], recipeList);
            }
            UMACharacterSlotRecipe meshRecipe = new UMACharacterSlotRecipe(int.Parse(cells[1]), cells[4], cells[5]);
            if(baseMeshRecipes.ContainsKey(cells[0]))
            {
                baseMeshRecipes[cells[0]].Add(meshRecipe);
            }
            else
            {
                List<UMACharacterSlotRecipe> recipeList = new List<UMACharacterSlotRecipe>();
                recipeList.Add(meshRecipe);
                baseMeshRecipes.Add(cells[0], recipeList);
            }
        }
	}

	/// <summary>
	/// Linear search over the model's list; null means the model or slot was missing.
	/// </summary>
	public UMACharacterSlotRecipe GetDefaultSlotRecipe (string modelName, int slotNumber)
	{
		if (defaultRecipes.ContainsKey (modelName)) {
			for (int i = 0; i < defaultRecipes [modelName].Count; i++) {
				if(defaultRecipes [modelName][i].slotNumber == slotNumber){
					return defaultRecipes [modelName][i];
				}
			}
			Debug.LogError("Default Slot number " + slotNumber + " not found" );
			return null;
		} else {
			Debug.LogError("Default Model name " + modelName + " not found" );
			return null;
		}
	}
	public UMACharacterSlotRecipe GetBaseMeshSlotRecipe (string modelName, int slotNumber)
	{
		if (baseMeshRecipes.ContainsKey (modelName)) {
			for (int i = 0; i < baseMeshRecipes [modelName].Count; i++) {
				if(baseMeshRecipes [modelName][i].slotNumber == slotNumber){
					return baseMeshRecipes [modelName][i];
				}
			}
			Debug.LogError("Base Slot number " + slotNumber + " not found" );
			return null;
		} else {
			Debug.LogError("Base Model name " + modelName + " not found" );
			return null;
		}
	}
}

/// <summary>
/// One slot entry holding a slot number with its slot and overlay names.
/// </summary>
public class UMACharacterSlotRecipe
{
	public int slotNumber;
	public string slotName;
	public string overlayName;

    public UMACharacterSlotRecipe(int slotNumber, string slotName, string overlayName)
	{
		this.slotNumber = slotNumber;
		this.slotName = slotName;
		this.overlayName = overlayName;
	}
}
