/*
 * Builds a physics rig on a character at run time, one frame after it starts: hit volumes on
 * chest, limbs, fists and feet, a rigidbody and collider on the root and on each main bone,
 * character joints that chain the bones, and finally layers and a tag chosen by whether the
 * object's name contains "enemy". The steps run in a fixed order because each one reads what the
 * one before it made. Bones are found by path under hipsPath, so the skeleton must already exist
 * with exactly these child names. Every step adds components, so running it twice on one character
 * stacks duplicates.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Adds the run-time rig-building steps to an UMACharacter. It uses the bone transforms and
/// hipsPath that it reads but does not declare here.
/// </summary>
public class UMACharacterGameScene : UMACharacter
{
	#region Start

	/// <summary>
	/// Runs as a Unity coroutine, so setup is put off rather than done as the component starts.
	/// </summary>
	private IEnumerator Start()
	{
		// Waits until the end of the first frame so the bones found below by path are in place
		// before any of them is read.
		yield return new WaitForEndOfFrame();
		SetupCharacter ();
	}

	#endregion

	#region Setup Character

	/// <summary>
	/// The four steps are not independent. SetJoints finds each joint's connected body by walking
	/// up to a Rigidbody, so it must follow SetRigidbodiesAndColliders. SetLayers finds colliders
	/// by the names given in SetReceiverAndSenderColliders and overwrites layers set in earlier
	/// steps, so it must come last.
	/// </summary>
	private void SetupCharacter()
	{
		SetReceiverAndSenderColliders ();
		SetRigidbodiesAndColliders ();
		SetJoints ();
		SetLayers ();
	}

	/// <summary>
	/// Sets the final layers and the tag. It overwrites the root layer set in
	/// SetRigidbodiesAndColliders and, for an enemy, the collider layers set in
	/// SetReceiverAndSenderColliders. Bones are found by path, and transform.Find returns null for
	/// a missing path, so reading .gameObject on it then throws.
	/// </summary>
	private void SetLayers()
	{
		GameObject rootBone = transform.Find ("Root").gameObject;
		rootBone.layer = 28;

		GameObject lowerBackBone = transform.Find (hipsPath + "/LowerBack").gameObject;
		lowerBackBone.layer = 22;

		// The check ignores case. For example, "Enemy_02" lowercases to "enemy_02", contains
		// "enemy", and so gets tag "Enemy" and layer 13, while "Hero" gets "Player" and 12.
		bool isEnemy = gameObject.name.ToLower ().Contains ("enemy");

		gameObject.tag = isEnemy ? "Enemy" : "Player";
		gameObject.layer = isEnemy ? 13 : 12;

		// The search covers the whole hierarchy, inactive-free or not, so it also returns the
		// disabled bone colliders and the root capsule. Those names match none of the patterns
		// below and keep their layers.
		Collider[] colliders = gameObject.GetComponentsInChildren<Collider> ();
		for (int i = 0; i < colliders.Length; i++)
		{
			// The names are matched as substrings and in this order, so "RightFootCollider" and
			// "LeftFistCollider" land here. The limb test below also matches "RightArmCollider",
			// since it contains "ArmCollider".
			if (colliders[i].gameObject.name.Contains("FootCollider") || colliders[i].gameObject.name.Contains("FistCollider"))
			{
				// For a player every value chosen here and below equals the layer given when the
				// collider was created, so only enemies see a change.
				colliders[i].gameObject.layer = isEnemy ? 19 : 20;
			}
			else if (colliders[i].gameObject.name.Contains("LowerLegCollider") || colliders[i].gameObject.name.Contains("UpperLegCollider") || colliders[i].gameObject.name.Contains("BicepCollider") || colliders[i].gameObject.name.Contains("ArmCollider"))
			{
				colliders[i].gameObject.layer = isEnemy ? 15 : 9;
			}
			else if (colliders[i].gameObject.name.Contains("ChestReceiver"))
			{
				// The receiver's name is "ChestReceiver+Player" for enemies too; only its layer
				// changes here, from 18 to 17.
				colliders[i].gameObject.layer = isEnemy ? 17 : 18;
			}
		}
	}

	/// <summary>
	/// Creates the hit volumes: a chest trigger receiver, four limb capsules and four fist and foot
	/// spheres, each parented at the origin of one bone. The names given here are what SetLayers
	/// looks for, so renaming one changes which layer it gets.
	/// </summary>
	public void SetReceiverAndSenderColliders()
	{
		#region Chest
		// Reciever
		Transform chest = transform.Find (hipsPath + "/LowerBack/Spine");

		// CreatePrimitive adds a mesh filter, mesh renderer and a matching collider. The renderer
		// is hidden below so only the collider is used.
		GameObject spine = GameObject.CreatePrimitive (PrimitiveType.Capsule); 
		spine.name = "ChestReceiver+Player";
		// Adds an AIBaseSensor component to the receiver object and nothing else to it; the
		// sensor's behaviour is not set here.
		spine.AddComponent<AIBaseSensor>();
		spine.GetComponent<MeshRenderer> ().enabled = false;

		CapsuleCollider spineCollider = spine.GetComponent<CapsuleCollider> ();
		// As a trigger, the capsule reports overlaps but pushes nothing away. With radius 0.25 and
		// height 1.2 it reaches 0.6 each way from its centre, which sits 0.15 along its own up
		// axis from the Spine origin.
		spineCollider.isTrigger = true;
		spineCollider.center = new Vector3 (0, 0.15f, 0);
		spineCollider.radius = 0.25f;
		spineCollider.height = 1.2f;

		// SetParent keeps the world pose by default. The next three lines reset the local pose so
		// the object sits exactly on the bone origin, whatever pose it had when made.
		spine.transform.SetParent (chest);
		spine.transform.localPosition = Vector3.zero;
		// Tilting by 90 on X and 90 on Z turns the capsule's own Y axis, along which it is long,
		// to lie along a different bone axis.
		spine.transform.localEulerAngles = new Vector3 (90, 0, 90);
		spine.transform.localScale = Vector3.one;
		// The initial layer 18 matches the player value that SetLayers picks later.
		spine.layer = 18;

		#endregion

		#region Right Arm
		// Right Bicep
		Transform rightUpperArm = rightArm;
		// A plain object created with only a CapsuleCollider has no renderer and nothing to hide.
		// It is not a trigger, unlike the chest receiver.
		GameObject rightBicep = new GameObject ("RightBicepCollider", typeof(CapsuleCollider));

		CapsuleCollider rightBicepCollider = rightBicep.GetComponent<CapsuleCollider> ();
		// The centre is offset 0.07 along the capsule's own long axis. With height 0.35 it spans
		// about −0.105 to 0.245 in that direction.
		rightBicepCollider.center = new Vector3 (0, 0.07f, 0);
		rightBicepCollider.radius = 0.07f;
		rightBicepCollider.height = 0.35f;

		rightBicep.transform.SetParent (rightUpperArm);
		rightBicep.transform.localPosition = Vector3.zero;
		rightBicep.transform.localEulerAngles = new Vector3 (90, 0, 90);
		rightBicep.transform.localScale = Vector3.one;
		rightBicep.layer = 9;

		// Right Forearm
		Transform rightLowerArm = rightForeArm;
		GameObject rightForeArmCollider = new GameObject ("RightArmCollider", typeof(CapsuleCollider));

		CapsuleCollider rightArmCollider = rightForeArmCollider.GetComponent<CapsuleCollider> ();
		rightArmCollider.center = new Vector3 (0, 0.07f, 0);
		rightArmCollider.radius = 0.07f;
		rightArmCollider.height = 0.35f;

		rightForeArmCollider.transform.SetParent (rightLowerArm);
		rightForeArmCollider.transform.localPosition = Vector3.zero;
		rightForeArmCollider.transform.localEulerAngles = new Vector3 (90, 0, 90);
		rightForeArmCollider.transform.localScale = Vector3.one;
		rightForeArmCollider.layer = 9;

		// Right Hand
		Transform rightHandPos = rightHand;
		// The fist uses a sphere primitive, so its mesh renderer is disabled next, just as for the
		// chest receiver.
		GameObject rightFist = GameObject.CreatePrimitive (PrimitiveType.Sphere); 
		rightFist.name = "RightFistCollider";
		rightFist.GetComponent<MeshRenderer> ().enabled = false;

		SphereCollider fistCollider = rightFist.GetComponent<SphereCollider> ();
		fistCollider.enabled = true;
		// The sphere centre is 0.12 along the hand's negative local X. With radius 0.15 it still
		// covers the hand origin.
		fistCollider.center = new Vector3 (-0.12f, 0, 0);
		fistCollider.radius = 0.15f;

		rightFist.transform.SetParent (rightHandPos);
		rightFist.transform.localPosition = Vector3.zero;
		rightFist.transform.localRotation = Quaternion.identity;
		rightFist.transform.localScale = Vector3.one;
		// Fists and feet start on 20; SetLayers keeps 20 for a player and moves them to 19 for an
		// enemy.
		rightFist.layer = 20;
		#endregion

		#region Left Arm
		// Left Bicep
		Transform leftUpperArm = leftArm;
		// This mirrors the right bicep with the same sizes and rotation; only the bone and the
		// name differ.
		GameObject leftBicep = new GameObject ("LeftBicepCollider", typeof(CapsuleCollider));

		CapsuleCollider leftBicepCollider = leftBicep.GetComponent<CapsuleCollider> ();
		leftBicepCollider.center = new Vector3 (0, 0.07f, 0);
		leftBicepCollider.radius = 0.07f;
		leftBicepCollider.height = 0.35f;

		leftBicep.transform.SetParent (leftUpperArm);
		leftBicep.transform.localPosition = Vector3.zero;
		leftBicep.transform.localEulerAngles = new Vector3 (90, 0, 90);
		leftBicep.transform.localScale = Vector3.one;
		leftBicep.layer = 9;

		// Left Forearm
		Transform leftLowerArm = leftForeArm;
		GameObject leftForeArmCollider = new GameObject ("LeftArmCollider", typeof(CapsuleCollider));

		CapsuleCollider leftArmCollider = leftForeArmCollider.GetComponent<CapsuleCollider> ();
		leftArmCollider.center = new Vector3 (0, 0.07f, 0);
		leftArmCollider.radius = 0.07f;
		leftArmCollider.height = 0.35f;

		leftForeArmCollider.transform.SetParent (leftLowerArm);
		leftForeArmCollider.transform.localPosition = Vector3.zero;
		leftForeArmCollider.transform.localEulerAngles = new Vector3 (90, 0, 90);
		leftForeArmCollider.transform.localScale = Vector3.one;
		leftForeArmCollider.layer = 9;

		// Left Hand
		Transform leftHandPos = leftHand;
		// This mirrors the right fist exactly, on the left hand bone.
		GameObject leftFist = GameObject.CreatePrimitive (PrimitiveType.Sphere); 
		leftFist.name = "LeftFistCollider";
		leftFist.GetComponent<MeshRenderer> ().enabled = false;

		SphereCollider leftFistCollider = leftFist.GetComponent<SphereCollider> ();
		leftFistCollider.enabled = true;
		leftFistCollider.center = new Vector3 (-0.12f, 0, 0);
		leftFistCollider.radius = 0.15f;

		leftFist.transform.SetParent (leftHandPos);
		leftFist.transform.localPosition = Vector3.zero;
		leftFist.transform.localRotation = Quaternion.identity;
		leftFist.transform.localScale = Vector3.one;
		leftFist.layer = 20;
		#endregion

		#region Right Leg
		// Right Thigh
		Transform rightUpperLeg = rightUpLeg;
		// Thigh and shin capsules are longer than the arm ones, at height 0.5 against 0.35.
		GameObject rightThigh = new GameObject ("RightUpperLegCollider", typeof(CapsuleCollider));

		CapsuleCollider rightThighCollider = rightThigh.GetComponent<CapsuleCollider> ();
		// A centre offset of 0.2 with height 0.5 places the thigh capsule from −0.05 to 0.45 along
		// its own axis.
		rightThighCollider.center = new Vector3 (0, 0.2f, 0);
		rightThighCollider.radius = 0.07f;
		rightThighCollider.height = 0.5f;

		rightThigh.transform.SetParent (rightUpperLeg);
		rightThigh.transform.localPosition = Vector3.zero;
		rightThigh.transform.localEulerAngles = new Vector3 (90, 0, 90);
		rightThigh.transform.localScale = Vector3.one;
		rightThigh.layer = 9;

		// Right Shin
		Transform rightLowerLeg = rightLeg;
		GameObject rightShin = new GameObject ("RightLowerLegCollider", typeof(CapsuleCollider));

		CapsuleCollider rightShinCollider = rightShin.GetComponent<CapsuleCollider> ();
		rightShinCollider.center = new Vector3 (0, 0.15f, 0);
		rightShinCollider.radius = 0.07f;
		rightShinCollider.height = 0.5f;

		rightShin.transform.SetParent (rightLowerLeg);
		rightShin.transform.localPosition = Vector3.zero;
		rightShin.transform.localEulerAngles = new Vector3 (90, 0, 90);
		rightShin.transform.localScale = Vector3.one;
		rightShin.layer = 9;

		// Right Foot
		Transform rightFootPos = rightFoot;
		// Unlike the fists, the foot spheres do not set enabled. A new primitive's collider is
		// already enabled, so both behave the same.
		GameObject rightFootObj = GameObject.CreatePrimitive (PrimitiveType.Sphere); 
		rightFootObj.name = "RightFootCollider";
		rightFootObj.GetComponent<MeshRenderer> ().enabled = false;

		SphereCollider rightFootCollider = rightFootObj.GetComponent<SphereCollider> ();
		// The foot offset is 0.1 along negative local X against 0.12 for the fist, with the same
		// radius of 0.15.
		rightFootCollider.center = new Vector3 (-0.1f, 0, 0);
		rightFootCollider.radius = 0.15f;

		rightFootObj.transform.SetParent (rightFootPos);
		rightFootObj.transform.localPosition = Vector3.zero;
		rightFootObj.transform.localRotation = Quaternion.identity;
		rightFootObj.transform.localScale = Vector3.one;
		rightFootObj.layer = 20;
		#endregion

		#region Left Leg
		// Left Thigh
		Transform leftUpperLeg = leftUpLeg;
		GameObject leftThigh = new GameObject ("LeftUpperLegCollider", typeof(CapsuleCollider));

		CapsuleCollider leftThighCollider = leftThigh.GetComponent<CapsuleCollider> ();
		leftThighCollider.center = new Vector3 (0, 0.2f, 0);
		leftThighCollider.radius = 0.07f;
		leftThighCollider.height = 0.5f;

		leftThigh.transform.SetParent (leftUpperLeg);
		leftThigh.transform.localPosition = Vector3.zero;
		leftThigh.transform.localEulerAngles = new Vector3 (90, 0, 90);
		leftThigh.transform.localScale = Vector3.one;
		leftThigh.layer = 9;

		// Left Shin
		Transform leftLowerLeg = leftLeg;
		GameObject leftShin = new GameObject ("LeftLowerLegCollider", typeof(CapsuleCollider));

		CapsuleCollider leftShinCollider = leftShin.GetComponent<CapsuleCollider> ();
		leftShinCollider.center = new Vector3 (0, 0.15f, 0);
		leftShinCollider.radius = 0.07f;
		leftShinCollider.height = 0.5f;

		leftShin.transform.SetParent (leftLowerLeg);
		leftShin.transform.localPosition = Vector3.zero;
		leftShin.transform.localEulerAngles = new Vector3 (90, 0, 90);
		leftShin.transform.localScale = Vector3.one;
		leftShin.layer = 9;

		// Left Foot
		Transform leftFootPos = leftFoot;
		GameObject leftFootObj = GameObject.CreatePrimitive (PrimitiveType.Sphere); 
		leftFootObj.name = "LeftFootCollider";
		leftFootObj.GetComponent<MeshRenderer> ().enabled = false;

		SphereCollider leftFootCollider = leftFootObj.GetComponent<SphereCollider> ();
		leftFootCollider.center = new Vector3 (-0.1f, 0, 0);
		leftFootCollider.radius = 0.15f;

		leftFootObj.transform.SetParent (leftFootPos);
		leftFootObj.transform.localPosition = Vector3.zero;
		leftFootObj.transform.localRotation = Quaternion.identity;
		leftFootObj.transform.localScale = Vector3.one;
		leftFootObj.layer = 20;
		#endregion
	}

	/// <summary>
	/// Adds a rigidbody and collider to the root and to ten bones: hips, spine, head and both upper
	/// arms, forearms, thighs and shins. The bone colliders start disabled. These rigidbodies are
	/// what SetJoints connects.
	/// </summary>
	public void SetRigidbodiesAndColliders()
	{
		#region Capsule
		// Mainbody
		Rigidbody mainBody = gameObject.AddComponent<Rigidbody> ();

		CapsuleCollider mainCapsuleCollider = gameObject.AddComponent<CapsuleCollider> ();
		// With centre y 1, radius 0.5 and height 2, the capsule runs from y 0 to y 2 in root-local
		// space.
		mainCapsuleCollider.center = new Vector3 (0, 1, 0);
		mainCapsuleCollider.radius = 0.5f;
		mainCapsuleCollider.height = 2;

		// This layer is provisional: SetLayers runs later and sets the root to 12 or 13.
		gameObject.layer = 12;
		#endregion

		#region Body Parts
		// Hips
		GameObject hips = transform.Find (hipsPath).gameObject;
		// Once this bone has a Rigidbody, colliders on child objects that lack their own Rigidbody
		// are treated as part of it. That includes the hit volumes made earlier and parented under
		// its descendants.
		Rigidbody hipsRigidbody = hips.AddComponent<Rigidbody> ();
		// The bone masses add up to 20: hips and spine at 3.125 each, head and four arm parts at
		// 1.25 each, and four leg parts at 1.875 each.
		hipsRigidbody.mass = 3.125f;
		// No constraints means each bone body may move and turn on every axis; the joints added
		// later are what limit it.
		hipsRigidbody.constraints = RigidbodyConstraints.None;

		BoxCollider hipsCollider = hips.AddComponent<BoxCollider> ();
		hipsCollider.center = new Vector3 (-0.1110355f, 0f, 0.02733739f);
		hipsCollider.size = new Vector3 (0.3692664f, 0.2875359f, 0.2573364f);
		// All bone colliders are added disabled, so until something enables them only the hit
		// volumes and the root capsule collide.
		hipsCollider.enabled = false;

		hips.layer = 22;

		// Spine
		GameObject spine = transform.Find (hipsPath + "/LowerBack/Spine").gameObject;
		Rigidbody spineRigidbody = spine.AddComponent<Rigidbody> ();
		spineRigidbody.mass = 3.125f;
		spineRigidbody.constraints = RigidbodyConstraints.None;

		BoxCollider spineCollider = spine.AddComponent<BoxCollider> ();
		spineCollider.center = new Vector3 (-0.1135684f, 0, -0.03439502f);
		spineCollider.size = new Vector3 (0.3692664f, 0.2271369f, 0.2573364f);
		spineCollider.enabled = false;

		// Head
		GameObject head = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/Neck/Head").gameObject;
		Rigidbody headRigidbody = head.AddComponent<Rigidbody> ();
		headRigidbody.mass = 1.25f;
		headRigidbody.constraints = RigidbodyConstraints.None;

		// The radius equals the size of the negative X centre offset, so the sphere's surface
		// touches the head bone's origin.
		SphereCollider headCollider = head.AddComponent<SphereCollider> ();
		headCollider.center = new Vector3 (-0.09231659f, 0, -0.03439502f);
		headCollider.radius = 0.09231659f;
		headCollider.enabled = false;


		// Right Upper Arm
		GameObject rightUpperArm = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/RightShoulder/RightArm").gameObject;
		Rigidbody rightUpperArmRigidbody = rightUpperArm.AddComponent<Rigidbody> ();
		rightUpperArmRigidbody.mass = 1.25f;
		rightUpperArmRigidbody.constraints = RigidbodyConstraints.None;

		CapsuleCollider rightUpperArmCollider = rightUpperArm.AddComponent<CapsuleCollider> ();
		// Direction 0 lays the capsule along the bone's local X axis, not the default Y used by
		// the hit volumes.
		rightUpperArmCollider.direction = 0;
		rightUpperArmCollider.center = new Vector3 (-0.11f, 0, 0);
		rightUpperArmCollider.radius = 0.06921753f;
		rightUpperArmCollider.height = 0.245f;
		rightUpperArmCollider.enabled = false;

		// Right Lower Arm
		GameObject rightLowerArm = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/RightShoulder/RightArm/RightForeArm").gameObject;
		Rigidbody rightLowerArmRigidbody = rightLowerArm.AddComponent<Rigidbody> ();
		rightLowerArmRigidbody.mass = 1.25f;
		rightLowerArmRigidbody.constraints = RigidbodyConstraints.None;

		CapsuleCollider rightLowerArmCollider = rightLowerArm.AddComponent<CapsuleCollider> ();
		rightLowerArmCollider.direction = 0;
		// The centre is minus half the height (0.5086676 / 2 = 0.2543338), so the capsule runs
		// from the bone origin out to −0.5086676 on X. The leg capsules below use the same layout.
		rightLowerArmCollider.center = new Vector3 (-0.2543338f, 0, 0);
		rightLowerArmCollider.radius = 0.1017335f;
		rightLowerArmCollider.height = 0.5086676f;
		rightLowerArmCollider.enabled = false;

		// Left Upper Arm
		GameObject leftUpperArm = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/LeftShoulder/LeftArm").gameObject;
		Rigidbody leftUpperArmRigidbody = leftUpperArm.AddComponent<Rigidbody> ();
		leftUpperArmRigidbody.mass = 1.25f;
		leftUpperArmRigidbody.constraints = RigidbodyConstraints.None;

		CapsuleCollider leftUpperArmCollider = leftUpperArm.AddComponent<CapsuleCollider> ();
		leftUpperArmCollider.direction = 0;
		// The upper arm is the exception: its centre of −0.11 is not half its 0.245 height, so its
		// ends reach about −0.2325 and +0.0125 on X.
		leftUpperArmCollider.center = new Vector3 (-0.11f, 0, 0);
		leftUpperArmCollider.radius = 0.06921753f;
		leftUpperArmCollider.height = 0.245f;
		leftUpperArmCollider.enabled = false;

		// Left Lower Arm
		GameObject leftLowerArm = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/LeftShoulder/LeftArm/LeftForeArm").gameObject;
		Rigidbody leftLowerArmRigidbody = leftLowerArm.AddComponent<Rigidbody> ();
		leftLowerArmRigidbody.mass = 1.25f;
		leftLowerArmRigidbody.constraints = RigidbodyConstraints.None;

		CapsuleCollider leftLowerArmCollider = leftLowerArm.AddComponent<CapsuleCollider> ();
		leftLowerArmCollider.direction = 0;
		leftLowerArmCollider.center = new Vector3 (-0.2543338f, 0, 0);
		leftLowerArmCollider.radius = 0.1017335f;
		leftLowerArmCollider.height = 0.5086676f;
		leftLowerArmCollider.enabled = false;

		// Right Upper Leg
		GameObject rightUpperLeg = transform.Find (hipsPath + "/RightUpLeg").gameObject;
		Rigidbody rightUpperLegRigidbody = rightUpperLeg.AddComponent<Rigidbody> ();
		// The leg parts are heavier than the arm parts, at 1.875 against 1.25.
		rightUpperLegRigidbody.mass = 1.875f;
		rightUpperLegRigidbody.constraints = RigidbodyConstraints.None;

		CapsuleCollider rightUpperLegCollider = rightUpperLeg.AddComponent<CapsuleCollider> ();
		rightUpperLegCollider.direction = 0;
		rightUpperLegCollider.center = new Vector3 (-0.20865f, 0, 0);
		rightUpperLegCollider.radius = 0.12519f;
		rightUpperLegCollider.height = 0.4172999f;
		rightUpperLegCollider.enabled = false;

		// Right Lower Leg
		GameObject rightLowerLeg = transform.Find (hipsPath + "/RightUpLeg/RightLeg").gameObject;
		Rigidbody rightLowerLegRigidbody = rightLowerLeg.AddComponent<Rigidbody> ();
		rightLowerLegRigidbody.mass = 1.875f;
		rightLowerLegRigidbody.constraints = RigidbodyConstraints.None;

		CapsuleCollider rightLowerLegCollider = rightLowerLeg.AddComponent<CapsuleCollider> ();
		rightLowerLegCollider.direction = 0;
		rightLowerLegCollider.center = new Vector3 (-0.2569126f, 0, 0);
		rightLowerLegCollider.radius = 0.1284563f;
		rightLowerLegCollider.height = 0.5138251f;
		rightLowerLegCollider.enabled = false;

		// Left Upper Leg
		GameObject leftUpperLeg = transform.Find (hipsPath + "/LeftUpLeg").gameObject;
		Rigidbody leftUpperLegRigidbody = leftUpperLeg.AddComponent<Rigidbody> ();
		leftUpperLegRigidbody.mass = 1.875f;
		leftUpperLegRigidbody.constraints = RigidbodyConstraints.None;

		CapsuleCollider leftUpperLegCollider = leftUpperLeg.AddComponent<CapsuleCollider> ();
		leftUpperLegCollider.direction = 0;
		leftUpperLegCollider.center = new Vector3 (-0.20865f, 0, 0);
		leftUpperLegCollider.radius = 0.12519f;
		leftUpperLegCollider.height = 0.4172999f;
		leftUpperLegCollider.enabled = false;

		// Left Lower Leg
		GameObject leftLowerLeg = transform.Find (hipsPath + "/LeftUpLeg/LeftLeg").gameObject;
		Rigidbody leftLowerLegRigidbody = leftLowerLeg.AddComponent<Rigidbody> ();
		leftLowerLegRigidbody.mass = 1.875f;
		leftLowerLegRigidbody.constraints = RigidbodyConstraints.None;

		CapsuleCollider leftLowerLegCollider = leftLowerLeg.AddComponent<CapsuleCollider> ();
		leftLowerLegCollider.direction = 0;
		leftLowerLegCollider.center = new Vector3 (-0.2569126f, 0, 0);
		leftLowerLegCollider.radius = 0.1284563f;
		leftLowerLegCollider.height = 0.5138251f;
		leftLowerLegCollider.enabled = false;
		#endregion
	}

	/// <summary>
	/// Adds a CharacterJoint to nine bones, every rigid bone except the hips, which stay unjointed.
	/// Each joint is linked to the nearest rigidbody above it. The left and right sides share
	/// limits and differ only where an axis is mirrored.
	/// </summary>
	public void SetJoints()
	{
		// Spine
		GameObject spineJoint = transform.Find (hipsPath + "/LowerBack/Spine").gameObject;
		CharacterJoint spineCharacterJoint = spineJoint.AddComponent<CharacterJoint> ();
		spineCharacterJoint.anchor = Vector3.zero;
		// The twist axis is the bone's local X axis, and swing1 turns about the swing axis (local
		// Z here). Swing2 turns about the axis at right angles to both.
		spineCharacterJoint.axis = new Vector3 (1, 0, 0);
		spineCharacterJoint.swingAxis = new Vector3 (0, 0, 1);
		spineCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -20, bounciness = 0, contactDistance = 0 }; //-20 0 0
		spineCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 20, bounciness = 0, contactDistance = 0 }; //20 0 0
		spineCharacterJoint.swing1Limit = new SoftJointLimit { limit = 10, bounciness = 0, contactDistance = 0 };
		// A swing2 limit of 0 gives no range about the third axis. Every joint here does the same,
		// so each bends only about its twist and swing1 axes.
		spineCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		// This needs the bone rigidbodies from SetRigidbodiesAndColliders; without them the search
		// would reach the root body instead. The layer set next is not in SetLayers' name
		// patterns, so it stays 22.
		spineCharacterJoint.connectedBody = FindParentRigidbodyTransform (spineJoint.transform.parent).GetComponent<Rigidbody> ();
		spineCharacterJoint.gameObject.layer = 22;

		// Head
		GameObject headJoint = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/Neck/Head").gameObject;
		CharacterJoint headCharacterJoint = headJoint.AddComponent<CharacterJoint> ();
		headCharacterJoint.anchor = Vector3.zero;
		headCharacterJoint.axis = new Vector3 (1, 0, 0);
		headCharacterJoint.swingAxis = new Vector3 (0, 0, 1);
		// The head twist range is uneven, −40 to 25, unlike the spine's even −20 to 20.
		headCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -40, bounciness = 0, contactDistance = 0 };
		headCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 25, bounciness = 0, contactDistance = 0 };
		headCharacterJoint.swing1Limit = new SoftJointLimit { limit = 25, bounciness = 0, contactDistance = 0 };
		headCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		headCharacterJoint.connectedBody = FindParentRigidbodyTransform (headJoint.transform.parent).GetComponent<Rigidbody> ();
		headCharacterJoint.gameObject.layer = 22;

		// Right Upper Arm
		GameObject rightUpArmJoint = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/RightShoulder/RightArm").gameObject;
		CharacterJoint rightUpArmCharacterJoint = rightUpArmJoint.AddComponent<CharacterJoint> ();
		rightUpArmCharacterJoint.anchor = Vector3.zero;
		// The upper arm uses different axes from the spine: twist about negative Z and swing about
		// negative X.
		rightUpArmCharacterJoint.axis = new Vector3 (0, 0, -1);
		rightUpArmCharacterJoint.swingAxis = new Vector3 (-1, 0, 0);
		rightUpArmCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -70, bounciness = 0, contactDistance = 0 };
		rightUpArmCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 10, bounciness = 0, contactDistance = 0 };
		rightUpArmCharacterJoint.swing1Limit = new SoftJointLimit { limit = 50, bounciness = 0, contactDistance = 0 };
		rightUpArmCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		rightUpArmCharacterJoint.connectedBody = FindParentRigidbodyTransform (rightUpArmJoint.transform.parent).GetComponent<Rigidbody> ();
		rightUpArmCharacterJoint.gameObject.layer = 22;

		// Right Forearm
		GameObject rightLowArmJoint = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/RightShoulder/RightArm/RightForeArm").gameObject;
		CharacterJoint rightLowArmCharacterJoint = rightLowArmJoint.AddComponent<CharacterJoint> ();
		rightLowArmCharacterJoint.anchor = Vector3.zero;
		rightLowArmCharacterJoint.axis = new Vector3 (-1, 0, 0);
		rightLowArmCharacterJoint.swingAxis = new Vector3 (0, 0, -1);
		// With twist −90 to 0 and both swing limits 0, the forearm can only turn one way about a
		// single axis, up to 90 degrees.
		rightLowArmCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -90, bounciness = 0, contactDistance = 0 };
		rightLowArmCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		rightLowArmCharacterJoint.swing1Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		rightLowArmCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		rightLowArmCharacterJoint.connectedBody = FindParentRigidbodyTransform (rightLowArmJoint.transform.parent).GetComponent<Rigidbody> ();
		rightLowArmCharacterJoint.gameObject.layer = 22;

		// Left Upper Arm
		GameObject leftUpArmJoint = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/LeftShoulder/LeftArm").gameObject;
		CharacterJoint leftUpArmCharacterJoint = leftUpArmJoint.AddComponent<CharacterJoint> ();
		leftUpArmCharacterJoint.anchor = Vector3.zero;
		leftUpArmCharacterJoint.axis = new Vector3 (0, 0, -1);
		// The left swing axis is positive X where the right arm's is negative X, mirroring the
		// swing direction between the sides.
		leftUpArmCharacterJoint.swingAxis = new Vector3 (1, 0, 0);
		leftUpArmCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -70, bounciness = 0, contactDistance = 0 };
		leftUpArmCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 10, bounciness = 0, contactDistance = 0 };
		leftUpArmCharacterJoint.swing1Limit = new SoftJointLimit { limit = 50, bounciness = 0, contactDistance = 0 };
		leftUpArmCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		leftUpArmCharacterJoint.connectedBody = FindParentRigidbodyTransform (leftUpArmJoint.transform.parent).GetComponent<Rigidbody> ();
		leftUpArmCharacterJoint.gameObject.layer = 22;

		// Left Forearm
		GameObject leftLowArmJoint = transform.Find (hipsPath + "/LowerBack/Spine/Spine1/LeftShoulder/LeftArm/LeftForeArm").gameObject;
		CharacterJoint leftLowArmCharacterJoint = leftLowArmJoint.AddComponent<CharacterJoint> ();
		leftLowArmCharacterJoint.anchor = Vector3.zero;
		leftLowArmCharacterJoint.axis = new Vector3 (-1, 0, 0);
		leftLowArmCharacterJoint.swingAxis = new Vector3 (0, 0, -1);
		leftLowArmCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -90, bounciness = 0, contactDistance = 0 };
		leftLowArmCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		leftLowArmCharacterJoint.swing1Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		leftLowArmCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		leftLowArmCharacterJoint.connectedBody = FindParentRigidbodyTransform (leftLowArmJoint.transform.parent).GetComponent<Rigidbody> ();
		leftLowArmCharacterJoint.gameObject.layer = 22;

		// Right Upper Leg
		GameObject rightUpLegJoint = transform.Find (hipsPath + "/RightUpLeg").gameObject;
		// The thighs hang directly from the hips, so their connected body is the hips Rigidbody
		// found on the first test.
		CharacterJoint rightUpLegCharacterJoint = rightUpLegJoint.AddComponent<CharacterJoint> ();
		rightUpLegCharacterJoint.anchor = Vector3.zero;
		rightUpLegCharacterJoint.axis = new Vector3 (-1, 0, 0);
		rightUpLegCharacterJoint.swingAxis = new Vector3 (0, 0, 1);
		// The thigh twist range is uneven, −20 to 70, with 30 of swing1.
		rightUpLegCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -20, bounciness = 0, contactDistance = 0 };
		rightUpLegCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 70, bounciness = 0, contactDistance = 0 };
		rightUpLegCharacterJoint.swing1Limit = new SoftJointLimit { limit = 30, bounciness = 0, contactDistance = 0 };
		rightUpLegCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		rightUpLegCharacterJoint.connectedBody = FindParentRigidbodyTransform (rightUpLegJoint.transform.parent).GetComponent<Rigidbody> ();
		rightUpLegCharacterJoint.gameObject.layer = 22;

		// Right Lower Leg
		GameObject rightLowLegJoint = transform.Find (hipsPath + "/RightUpLeg/RightLeg").gameObject;
		CharacterJoint rightLowLegCharacterJoint = rightLowLegJoint.AddComponent<CharacterJoint> ();
		rightLowLegCharacterJoint.anchor = Vector3.zero;
		rightLowLegCharacterJoint.axis = new Vector3 (-1, 0, 0);
		rightLowLegCharacterJoint.swingAxis = new Vector3 (0, 0, 1);
		// Like the forearms, the shins have a one-way twist range, here −80 to 0, and no swing at
		// all.
		rightLowLegCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -80, bounciness = 0, contactDistance = 0 };
		rightLowLegCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		rightLowLegCharacterJoint.swing1Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		rightLowLegCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		rightLowLegCharacterJoint.connectedBody = FindParentRigidbodyTransform (rightLowLegJoint.transform.parent).GetComponent<Rigidbody> ();
		rightLowLegCharacterJoint.gameObject.layer = 22;

		// Left Upper Leg
		GameObject leftUpLegJoint = transform.Find (hipsPath + "/LeftUpLeg").gameObject;
		CharacterJoint leftUpLegCharacterJoint = leftUpLegJoint.AddComponent<CharacterJoint> ();
		leftUpLegCharacterJoint.anchor = Vector3.zero;
		leftUpLegCharacterJoint.axis = new Vector3 (-1, 0, 0);
		leftUpLegCharacterJoint.swingAxis = new Vector3 (0, 0, 1);
		leftUpLegCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -20, bounciness = 0, contactDistance = 0 };
		leftUpLegCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 70, bounciness = 0, contactDistance = 0 };
		leftUpLegCharacterJoint.swing1Limit = new SoftJointLimit { limit = 30, bounciness = 0, contactDistance = 0 };
		leftUpLegCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		leftUpLegCharacterJoint.connectedBody = FindParentRigidbodyTransform (leftUpLegJoint.transform.parent).GetComponent<Rigidbody> ();
		leftUpLegCharacterJoint.gameObject.layer = 22;

		// Left Lower Leg
		GameObject leftLowLegJoint = transform.Find (hipsPath + "/LeftUpLeg/LeftLeg").gameObject;
		CharacterJoint leftLowLegCharacterJoint = leftLowLegJoint.AddComponent<CharacterJoint> ();
		leftLowLegCharacterJoint.anchor = Vector3.zero;
		leftLowLegCharacterJoint.axis = new Vector3 (-1, 0, 0);
		leftLowLegCharacterJoint.swingAxis = new Vector3 (0, 0, 1);
		leftLowLegCharacterJoint.lowTwistLimit = new SoftJointLimit { limit = -80, bounciness = 0, contactDistance = 0 };
		leftLowLegCharacterJoint.highTwistLimit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		leftLowLegCharacterJoint.swing1Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		leftLowLegCharacterJoint.swing2Limit = new SoftJointLimit { limit = 0, bounciness = 0, contactDistance = 0 };
		leftLowLegCharacterJoint.connectedBody = FindParentRigidbodyTransform (leftLowLegJoint.transform.parent).GetComponent<Rigidbody> ();
		leftLowLegCharacterJoint.gameObject.layer = 22;
	}

	/// <summary>
	/// Returns the given transform if it has a Rigidbody; otherwise it repeats the test on its
	/// parent, and so on upward. Callers pass a bone's parent, so a bone never finds itself.
	/// </summary>
	private Transform FindParentRigidbodyTransform(Transform trans)
	{
		// This tests the argument itself before moving up. For example, passing RightForeArm's
		// parent, RightArm, returns RightArm at once.
		if (trans.GetComponent<Rigidbody> () != null)
		{
			return trans;
		}

		// Each call moves one level up. Inside this character the walk ends at the root at the
		// latest, since SetRigidbodiesAndColliders put a Rigidbody there.
		Transform parentWithRigidbody = FindParentRigidbodyTransform (trans.parent);
		if (parentWithRigidbody != null)
		{
			return parentWithRigidbody;
		}

		// This returns null only when the recursive call returned null.
		return null;
	}
	#endregion
}
