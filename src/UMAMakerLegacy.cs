using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;

/// <summary>
/// The scene's character maker ("UMAKit Legacy"): builds a character's avatar and skeleton, dresses
/// it from its CharacterData, and puts clothes on or takes them off slot by slot. Each avatar's worn
/// slot recipes are kept here by slot number; updating an avatar regenerates its renderer's
/// materials, one per worn slot, named after the slot's overlay.
/// </summary>
public class UMAMakerLegacy : MonoBehaviour
{
	public static UMAMakerLegacy instance { get; private set; }

	/// <summary>Unity shader of a freshly generated UMA overlay material.</summary>
	const string UMA_SHADER = "UMA/Diffuse";

	Dictionary<UMADynamicAvatar, SortedDictionary<int, UMACharacterSlotRecipe>> _wornSlots = new Dictionary<UMADynamicAvatar, SortedDictionary<int, UMACharacterSlotRecipe>>();

	void Awake()
	{
		instance = this;
	}

	#region Cloth
	/// <summary>
	/// Puts the recipe on its slot, replacing what the slot wore.
	/// </summary>
	public void SetCloth(UMADynamicAvatar avatar, UMAData umaData, UMACharacterSlotRecipe slotRecipe, CharacterData cdata, string specialConditions, bool willUpdateAvatar)
	{
		WornSlots(avatar)[slotRecipe.slotNumber] = slotRecipe;
		if (willUpdateAvatar)
			UpdateAvatar(avatar);
	}

	/// <summary>
	/// Takes the recipe off its slot if the slot wears it: the model's bare base mesh for that slot
	/// shows again (nothing, if the model has none).
	/// </summary>
	public void RemoveCloth(UMADynamicAvatar avatar, UMAData umaData, UMACharacterSlotRecipe slotRecipe, CharacterData cdata, string specialConditions, bool willUpdateAvatar)
	{
		SortedDictionary<int, UMACharacterSlotRecipe> slots = WornSlots(avatar);
		UMACharacterSlotRecipe worn;
		if (slots.TryGetValue(slotRecipe.slotNumber, out worn) && worn.slotName == slotRecipe.slotName && worn.overlayName == slotRecipe.overlayName)
		{
			UMACharacterSlotRecipe baseMesh = UMACharacterRecipeListingData.instance.GetBaseMeshSlotRecipe(cdata.modelName, slotRecipe.slotNumber);
			if (baseMesh != null)
				slots[slotRecipe.slotNumber] = baseMesh;
			else
				slots.Remove(slotRecipe.slotNumber);
		}
		if (willUpdateAvatar)
			UpdateAvatar(avatar);
	}

	SortedDictionary<int, UMACharacterSlotRecipe> WornSlots(UMADynamicAvatar avatar)
	{
		SortedDictionary<int, UMACharacterSlotRecipe> slots;
		if (!_wornSlots.TryGetValue(avatar, out slots))
		{
			// Destroyed avatars are forgotten when a new one comes.
			foreach (UMADynamicAvatar gone in new List<UMADynamicAvatar>(_wornSlots.Keys))
			{
				if (gone == null)
					_wornSlots.Remove(gone);
			}
			slots = new SortedDictionary<int, UMACharacterSlotRecipe>();
			_wornSlots.Add(avatar, slots);
		}
		return slots;
	}

	/// <summary>
	/// Rebuilds the avatar's look from its worn slots.
	/// </summary>
	void UpdateAvatar(UMADynamicAvatar avatar)
	{
		List<Material> materials = new List<Material>();
		foreach (UMACharacterSlotRecipe recipe in WornSlots(avatar).Values)
		{
			Material material = new Material(Shader.Find(UMA_SHADER));
			material.name = recipe.overlayName;
			materials.Add(material);
		}
		avatar.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials = materials.ToArray();
	}
	#endregion

