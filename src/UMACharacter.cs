/*
 * Wraps a UMA avatar so game code can fetch its bone transforms, change worn clothing and detect
 * full costume sets. Components and bones are looked up on first use and cached in private fields.
 * Every equip or unequip goes through the shared UMAMakerLegacy instance with the character data
 * given to SetCharacterData, then starts a delayed coroutine that swaps the shaders on all child
 * materials. CheckEquippedSet reads the same character data to work out which set flag to raise,
 * so that data must be set before either path runs.
 */
using UnityEngine;
using System.Collections;
using UMA;

public class UMACharacter : MonoBehaviour {
	#region Protected/Private members
	protected RagdollManager ragdollManager = null;
	/// <summary>
	/// Stays null until SetCharacterData is called; CheckEquippedSet dereferences it directly and
	/// throws a NullReferenceException if it is still unset.
	/// </summary>
	protected CharacterData cdata = null;

	UMADynamicAvatar _umaDynamicAvatar = null;
	public UMADynamicAvatar umaDynamicAvatar {
		// The ?? test uses plain C# null, not Unity's overloaded null check, so a cached component
		// that was later destroyed is kept and not fetched again.
		get { return _umaDynamicAvatar ?? (_umaDynamicAvatar = gameObject.GetComponent<UMADynamicAvatar>()); }
	}

	UMAData _umaData = null;
	public UMAData umaData {
		get { return _umaData ?? (_umaData = gameObject.GetComponent<UMAData>()); }
	}
	#endregion

