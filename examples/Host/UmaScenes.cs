using System.Linq;
using RootMotion;
using RootMotion.FinalIK;
using RootMotion.FinalIK.Demos;
using UnityEngine;
using static Scenes;

// The UMA side of the scenes: the exercise scene with its dummy, the exercise blueprint prefab,
// and the places of the small effects (Flicker on the opening title, Glitch2 and GlitchTest on the
// stats panel's glitch sprites, and an "effects" scene holding a fill indicator, a fighter with its
// hips, status bar and label, and a collider probe).
public static class UmaScenes
{
	// Bone links of each of the blueprint's 12 hit points (the counts UMACharacterExercise indexes).
	static readonly int[] HIT_POINT_BONE_LINKS = { 1, 1, 2, 2, 2, 3, 3, 0, 2, 2, 3, 3 };

	[Scene("exercise")]
	static void BuildExercise()
	{
		UMAMakerLegacy maker = new GameObject("UMAKit Legacy", typeof(UMAMakerLegacy)).GetComponent<UMAMakerLegacy>();
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 1f, -3f);

		// The dummy: a minion's body built by the maker, set up from the blueprint by
		// UMACharacterExercise.
		GameObject dummy = maker.CreateCharacter(CharacterListingData.instance.GetCharacterByModelName("MinionMale1"));
		dummy.name = "ExerciseDummy";
		dummy.AddComponent<UMACharacterExercise>();
	}

	[Prefab("Prefabs/ModelBlueprints/ExerciseModelBlueprint")]
	static GameObject BuildExerciseModelBlueprint()
	{
		GameObject blueprint = new GameObject("ExerciseModelBlueprint");
		Transform hips = Bone(blueprint.transform, "Hips", 0f, 1f);
		Transform spine = Bone(hips, "Spine", 0f, 0.1f);
		Transform spine1 = Bone(spine, "Spine1", 0f, 0.15f);
		Transform spine2 = Bone(spine1, "Spine2", 0f, 0.15f);
		Transform neck = Bone(spine2, "Neck", 0f, 0.15f);
		Transform head = Bone(neck, "Head", 0f, 0.1f);
		Transform[] leftArm = Arm(spine2, "Left", -1f);
		Transform[] rightArm = Arm(spine2, "Right", 1f);
		Transform[] leftLeg = Leg(hips, "Left", -1f);
		Transform[] rightLeg = Leg(hips, "Right", 1f);

		FullBodyBipedIK ik = blueprint.AddComponent<FullBodyBipedIK>();
		BipedReferences references = ik.references;
		references.root = blueprint.transform;
		references.pelvis = hips;
		references.leftThigh = leftLeg[0];
		references.leftCalf = leftLeg[1];
		references.leftFoot = leftLeg[2];
		references.rightThigh = rightLeg[0];
		references.rightCalf = rightLeg[1];
		references.rightFoot = rightLeg[2];
		references.leftUpperArm = leftArm[1];
		references.leftForearm = leftArm[2];
		references.leftHand = leftArm[3];
		references.rightUpperArm = rightArm[1];
		references.rightForearm = rightArm[2];
		references.rightHand = rightArm[3];
		references.head = head;
		references.spine = new Transform[] { spine, spine1, spine2 };

		// The blueprint's own hit points, in the order UMACharacterExercise re-points them.
		Transform[][] hitPointBones = {
			new[] { head, neck },
			new[] { spine1, spine },
			new[] { leftArm[0], spine1, leftArm[1] },
			new[] { rightArm[0], spine1, rightArm[1] },
			new[] { spine, hips, spine1 },
			new[] { leftLeg[0], leftLeg[0], leftLeg[1], hips },
			new[] { rightLeg[0], rightLeg[0], rightLeg[1], hips },
			new[] { hips },
			new[] { leftArm[2], leftArm[1], spine1 },
			new[] { rightArm[2], rightArm[1], spine1 },
			new[] { leftLeg[1], leftLeg[0], leftLeg[1], hips },
			new[] { rightLeg[1], rightLeg[0], rightLeg[1], hips },
		};
		HitReaction hitReaction = blueprint.AddComponent<HitReaction>();
		hitReaction.ik = ik;
		hitReaction.hitPoints = new HitReaction.HitPoint[HIT_POINT_BONE_LINKS.Length];
		for (int i = 0; i < hitReaction.hitPoints.Length; i++)
		{
			HitReaction.HitPoint hitPoint = new HitReaction.HitPoint();
			hitPoint.transform = hitPointBones[i][0];
			hitPoint.boneLinks = new HitReaction.HitPoint.BoneLink[HIT_POINT_BONE_LINKS[i]];
			for (int j = 0; j < hitPoint.boneLinks.Length; j++)
			{
				hitPoint.boneLinks[j] = new HitReaction.HitPoint.BoneLink();
				hitPoint.boneLinks[j].transform = hitPointBones[i][j + 1];
			}
			hitReaction.hitPoints[i] = hitPoint;
		}

		// The dummy's body: feet to head, along Y.
		CapsuleCollider body = blueprint.AddComponent<CapsuleCollider>();
		body.center = new Vector3(0f, 1f, 0f);
		body.radius = 0.3f;
		body.height = 2f;
		body.direction = 1;
		blueprint.AddComponent<Rigidbody>();
		return blueprint;
	}

	// Shoulder, arm, forearm and hand.
	static Transform[] Arm(Transform spine2, string side, float x)
	{
		Transform shoulder = Bone(spine2, side + "Shoulder", x * 0.08f, 0.1f);
		Transform arm = Bone(shoulder, side + "Arm", x * 0.1f, 0f);
		Transform foreArm = Bone(arm, side + "ForeArm", x * 0.28f, 0f);
		return new[] { shoulder, arm, foreArm, Bone(foreArm, side + "Hand", x * 0.26f, 0f) };
	}

	// Up-leg, leg and foot.
	static Transform[] Leg(Transform hips, string side, float x)
	{
		Transform upLeg = Bone(hips, side + "UpLeg", x * 0.1f, -0.05f);
		Transform leg = Bone(upLeg, side + "Leg", 0f, -0.45f);
		return new[] { upLeg, leg, Bone(leg, side + "Foot", 0f, -0.42f) };
	}

	static Transform Bone(Transform parent, string name, float x, float y)
	{
		Transform bone = new GameObject("mixamorig:" + name).transform;
		bone.SetParent(parent, false);
		bone.localPosition = new Vector3(x, y, 0f);
		return bone;
	}

	// The opening title flickers.
	[ScenePart("OpeningScreen")]
	static void AddTitleFlicker()
	{
		GameObject.Find("OpeningScreen/Title").AddComponent<Flicker>();
	}

	// The stats panel's glitch: two copies of the character sprite, one punched (by up to 10 px)
	// and dimmed on about 30% of its ticks, one flickering in scale and tint.
	[ScenePart("MainMenu")]
	static void AddStatsPanelGlitch()
	{
		GlitchPrefabScript glitch = PlayerLoop.SceneObjects().Select(go => go.GetComponent<GlitchPrefabScript>()).First(g => g != null);
		Glitch2 glitch2 = glitch.sprite1.gameObject.AddComponent<Glitch2>();
		glitch2.punchAmount = 10f;
		glitch2.punchFrequency = 0.3f;
		glitch.sprite2.gameObject.AddComponent<GlitchTest>();
	}

	// The effects that ride on battle objects made at run time, and a fill indicator, each on the
	// kind of object that carries it.
	[Scene("effects")]
	static void BuildEffects()
	{
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 1f, -10f);

		// A stats row's fill indicator: a 200 x 20 px bar sliced into 100 widths.
		GameObject indicator = new GameObject("Indicator");
		indicator.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(200, 20), new Rect(0f, 0f, 200f, 20f), Vector2.zero, 100f);
		indicator.AddComponent<FilledSpriteControllerLeftAlign>();

		// A fighter with its hips, its status bar (kept upright, above the hips and facing the camera)
		// and its screen label, and a collider that logs where it is.
		GameObject fighter = new GameObject("Fighter");
		fighter.transform.position = new Vector3(2f, 0f, 0f);
		Child(fighter, "mixamorig:Hips").transform.localPosition = new Vector3(0f, 1f, 0f);
		GameObject statusBar = Child(fighter, "StatusBar");
		statusBar.AddComponent<FixRotation>();
		statusBar.AddComponent<SpriteRenderer>();
		statusBar.AddComponent<StatusBarDisplay>().hpBar = Child(statusBar, "HPBar").AddComponent<SpriteRenderer>();
		Child(fighter, "NameLabel").AddComponent<GUITextController>();
		GameObject probe = new GameObject("Probe", typeof(BoxCollider), typeof(Nothing));
		probe.transform.position = new Vector3(0f, 0.5f, 1f);
	}
}
