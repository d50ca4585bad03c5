// Stand-in for Unity's plain components and their types: Animator, Animation, AudioSource, Renderer,
// MeshRenderer, SpriteRenderer, SkinnedMeshRenderer, Material, Shader, Light, Rigidbody, Joint, CharacterJoint,
// SoftJointLimit, TextMesh, ParticleSystem, Handheld, the enums they use and the inspector attributes.
// Nothing is drawn, animated, heard or simulated: they hold the state the game sets and reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public float speed { get; set; } = 1f;
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
		public void SetTrigger(string name) { bools[name] = true; }

		// A stable 32-bit hash of the name (FNV-1a).
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			return (int)h;
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// In this stub Play always returns true and isPlaying never turns off, unlike Unity, which
		/// returns false when there is no default clip and stops when the clip ends.
		/// </summary>
		public bool Play()
		{
			isPlaying = true;
			return true;
		}
	}

	// Plays from Play to Stop (nothing is heard).
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// A clip that is not looping never ends on its own here, unlike Unity, where isPlaying
		/// turns false when it finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get; set; } = new Material[0];
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}
		/// <summary>
		/// Here visibility only needs an enabled renderer on an active object, unlike Unity, where
		/// it also needs some camera to see it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public bool receiveShadows { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality { get; set; }
	}

	public enum SkinQuality
	{
		Bone4 = 4,
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// Every shader name is in this build.
		public static Shader Find(string name)
		{
			Shader s;
			// An unknown name gets a new shader here, unlike Unity, which gives null.
			if (!shaders.TryGetValue(name, out s))
				shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Light : Behaviour
	{
		public LightType type { get; set; }
	}

	public enum LightType
	{
		Directional = 1,
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 velocity { get; set; }
		// Only the velocity changes: nothing is simulated.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
				velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
	}

	public enum RigidbodyConstraints
	{
		None = 0,
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
	}

	public class Joint : Component
	{
		public Vector3 anchor { get; set; }
		public Vector3 axis { get; set; }
		public Rigidbody connectedBody { get; set; }
	}

	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis { get; set; }
		public SoftJointLimit lowTwistLimit { get; set; }
		public SoftJointLimit highTwistLimit { get; set; }
		public SoftJointLimit swing1Limit { get; set; }
		public SoftJointLimit swing2Limit { get; set; }
	}

	public struct SoftJointLimit
	{
		public float limit { get; set; }
		public float bounciness { get; set; }
		public float contactDistance { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
	}

	public enum PrimitiveType
	{
		Sphere = 0,
		Capsule = 1,
	}

	public class Handheld
	{
		public static AndroidActivityIndicatorStyle activityIndicatorStyle { get; private set; }
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { activityIndicatorStyle = style; }
	}

	public enum AndroidActivityIndicatorStyle
	{
		Large = 0,
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}

namespace UnityEngine.Rendering
{
	// The namespace exists (UMACharacterGameScene imports it); nothing in it is used.
	internal class RenderingNamespace { }
}
