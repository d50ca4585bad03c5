/*
 * Builds UMA characters in a bare scene and checks what the menu and battle scenes rely on: tap
 * rays hit menu characters, battle bodies carry tags, layers and joints on their bones, worn
 * pieces show as material names, and complete outfit sets raise set flags. Every building test
 * calls NewMaker first; it adds the UMAMakerLegacy object and a camera tagged MainCamera so
 * Camera.main finds it. Menu characters are finished by stepping their setup coroutine one frame
 * per step. The exercise dummy is instead checked in its own scene.
 */
using System.Collections;
using System.Linq;
using RootMotion.FinalIK;
using RootMotion.FinalIK.Demos;
using UnityEngine;
using Xunit;

// UMA characters built by UMAMakerLegacy, dressed, made tappable, given battle bodies,
// and the exercise dummy.
public class UmaTests : GameTest
{
	/// <summary>
	/// Path from a character's root to its hips bone, used by the battle and dummy checks.
	/// </summary>
	const string HIPS = "Root/Global/Position/Hips";

	// A scene with a camera looking at the origin and the maker, as the menu and battle scenes have.
	static UMAMakerLegacy NewMaker()
	{
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		// A new camera faces +z, so from (0, 1, -5) it looks toward the origin where characters
		// stand.
		camera.transform.position = new Vector3(0f, 1f, -5f);
		return new GameObject("UMAKit Legacy", typeof(UMAMakerLegacy)).GetComponent<UMAMakerLegacy>();
	}

	// A main-menu character, built and set up the way MainMenuManager.LoadModels does it.
	static GameObject NewMenuCharacter(CharacterData cdata)
	{
		GameObject go = CharacterListingData.instance.InstantiateMainMenuUMACharacter(cdata);
		IEnumerator setup = CharacterListingData.instance.SetupMainMenuUMACharacter(go, cdata);
		// Each MoveNext runs the coroutine to its next yield and PlayerLoop.Frame advances a
		// frame, so the setup has finished before the character is returned.
		while (setup.MoveNext())
			PlayerLoop.Frame();
		return go;
	}

	static CharacterData NewCharacter(string modelName)
	{
		return CharacterListingData.instance.CreateRandomEnemyCharacter(modelName, 1);
	}

	// Puts each item in the player's inventory and on the character.
	static void Wear(CharacterData cdata, params string[] itemIds)
	{
		PlayerDataController pdata = PlayerDataController.instance;
		foreach (string itemId in itemIds)
		{
			pdata.AddItemToInventory(itemId);
			// The entry just added is taken as the last one holding this item id, so wearing the
			// same id twice uses the newest copy.
			string key = pdata.inventory.Last(kv => kv.Value == itemId).Key;
			cdata.SetItem(ItemListingData.instance.GetSpecificItem(itemId).type, key);
		}
	}

	static string[] Worn(GameObject character)
	{
		// Each slot shows as one material, named after the item id or, for an untouched slot,
		// model_slot, in the order headgear, upper body, lower body, footgear, handgear,
		// accessory.
		return character.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials.Select(m => m.name).ToArray();
	}

