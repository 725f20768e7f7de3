// Stand-in for the Unity engine: the player's frame loop. It sends the lifecycle messages found by
// reflection, runs coroutines and Invoke, destroys at the frame's end, copies hierarchies for
// Instantiate and calls the camera hooks; it draws nothing. The host (the example, or a test)
// calls Reset, then Frame or the Run methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Seconds that one frame lasts before timeScale.</summary>
		public static float frameTime = 1f / 60f;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor;
		/// <summary>The environment variable that names the folder under which the Application paths lie.</summary>
		public const string DataPathSetting = "GAME_DATA_PATH";
		/// <summary>The environment variable that names the folder of the camera's frames (grey PGM images, in name order); unset: no camera.</summary>
		public const string CameraFramesSetting = "GAME_CAMERA_FRAMES";

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static bool quitRequested;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due; public float repeat; }

		/// <summary>Clears the scene, time, PlayerPrefs cache, input and loaded resources: a new run of the player. What was registered (scenes, resources, bundle assets) stays.</summary>
		public static void Reset()
		{
			// What an OnDestroy makes while the scene goes (a singleton asked for again) goes too.
			for (int pass = 0; pass < 3; pass++)
				foreach (GameObject go in gameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			gameObjects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			quitRequested = false;
			sceneLoads.Clear(); resources.Clear(); AssetBundle.CloseAll();
			RenderTexture.active = null; UI.Selectable.selected = null;
			Time.Reset();
			Screen.SetResolution(1280, 720, true);
			PlayerPrefs.Reload();
			Input.Reset();
			Application.Reset();
		}

		public static bool quit { get { return quitRequested; } }

		/// <summary>Runs frames until the condition holds, the program quits or maxFrames pass; tells whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
		{
			for (int i = 0; i < maxFrames && !quitRequested; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}
		public static void RunFrames(int count) { for (int i = 0; i < count && !quitRequested; i++) Frame(); }
		public static void RunFor(float seconds) { float end = Time.time + seconds; RunUntil(() => Time.time >= end - 1e-4f); }

		public static void Frame()
		{
			WWW.AwaitPending(frameTime);
			Time.Advance(frameTime);
			Input.BeginFrame();
			RunSceneLoads();
			foreach (MonoBehaviour b in Behaviours()) if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per frame, even with timeScale 0 or a frame longer
			// than fixedDeltaTime. Unity runs it once for each fixed step that fits into the
			// elapsed time, possibly not at all.
			foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "FixedUpdate");
			PhysicsStep.Run(Time.deltaTime);
			ResumeCoroutines(c => c.waitKind == WaitKind.FixedUpdate);
			EventSystems.StandaloneInputModule.Process();
			foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "Update");
			RunInvokes();
			ResumeCoroutines(Due);
			foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "LateUpdate");
			Render();
			ResumeCoroutines(c => c.waitKind == WaitKind.EndOfFrame);
			foreach (var d in pendingDestroy.ToArray())
				if (d.Value <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m) list.Add(m);
			return list;
		}

		static void Render()
		{
			// Vertical layout groups are laid out on every frame, where Unity rebuilds a layout
			// only after it has been marked dirty.
			foreach (UI.VerticalLayoutGroup g in Object.FindObjectsOfType<UI.VerticalLayoutGroup>()) g.Layout();
			foreach (Camera cam in gameObjects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>())
				.Where(c => c.enabled).OrderBy(c => c.depth).ToList())
				RenderCamera(cam);
		}

		/// <summary>One camera's render: OnWillRenderObject, then its image effects in order.</summary>
		internal static void RenderCamera(Camera cam)
		{
			Camera.current = cam;
			// OnWillRenderObject goes to every live MonoBehaviour beside each enabled renderer on
			// an active object, with no visibility test. Unity sends it only when the object is
			// visible to the camera.
			foreach (Renderer r in gameObjects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Renderer>()).Where(r => r.enabled))
				foreach (Component c in r.gameObject.components.ToArray())
					if (c is MonoBehaviour m && Live(m)) Call(m, "OnWillRenderObject");
			var effects = cam.gameObject.GetComponents<MonoBehaviour>().Where(m => Live(m) && FindMethod(m.GetType(), "OnRenderImage", 2) != null).ToList();
			if (effects.Count > 0)
			{
				Rect px = cam.pixelRect;
				var source = new RenderTexture(Mathf.Max(1, (int)px.width), Mathf.Max(1, (int)px.height), 24);
				for (int i = 0; i < effects.Count; i++)
				{
					RenderTexture dest = i == effects.Count - 1 ? cam.targetTexture : new RenderTexture(source.width, source.height, 24);
					Call(effects[i], "OnRenderImage", source, dest);
					source = dest;
				}
			}
			Camera.current = null;
		}

		// ---- engine data the host registers: scenes, resources, bundle assets ----
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<Object>> resourceMakers = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Func<Object>> bundleAssetMakers = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
		class Held { public Object strong; public WeakReference<Object> weak; }
		static readonly Dictionary<string, Held> resources = new Dictionary<string, Held>();
		class SceneLoad { public string name; public bool additive; public AsyncOperation op; public bool done; }
		static readonly List<SceneLoad> sceneLoads = new List<SceneLoad>();
		static int makingAssets;

		/// <summary>The scene of that name: SceneManager.LoadScene and Application.LoadLevel run build, which makes its objects.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		/// <summary>What Resources.Load(path) gives: make runs once (objects it makes are assets, outside the scene) and is kept.</summary>
		public static void RegisterResource(string path, Func<Object> make) { resourceMakers[path] = make; }
		/// <summary>What LoadAsset(assetName) gives on a bundle read from a file (or url) named bundleFile.</summary>
		public static void RegisterBundleAsset(string bundleFile, string assetName, Func<Object> make) { bundleAssetMakers[bundleFile + "/" + assetName] = make; }

		/// <summary>Runs make with the GameObjects it creates kept out of the scene, as prefabs are.</summary>
		static Object MakeAsset(Func<Object> make)
		{
			makingAssets++;
			try { return make(); }
			finally { makingAssets--; }
		}

		internal static Object LoadResource(string path)
		{
			Held held;
			Object o;
			if (resources.TryGetValue(path, out held) && held.weak.TryGetTarget(out o) && o != null) return held.strong = o;
			Func<Object> make;
			if (!resourceMakers.TryGetValue(path, out make)) return null;
			o = MakeAsset(make);
			resources[path] = new Held { strong = o, weak = new WeakReference<Object>(o) };
			return o;
		}

		/// <summary>Keeps only weak hold of the loaded resources, so the unused ones go.</summary>
		internal static void ReleaseResources()
		{
			foreach (Held h in resources.Values) h.strong = null;
			GC.Collect();
		}

		internal static Object MakeBundleAsset(string bundleFile, string assetName)
		{
			Func<Object> make;
			return bundleAssetMakers.TryGetValue(bundleFile + "/" + assetName, out make) ? MakeAsset(make) : null;
		}

		internal static AsyncOperation QueueSceneLoad(string name, bool additive)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			var load = new SceneLoad { name = name, additive = additive, op = new AsyncOperation() };
			load.op.doneWhen = () => load.done;
			sceneLoads.Add(load);
			return load.op;
		}

		/// <summary>Loads the queued scenes in order, stopping at one held by allowSceneActivation = false.</summary>
		static void RunSceneLoads()
		{
			while (sceneLoads.Count > 0 && sceneLoads[0].op.allowSceneActivation)
			{
				SceneLoad load = sceneLoads[0];
				sceneLoads.RemoveAt(0);
				if (!load.additive) { UnloadScene(); Time.LevelLoaded(); }
				try { scenes[load.name](); }
				catch (Exception e) { Debug.LogException(e); }
				load.done = true;
			}
		}

		// ---- objects ----
		internal static void Register(GameObject go)
		{
			if (makingAssets > 0) go.isAsset = true;
			else gameObjects.Add(go);
		}
		internal static IEnumerable<GameObject> AllGameObjects() { return gameObjects.Where(g => !g.destroyed).ToArray(); }

		internal static GameObject FindGameObject(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}

		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			var found = new List<Object>();
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour m && c.gameObject.activeInHierarchy) Wake(m);
		}

		static void Wake(MonoBehaviour m)
		{
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now != wasActive) Propagate(go.transform, now);
		}

		static void Propagate(Transform t, bool now)
		{
			foreach (Component c in t.gameObject.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || m.destroyed) continue;
				if (now) Wake(m);
				else
				{
					if (m.enabled && m.awoken) Call(m, "OnDisable");
					StopCoroutines(m, x => true);
				}
			}
			foreach (Transform child in t.children.ToArray())
				if (child.gameObject.activeSelf) Propagate(child, now);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour m) || b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(m);
			else if (m.awoken) Call(m, "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					foreach (Transform t in go.transform.SelfAndDescendants().ToList())
						foreach (Component c in t.gameObject.components.ToArray())
							if (c is MonoBehaviour m && m.enabled && m.awoken && t.gameObject.activeInHierarchy) Call(m, "OnDisable");
				foreach (Transform t in go.transform.SelfAndDescendants().ToList())
				{
					foreach (Component c in t.gameObject.components.ToArray())
					{
						if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
						Forget(c);
					}
					t.gameObject.destroyed = true;
					gameObjects.Remove(t.gameObject);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.transform.parentTransform = null;
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				if (c is MonoBehaviour m)
				{
					if (m.enabled && m.awoken && m.gameObject.activeInHierarchy) Call(m, "OnDisable");
					if (m.awoken) Call(m, "OnDestroy");
				}
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour m) { StopCoroutines(m, x => true); invokes.RemoveAll(i => i.owner == m); }
		}

		/// <summary>Destroys the scene's objects, all but those kept by DontDestroyOnLoad.</summary>
		public static void UnloadScene()
		{
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				if (copy is Mesh mesh) mesh.CopyArrays();
				if (copy is Material mat) mat.CopyProperties();
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject root = CopyTree(srcGo, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform;
			if (parent != null) rt.SetParent(parent, placed);
			if (placed) { rt.position = position; rt.rotation = rotation; }
			root.activeSelfFlag = false;
			root.SetActive(srcGo.activeSelf);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
			if (src.transform is RectTransform) go.ToRectTransform();
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = GameObject.Attach(go, c.GetType());
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.parentTransform = go.transform;
				go.transform.children.Add(cc.transform);
			}
			go.activeSelfFlag = src.activeSelf;
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engineType && (!Serialized(f.FieldType) || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
		}

		/// <summary>The field types that a scene saves, and so that Instantiate copies.</summary>
		static bool Serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			return t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array arr)
			{
				var copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type vt = value.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(vt);
				foreach (object o in (IList)value) list.Add(Remap(o, map));
				return list;
			}
			if (vt.IsClass && vt != typeof(string) && Serialized(vt))
			{
				object copy = Activator.CreateInstance(vt, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			methodCache[key] = found;
			return found;
		}

		static bool Call(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi = FindMethod(m.GetType(), name, args.Length);
			if (mi == null) return false;
			Invoke(m, mi, args);
			return true;
		}

		static void Invoke(MonoBehaviour m, MethodInfo mi, object[] args)
		{
			try
			{
				object result = mi.Invoke(m, args);
				if (result is IEnumerator e) StartCoroutine(m, e, null);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}

		/// <summary>Sends a message to every MonoBehaviour of an active object; tells whether any had the method.</summary>
		internal static bool Message(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || m.destroyed) continue;
				MethodInfo mi = FindMethod(m.GetType(), name, 1);
				if (mi != null) { Invoke(m, mi, new[] { value }); any = true; continue; }
				mi = FindMethod(m.GetType(), name, 0);
				if (mi != null) { Invoke(m, mi, new object[0]); any = true; }
			}
			return any;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.due > Time.time + 1e-5f || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- coroutines ----
		internal enum WaitKind { None, NextFrame, Seconds, RealSeconds, EndOfFrame, FixedUpdate, Routine, Async }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		static bool Due(Coroutine c)
		{
			switch (c.waitKind)
			{
				case WaitKind.NextFrame: return Time.frameCount > c.waitFrame;
				case WaitKind.Seconds: return Time.time >= c.waitUntil - 1e-5f;
				case WaitKind.RealSeconds: return Time.realtimeSinceStartup >= c.waitUntil - 1e-5f;
				case WaitKind.Routine: return c.waitRoutine == null || c.waitRoutine.done;
				case WaitKind.Async: return c.waitAsync.isDone;
				default: return false;
			}
		}

		static void ResumeCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && coroutines.Contains(c) && ready(c)) Step(c);
		}

		static void Step(Coroutine c)
		{
			c.waitKind = WaitKind.None;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
				if (c.done) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds ws) { c.waitKind = WaitKind.Seconds; c.waitUntil = Time.time + ws.seconds; }
				else if (y is WaitForSecondsRealtime wr) { c.waitKind = WaitKind.RealSeconds; c.waitUntil = Time.realtimeSinceStartup + wr.waitTime; }
				else if (y is WaitForEndOfFrame) c.waitKind = WaitKind.EndOfFrame;
				else if (y is WaitForFixedUpdate) c.waitKind = WaitKind.FixedUpdate;
				else if (y is Coroutine other) { c.waitKind = WaitKind.Routine; c.waitRoutine = other; }
				else if (y is AsyncOperation op) { c.waitKind = WaitKind.Async; c.waitAsync = op; }
				else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				else { c.waitKind = WaitKind.NextFrame; c.waitFrame = Time.frameCount; }
				if ((c.waitKind == WaitKind.Routine || c.waitKind == WaitKind.Async) && Due(c)) continue;
				return;
			}
		}

		internal static void RequestQuit()
		{
			// Only OnApplicationQuit is sent and the scene is left standing, so OnDisable and
			// OnDestroy come only from a later Reset. A Unity player destroys its objects on
			// quitting.
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit");
			quitRequested = true;
		}
	}
}
