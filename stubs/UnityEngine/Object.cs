// Stand-in for Unity's object model: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public string name
		{
			get { return this is Component ? ((Component)this).gameObject.name : m_name; }
			set { if (this is Component) ((Component)this).gameObject.name = value; else m_name = value; }
		}

		public static void Destroy(Object p_object)
		{
			if (p_object != null) Engine.s_toDestroy.Add(p_object);
		}

		public static void DontDestroyOnLoad(Object p_object)
		{
			GameObject go = p_object is Component ? ((Component)p_object).gameObject : p_object as GameObject;
			if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type p_type)
		{
			foreach (GameObject go in Engine.s_objects.ToArray())
				if (!go.m_destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_components)
						if (p_type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>Clones the object's whole GameObject tree with its components; the clone is woken like AddComponent.</summary>
		public static Object Instantiate(Object p_original, Vector3 p_position, Quaternion p_rotation)
		{
			GameObject source = p_original is Component ? ((Component)p_original).gameObject : (GameObject)p_original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = p_position;
			clone.transform.rotation = p_rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (!Engine.s_loading)
				foreach (Object o in new List<Object>(map.Values))
				{
					Component c = o as Component;
					if (c != null && c.gameObject.activeInHierarchy) Engine.Wake(c);
				}
			return map[p_original];
		}

		static GameObject CloneTree(GameObject p_source, Transform p_parent, Dictionary<Object, Object> p_map)
		{
			GameObject clone = new GameObject(p_source.name);
			clone.tag = p_source.tag;
			clone.m_activeSelf = p_source.m_activeSelf;
			p_map[p_source] = clone;
			Transform from = p_source.transform, to = clone.transform;
			p_map[from] = to;
			if (p_parent != null) to.parent = p_parent;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in p_source.m_components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = clone;
				clone.m_components.Add(copy);
				p_map[c] = copy;
			}
			foreach (Transform child in from) CloneTree(child.gameObject, to, p_map);
			return clone;
		}

		/// <summary>Shallow copy of the component's fields (arrays and lists get their own copy), references into the
		/// cloned tree remapped; the engine's lifecycle state starts fresh and engine components get their own material.</summary>
		static void CopyFields(Component p_from, Component p_to, Dictionary<Object, Object> p_map)
		{
			// Every instance field is copied, private and non-serialized ones included, while
			// Unity's Instantiate copies only serialized fields and leaves the rest at whatever
			// the new object's constructor and field initializers give.
			for (Type t = p_from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(Behaviour) && f.Name != "m_enabled") continue;
					object value = Remap(f.GetValue(p_from), p_map);
					if (value is Material && t.Assembly == typeof(Object).Assembly) value = ((Material)value).Copy();
					f.SetValue(p_to, value);
				}
		}

		static object Remap(object p_value, Dictionary<Object, Object> p_map)
		{
			Object o = p_value as Object;
			if (o != null) return p_map.TryGetValue(o, out Object mapped) ? mapped : o;
			Array array = p_value as Array;
			if (array != null && array.Rank == 1)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), p_map), i);
				return copy;
			}
			Type type = p_value == null ? null : p_value.GetType();
			if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)p_value) copy.Add(Remap(item, p_map));
				return copy;
			}
			return p_value;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>False when null or destroyed.</summary>
		public static implicit operator bool(Object p_object) { return p_object != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : false; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Unity's Object.ToString also appends the type in parentheses, as in Player
		/// (UnityEngine.GameObject); here only the name comes back, so any text built from it
		/// differs.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string p_name)
		{
			name = p_name;
			Engine.s_objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_destroyed && m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool p_value)
		{
			if (p_value == m_activeSelf) return;
			bool was = activeInHierarchy;
			m_activeSelf = p_value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public bool CompareTag(string p_tag) { return tag == p_tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds a component by class name: an engine type first, then a script class; null when none is known.</summary>
		public Component AddComponent(string p_className)
		{
			Type type = typeof(Component).Assembly.GetType("UnityEngine." + p_className);
			if (type == null)
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type found = assembly.GetType(p_className);
					if (found != null && typeof(Component).IsAssignableFrom(found)) { type = found; break; }
				}
			return type != null && typeof(Component).IsAssignableFrom(type) ? AddComponent(type) : null;
		}

		public Component AddComponent(Type p_type)
		{
			Component c = (Component)Activator.CreateInstance(p_type);
			c.m_gameObject = this;
			m_components.Add(c);
			if (!Engine.s_loading && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type p_type)
		{
			foreach (Component c in m_components)
				if (p_type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return m_components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
		}

		public Component GetComponent(string p_type)
		{
			foreach (Component c in m_components)
				if (c.GetType().Name == p_type) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject p_go, List<T> p_found) where T : Component
		{
			if (!p_go.activeInHierarchy) return;
			foreach (Component c in p_go.m_components)
				if (c is T) p_found.Add((T)c);
			foreach (Transform child in p_go.transform)
				Collect(child.gameObject, p_found);
		}

		public void SendMessage(string p_method, object p_value = null)
		{
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour) Engine.Send(c, p_method, p_value);
		}

		/// <summary>
		/// Only an exact name match on an active object is found. Unity's GameObject.Find also
		/// reads a name with slashes as a path through the hierarchy, while here such a name
		/// matches only an object whose own name contains those slashes.
		/// </summary>
		public static GameObject Find(string p_name)
		{
			foreach (GameObject go in Engine.s_objects)
				if (!go.m_destroyed && go.activeInHierarchy && go.name == p_name) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Light light { get { return m_gameObject.light; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public GUIText guiText { get { return m_gameObject.guiText; } }

		public bool CompareTag(string p_tag) { return m_gameObject.CompareTag(p_tag); }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string p_method, object p_value = null) { m_gameObject.SendMessage(p_method, p_value); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_awake, m_started, m_live;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awake && gameObject.activeInHierarchy) Engine.SetLive(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator p_routine) { return Engine.StartCoroutine(this, p_routine); }
	}

	/// <summary>Marks a script that Unity also runs in the editor; here the game is always playing.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				// The world position and rotation are kept across the reparent, as Unity's parent
				// setter does. But localScale is left unchanged, so the world scale follows the
				// new parent's lossyScale, whereas Unity adjusts localScale to keep the world
				// scale.
				Vector3 p = position;
				Quaternion r = rotation;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int p_index) { return m_children[p_index]; }

		/// <summary>The object's x axis in world space.</summary>
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

		/// <summary>Turns the z axis toward the target, keeping the y axis as close to world up as it can.</summary>
		public void LookAt(Transform p_target)
		{
			Vector3 forward = p_target.position - position;
			if (forward.magnitude > 1e-5f) rotation = Quaternion.LookRotation(forward, Vector3.up);
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p_local) { return position + rotation * Vector3.Scale(lossyScale, p_local); }

		public Vector3 InverseTransformPoint(Vector3 p_world)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p_world - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Translate(Vector3 p_offset, Space p_space = Space.Self)
		{
			position += p_space == Space.Self ? rotation * p_offset : p_offset;
		}
		public void Translate(float x, float y, float z, Space p_space = Space.Self) { Translate(new Vector3(x, y, z), p_space); }

		public void Rotate(Vector3 p_euler, Space p_space = Space.Self)
		{
			Quaternion q = Quaternion.Euler(p_euler);
			if (p_space == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space p_space = Space.Self) { Rotate(new Vector3(x, y, z), p_space); }
	}
}