	[Fact]
	public void MenuCharacterIsHitByATapRay()
	{
		NewMaker();
		GameObject go = NewMenuCharacter(NewCharacter("Alex"));
		go.transform.position = new Vector3(0.5f, 0f, 0f);

		// MainMenuManager.ChangeFocus: the world ray through the tap, layer 16 only.
		Vector3 tap = Camera.main.WorldToScreenPoint(go.transform.position + Vector3.up);
		RaycastHit hit;
		// 1 << 16 is the mask 65536, so only colliders on layer 16 can be hit, at any distance.
		Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(tap), out hit, Mathf.Infinity, 1 << 16));
		Assert.Same(go.transform, hit.transform);
		Assert.True(hit.transform.CompareTag("Player"));
		// With nothing worn, every slot keeps the model's default piece.
		Assert.Equal(new[] { "Alex_Headgear", "Alex_UpperBody", "Alex_LowerBody", "Alex_Footgear", "Alex_Handgear", "Alex_Accessory" }, Worn(go));
	}

	[Fact]
	public void BattleCharactersHaveTheirCollidersOnPlayerAndEnemyLayers()
	{
		UMAMakerLegacy maker = NewMaker();
		GameObject player = maker.CreateCharacter(NewCharacter("Tyler"));
		// CreateCharacter only builds the body; dressing it through an UMACharacterGameScene gives
		// it the battle setup checked below.
		maker.DressCharacter(player.AddComponent<UMACharacterGameScene>(), NewCharacter("Tyler"));
		GameObject enemy = maker.CreateCharacter(NewCharacter("MinionMale1"));
		enemy.name = "Enemy1";
		maker.DressCharacter(enemy.AddComponent<UMACharacterGameScene>(), NewCharacter("MinionMale1"));
		// One frame lets the dressing take effect before tags and layers are read.
		PlayerLoop.Frame();

		Assert.Equal("Player", player.tag);
		Assert.Equal(12, player.layer);
		Assert.Equal("Enemy", enemy.tag);
		Assert.Equal(13, enemy.layer);
		// Each side lists the layers expected on its limb colliders, its striking fist and foot
		// colliders and its chest receiver; the Root and LowerBack layers are the same for both
		// sides.
		foreach (var side in new[] { new { go = player, limb = 9, sender = 20, receiver = 18 }, new { go = enemy, limb = 15, sender = 19, receiver = 17 } })
		{
			Transform hips = side.go.transform.Find(HIPS);
			Assert.Equal(28, side.go.transform.Find("Root").gameObject.layer);
			Assert.Equal(22, hips.Find("LowerBack").gameObject.layer);
			Assert.Equal(side.receiver, hips.Find("LowerBack/Spine/ChestReceiver+Player").gameObject.layer);
			Assert.Equal(side.sender, hips.Find("LowerBack/Spine/Spine1/RightShoulder/RightArm/RightForeArm/RightHand/RightFistCollider").gameObject.layer);
			Assert.Equal(side.sender, hips.Find("LeftUpLeg/LeftLeg/LeftFoot/LeftFootCollider").gameObject.layer);
			Assert.Equal(side.limb, hips.Find("LowerBack/Spine/Spine1/LeftShoulder/LeftArm/LeftBicepCollider").gameObject.layer);
			Assert.Equal(side.limb, hips.Find("RightUpLeg/RightLeg/RightLowerLegCollider").gameObject.layer);
			Assert.NotNull(hips.Find("RightUpLeg/RightLeg").GetComponent<CharacterJoint>());
			// The elbows twist about the same axis.
			Transform spine1 = hips.Find("LowerBack/Spine/Spine1");
			Assert.Equal(spine1.Find("RightShoulder/RightArm/RightForeArm").GetComponent<CharacterJoint>().axis, spine1.Find("LeftShoulder/LeftArm/LeftForeArm").GetComponent<CharacterJoint>().axis);
		}
	}

	[Fact]
	public void WearingAllFourMechaBugmanPiecesSetsTheCyborgFlag()
	{
		NewMaker();
		CharacterData cdata = NewCharacter("Alex");
		// One piece each for headgear, upper body, lower body and footgear, all ending in 0010;
		// handgear and accessory stay at their defaults.
		Wear(cdata, "HG0010", "UB0010", "LB0010", "FG0010");
		GameObject go = NewMenuCharacter(cdata);

		UMACharacterMainMenu character = go.GetComponent<UMACharacterMainMenu>();
		Assert.True(character.isCyborgSetEquipped);
		Assert.Equal(new[] { "HG0010", "UB0010", "LB0010", "FG0010", "Alex_Handgear", "Alex_Accessory" }, Worn(go));

		// Another full set takes the flag over.
		Wear(cdata, "HG0011", "UB0011", "LB0011", "FG0011");
		// Called after Wear so the flags reflect the new pieces: the 0011 set is now complete and
		// the 0010 set no longer is.
		character.CheckEquippedSet();
		Assert.True(character.isWolverineSetEquipped);
		Assert.False(character.isCyborgSetEquipped);
	}

	[Fact]
	public void ExerciseDummyPointsItsIkAndHitPointsAtItsOwnBones()
	{
		// The 0.1 s wait lets the exercise scene start before the dummy is looked up by name.
		Run("scene exercise", "wait 0.1");

		GameObject dummy = GameObject.Find("ExerciseDummy");
		Transform hips = dummy.transform.Find(HIPS);
		FullBodyBipedIK ik = dummy.GetComponent<FullBodyBipedIK>();
		HitReaction hitReaction = dummy.GetComponent<HitReaction>();
		Assert.NotNull(dummy.GetComponent<ExerciseDummyController>());
		Assert.Same(ik, hitReaction.ik);
		Assert.Same(hips, ik.references.pelvis);
		Assert.Same(hips.Find("LowerBack/Spine/Spine1/Neck/Head"), ik.references.head);
		Assert.Same(hips.Find("LowerBack/Spine/Spine1/Neck/Head"), hitReaction.hitPoints[0].transform);
		// The last of the 12 hit points, index 11, has LowerBack as its third bone link.
		Assert.Same(hips.Find("LowerBack"), hitReaction.hitPoints[11].boneLinks[2].transform);
		Assert.Equal(12, hitReaction.hitPoints.Length);
		Assert.Equal(2f, dummy.GetComponent<CapsuleCollider>().height);
		Assert.NotNull(dummy.GetComponent<Rigidbody>());
	}

	[Fact]
	public void DraculaCountsWithoutHeadgear()
	{
		NewMaker();
		CharacterData cdata = NewCharacter("Alex");
		// Only upper body, lower body and footgear are worn; Alex's default headgear stays on.
		Wear(cdata, "UB0013", "LB0013", "FG0013");
		GameObject go = NewMenuCharacter(cdata);

		UMACharacterMainMenu character = go.GetComponent<UMACharacterMainMenu>();
		Assert.True(character.isDraculaSetEquipped);
		Assert.False(character.isCyborgSetEquipped);
	}

	[Fact]
	public void MixedPiecesSetNoFlag()
	{
		NewMaker();
		CharacterData cdata = NewCharacter("Alex");
		// FG0011 belongs to the other set, so neither set has all four pieces.
		Wear(cdata, "HG0010", "UB0010", "LB0010", "FG0011");
		GameObject go = NewMenuCharacter(cdata);

		UMACharacterMainMenu character = go.GetComponent<UMACharacterMainMenu>();
		Assert.False(character.isCyborgSetEquipped);
		Assert.False(character.isWolverineSetEquipped);
	}

	[Fact]
	public void UnequippingShowsTheBareBaseMesh()
	{
		NewMaker();
		GameObject go = NewMenuCharacter(NewCharacter("Jiro"));
		UMACharacter character = go.GetComponent<UMACharacter>();

		// Slot 0's default recipe is the headgear Jiro wears, so unequipping it leaves the base
		// headgear mesh.
		character.Unequip(UMACharacterRecipeListingData.instance.GetDefaultSlotRecipe("Jiro", 0), string.Empty);
		// A see-through overlay keeps a transparent shader.
		Material overlay = go.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials[0];
		overlay.shader = Shader.Find("UMA/TransparentTwoSided");
		Run("wait 0.1");

		Assert.Equal("Jiro_BaseHeadgear", Worn(go)[0]);
		// The shader read here is the legacy transparent one, not the UMA shader assigned above,
		// so it was replaced during the 0.1 s wait.
		Assert.Equal("Legacy Shaders/Transparent/Diffuse", overlay.shader.name);
	}

	[Fact]
	public void RemovingAPieceTheSlotDoesNotWearChangesNothing()
	{
		NewMaker();
		GameObject go = NewMenuCharacter(NewCharacter("Jiro"));
		UMACharacter character = go.GetComponent<UMACharacter>();

		// The recipe names HG0010, but Jiro wears his default headgear, so nothing matches and
		// slot 0 keeps Jiro_Headgear.
		character.Unequip(new UMACharacterSlotRecipe(0, "HG0010", "HG0010"), string.Empty);

		Assert.Equal("Jiro_Headgear", Worn(go)[0]);
	}

	[Fact]
	public void EquippingOverAPieceSwapsIt()
	{
		NewMaker();
		GameObject go = NewMenuCharacter(NewCharacter("Jiro"));
		UMACharacter character = go.GetComponent<UMACharacter>();

		// Equip is given the new slot 1 recipe and the recipe it replaces, Jiro's default upper
		// body; only slot 1 changes.
		character.Equip(new UMACharacterSlotRecipe(1, "UB0012", "UB0012"), string.Empty, UMACharacterRecipeListingData.instance.GetDefaultSlotRecipe("Jiro", 1), string.Empty);

		Assert.Equal(new[] { "Jiro_Headgear", "UB0012", "Jiro_LowerBody", "Jiro_Footgear", "Jiro_Handgear", "Jiro_Accessory" }, Worn(go));
	}

}
