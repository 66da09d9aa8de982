// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour):
// a plain hierarchy of objects without rendering, run frame by frame by Engine.Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		string m_name;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a)) { return IsNull(b); }
			return !IsNull(b) && ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj) { Engine.KeepOnLoad(obj); }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Engine.Clone(original);
			Transform t = o is GameObject go ? go.transform : (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		/// <summary>
		/// Searches only the components under each root, so asking for typeof(GameObject) finds
		/// nothing in this stub, whereas Unity's FindObjectsOfType returns the active game objects
		/// themselves.
		/// </summary>
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.Roots().SelectMany(r => r.GetComponentsInChildren(type, false)).Cast<Object>().ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_bActive = true;
		internal bool m_bKeep;
		internal Engine.PrefabDef m_prefab;	// set on a loaded prefab asset, which is not in the scene
		internal Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.AddRoot(this);
			foreach (Type t in components) { AddComponent(t); }
		}
		internal GameObject(Engine.PrefabDef prefab, string name)
		{
			this.name = name;
			m_prefab = prefab;
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_bActive; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_transform == null || m_bDestroyed) { return false; }
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_bActive) { return false; }
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_prefab != null) { Engine.Realise(this); }
			if (m_bActive == value) { return; }
			List<GameObject> affected = m_transform.Walk().Select(t => t.m_gameObject).ToList();
			List<bool> before = affected.Select(g => g.activeInHierarchy).ToList();
			m_bActive = value;
			for (int i = 0; i < affected.Count; i++)
			{
				bool now = affected[i].activeInHierarchy;
				if (now != before[i]) { affected[i].ActiveChanged(now); }
			}
		}

		internal void ActiveChanged(bool now)
		{
			foreach (Behaviour b in m_components.OfType<Behaviour>().ToList())
			{
				if (now) { b.Wake(); }
				if (b.enabled && !b.m_bDestroyedComponent) { b.CallEnable(now); }
			}
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (m_prefab != null) { Engine.Realise(this); }
			if (type == typeof(Transform)) { return m_transform; }
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is Behaviour b && activeInHierarchy)
			{
				b.Wake();
				if (b.enabled) { b.CallEnable(true); }
			}
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		internal IEnumerable<Component> Live() { if (m_prefab != null) { Engine.Realise(this); } return m_components.Where(c => !c.m_bDestroyedComponent); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return Live().FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return Live().FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return Live().Where(c => type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			if (m_prefab != null) { Engine.Realise(this); }
			return transform.Walk().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.m_gameObject.Live().Where(c => type.IsInstanceOfType(c))).ToArray();
		}
		/// <summary>
		/// Checks this object and every ancestor whether active or not, unlike Unity, whose
		/// GetComponentInParent skips inactive objects by default.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.m_parent)
			{
				T c = t.m_gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) { return c; }
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (Transform t in transform.Walk().Where(t => t.gameObject.activeInHierarchy).ToList())
			{
				any |= Engine.Send(t.m_gameObject, methodName, value);
			}
			if (!any && options == SendMessageOptions.RequireReceiver) { Debug.LogError("BroadcastMessage " + methodName + " has no receiver!"); }
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored and the result of Send is dropped, so a message
			// nobody receives is never reported here; in Unity the RequireReceiver default logs an
			// error.
			for (Transform t = transform; t != null; t = t.m_parent) { Engine.Send(t.m_gameObject, methodName, value); }
		}

		/// <summary>Finds an active object by name, or by path from the root ("/GameLauncher", "UI/Panel").</summary>
		public static GameObject Find(string name) { return Engine.Find(name); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_bDestroyedComponent;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject?.transform; } }
		public override string name { get { return m_gameObject?.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool CompareTag(string t) { return m_gameObject.CompareTag(t); }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessageUpwards(methodName, value, options); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool before = m_gameObject.activeInHierarchy;
			if (m_parent != null) { m_parent.m_children.Remove(this); }
			else { Engine.RemoveRoot(m_gameObject); }
			m_parent = p;
			if (p != null) { p.m_children.Add(this); }
			else { Engine.AddRoot(m_gameObject); }
			bool now = m_gameObject.activeInHierarchy;
			if (before != now)
			{
				foreach (Transform t in Walk().ToList()) { if (t.m_gameObject.activeInHierarchy == now) { t.m_gameObject.ActiveChanged(now); } }
			}
		}

		public Transform root { get { Transform t = this; while (t.m_parent != null) { t = t.m_parent; } return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) { if (t == p) { return true; } } return false; }

		/// <summary>Finds a child by name or by a path of names separated by '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) { continue; }
				t = t.m_children.FirstOrDefault(c => c.name == part && !c.m_bDestroyed);
				if (t == null) { return null; }
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		internal IEnumerable<Transform> Walk()
		{
			yield return this;
			foreach (Transform c in m_children.ToList())
			{
				foreach (Transform d in c.Walk()) { yield return d; }
			}
		}
		public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

		public Vector3 position
		{
			// Parent rotation is left out: world position is the parent's position plus the local
			// position scaled by the parent's lossy scale. Unity also rotates the offset by the
			// parent's rotation.
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set { localPosition = m_parent == null ? value : Vector3.Scale(value - m_parent.position, m_parent.lossyScale.Inverse()); }
		}
		public Vector3 InverseTransformPoint(Vector3 p) { return Vector3.Scale(p - position, lossyScale.Inverse()); }
		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }
		/// <summary>
		/// The world rotation is just the local rotation, with no parent rotation combined in,
		/// unlike Unity.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		public void Rotate(Vector3 euler) { localEulerAngles = localEulerAngles + euler; }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		/// <summary>Turns ANGLE degrees about AXIS (kept as Euler angles: exact for a turn about one axis).</summary>
		public void Rotate(Vector3 axis, float angle) { float m = axis.magnitude; if (m > 0) { Rotate(axis * (angle / m)); } }
		/// <summary>
		/// Adds the offset straight to localPosition, ignoring this object's rotation and the
		/// parent's scale, whereas Unity's default Translate moves along the object's own rotated
		/// axes.
		/// </summary>
		public void Translate(Vector3 v) { localPosition = localPosition + v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}

	public class Behaviour : Component
	{
		bool m_bEnabled = true;
		internal bool m_bAwoken;
		internal bool m_bOnEnabled;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) { return; }
				m_bEnabled = value;
				if (m_gameObject != null && m_gameObject.activeInHierarchy) { CallEnable(value); }
			}
		}

		internal void Wake()
		{
			if (m_bAwoken) { return; }
			m_bAwoken = true;
			Engine.Register(this);
			Engine.Call(this, "Awake");
		}
		internal void CallEnable(bool on)
		{
			if (m_bOnEnabled == on) { return; }
			m_bOnEnabled = on;
			Engine.Call(this, on ? "OnEnable" : "OnDisable");
		}
	}

	public class Coroutine
	{
		internal IEnumerator m_routine;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal bool m_bDone;
		internal string m_name;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> m_invokes = new List<Engine.Invocation>();
		internal bool m_bStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { m_routine = routine, m_name = name };
			co.m_stack.Push(routine);
			m_coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in m_coroutines.Where(c => c.m_name == methodName)) { c.m_bDone = true; } }
		public void StopCoroutine(Coroutine co) { if (co != null) { co.m_bDone = true; } }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_coroutines.Where(c => c.m_routine == routine)) { c.m_bDone = true; } }
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines) { c.m_bDone = true; } }

		public void Invoke(string methodName, float time) { m_invokes.Add(new Engine.Invocation { m_method = methodName, m_at = Time.time + time, m_repeat = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { m_invokes.Add(new Engine.Invocation { m_method = methodName, m_at = Time.time + time, m_repeat = repeatRate }); }
		public void CancelInvoke() { m_invokes.Clear(); }
		public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.m_method == methodName); }
		public bool IsInvoking(string methodName) { return m_invokes.Any(i => i.m_method == methodName); }
		public bool IsInvoking() { return m_invokes.Count > 0; }

	}
}