	#region Assets
	/// <summary>
	/// The slot recipes are plain data in Resources here, so they are ready as soon as the listing
	/// is read: nothing to wait for.
	/// </summary>
	public IEnumerator LoadRequiredAssets(CharacterData cdata, bool flag)
	{
		UMACharacterRecipeListingData listing = UMACharacterRecipeListingData.instance;
		yield break;
	}
	#endregion

	#region Character
	/// <summary>
	/// A new character named after cdata: avatar, UMA data, animator, one skinned renderer and the
	/// skeleton UMACharacter's bone paths name, standing at the origin facing +z (hips 1 m up).
	/// </summary>
	public GameObject CreateCharacter(CharacterData cdata)
	{
		GameObject character = new GameObject(cdata.characterName, typeof(UMADynamicAvatar), typeof(UMAData), typeof(Animator));

		Transform position = Bone(Bone(Bone(character.transform, "Root", 0, 0, 0), "Global", 0, 0, 0), "Position", 0, 0, 0);
		Transform hips = Bone(position, "Hips", 0, 1f, 0);
		Transform spine1 = Bone(Bone(Bone(hips, "LowerBack", 0, 0.1f, 0), "Spine", 0, 0.15f, 0), "Spine1", 0, 0.15f, 0);
		Bone(Bone(spine1, "Neck", 0, 0.2f, 0), "Head", 0, 0.1f, 0);
		Arm(spine1, "Left", -1);
		Arm(spine1, "Right", 1);
		Leg(hips, "Left", -1);
		Leg(hips, "Right", 1);

		new GameObject("UMARenderer", typeof(SkinnedMeshRenderer)).transform.SetParent(character.transform, false);
		return character;
	}

	/// <summary>Shoulder, arm, forearm and hand in a T-pose; side -1 is the character's left.</summary>
	static void Arm(Transform spine1, string side, float x)
	{
		Bone(Bone(Bone(Bone(spine1, side + "Shoulder", x * 0.08f, 0.12f, 0), side + "Arm", x * 0.1f, 0, 0), side + "ForeArm", x * 0.28f, 0, 0), side + "Hand", x * 0.26f, 0, 0);
	}

	/// <summary>Up-leg, leg and foot, down to the ground.</summary>
	static void Leg(Transform hips, string side, float x)
	{
		Bone(Bone(Bone(hips, side + "UpLeg", x * 0.1f, -0.05f, 0), side + "Leg", 0, -0.45f, 0), side + "Foot", 0, -0.42f, 0);
	}

	static Transform Bone(Transform parent, string name, float x, float y, float z)
	{
		Transform bone = new GameObject(name).transform;
		bone.SetParent(parent, false);
		bone.localPosition = new Vector3(x, y, z);
		return bone;
	}

	/// <summary>
	/// Gives the character its data, then dresses each slot of its item map: the equipped item's
	/// recipe (slot and overlay named after the item id), or the model's default recipe for that
	/// slot when nothing is equipped there. Set bonuses are checked last.
	/// </summary>
	public void DressCharacter(UMACharacter character, CharacterData cdata)
	{
		character.SetCharacterData(cdata);
		foreach (KeyValuePair<string, string> slot in cdata.itemMap)
		{
			int slotNumber = (int)Enum.Parse(typeof(ItemType), slot.Key);
			UMACharacterSlotRecipe recipe = ItemRecipe(slotNumber, slot.Value, cdata) ?? cdata.GetDefaultOnSlot(slotNumber);
			// A slot the model has no recipe for stays bare (the listing has logged it).
			if (recipe != null)
				character.Equip(recipe, string.Empty);
		}
		character.CheckEquippedSet();
	}

	static UMACharacterSlotRecipe ItemRecipe(int slotNumber, string inventoryId, CharacterData cdata)
	{
		if (inventoryId == "Default")
			return null;
		Item item = ItemListingData.instance.GetSpecificItem(PlayerDataController.instance.GetItemIDFromItemCharacterMap(inventoryId, cdata.uid));
		return item == null ? null : new UMACharacterSlotRecipe(slotNumber, item.id, item.id);
	}
	#endregion
}
