// Stand-in for Unity's Physics (raycasts only), Ray, RaycastHit and LayerMask.
using System;

namespace UnityEngine
{
	public class Physics
	{
		// Every layer but "Ignore Raycast", as Unity's default.
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

		// The nearest hit of an enabled collider of an active object on the mask's layers.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (((1 << go.layer) & layerMask) == 0 || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					Collider collider = c as Collider;
					if (collider == null || !collider.enabled || collider.destroyed)
						continue;
					float d = collider.Intersect(ray);
					if (d >= 0f && d <= maxDistance && (!found || d < hitInfo.distance))
					{
						hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(d), distance = d };
						found = true;
					}
				}
			}
			return found;
		}
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
		public Vector3 origin { get; private set; }
		public Vector3 direction { get; private set; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PlayerSensor" };

		// The project's layer table; -1 for a name it does not hold.
		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}
	}
}
