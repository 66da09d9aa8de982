// Stand-in for the Unity player's own loop, scene and prefab loading. Not part of Unity's API: the host and the
// tests drive it (Engine.Step runs one frame). Prefabs and scenes are read from the game's prefab list
// (Resources/Prefabs.txt: a path, then the classes on that object; a line "PATH/child/path CLASSES" adds an object
// under that prefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		internal class Invocation
		{
			internal string m_method;
			internal float m_at;
			internal float m_repeat;
		}
		internal class PrefabDef
		{
			internal string m_path;
			internal List<string> m_classes = new List<string>();
			internal List<string> m_values = new List<string>();
		}

		static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, PrefabDef> s_prefabs;
		static string s_dataPath;
		static readonly Dictionary<GameObject, List<string>> s_guiLabels = new Dictionary<GameObject, List<string>>();
		static GameObject s_guiOwner;

		/// <summary>The folder that holds the game's shipped data (Resources/...), beside the game's assembly.</summary>
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Set by the host or a test: Application.persistentDataPath.</summary>
		public static string DataPath
		{
			get
			{
				if (s_dataPath == null) { DataPath = Path.Combine(Path.GetTempPath(), "castle-" + Environment.ProcessId); }
				return s_dataPath;
			}
			set { s_dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
		}
		public static bool QuitRequested;
		/// <summary>The key names pressed for the next frame (Input.GetKeyUp/GetKeyDown).</summary>
		public static readonly HashSet<KeyCode> KeysThisFrame = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

		/// <summary>Throws away every object and resets time; the tests start from here.</summary>
		public static void Reset()
		{
			// objects that OnDestroy handlers create on the way go too
			for (int i = 0; i < 100 && s_roots.Count > 0; i++) { foreach (GameObject go in s_roots.ToList()) { DestroyNow(go); } }
			s_roots.Clear();
			s_behaviours.Clear();
			s_destroyQueue.Clear();
			s_prefabs = null;
			s_pendingScene = null;
			Time.s_frame = 0;
			QuitRequested = false;
			Application.loadedLevelName = string.Empty;
		}

		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames; f++) { StepOne(); }
		}

		static void StepOne()
		{
			s_keys.Clear();
			s_keys.UnionWith(KeysThisFrame);
			KeysThisFrame.Clear();
			Phone.Deliver();
			foreach (MonoBehaviour mb in Running().ToList())
			{
				if (!mb.m_bStarted && Runs(mb)) { mb.m_bStarted = true; Call(mb, "Start"); }
			}
			foreach (MonoBehaviour mb in Running().ToList()) { if (Runs(mb) && mb.m_bStarted) { Call(mb, "Update"); } }
			foreach (MonoBehaviour mb in Running().ToList())
			{
				// A disabled behaviour's invokes and coroutines pause here until it runs again; in
				// Unity, setting enabled to false leaves its coroutines running, and deactivating
				// its object stops them for good rather than pausing them.
				if (!Runs(mb)) { continue; }
				foreach (Invocation inv in mb.m_invokes.Where(i => i.m_at <= Time.time).ToList())
				{
					if (inv.m_repeat > 0) { inv.m_at += inv.m_repeat; } else { mb.m_invokes.Remove(inv); }
					Call(mb, inv.m_method);
				}
				foreach (Coroutine co in mb.m_coroutines.ToList())
				{
					if (!co.m_bDone && Ready(co)) { Advance(co); }
				}
				mb.m_coroutines.RemoveAll(c => c.m_bDone);
			}
			foreach (MonoBehaviour mb in Running().ToList()) { if (Runs(mb) && mb.m_bStarted) { Call(mb, "LateUpdate"); } }
			s_guiLabels.Clear();
			// OnGUI runs once a frame here for each running behaviour; Unity calls it several
			// times a frame, for layout, for repaint and for each input event.
			foreach (MonoBehaviour mb in Running().ToList())
			{
				if (Runs(mb)) { s_guiOwner = mb.gameObject; Call(mb, "OnGUI"); }
			}
			s_guiOwner = null;
			Time.s_frame++;
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.Where(d => d.Value <= Time.time).ToList())
			{
				s_destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (s_pendingScene != null)
			{
				string name = s_pendingScene;
				s_pendingScene = null;
				SwapScene(name);
			}
		}

		static IEnumerable<MonoBehaviour> Running() { return s_behaviours.OfType<MonoBehaviour>(); }
		static bool Runs(Behaviour b) { return !b.m_bDestroyedComponent && b.enabled && b.gameObject != null && b.gameObject.activeInHierarchy; }

		static bool Ready(Coroutine co)
		{
			switch (co.m_wait)
			{
				case float until: return Time.time >= until;
				case Coroutine inner: return inner.m_bDone;
				// Any other yielded value, WaitForEndOfFrame included, resumes on the next frame
				// here; Unity resumes WaitForEndOfFrame at the end of the same frame and holds an
				// AsyncOperation or WWW until it has finished.
				default: return true;
			}
		}

		internal static void Advance(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.m_stack.Peek();
				try
				{
					if (!top.MoveNext())
					{
						co.m_stack.Pop();
						if (co.m_stack.Count == 0) { co.m_bDone = true; return; }
						continue;
					}
				}
				catch (Exception e)
				{
					co.m_bDone = true;
					Debug.LogException(e);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = y is WaitForSeconds ws ? Time.time + ws.m_seconds - 0.0001f : (y is Coroutine ? y : null);
				return;
			}
		}

		internal static void Register(Behaviour b) { s_behaviours.Add(b); }

		internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) { s_roots.Add(go); } }
		internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
		public static IEnumerable<GameObject> Roots() { return s_roots.Where(r => !r.m_bDestroyed).ToList(); }

		internal static MethodInfo FindMethod(Type t, string name)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) { return m; }
			}
			return null;
		}

		/// <summary>Calls a message method of a behaviour; an exception is logged as Unity does, and the frame goes on.</summary>
		internal static bool Call(Component c, string method, object value = null, bool withValue = false)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null) { return false; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { Convert(value, m.GetParameters()[0].ParameterType) };
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator routine && c is MonoBehaviour mb) { mb.StartCoroutine(routine); }
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static object Convert(object value, Type t)
		{
			if (value == null || t.IsInstanceOfType(value)) { return value ?? (t.IsValueType ? Activator.CreateInstance(t) : null); }
			// A string argument is parsed into the parameter's type (bool, enum or number);
			// Unity's SendMessage does no such parsing.
			if (value is string s)
			{
				if (t == typeof(bool)) { return bool.Parse(s); }
				if (t.IsEnum) { return Enum.Parse(t, s); }
				return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			return System.Convert.ChangeType(value, t);
		}

		internal static bool Send(GameObject go, string method, object value)
		{
			bool any = false;
			if (!go.activeInHierarchy) { return false; }	// messages are not sent to inactive objects
			foreach (Component c in go.Live().OfType<MonoBehaviour>().ToList())
			{
				any |= Call(c, method, value, true);
			}
			return any;
		}

		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) { return null; }
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject root in s_roots.Where(r => !r.m_bDestroyed && r.name == parts[0]))
			{
				Transform t = parts.Length > 1 ? FindActive(root.transform, parts[1]) : root.transform;
				if (t != null && t.gameObject.activeInHierarchy) { return t.gameObject; }
			}
			if (path.StartsWith("/")) { return null; }
			// a relative path ("Panel/Button") is found under any object of its first name, as Unity does
			return s_roots.Where(r => !r.m_bDestroyed).SelectMany(r => r.transform.Walk()).Where(t => t.name == parts[0])
				.Select(t => parts.Length > 1 ? FindActive(t, parts[1]) : t).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
		}

		/// <summary>The active object at PATH under T: of children that share a name, an active one (Find returns only active objects).</summary>
		static Transform FindActive(Transform t, string path)
		{
			if (path.Length == 0) { return t; }
			string[] parts = path.Split(new[] { '/' }, 2);
			return t.m_children.Where(c => c.name == parts[0] && !c.m_bDestroyed && c.gameObject.activeSelf)
				.Select(c => parts.Length > 1 ? FindActive(c, parts[1]) : c).FirstOrDefault(c => c != null);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj != null) { s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		}

		public static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_bDestroyed) { return; }
			if (obj is GameObject go)
			{
				if (go.m_prefab != null || go.transform == null) { go.m_bDestroyed = true; return; }
				// the object's own components first, while its children are still there (as Unity does)
				foreach (Component c in go.m_components.ToList()) { DestroyComponent(c); }
				foreach (Transform child in go.transform.m_children.ToList()) { DestroyNow(child.gameObject); }
				if (go.transform.m_parent != null) { go.transform.m_parent.m_children.Remove(go.transform); }
				s_roots.Remove(go);
				go.m_bDestroyed = true;
			}
			else if (obj is Component c) { DestroyComponent(c); c.m_gameObject.m_components.Remove(c); }
			else { obj.m_bDestroyed = true; }
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_bDestroyedComponent) { return; }
			c.m_bDestroyedComponent = true;
			if (c is Behaviour b)
			{
				if (b.m_bOnEnabled) { b.CallEnable(false); }
				if (b.m_bAwoken) { Call(b, "OnDestroy"); }
				s_behaviours.Remove(b);
			}
			c.m_bDestroyed = true;
		}

		internal static void KeepOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) { go.transform.root.gameObject.m_bKeep = true; }
		}

		// ---- prefabs and scenes ----

		static Dictionary<string, PrefabDef> Prefabs()
		{
			if (s_prefabs != null) { return s_prefabs; }
			s_prefabs = new Dictionary<string, PrefabDef>(StringComparer.OrdinalIgnoreCase);
			string file = Path.Combine(ResourcesPath, "Prefabs.txt");
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					// a word holding spaces is quoted ("Scenes/Town/Anchor/PanelUI 1 Window"); FIELD=VALUE words are the
					// serialized values of the object's components
					string[] parts = System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|\\S+")
						.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
					if (parts.Length == 0 || parts[0].StartsWith("#")) { continue; }
					PrefabDef def = new PrefabDef { m_path = parts[0] };
					def.m_classes.AddRange(parts.Skip(1).Where(p => !p.Contains('=')));
					def.m_values.AddRange(parts.Skip(1).Where(p => p.Contains('=')));
					s_prefabs[def.m_path] = def;
				}
			}
			return s_prefabs;
		}

		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static bool s_bLoaded;
		public static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out Type t)) { return t; }
			// the game's assembly may not be loaded yet when the first scene is built from its class names
			foreach (Assembly a in s_bLoaded ? new List<Assembly>() : AppDomain.CurrentDomain.GetAssemblies().ToList())
			{
				foreach (AssemblyName r in a.GetReferencedAssemblies())
				{
					if (!AppDomain.CurrentDomain.GetAssemblies().Any(x => x.GetName().Name == r.Name)) { try { Assembly.Load(r); } catch (Exception) { } }
				}
			}
			s_bLoaded = true;
			t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false)).FirstOrDefault(x => x != null);
			if (t == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
					t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
					if (t != null) { break; }
				}
			}
			s_types[name] = t;
			return t;
		}

		/// <summary>The prefab asset at PATH (Resources.Load): not in the scene; Instantiate builds it.</summary>
		internal static GameObject LoadPrefab(string path)
		{
			if (!Prefabs().TryGetValue(path, out PrefabDef def))
			{
				// A path missing from the list still loads when its last part names a
				// MonoBehaviour class, as a prefab carrying just that class; Unity's
				// Resources.Load returns null for a path with no asset.
				string last = path.Substring(path.LastIndexOf('/') + 1);
				Type t = FindType(last);
				if (t == null || !typeof(MonoBehaviour).IsAssignableFrom(t)) { return null; }
				def = new PrefabDef { m_path = path };
				def.m_classes.Add(last);
			}
			return new GameObject(def, def.m_path.Substring(def.m_path.LastIndexOf('/') + 1));
		}

		/// <summary>Builds the object that a prefab definition describes, with its listed descendants and field children.</summary>
		internal static GameObject Build(PrefabDef def, string name, Transform parent = null)
		{
			GameObject root = new GameObject(name);
			root.m_bActive = false;
			if (parent != null) { root.transform.SetParent(parent); }
			List<Component> added = new List<Component>();
			List<KeyValuePair<GameObject, PrefabDef>> valued = new List<KeyValuePair<GameObject, PrefabDef>>();
			foreach (string cls in def.m_classes) { added.Add(AddBuilt(root, cls)); }
			valued.Add(new KeyValuePair<GameObject, PrefabDef>(root, def));
			string prefix = def.m_path + "/";
			foreach (PrefabDef sub in Prefabs().Values.Where(p => p.m_path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).OrderBy(p => p.m_path.Length))
			{
				Transform t = root.transform;
				foreach (string part in sub.m_path.Substring(prefix.Length).Split('/'))
				{
					Transform next = t.Find(part);
					if (next == null) { next = new GameObject(part).transform; next.SetParent(t); }
					t = next;
				}
				foreach (string cls in sub.m_classes) { added.Add(AddBuilt(t.gameObject, cls)); }
				valued.Add(new KeyValuePair<GameObject, PrefabDef>(t.gameObject, sub));
			}
			foreach (KeyValuePair<GameObject, PrefabDef> v in valued) { foreach (string fv in v.Value.m_values) { SetValue(v.Key, fv, root.transform); } }
			// Each null serialized object field is then wired to a matching component above or
			// given a child named after it; Unity leaves such a field null unless the prefab sets
			// it.
			foreach (Component c in added) { FillFields(c, 0); }
			root.SetActive(true);
			return root;
		}

		/// <summary>FIELD=VALUE on the first component of GO that has that field or property. An object's value is its path
		/// under GO or else under the prefab's root ("." for the root), or the nearest object of that name above GO (an
		/// instantiated prefab's root is NAME(Clone)); a Vector3's is X,Y.</summary>
		static void SetValue(GameObject go, string fv, Transform root)
		{
			string name = fv.Substring(0, fv.IndexOf('=')), value = fv.Substring(fv.IndexOf('=') + 1);
			if (name == "active") { go.m_bActive = bool.Parse(value); return; }	// the object's own state: active=false starts it hidden
			foreach (Component c in go.m_components)
			{
				FieldInfo f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				PropertyInfo p = f == null ? c.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public) : null;
				Type t = f?.FieldType ?? p?.PropertyType;
				if (t == null || (p != null && !p.CanWrite)) { continue; }
				object v;
				Type et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
				if (et != null && (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et)))
				{
					// an array or list of objects: their child paths, comma-separated
					string[] paths = value.Split(',');
					IList list = t.IsArray ? Array.CreateInstance(et, paths.Length) : (IList)Activator.CreateInstance(t);
					for (int i = 0; i < paths.Length; i++)
					{
						Transform found = go.transform.Find(paths[i]);
						object o = found == null ? null : et == typeof(GameObject) ? (object)found.gameObject : found.GetComponent(et);
						if (t.IsArray) { list[i] = o; } else { list.Add(o); }
					}
					v = list;
				}
				else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					Transform found = value == "." ? root : go.transform.Find(value) ?? root.Find(value) ?? Ancestors(go.transform).FirstOrDefault(a => a.name == value || a.name == value + "(Clone)");
					v = found == null ? null : t == typeof(GameObject) ? (object)found.gameObject : found.GetComponent(t);
				}
				else if (t == typeof(Vector3)) { int[] a = value.Split(',').Select(int.Parse).ToArray(); v = new Vector3(a[0], a[1], 0); }
				else { v = t.IsEnum ? Enum.Parse(t, value) : System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture); }
				if (f != null) { f.SetValue(c, v); } else { p.SetValue(c, v); }
				return;
			}
			throw new InvalidOperationException("Prefabs.txt: no component of " + go.name + " has " + name);
		}

		static Component AddBuilt(GameObject go, string cls)
		{
			Type t = FindType(cls);
			if (t == null) { throw new InvalidOperationException("Prefabs.txt names an unknown class: " + cls); }
			return go.GetComponent(t) ?? go.AddComponent(t);
		}

		/// <summary>Every null public or [SerializeField] field of a Component or GameObject type gets a child named after the field.</summary>
		static void FillFields(Component c, int depth)
		{
			if (depth > 3 || c is Transform) { return; }
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) { continue; }
					if (f.GetCustomAttribute<HideInInspector>() != null || f.GetCustomAttribute<NonSerializedAttribute>() != null) { continue; }
					Type ft = f.FieldType;
					if ((ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))) && !((f.GetValue(c) as IList)?.Cast<object>().Any(x => x != null) ?? false)) { FillArray(c, f, depth); continue; }
					bool isGo = ft == typeof(GameObject);
					if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) { continue; }
					object cur = f.GetValue(c);
					if (cur is Object o && o != null) { continue; }
					// a field of a type that an object above carries is wired to that object, as a prefab's author would
					Component above = isGo ? null : Ancestors(c.transform).Select(t => t.gameObject.GetComponent(ft)).FirstOrDefault(x => x != null);
					if (above != null) { f.SetValue(c, above); continue; }
					Transform existing = c.transform.Walk().Skip(1).FirstOrDefault(t => t.name == f.Name);
					GameObject child = existing != null ? existing.gameObject : new GameObject(f.Name);
					if (existing == null) { child.transform.SetParent(c.transform); }
					if (isGo) { f.SetValue(c, child); continue; }
					Component comp = child.GetComponent(ft) ?? child.AddComponent(ft);
					f.SetValue(c, comp);
					FillFields(comp, depth + 1);
				}
			}
		}

		/// <summary>An array (or list) field of a Component or GameObject type, unset, holds the children of the object named after the field, in order.</summary>
		static void FillArray(Component c, FieldInfo f, int depth)
		{
			Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
			if (et != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(et) || et.IsAbstract)) { return; }
			Transform holder = c.transform.Walk().Skip(1).FirstOrDefault(t => t.name == f.Name);
			if (holder == null) { return; }
			List<Transform> items = holder.m_children.ToList();
			IList arr = Array.CreateInstance(et, items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				if (et == typeof(GameObject)) { arr[i] = items[i].gameObject; continue; }
				Component comp = items[i].gameObject.GetComponent(et) ?? items[i].gameObject.AddComponent(et);
				arr[i] = comp;
				FillFields(comp, depth + 1);
			}
			f.SetValue(c, f.FieldType.IsArray ? arr : Activator.CreateInstance(f.FieldType, arr));
		}

		static IEnumerable<Transform> Ancestors(Transform t)
		{
			for (Transform p = t.m_parent; p != null; p = p.m_parent) { yield return p; }
		}

		/// <summary>A loaded prefab asset turns into a live object when the code uses it as one.</summary>
		internal static void Realise(GameObject asset)
		{
			// In Unity a loaded prefab stays an asset outside the scene even when code reads or
			// changes it; here the asset is built and takes the built object's place among the
			// scene's roots.
			PrefabDef def = asset.m_prefab;
			asset.m_prefab = null;
			GameObject built = Build(def, asset.name);
			// the asset takes the built object's place
			asset.m_transform = built.transform;
			asset.m_components.AddRange(built.m_components);
			foreach (Component c in built.m_components) { c.m_gameObject = asset; }
			built.m_components.Clear();
			s_roots.Remove(built);
			s_roots.Add(asset);
			built.m_bDestroyed = true;
		}

		internal static Object Clone(Object original)
		{
			if (original is GameObject go)
			{
				if (go.m_prefab != null) { return Build(go.m_prefab, go.name + "(Clone)"); }
				return CloneLive(go, null);
			}
			if (original is Component c)
			{
				GameObject copy = (GameObject)Clone(c.gameObject);
				return copy.GetComponent(c.GetType());
			}
			return original;
		}

		static GameObject CloneLive(GameObject go, Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? go.name + "(Clone)" : go.name);
			copy.m_bActive = false;
			if (parent != null) { copy.transform.SetParent(parent); }
			copy.transform.localPosition = go.transform.localPosition;
			copy.transform.localScale = go.transform.localScale;
			copy.transform.localRotation = go.transform.localRotation;
			Dictionary<Component, Component> map = new Dictionary<Component, Component>();
			foreach (Component c in go.m_components.Where(c => !(c is Transform)))
			{
				Component n = copy.AddComponent(c.GetType());
				map[c] = n;
				// Field values are copied as they stand: a field that points at a component or
				// object inside the original still points there in the copy, whereas Unity's
				// Instantiate repoints such references to the copy's own objects.
				foreach (FieldInfo f in AllFields(c.GetType())) { f.SetValue(n, f.GetValue(c)); }
			}
			foreach (Transform child in go.transform.m_children) { CloneLive(child.gameObject, copy.transform); }
			copy.m_bActive = go.m_bActive;
			if (parent == null && copy.activeInHierarchy) { copy.m_bActive = false; copy.SetActive(true); }
			return copy;
		}

		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly != typeof(Engine).Assembly && !f.IsInitOnly) { yield return f; }
				}
			}
		}

		/// <summary>Builds a scene's root objects: every prefab-list line under Scenes/NAME/ that has no deeper line above it.</summary>
		static string s_pendingScene;
		/// <summary>Application.LoadLevel: the scene is swapped at the end of the frame, as Unity does.</summary>
		public static void LoadScene(string name) { s_pendingScene = name; }

		static void SwapScene(string name)
		{
			foreach (GameObject go in s_roots.Where(r => !r.m_bKeep).ToList()) { DestroyNow(go); }
			Application.loadedLevelName = name;
			string prefix = "Scenes/" + name + "/";
			foreach (PrefabDef def in Prefabs().Values.Where(p => p.m_path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
				&& p.m_path.IndexOf('/', prefix.Length) < 0).ToList())
			{
				// A scene root whose path already exists, as one kept by DontDestroyOnLoad, is not
				// built again; Unity loads the scene's copy regardless, so the kept object and the
				// scene's object of the same name both exist.
				if (Find("/" + def.m_path.Substring(prefix.Length)) == null) { Build(def, def.m_path.Substring(prefix.Length)); }
			}
		}

		internal static void GuiLabel(string text)
		{
			if (s_guiOwner == null) { return; }
			if (!s_guiLabels.TryGetValue(s_guiOwner, out List<string> list)) { s_guiLabels[s_guiOwner] = list = new List<string>(); }
			list.Add(text);
		}

		static readonly string[] s_shown = { "text", "spriteName", "sliderValue", "isChecked", "value" };

		/// <summary>The screen: the active objects under PATH, each with its widgets' text, sprite or value.</summary>
		public static string Show(string path = null)
		{
			StringBuilder sb = new StringBuilder();
			IEnumerable<GameObject> tops = string.IsNullOrEmpty(path) ? Roots() : new[] { Find(path) }.Where(g => g != null);
			foreach (GameObject top in tops) { ShowOne(sb, top.transform, 0); }
			return sb.ToString();
		}

		static void ShowOne(StringBuilder sb, Transform t, int depth)
		{
			if (!t.gameObject.activeSelf) { return; }
			sb.Append(new string(' ', depth * 2)).Append(t.name);
			foreach (Component c in t.gameObject.Live().Where(c => !(c is Transform)))
			{
				sb.Append(" [").Append(c.GetType().Name);
				foreach (string prop in s_shown)
				{
					PropertyInfo p = c.GetType().GetProperty(prop, BindingFlags.Instance | BindingFlags.Public);
					FieldInfo f = p == null ? c.GetType().GetField(prop, BindingFlags.Instance | BindingFlags.Public) : null;
					object v = p != null ? p.GetValue(c) : f?.GetValue(c);
					if (p != null || f != null) { sb.Append(' ').Append(prop).Append("=\"").Append(v).Append('"'); }
				}
				sb.Append(']');
			}
			if (s_guiLabels.TryGetValue(t.gameObject, out List<string> labels))
			{
				foreach (string l in labels) { sb.Append(" [GUI \"").Append(l).Append("\"]"); }
			}
			sb.Append('\n');
			foreach (Transform c in t.m_children.ToList()) { ShowOne(sb, c, depth + 1); }
		}
	}
}