	#region Required Transforms
	Transform _root = null;
	protected Transform root {
		// Each bone getter below caches what transform.Find returns; a bone that is not found
		// gives null, so it is searched for again on every access.
		get { return _root ?? (_root = transform); }
	}
	Transform _hips = null;
	protected Transform hips {
		// Paths are relative to this object's transform and built on hipsPath. Changing hipsPath
		// only affects bones that have not been cached yet.
		get { return _hips ?? (_hips = transform.Find(hipsPath)); }
	}
	Transform _lowerBack = null;
	protected Transform lowerBack {
		get { return _lowerBack ?? (_lowerBack = transform.Find(hipsPath + "/LowerBack")); }
	}
	Transform _spine = null;
	protected Transform spine {
		get { return _spine ?? (_spine = transform.Find(hipsPath + "/LowerBack/Spine")); }
	}
	Transform _spine1 = null;
	protected Transform spine1 {
		get { return _spine1 ?? (_spine1 = transform.Find(hipsPath + "/LowerBack/Spine/Spine1")); }
	}
	Transform _neck = null;
	protected Transform neck {
		get { return _neck ?? (_neck = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/Neck")); }
	}
	Transform _head = null;
	protected Transform head {
		get { return _head ?? (_head = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/Neck/Head")); }
	}
	Transform _leftShoulder = null;
	protected Transform leftShoulder {
		get { return _leftShoulder ?? (_leftShoulder = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/LeftShoulder")); }
	}
	Transform _leftArm = null;
	protected Transform leftArm {
		get { return _leftArm ?? (_leftArm = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/LeftShoulder/LeftArm")); }
	}
	Transform _leftForeArm = null;
	protected Transform leftForeArm {
		get { return _leftForeArm ?? (_leftForeArm = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/LeftShoulder/LeftArm/LeftForeArm")); }
	}
	Transform _leftHand = null;
	protected Transform leftHand {
		get { return _leftHand ?? (_leftHand = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/LeftShoulder/LeftArm/LeftForeArm/LeftHand")); }
	}
	Transform _rightShoulder = null;
	protected Transform rightShoulder {
		get { return _rightShoulder ?? (_rightShoulder = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/RightShoulder")); }
	}
	Transform _rightArm = null;
	protected Transform rightArm {
		get { return _rightArm ?? (_rightArm = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/RightShoulder/RightArm")); }
	}
	Transform _rightForeArm = null;
	protected Transform rightForeArm {
		get { return _rightForeArm ?? (_rightForeArm = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/RightShoulder/RightArm/RightForeArm")); }
	}
	Transform _rightHand = null;
	protected Transform rightHand {
		get { return _rightHand ?? (_rightHand = transform.Find(hipsPath + "/LowerBack/Spine/Spine1/RightShoulder/RightArm/RightForeArm/RightHand")); }
	}
	Transform _leftUpLeg = null;
	protected Transform leftUpLeg {
		get { return _leftUpLeg ?? (_leftUpLeg = transform.Find(hipsPath + "/LeftUpLeg")); }
	}
	Transform _leftLeg = null;
	protected Transform leftLeg {
		get { return _leftLeg ?? (_leftLeg = transform.Find(hipsPath + "/LeftUpLeg/LeftLeg")); }
	}
	Transform _leftFoot = null;
	protected Transform leftFoot {
		get { return _leftFoot ?? (_leftFoot = transform.Find(hipsPath + "/LeftUpLeg/LeftLeg/LeftFoot")); }
	}
	Transform _rightUpLeg = null;
	protected Transform rightUpLeg {
		get { return _rightUpLeg ?? (_rightUpLeg = transform.Find(hipsPath + "/RightUpLeg")); }
	}
	Transform _rightLeg = null;
	protected Transform rightLeg {
		get { return _rightLeg ?? (_rightLeg = transform.Find(hipsPath + "/RightUpLeg/RightLeg")); }
	}
	Transform _rightFoot = null;
	protected Transform rightFoot {
		get { return _rightFoot ?? (_rightFoot = transform.Find(hipsPath + "/RightUpLeg/RightLeg/RightFoot")); }
	}

	/// <summary>
	/// The field initializer runs when the component is constructed, before any getter can read it.
	/// </summary>
	protected string hipsPath = "Root/Global/Position/Hips";
	#endregion

	#region Character Data
	/// <summary>
	/// Only stores the reference; the equip calls and CheckEquippedSet read it later.
	/// </summary>
	public void SetCharacterData(CharacterData cdata) {
		this.cdata = cdata;
	}
	#endregion

	#region Equip & Unequip
	/// <summary>
	/// The last argument matches the willUpdateAvatar flag of the Unequip overload, and true asks
	/// for the avatar update in this same call.
	/// </summary>
	public void Equip(UMACharacterSlotRecipe slotRecipe, string specialConditions) {
		UMAMakerLegacy.instance.SetCloth(umaDynamicAvatar, umaData, slotRecipe, cdata, specialConditions, true);
		StartCoroutine(ReassignShader(gameObject));
	}

	/// <summary>
	/// Removal passes false and the new piece passes true, so of the two calls only the second asks
	/// for the avatar update.
	/// </summary>
	public void Equip(UMACharacterSlotRecipe slotRecipe, string specialConditions, UMACharacterSlotRecipe oldSlotRecipe, string oldSpecialConditions) {
		UMAMakerLegacy.instance.RemoveCloth(umaDynamicAvatar, umaData, oldSlotRecipe, cdata, oldSpecialConditions, false);
		UMAMakerLegacy.instance.SetCloth(umaDynamicAvatar, umaData, slotRecipe, cdata, specialConditions, true);
		StartCoroutine(ReassignShader(gameObject));
	}

	public void Unequip(UMACharacterSlotRecipe slotRecipe, string specialConditions) {
		Unequip(slotRecipe, specialConditions, true);
		StartCoroutine(ReassignShader(gameObject));
	}

	/// <summary>
	/// Pass false for willUpdateAvatar to batch several removals before a call that does update.
	/// </summary>
	public void Unequip(UMACharacterSlotRecipe slotRecipe, string specialConditions, bool willUpdateAvatar) {
		UMAMakerLegacy.instance.RemoveCloth(umaDynamicAvatar, umaData, slotRecipe, cdata, specialConditions, willUpdateAvatar);
		StartCoroutine(ReassignShader(gameObject));
	}

	IEnumerator ReassignShader(GameObject umac) {
		// Two end-of-frame waits put the swap after the rest of this frame and the next. Only
		// renderers that exist after both waits are found.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// The search includes inactive children only if Unity's default for
		// GetComponentsInChildren does, and the loop edits shared materials, so every renderer
		// using the same material asset changes too.
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			foreach (Material mat in r.sharedMaterials) {
				// Only the two-sided transparent UMA shader maps to a transparent shader, and a
				// material it already mapped stays transparent; every other material gets the mobile
				// bumped shader. Shader.Find returns null if the
				// shader is not in the build.
				if (mat.shader.name == "UMA/TransparentTwoSided" || mat.shader.name == "Legacy Shaders/Transparent/Diffuse") {
					mat.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
				} else {
					mat.shader = Shader.Find("Mobile/Bumped Diffuse");
				}
			}
		}
	}
	#endregion

	#region Set Bonus
	/// <summary>
	/// Compared with the headgear or chest setID using string equality in CheckEquippedSet.
	/// </summary>
	private static string CYBORG_SET_ID = "PM0001";
	private static string WOLVERINE_SET_ID = "PM0002";
	private static string BATMAN_SET_ID = "PM0003";
	private static string DRACULA_SET_ID = "PM0004";
	private static string SANTA_SET_ID = "PM0005";

	/// <summary>
	/// These public fields are serialized, so they show up in the inspector. CheckEquippedSet
	/// rewrites them on each call.
	/// </summary>
	public bool isCyborgSetEquipped = false;
	public bool isWolverineSetEquipped = false;
	public bool isBatmanSetEquipped = false;
	public bool isDraculaSetEquipped = false;
	public bool isSantaSetEquipped = false;

	/// <summary>
	/// Clears every flag, then sets the one of the set worn now.
	/// </summary>
	public void CheckEquippedSet() {
		isCyborgSetEquipped = isWolverineSetEquipped = isBatmanSetEquipped = isDraculaSetEquipped = isSantaSetEquipped = false;
		// For each slot, the item ID stored on the character is passed with cdata.uid through the
		// item-character map to get the listing ID, and then the Item is fetched. A missing Item
		// is null.
		string itemID = cdata.GetItem (ItemType.Headgear);
		Item itemHeadgear = ItemListingData.instance.GetSpecificItem (PlayerDataController.instance.GetItemIDFromItemCharacterMap (itemID, cdata.uid));
		itemID = cdata.GetItem (ItemType.UpperBody);
		Item itemChest = ItemListingData.instance.GetSpecificItem (PlayerDataController.instance.GetItemIDFromItemCharacterMap (itemID, cdata.uid));
		itemID = cdata.GetItem (ItemType.LowerBody);
		Item itemPants = ItemListingData.instance.GetSpecificItem (PlayerDataController.instance.GetItemIDFromItemCharacterMap (itemID, cdata.uid));
		itemID = cdata.GetItem (ItemType.Footgear);
		Item itemFootgear =  ItemListingData.instance.GetSpecificItem (PlayerDataController.instance.GetItemIDFromItemCharacterMap (itemID, cdata.uid));

		// All four Items must exist, and CheckSet must accept their four setIDs, before any flag
		// is chosen.
		if (itemHeadgear != null && itemChest != null && itemPants != null && itemFootgear != null &&
		    ItemListingData.instance.CheckSet (new string[] { itemHeadgear.setID, itemChest.setID, itemPants.setID, itemFootgear.setID })) {
			// The headgear's setID picks the flag. For example, if the check passes and the
			// headgear setID equals WOLVERINE_SET_ID, only isWolverineSetEquipped becomes true.
			// DRACULA_SET_ID is not tested in this chain.
			if(itemHeadgear.setID == CYBORG_SET_ID){
				isCyborgSetEquipped = true;
			}else if(itemHeadgear.setID == WOLVERINE_SET_ID){
				isWolverineSetEquipped = true;
			}else if(itemHeadgear.setID == BATMAN_SET_ID){
				isBatmanSetEquipped = true;
			}else if(itemHeadgear.setID == SANTA_SET_ID){
				isSantaSetEquipped = true;
			}
		}

		// Runs on its own after the four-piece check and ignores headgear. The Dracula set is
		// recognised when chest, pants and footgear pass CheckSet and the chest setID equals
		// DRACULA_SET_ID.
		if (itemChest != null && itemPants != null && itemFootgear != null &&
			ItemListingData.instance.CheckSet (new string[] { itemChest.setID, itemPants.setID, itemFootgear.setID }) && itemChest.setID == DRACULA_SET_ID) {
			isDraculaSetEquipped = true;
		}
	}
	#endregion
}
