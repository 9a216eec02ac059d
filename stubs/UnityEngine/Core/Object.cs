// Stand-in for UnityEngine.Object (Unity is not available here): names, instance ids, Unity's "destroyed equals null"
// rule, Instantiate as a deep copy of serialized state, Destroy at the end of the frame, DontDestroyOnLoad and
// FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextId = 1;
		readonly int instanceId = nextId++;
		string objName;
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => instanceId;
		/// <summary>
		/// Only the short type name is used here, whereas Unity prints the full name with its
		/// namespace, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		static bool isAlive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => isAlive(o);
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null)) return !isAlive(b);
			if (ReferenceEquals(b, null)) return !isAlive(a);
			return false;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : (o == null && !isAlive(this));
		public override int GetHashCode() => instanceId;

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
		public static void DontDestroyOnLoad(Object obj) => Engine.DontDestroyOnLoad(obj);

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		/// <summary>
		/// Only components are searched, so asking for GameObject gives an empty array here, unlike
		/// Unity, which returns the active game objects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.AllGameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)).Cast<Object>().ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);
	}

	/// <summary>Deep copy of serialized state, with references into the copied hierarchy pointing at the copy.</summary>
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				copy.name = so.name + "(Clone)";
				copyFields(so, copy, new Dictionary<Object, Object>());
				return copy;
			}
			// Anything other than a GameObject, a Component or a ScriptableObject fails this cast
			// with InvalidCastException, while Unity can instantiate any Object, such as a
			// TextAsset.
			GameObject srcGo = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component, Component)>();
			GameObject dst;
			using (Engine.Deferred())
			{
				dst = copyTree(srcGo, null, map, pairs);
				dst.name = srcGo.name + "(Clone)";
				foreach (var (s, d) in pairs) copyFields(s, d, map);
				if (parent != null) dst.transform.SetParent(parent, false);
			}
			return original is Component oc ? map[oc] : dst;
		}

		static GameObject copyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.SetActiveSilently(src.activeSelf);
			go.tag = src.tag; go.layer = src.layer;
			map[src] = go;
			var t = go.transform; var st = src.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (st is RectTransform srt) ((RectTransform)t).CopyFrom(srt);
			map[st] = t;
			foreach (var comp in src.components)
			{
				if (comp is Transform) continue;
				var nc = go.components.FirstOrDefault(x => x.GetType() == comp.GetType() && !pairs.Exists(p => p.Item2 == x)) ?? go.AddComponent(comp.GetType());
				if (nc is Behaviour nb) nb.enabled = ((Behaviour)comp).enabled;
				map[comp] = nc;
				pairs.Add((comp, nc));
			}
			foreach (Transform ch in st) copyTree(ch.gameObject, t, map, pairs);
			return go;
		}

		public static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}

		static void copyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(src.GetType()))
				f.SetValue(dst, copyValue(f.GetValue(src), map));
		}

		static object copyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(copyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in l) nl.Add(copyValue(e, map));
				return nl;
			}
			// A reference to a non-serializable class is shared with the copy here, whereas Unity
			// does not serialize such fields, so its copy keeps whatever value its own
			// initialization gives.
			if (t.IsValueType || !t.IsSerializable) return v;
			var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			copyFields(v, n, map);
			return n;
		}
	}
}
