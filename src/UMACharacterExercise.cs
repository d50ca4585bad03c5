/*
 * Turns this character into an exercise target by copying selected components from a prefab loaded
 * from Resources onto this GameObject. It then wires the copied full-body IK and hit-reaction
 * components to the character's own bones. Start waits until the end of the first frame and then
 * runs SetupFromBlueprint, which copies the root-level components, adds ExerciseDummyController
 * and fills the IK references and hit points. Lazy properties find and cache the prefab's bone
 * transforms, and SetupChildren pairs each of them with the matching character bone so colliders,
 * rigidbodies and sensors can be copied bone by bone.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using RootMotion.FinalIK;
using RootMotion.FinalIK.Demos;

public class UMACharacterExercise : UMACharacter
{
    private GameObject _blueprint;
    /// <summary>
    /// Loaded on first access and cached. If the load returns null, the field stays null and the
    /// next access tries again.
    /// </summary>
    protected GameObject blueprint { get { return _blueprint ?? (_blueprint = Resources.Load<GameObject>("Prefabs/ModelBlueprints/ExerciseModelBlueprint")); } }

    private Transform _bproot;
    /// <summary>
    /// Like the bone properties below, this reads the _blueprint field rather than the blueprint
    /// property, so the property must have been read first or this line throws.
    /// </summary>
    protected Transform bproot { get { return _bproot ?? (_bproot = _blueprint.transform); } }

    private Transform _bphips;
	/// <summary>
	/// Find walks the slash-separated path from the prefab root. A path that matches nothing
	/// returns null, which is not cached, so each later access searches again.
	/// </summary>
	protected Transform bphips { get { return _bphips ?? (_bphips = _blueprint.transform.Find("mixamorig:Hips")); } }

    private Transform _bpspine;
    protected Transform bpspine { get { return _bpspine ?? (_bpspine = _blueprint.transform.Find("mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1")); } }

    private Transform _bphead;
    protected Transform bphead { get { return _bphead ?? (_bphead = _blueprint.transform.Find("mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:Neck/mixamorig:Head")); } }

    private Transform _bpleftArm;
    protected Transform bpleftArm { get { return _bpleftArm ?? (_bpleftArm = _blueprint.transform.Find("mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:LeftShoulder/mixamorig:LeftArm")); } }

    private Transform _bpleftForeArm;
    protected Transform bpleftForeArm { get { return _bpleftForeArm ?? (_bpleftForeArm = _blueprint.transform.Find("mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:LeftShoulder/mixamorig:LeftArm/mixamorig:LeftForeArm")); } }

    private Transform _bprightArm;
    protected Transform bprightArm { get { return _bprightArm ?? (_bprightArm = _blueprint.transform.Find("mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:RightShoulder/mixamorig:RightArm")); } }

    private Transform _bprightForeArm;
    protected Transform bprightForeArm { get { return _bprightForeArm ?? (_bprightForeArm = _blueprint.transform.Find("mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:RightShoulder/mixamorig:RightArm/mixamorig:RightForeArm")); } }

    private Transform _bpleftUpLeg;
    protected Transform bpleftUpLeg { get { return _bpleftUpLeg ?? (_bpleftUpLeg = _blueprint.transform.Find("mixamorig:Hips/mixamorig:LeftUpLeg")); } }

    private Transform _bpleftLeg;
    protected Transform bpleftLeg { get { return _bpleftLeg ?? (_bpleftLeg = _blueprint.transform.Find("mixamorig:Hips/mixamorig:LeftUpLeg/mixamorig:LeftLeg")); } }

    private Transform _bprightUpLeg;
    protected Transform bprightUpLeg { get { return _bprightUpLeg ?? (_bprightUpLeg = _blueprint.transform.Find("mixamorig:Hips/mixamorig:RightUpLeg")); } }

    private Transform _bprightLeg;
    protected Transform bprightLeg { get { return _bprightLeg ?? (_bprightLeg = _blueprint.transform.Find("mixamorig:Hips/mixamorig:RightUpLeg/mixamorig:RightLeg")); } }

    IEnumerator Start()
    {
        // Defers setup until after every Start and Update of the first frame has run.
        yield return new WaitForEndOfFrame();

        SetupFromBlueprint();
	}

    private void SetupFromBlueprint()
	{
        // The list overload of GetComponents fills the given list in place.
        List<Component> comps = new List<Component>();
        blueprint.GetComponents<Component>(comps);

        // Only the root's layer is copied here; bone layers are handled per bone in
        // CopyChildComponentsFromBlueprint.
        gameObject.layer = blueprint.layer;

		for (int i = 0; i < comps.Count; i++)
		{
			// Every GameObject already has a Transform and cannot take a second one.
			if (comps[i] is Transform) continue;

			// Only these four component types are copied, and any other component on the prefab
			// root is ignored. Each prefab component is passed in as the template for the new one.
			if (comps[i] is FullBodyBipedIK) StaticUtilities.AddComponent<FullBodyBipedIK>(gameObject, (FullBodyBipedIK)comps[i]);
			else if (comps[i] is HitReaction) StaticUtilities.AddComponent<HitReaction>(gameObject, (HitReaction)comps[i]);
            else if (comps[i] is CapsuleCollider) StaticUtilities.AddComponent<CapsuleCollider>(gameObject, (CapsuleCollider)comps[i]);
            else if (comps[i] is Rigidbody) StaticUtilities.AddComponent<Rigidbody>(gameObject, (Rigidbody)comps[i]);
		}

        // Added after the copied IK and HitReaction already exist on this object.
        gameObject.AddComponent<ExerciseDummyController>();

        // If the prefab lacked either component, these are null and the assignments below throw.
        FullBodyBipedIK ik = gameObject.GetComponent<FullBodyBipedIK>();
        HitReaction hitReaction = gameObject.GetComponent<HitReaction>();

        hitReaction.ik = ik;

        ik.references.root = this.root;
        ik.references.pelvis = this.hips;
        ik.references.leftThigh = this.leftUpLeg;
        ik.references.leftCalf = this.leftLeg;
        ik.references.leftFoot = this.leftFoot;
        ik.references.rightThigh = this.rightUpLeg;
        ik.references.rightCalf = this.rightLeg;
        ik.references.rightFoot = this.rightFoot;
        ik.references.leftUpperArm = this.leftArm;
        ik.references.leftForearm = this.leftForeArm;
        ik.references.leftHand = this.leftHand;
        ik.references.rightUpperArm = this.rightArm;
        ik.references.rightForearm = this.rightForeArm;
        ik.references.rightHand = this.rightHand;
        ik.references.head = this.head;
        // The spine chain is listed from lowest to highest: lowerBack, spine, spine1.
        ik.references.spine = new Transform[] { this.lowerBack, this.spine, this.spine1 };

        // Hit points are addressed by fixed index, so the prefab's HitReaction must hold at least
        // 12 hit points in this order, with as many bone links as each index uses below. Only the
        // transforms are replaced; the other hit-point settings come from the prefab.
        hitReaction.hitPoints[0].transform = this.head;
        hitReaction.hitPoints[0].boneLinks[0].transform = this.neck;

        hitReaction.hitPoints[1].transform = this.spine1;
        hitReaction.hitPoints[1].boneLinks[0].transform = this.spine;

        hitReaction.hitPoints[2].transform = this.leftShoulder;
        hitReaction.hitPoints[2].boneLinks[0].transform = this.spine1;
        hitReaction.hitPoints[2].boneLinks[1].transform = this.leftArm;

        hitReaction.hitPoints[3].transform = this.rightShoulder;
        hitReaction.hitPoints[3].boneLinks[0].transform = this.spine1;
        hitReaction.hitPoints[3].boneLinks[1].transform = this.rightArm;

        hitReaction.hitPoints[4].transform = this.spine;
        hitReaction.hitPoints[4].boneLinks[0].transform = this.lowerBack;
        hitReaction.hitPoints[4].boneLinks[1].transform = this.spine1;

        hitReaction.hitPoints[5].transform = this.leftUpLeg;
        // The hit bone itself is also the first link, so the thigh, knee and lower back all react
        // to a leg hit.
        hitReaction.hitPoints[5].boneLinks[0].transform = this.leftUpLeg;
        hitReaction.hitPoints[5].boneLinks[1].transform = this.leftLeg;
        hitReaction.hitPoints[5].boneLinks[2].transform = this.lowerBack;

        hitReaction.hitPoints[6].transform = this.rightUpLeg;
        hitReaction.hitPoints[6].boneLinks[0].transform = this.rightUpLeg;
        hitReaction.hitPoints[6].boneLinks[1].transform = this.rightLeg;
        hitReaction.hitPoints[6].boneLinks[2].transform = this.lowerBack;

        // Hit point 7 gets no bone links assigned, so whatever links the prefab holds for it
        // remain.
        hitReaction.hitPoints[7].transform = this.lowerBack;

        hitReaction.hitPoints[8].transform = this.leftForeArm;
        hitReaction.hitPoints[8].boneLinks[0].transform = this.leftArm;
        hitReaction.hitPoints[8].boneLinks[1].transform = this.spine1;

        hitReaction.hitPoints[9].transform = this.rightForeArm;
        hitReaction.hitPoints[9].boneLinks[0].transform = this.rightArm;
        hitReaction.hitPoints[9].boneLinks[1].transform = this.spine1;

        hitReaction.hitPoints[10].transform = this.leftLeg;
        hitReaction.hitPoints[10].boneLinks[0].transform = this.leftUpLeg;
        hitReaction.hitPoints[10].boneLinks[1].transform = this.leftLeg;
        hitReaction.hitPoints[10].boneLinks[2].transform = this.lowerBack;

        hitReaction.hitPoints[11].transform = this.rightLeg;
        hitReaction.hitPoints[11].boneLinks[0].transform = this.rightUpLeg;
        hitReaction.hitPoints[11].boneLinks[1].transform = this.rightLeg;
        hitReaction.hitPoints[11].boneLinks[2].transform = this.lowerBack;
	}

    private void SetupChildren()
    {
        // Written as errors, so these messages appear even when the console hides normal logs.
        Debug.LogError("Setting up children");
        CopyChildComponentsFromBlueprint(bphips, hips);
        CopyChildComponentsFromBlueprint(bpspine, spine);
        CopyChildComponentsFromBlueprint(bphead, head);
        CopyChildComponentsFromBlueprint(bpleftArm, leftArm);
        CopyChildComponentsFromBlueprint(bpleftForeArm, leftForeArm);
        CopyChildComponentsFromBlueprint(bprightArm, rightArm);
        CopyChildComponentsFromBlueprint(bprightForeArm, rightForeArm);
        CopyChildComponentsFromBlueprint(bpleftUpLeg, leftUpLeg);
        CopyChildComponentsFromBlueprint(bpleftLeg, leftLeg);
        CopyChildComponentsFromBlueprint(bprightUpLeg, rightUpLeg);
        CopyChildComponentsFromBlueprint(bprightLeg, rightLeg);
    }

    private void CopyChildComponentsFromBlueprint(Transform from, Transform to)
    {
        Debug.LogError("Setting up child " + from.name + " " + to.name);
        Component[] comps = from.gameObject.GetComponents<Component>();
        // Each bone takes the layer of its prefab counterpart.
        to.gameObject.layer = from.gameObject.layer;
        for (int i = 0; i < comps.Length; i++)
        {
            if (comps[i] is Transform) continue;

            // Colliders go through AddCollider because each shape needs its own generic type.
            if (comps[i] is Collider) AddCollider(to.gameObject, (Collider)comps[i]);
            else if (comps[i] is Rigidbody) StaticUtilities.AddComponent<Rigidbody>(to.gameObject, (Rigidbody)comps[i]);
            else if (comps[i] is HitReactionSensor) StaticUtilities.AddComponent<HitReactionSensor>(to.gameObject, (HitReactionSensor)comps[i]);
        }
    }

    private void AddCollider(GameObject to, Collider collider)
    {
        // Only capsule, box and sphere colliders are handled; any other collider type is skipped.
        if (collider is CapsuleCollider) StaticUtilities.AddComponent<CapsuleCollider>(to, (CapsuleCollider)collider);
        else if (collider is BoxCollider) StaticUtilities.AddComponent<BoxCollider>(to, (BoxCollider)collider);
        else if (collider is SphereCollider) StaticUtilities.AddComponent<SphereCollider>(to, (SphereCollider)collider);
    }

    private void SetConnectedBodyOnJoint(CharacterJoint joint)
    {
        // GetComponentsInParent starts at the joint's own object and then goes up the hierarchy,
        // including inactive objects. For example, with rigidbodies on the forearm, upper arm and
        // hips, a forearm joint gets [forearm, upper arm, hips].
        Rigidbody[] rbs = joint.gameObject.GetComponentsInParent<Rigidbody>(true);
        // Index 1 is the nearest ancestor rigidbody, the upper arm in that example. With only one
        // rigidbody, the joint's connected body is left unchanged.
        if (rbs.Length > 1) joint.connectedBody = rbs[1];
    }
}
