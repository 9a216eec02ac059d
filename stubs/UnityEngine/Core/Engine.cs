// Part of the stand-in for the Unity engine (Unity is not available here): the host-facing class. It keeps the live
// objects, calls the lifecycle methods by name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationPause), runs coroutines, destroys at the end of the frame and loads the scenes whose builders the host
// registered. One frame is 1/60 s of simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public partial class Component
	{
		internal bool awoken, started, enableCalled;
		internal Action updateFn, lateUpdateFn;
	}

	public static partial class Engine
	{
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<(string name, bool additive, AsyncOperation op, bool unload)> sceneOps = new List<(string, bool, AsyncOperation, bool)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int deferDepth, prefabDepth, nextSceneHandle = 1;
		internal static readonly List<Scene> loadedScenes = new List<Scene>();
		internal static Scene activeScene, buildScene;
		internal static readonly Scene dontDestroyScene = new Scene(0, "DontDestroyOnLoad");

		/// <summary>Raised each frame before the Update pass (physics steps here).</summary>
		public static event Action BeforeUpdate;

		public static IEnumerable<GameObject> AllGameObjects => live.Where(g => !g.destroyed).ToArray();

		#region host
		/// <summary>Forgets every object, scene, coroutine and timer, and points PlayerPrefs at a save folder.</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (var g in live.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			live.Clear(); pending.Clear(); coroutines.Clear(); toDestroy.Clear(); sceneOps.Clear(); loadedScenes.Clear();
			activeScene = default; buildScene = default; deferDepth = 0;
			Time.time = 0; Time.unscaledTime = 0; Time.frameCount = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
		public static void RegisterResource(string path, Object asset) => resources[path] = asset;
		internal static Object FindResource(string path) => resources.TryGetValue(path, out var o) ? o : null;

		/// <summary>Builds an object that only serves as a prefab: it gets no lifecycle calls and no scene.</summary>
		public static T Prefab<T>(Func<T> build)
		{
			prefabDepth++;
			try { return build(); } finally { prefabDepth--; }
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static void RunSeconds(float s) => RunFrames(Mathf.Max(1, Mathf.RoundToInt(s / Time.FrameSeconds)));

		/// <summary>The host pauses or resumes the application.</summary>
		public static void Pause(bool paused)
		{
			foreach (var c in liveComponents().ToArray()) SendMessageToComponent(c, "OnApplicationPause", paused);
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.unscaledTime += Time.FrameSeconds;
			Time.deltaTime = Time.FrameSeconds * Time.timeScale;
			Time.time += Time.deltaTime;
			BeforeUpdate?.Invoke();
			foreach (var c in liveBehaviours().Where(b => b.awoken && !b.started).ToArray())
			{
				if (!c.isActiveAndEnabled || c.destroyed) continue;
				c.started = true;
				var r = invoke(c, "Start", null);
				if (r is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
			}
			foreach (var c in liveBehaviours().Where(b => b.updateFn != null && b.started).ToArray())
				if (c.isActiveAndEnabled && !c.destroyed) call(c.updateFn);
			runCoroutines(false);
			foreach (var c in liveBehaviours().Where(b => b.lateUpdateFn != null && b.started).ToArray())
				if (c.isActiveAndEnabled && !c.destroyed) call(c.lateUpdateFn);
			runCoroutines(true);
			// This destroy pass comes after the end-of-frame coroutine pass, so code resumed by
			// WaitForEndOfFrame still sees objects destroyed this frame; Unity removes them after
			// the Update loop and before rendering, so its end-of-frame coroutines no longer find
			// them.
			foreach (var d in toDestroy.Where(d => d.at <= Time.time + 1e-4f).ToArray())
			{
				toDestroy.Remove(d);
				DestroyNow(d.obj);
			}
			// Scene loads and unloads queued during this Step are carried out here at its end, and
			// each AsyncOperation is marked done at once, so new scene objects get Awake and
			// OnEnable in this same frame; in Unity, SceneManager.LoadScene takes effect only in
			// the next frame.
			foreach (var op in sceneOps.ToArray())
			{
				sceneOps.Remove(op);
				if (op.unload) unloadScene(op.name); else loadScene(op.name, op.additive);
				op.op.Complete();
			}
		}
		#endregion

		#region lifecycle
		static IEnumerable<Component> liveComponents() => live.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components);
		static IEnumerable<Behaviour> liveBehaviours() => liveComponents().OfType<MonoBehaviour>();

		internal static void Register(GameObject g)
		{
			if (prefabDepth > 0) { g.isPrefab = true; return; }
			g.sceneRef = buildScene.IsValid() ? buildScene : activeScene;
			live.Add(g);
		}

		internal static IDisposable Deferred() { deferDepth++; return new Undefer(); }
		sealed class Undefer : IDisposable
		{
			public void Dispose()
			{
				if (--deferDepth > 0) return;
				var list = pending.ToArray();
				pending.Clear();
				foreach (var c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) wake(c);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour)
			{
				c.updateFn = actionFor(c, "Update");
				c.lateUpdateFn = actionFor(c, "LateUpdate");
			}
			if (c.gameObject.isPrefab) return;
			if (deferDepth > 0) pending.Add(c);
			else if (c.gameObject.activeInHierarchy) wake(c);
		}

		static void wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				invoke(c, "Awake", null);
			}
			if (!c.destroyed && !c.enableCalled && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy)
			{
				c.enableCalled = true;
				invoke(c, "OnEnable", null);
			}
		}

		static void sleep(Component c)
		{
			if (c.enableCalled)
			{
				c.enableCalled = false;
				invoke(c, "OnDisable", null);
			}
			if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
		}

		static IEnumerable<GameObject> subtree(GameObject g, bool onlyActiveSelf)
		{
			yield return g;
			foreach (Transform t in g.transform)
				if (!onlyActiveSelf || t.gameObject.activeSelf)
					foreach (var d in subtree(t.gameObject, onlyActiveSelf)) yield return d;
		}

		internal static void HierarchyActivationChanged(GameObject g, bool nowActive)
		{
			if (g.isPrefab || deferDepth > 0) return;
			foreach (var o in subtree(g, true).ToArray())
				foreach (var c in o.components.ToArray())
					if (nowActive) { if (o.activeInHierarchy && !c.destroyed) wake(c); }
					else sleep(c);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (b.gameObject.isPrefab || deferDepth > 0 || !b.awoken) return;
			if (value) wake(b); else if (b.enableCalled) { b.enableCalled = false; invoke(b, "OnDisable", null); }
		}

		internal static Transform ReplaceTransform(GameObject g)
		{
			var old = g.transform;
			var rt = new RectTransform { gameObject = g };
			rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
			rt.parentT = old.parentT;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			foreach (var ch in old.children) { ch.parentT = rt; rt.children.Add(ch); }
			g.components[0] = rt;
			return rt;
		}

		internal static void Reparented(GameObject g, GameObject parent)
		{
			if (g.isPrefab) return;
			foreach (var o in subtree(g, false)) o.sceneRef = parent.sceneRef;
		}
		#endregion

		#region destroy
		internal static void Destroy(Object obj, float t)
		{
			if (obj is null) return;
			toDestroy.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				if (g.activeInHierarchy && !g.isPrefab)
					foreach (var o in subtree(g, true).ToArray()) foreach (var c in o.components.ToArray()) sleep(c);
				foreach (var o in subtree(g, false).ToArray())
				{
					foreach (var c in o.components.ToArray())
					{
						if (c.awoken) invoke(c, "OnDestroy", null);
						c.destroyed = true;
					}
					o.destroyed = true;
					live.Remove(o);
				}
				g.transform.parentT?.children.Remove(g.transform);
				g.transform.parentT = null;
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				sleep(c);
				if (c.awoken) invoke(c, "OnDestroy", null);
				c.gameObject.RemoveComponent(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object obj)
		{
			var g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g == null || g.isPrefab) return;
			foreach (var o in subtree(g.transform.root.gameObject, false)) o.sceneRef = dontDestroyScene;
		}
		#endregion

		#region scenes
		internal static AsyncOperation QueueScene(string name, bool additive, bool unload)
		{
			var op = new AsyncOperation();
			sceneOps.Add((name, additive, op, unload));
			return op;
		}

		static void loadScene(string name, bool additive)
		{
			if (!sceneBuilders.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: there is no such scene yet.");
				return;
			}
			if (!additive)
			{
				foreach (var g in live.ToArray())
					if (!g.destroyed && g.transform.parent == null && g.sceneRef != dontDestroyScene) DestroyNow(g);
				loadedScenes.Clear();
				foreach (var co in coroutines) if (co.owner == null) co.done = true;
			}
			var scene = new Scene(nextSceneHandle++, name);
			loadedScenes.Add(scene);
			if (!additive) activeScene = scene;
			using (Deferred())
			{
				buildScene = scene;
				try { build(); } finally { buildScene = default; }
			}
		}

		static void unloadScene(string name)
		{
			var scene = loadedScenes.FirstOrDefault(s => s.name == name);
			if (!scene.IsValid()) return;
			foreach (var g in scene.GetRootGameObjects()) DestroyNow(g);
			loadedScenes.Remove(scene);
		}

		internal static GameObject[] RootsOf(Scene s) =>
			live.Where(g => !g.destroyed && g.transform.parent == null && g.sceneRef == s).ToArray();
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy && !owner.gameObject.isPrefab)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			stepCoroutine(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) StopCoroutine(co);
		}


		static void stepCoroutine(Coroutine co)
		{
			co.resumeFrame = Time.frameCount;
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); StopCoroutine(co); return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitFor = cur;
				if (cur is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
				return;
			}
		}

		static void runCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { StopCoroutine(co); continue; }
				bool ready;
				switch (co.waitFor)
				{
					case WaitForEndOfFrame _: ready = endOfFrame; break;
					case WaitForSeconds _: ready = !endOfFrame && Time.time >= co.resumeAt - 1e-4f; break;
					case Coroutine other: ready = !endOfFrame && other.done; break;
					case AsyncOperation op: ready = !endOfFrame && op.isDone; break;
					default: ready = !endOfFrame && co.resumeFrame < Time.frameCount; break;
				}
				if (ready) stepCoroutine(co);
			}
		}
		#endregion

		#region messages
		static MethodInfo find(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var m)) return m;
			for (var k = t; k != null && m == null && k != typeof(MonoBehaviour) && k != typeof(Component); k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
			return methods[(t, name)] = m;
		}

		static Action actionFor(Component c, string name)
		{
			var m = find(c.GetType(), name);
			return m == null || m.GetParameters().Length != 0 ? null : () => m.Invoke(c, null);
		}

		static void call(Action a)
		{
			try { a(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static object invoke(Component c, string name, object arg)
		{
			var m = find(c.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		/// <summary>Calls a method of a component by name, private ones included, with one argument if it takes one.</summary>
		public static bool SendMessageToComponent(Component c, string name, object arg)
		{
			if (c == null || find(c.GetType(), name) == null) return false;
			invoke(c, name, arg);
			return true;
		}
		#endregion
	}
}
