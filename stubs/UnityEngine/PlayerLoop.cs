// Stand-in for Unity's player: the host program and the tests drive the frames through this class. It keeps
// the scene's objects, sends the MonoBehaviour messages (found by reflection, private ones too), runs
// coroutines and invokes, destroys objects at the end of the frame and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		// Scene names are matched without regard to case, as Unity does; loadedLevelName is the scene's own name.
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly List<GameObject> deferred = new List<GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int deferDepth;
		internal static int buildingAsset;
		static bool inFrame, loading;
		static string pendingLoad;

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string methodName;
			public double due;
			public float repeatRate;
			public bool cancelled;
		}

		// Destroys every object (DontDestroyOnLoad ones too), forgets scene builders and prefabs, resets time.
		public static void Reset()
		{
			foreach (GameObject go in objects)
				MarkDestroyed(go);
			foreach (GameObject go in Resources.prefabCache.Values)
				if (!ReferenceEquals(go, null))
					MarkDestroyed(go);
			objects.Clear();
			behaviours.Clear();
			pendingStarts.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			invokes.Clear();
			asyncLoads.Clear();
			scenes.Clear();
			deferred.Clear();
			Resources.Clear();
			deferDepth = buildingAsset = 0;
			inFrame = loading = false;
			pendingLoad = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Application.loadedLevelName = "";
			hasQuit = false;
		}

		static void MarkDestroyed(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			go.Collect(all, true);
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
		}

		// Application.LoadLevel(name) destroys the scene's objects and calls this builder.
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Resources.Load(path) of a GameObject returns the prefab this factory builds: an out-of-scene asset, built
		// once, that gets no messages and is not found by Find; Instantiate makes scene copies of it.
		public static void RegisterPrefab(string path, Func<GameObject> factory) { Resources.prefabs[path] = factory; }

		// Every GameObject of the loaded scenes (DontDestroyOnLoad ones too), active or not, in creation order.
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

		// Frames for that long in unscaled time.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60.0);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// Frames until the condition holds (true) or maxSeconds of unscaled time pass (false).
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			int frames = (int)Math.Round(maxSeconds * 60.0);
			for (int i = 0; ; i++)
			{
				if (condition())
					return true;
				if (i >= frames)
					return false;
				Frame();
			}
		}

		// One frame: pending Starts, Update, invokes and coroutines, LateUpdate, end-of-frame coroutines, then
		// destroys and scene loads.
		public static void Frame()
		{
			inFrame = true;
			try
			{
				Time.Advance();
				Input.BeginFrame();
				foreach (AsyncOperation op in asyncLoads)
					op.progress = Math.Min(0.9f, op.progress + 0.3f);
				RunStarts();
				SendToAll("Update");
				RunInvokes();
				RunCoroutines(false);
				SendToAll("LateUpdate");
				RunCoroutines(true);
				while (pendingDestroys.Count > 0)
				{
					Object[] list = pendingDestroys.ToArray();
					pendingDestroys.Clear();
					foreach (Object o in list)
						DestroyNow(o);
				}
				inFrame = false;
				RunLoads();
			}
			finally
			{
				inFrame = false;
				Input.EndFrame();
				behaviours.RemoveAll(b => b.destroyed);
				coroutines.RemoveAll(c => c.done);
				invokes.RemoveAll(i => i.cancelled);
			}
		}

		static void RunStarts()
		{
			MonoBehaviour[] list = pendingStarts.ToArray();
			pendingStarts.Clear();
			foreach (MonoBehaviour mb in list)
			{
				mb.startQueued = false;
				if (mb.destroyed || mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy)
					continue;
				mb.started = true;
				IEnumerator routine = Send(mb, "Start") as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine, null);
			}
		}

		static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Send(mb, message);
		}

		// ---- scenes ----

		internal static void LoadLevel(string name)
		{
			if (inFrame || loading)
				pendingLoad = name;
			else
				LoadNow(name);
		}

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { sceneName = name };
			asyncLoads.Add(op);
			return op;
		}

		static void RunLoads()
		{
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadNow(name);
			}
			foreach (AsyncOperation op in asyncLoads.ToArray())
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					asyncLoads.Remove(op);
					LoadNow(op.sceneName);
					op.progress = 1f;
					op.isDone = true;
				}
		}

		// Destroys the scene's objects (not the DontDestroyOnLoad ones) and builds the named scene; its objects get
		// Awake and OnEnable once the whole scene is built, as when Unity loads a scene file.
		static void LoadNow(string name)
		{
			loading = true;
			try
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
						DestroyNow(go);
				Action build;
				Application.loadedLevelName = scenes.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)) ?? name;
				if (scenes.TryGetValue(name, out build))
				{
					BeginDefer();
					try
					{
						build();
					}
					catch (Exception e)
					{
						LogException(e);
					}
					finally
					{
						EndDefer();
					}
				}
				else
					Debug.LogWarning("Scene '" + name + "' has no builder: loaded an empty scene");
			}
			finally
			{
				loading = false;
			}
			if (pendingLoad != null && !inFrame)
			{
				string next = pendingLoad;
				pendingLoad = null;
				LoadNow(next);
			}
		}

		// ---- objects and messages ----

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (deferDepth > 0)
			{
				go.pendingAwake = true;
				deferred.Add(go);
			}
		}

		// Objects created between BeginDefer and the outermost EndDefer (a scene being built, a copy being made) get
		// their Awake/OnEnable at that EndDefer.
		internal static void BeginDefer() { deferDepth++; }
		internal static void EndDefer()
		{
			if (--deferDepth > 0)
				return;
			GameObject[] list = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in list)
				go.pendingAwake = false;
			foreach (GameObject go in list)
				Activated(go, true);
		}

		internal static void Added(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			GameObject go = mb.gameObject;
			if (go.pendingAwake || !go.activeInHierarchy)
				return;
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.enabled && !mb.destroyed && go.activeInHierarchy)
				Enable(mb);
		}

		// The object became active in the hierarchy: Awake (the first time) and OnEnable for its behaviours.
		internal static void Activated(GameObject go, bool onlyNew)
		{
			if (go.pendingAwake || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || (onlyNew && mb.awoken))
					continue;
				if (!go.activeInHierarchy)
					return;
				if (!mb.awoken)
				{
					mb.awoken = true;
					Send(mb, "Awake");
				}
				if (mb.enabled && !mb.destroyed && go.activeInHierarchy)
					Enable(mb);
			}
		}

		internal static void Enable(MonoBehaviour mb)
		{
			Send(mb, "OnEnable");
			if (!mb.started && !mb.startQueued)
			{
				mb.startQueued = true;
				pendingStarts.Add(mb);
			}
		}

		// The object became inactive in the hierarchy: OnDisable, and its coroutines stop.
		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && mb.enabled && !mb.destroyed)
					Send(mb, "OnDisable");
			}
			StopCoroutines(co => co.owner.gameObject == go);
		}

		internal static void QueueDestroy(Object o)
		{
			if (!pendingDestroys.Contains(o))
				pendingDestroys.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed || o.dying)
				return;
			GameObject go = o as GameObject;
			Component component = o as Component;
			if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			o.dying = true;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				go.Collect(all, true);
				foreach (GameObject g in all)
				{
					g.dying = true;
					if (g.activeInHierarchy)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).enabled && !c.destroyed)
								Send((MonoBehaviour)c, "OnDisable");
				}
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
							Send((MonoBehaviour)c, "OnDestroy");
				go.transform.Attach(null);
				MarkDestroyed(go);
				objects.RemoveAll(g => g.destroyed);
			}
			else if (component != null)
			{
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy)
						Send(mb, "OnDisable");
					Send(mb, "OnDestroy");
				}
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
			else
				o.destroyed = true;
		}

		// The method of that name declared by the type or a base type, any visibility, with that many parameters.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			(Type, string, int) key = (type, name, parameterCount);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		// Sends a message (a method without parameters) if the behaviour has it; returns what it returned.
		internal static object Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			return m == null ? null : Call(m, mb, null);
		}

		// Calls a script's method; an exception is logged as an error and the game goes on, as in Unity.
		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (Exception e)
			{
				LogException(e);
				return null;
			}
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Debug.LogError(e);
		}

		// ---- coroutines ----

		// Runs the routine up to its first yield at once, then on each frame its wait allows.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (co.done)
				return;
			if (!more)
			{
				co.done = true;
				// A coroutine waiting for this one goes on at once.
				foreach (Coroutine waiting in coroutines.ToArray())
					if (waiting.wait == co && !waiting.done && Runnable(waiting))
					{
						waiting.wait = null;
						Step(waiting);
					}
				return;
			}
			object y = co.routine.Current;
			if (y is IEnumerator)
				y = StartCoroutine(co.owner, (IEnumerator)y, null);
			if (y is WaitForSeconds)
				co.waitUntil = Time.timeValue + ((WaitForSeconds)y).seconds;
			co.wait = y;
			co.waitFrame = Time.frameCount;
		}

		static bool Runnable(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				co.done = true;
			return !co.done;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!Runnable(co))
					continue;
				object w = co.wait;
				bool ready;
				if (w is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame || co.waitFrame >= Time.frameCount)
					ready = false;
				else if (w is WaitForSeconds)
					ready = Time.timeValue + 1e-6 >= co.waitUntil;
				else if (w is Coroutine)
					ready = ((Coroutine)w).done;
				else if (w is AsyncOperation)
					ready = ((AsyncOperation)w).isDone;
				else
					ready = true;
				if (ready)
					Step(co);
			}
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines)
				if (which(co))
					co.done = true;
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			invokes.Add(new InvokeCall { owner = owner, methodName = methodName, due = Time.timeValue + time, repeatRate = repeatRate });
		}

		static void RunInvokes()
		{
			foreach (InvokeCall call in invokes.ToArray())
			{
				if (call.cancelled)
					continue;
				if (call.owner.destroyed)
				{
					call.cancelled = true;
					continue;
				}
				if (Time.timeValue + 1e-6 < call.due)
					continue;
				if (call.repeatRate < 0f)
					call.cancelled = true;
				else
					call.due += call.repeatRate;
				MethodInfo m = FindMethod(call.owner.GetType(), call.methodName, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.methodName + " couldn't be called.");
				else
					Call(m, call.owner, null);
			}
		}

		// True once Application.Quit was called: the host then ends the program.
		public static bool hasQuit { get; private set; }

		// Application.Quit: OnApplicationQuit to every live behaviour.
		internal static void Quit()
		{
			hasQuit = true;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.destroyed)
					Send(mb, "OnApplicationQuit");
		}
	}
}
