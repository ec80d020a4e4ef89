// Stand-in for the Unity player loop: lifecycle messages by name, frames with fixed steps that also move the
// rigidbodies, coroutines, deferred destruction and scene loading through builders that the host registers. Not part of Unity's API;
// the host and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Object> s_toDestroy = new List<Object>();
		internal static bool s_loading;
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<string> s_sceneOrder = new List<string>();
		static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<int, GameObject> s_mouseDownTargets = new Dictionary<int, GameObject>();
		static string s_pendingScene;
		static AsyncOperation s_pendingOperation;
		static float s_fixedAccumulator, s_pendingAt;

		/// <summary>
		/// Fixed here, while Unity's Time.fixedDeltaTime defaults to 0.02 but can be changed at run
		/// time; forces added with ForceMode.Force are also scaled by this value.
		/// </summary>
		public const float FixedStep = 0.02f;
		/// <summary>A background load (LoadLevelAsync) takes this long while the current scene runs on.</summary>
		public const float AsyncLoadSeconds = 1.5f;

		/// <summary>Where the stand-ins print what they do (scene loads, URLs, dialogs, exceptions).</summary>
		public static TextWriter Output = Console.Out;
		public static bool QuitRequested { get; internal set; }
		public static string LoadedScene { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return s_objects.ToArray(); } }

		public static void Log(string p_text) { Output.WriteLine(p_text); }

		public static void RegisterScene(string p_name, Action p_builder)
		{
			s_scenes[p_name] = p_builder;
			if (!s_sceneOrder.Contains(p_name)) s_sceneOrder.Add(p_name);
		}

		/// <summary>Throws every object away and restarts the clock, input and saved prefs (a fresh install).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) DestroyNow(go);
			s_objects.Clear();
			s_toDestroy.Clear();
			s_coroutines.Clear();
			s_mouseDownTargets.Clear();
			s_pendingScene = null;
			s_fixedAccumulator = 0;
			QuitRequested = false;
			Time.Restart();
			Physics.Restart();
			Input.Clear();
			PlayerPrefs.DeleteAll();
		}

		/// <summary>Loads a scene at once (the host's start); in game, Application.LoadLevel waits for the frame's end.</summary>
		public static void LoadScene(string p_name)
		{
			s_pendingScene = p_name;
			s_pendingOperation = null;
			DoLoad();
		}

		internal static void RequestLoad(string p_name, AsyncOperation p_operation)
		{
			s_pendingScene = p_name;
			s_pendingOperation = p_operation;
			// A background load finishes after a fixed AsyncLoadSeconds of real time, checked at
			// the end of Frame. In Unity the delay depends on the load itself.
			s_pendingAt = Time.realtimeSinceStartup + (p_operation != null ? AsyncLoadSeconds : 0);
		}

		static void DoLoad()
		{
			string name = s_pendingScene;
			AsyncOperation operation = s_pendingOperation;
			s_pendingScene = null;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_keepOnLoad) DestroyNow(go);
			LoadedScene = name;
			int first = s_objects.Count;
			Action builder;
			if (s_scenes.TryGetValue(name, out builder) && builder != null)
			{
				Log("scene loaded: " + name);
				s_loading = true;
				try { builder(); }
				finally { s_loading = false; }
			}
			else
			{
				Log("scene loaded: " + name + " (empty)");
			}
			foreach (GameObject go in s_objects.GetRange(first, s_objects.Count - first))
				foreach (Component c in go.m_components.ToArray())
					if (go.activeInHierarchy) Wake(c);
			if (operation != null) operation.m_isDone = true;
			// The new scene's objects get it too, after Awake and before their Start.
			foreach (Behaviour b in LiveBehaviours(false))
				Send(b, "OnLevelWasLoaded", s_sceneOrder.IndexOf(name));
		}

		/// <summary>One frame of p_seconds: Start, fixed steps (FixedUpdate, then rigidbody motion), touch-as-mouse, Update, coroutines, LateUpdate, destruction, scene load.</summary>
		public static void Frame(float p_seconds)
		{
			Time.Advance(p_seconds);
			RunStarts();
			s_fixedAccumulator += Time.deltaTime;
			float delta = Time.deltaTime;
			// The catch-up has no cap, so a 1 s frame runs some 50 FixedUpdate steps in a row.
			// Unity limits this with Time.maximumDeltaTime.
			while (s_fixedAccumulator >= FixedStep)
			{
				s_fixedAccumulator -= FixedStep;
				Time.deltaTime = FixedStep;
				foreach (Behaviour b in LiveBehaviours()) Send(b, "FixedUpdate");
				MoveBodies();
			}
			Time.deltaTime = delta;
			TouchesAsMouse();
			foreach (Behaviour b in LiveBehaviours()) Send(b, "Update");
			foreach (Coroutine co in s_coroutines.ToArray()) co.Step(false);
			s_coroutines.RemoveAll(co => co.m_done);
			foreach (Behaviour b in LiveBehaviours()) Send(b, "LateUpdate");
			Input.EndFrame();
			foreach (Object o in s_toDestroy.ToArray()) DestroyNow(o);
			s_toDestroy.Clear();
			if (s_pendingScene != null && Time.realtimeSinceStartup >= s_pendingAt) DoLoad();
		}

		/// <summary>Moves the rigidbodies of active objects by their velocity over one fixed step.</summary>
		static void MoveBodies()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Rigidbody body in go.GetComponents<Rigidbody>())
						if (!body.m_destroyed) body.Step(FixedStep);
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void ApplicationPause(bool p_paused)
		{
			foreach (Behaviour b in LiveBehaviours()) Send(b, "OnApplicationPause", p_paused);
		}

		static List<Behaviour> LiveBehaviours(bool p_startedOnly = true)
		{
			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.m_live && (b.m_started || !p_startedOnly) && !b.m_destroyed) live.Add(b);
				}
			return live;
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (GameObject go in s_objects.ToArray())
					foreach (Component c in go.m_components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b == null || !b.m_live || b.m_started || b.m_destroyed) continue;
						b.m_started = true;
						any = true;
						Send(b, "Start");
					}
			}
		}

		static void TouchesAsMouse()
		{
			foreach (Touch t in Input.touches)
			{
				if (t.phase == TouchPhase.Began)
				{
					RaycastHit hit;
					// Only OnMouseDown and OnMouseUp are sent for touches here. Unity also sends
					// OnMouseDrag, OnMouseUpAsButton and the enter, over and exit messages.
					if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(t.position), out hit))
					{
						s_mouseDownTargets[t.fingerId] = hit.collider.gameObject;
						hit.collider.gameObject.SendMessage("OnMouseDown");
					}
				}
				GameObject target;
				if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && s_mouseDownTargets.TryGetValue(t.fingerId, out target))
				{
					s_mouseDownTargets.Remove(t.fingerId);
					if (target != null) target.SendMessage("OnMouseUp");
				}
			}
		}

		internal static void Wake(Component p_component)
		{
			Behaviour b = p_component as Behaviour;
			if (b == null || b.m_destroyed) return;
			if (!b.m_awake)
			{
				b.m_awake = true;
				Send(b, "Awake");
			}
			if (b.m_enabled && !b.m_live && !b.m_destroyed && b.gameObject.activeInHierarchy) SetLive(b, true);
		}

		internal static void SetLive(Behaviour p_behaviour, bool p_live)
		{
			p_behaviour.m_live = p_live;
			Send(p_behaviour, p_live ? "OnEnable" : "OnDisable");
		}

		internal static void ActivationChanged(GameObject p_go, bool p_nowActive)
		{
			if (s_loading) return;
			foreach (Component c in p_go.m_components.ToArray())
			{
				if (p_go.activeInHierarchy != p_nowActive) return;
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				if (p_nowActive) Wake(b);
				else if (b.m_live) SetLive(b, false);
			}
			foreach (Transform child in p_go.transform)
				if (child.gameObject.m_activeSelf) ActivationChanged(child.gameObject, p_nowActive);
		}

		static void DestroyNow(Object p_object)
		{
			if (p_object == null) return;
			GameObject go = p_object as GameObject;
			if (go == null)
			{
				Component c = (Component)p_object;
				if (c is Behaviour && ((Behaviour)c).m_live) SetLive((Behaviour)c, false);
				if (c is Behaviour && ((Behaviour)c).m_awake) Send(c, "OnDestroy");
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
				return;
			}
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			foreach (Component c in go.m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.m_live) SetLive(b, false);
				if (b != null && b.m_awake) Send(b, "OnDestroy");
			}
			if (go.transform.parent != null && !go.transform.parent.m_destroyed) go.transform.parent = null;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		/// <summary>Calls the named message on one component, private ones too; an exception is logged, as in Unity.</summary>
		internal static void Send(Component p_target, string p_method, object p_arg = null)
		{
			MethodInfo method = FindMethod(p_target.GetType(), p_method, p_arg != null);
			if (method == null) return;
			try
			{
				object result = method.Invoke(p_target, method.GetParameters().Length == 1 ? new object[] { p_arg } : null);
				// Any message that returns an IEnumerator runs as a coroutine here. Unity does
				// this for Start, but not for Update, FixedUpdate or LateUpdate.
				if (result is IEnumerator && p_target is MonoBehaviour)
					StartCoroutine((MonoBehaviour)p_target, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException, p_target.GetType().Name + "." + p_method);
			}
			catch (ArgumentException e)
			{
				LogException(e, p_target.GetType().Name + "." + p_method);
			}
		}

		internal static void LogException(Exception p_exception, string p_where)
		{
			Log("Exception in " + p_where + ": " + p_exception.GetType().Name + ": " + p_exception.Message);
		}

		static MethodInfo FindMethod(Type p_type, string p_name, bool p_withArg)
		{
			string key = p_type.FullName + ":" + p_name;
			MethodInfo[] found;
			if (!s_methods.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = p_type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == p_name && m.GetParameters().Length <= 1) list.Add(m);
				s_methods[key] = found = list.ToArray();
			}
			MethodInfo best = null;
			foreach (MethodInfo m in found)
			{
				int count = m.GetParameters().Length;
				if (count == 1 && !p_withArg) continue;
				if (best == null || count == 1) best = m;
			}
			return best;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour p_owner, IEnumerator p_routine)
		{
			Coroutine co = new Coroutine(p_owner, p_routine);
			s_coroutines.Add(co);
			co.Step(true);
			return co;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_owner;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		float m_resumeTime;
		int m_stepFrame = -1;
		internal bool m_done;

		internal Coroutine(MonoBehaviour p_owner, IEnumerator p_routine)
		{
			m_owner = p_owner;
			m_stack.Push(p_routine);
		}

		bool Ready()
		{
			if (m_stepFrame == Time.frameCount) return false;
			if (m_wait == null) return true;
			if (m_wait is WaitForSeconds) return Time.time >= m_resumeTime;
			if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
			if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).isDone;
			if (m_wait is WWW) return ((WWW)m_wait).isDone;
			return true;
		}

		internal void Step(bool p_first)
		{
			if (m_done) return;
			if (m_owner == null || !m_owner.gameObject.activeInHierarchy) { m_done = true; return; }
			if (!p_first && !Ready()) return;
			m_stepFrame = Time.frameCount;
			while (m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Engine.LogException(e, m_owner.GetType().Name + " coroutine");
					m_done = true;
					return;
				}
				if (!more) { m_stack.Pop(); continue; }
				m_wait = top.Current;
				if (m_wait is IEnumerator) { m_stack.Push((IEnumerator)m_wait); continue; }
				if (m_wait is WaitForSeconds) m_resumeTime = Time.time + ((WaitForSeconds)m_wait).m_seconds;
				return;
			}
			m_done = true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float p_seconds) { m_seconds = p_seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		public bool isDone { get { return m_isDone; } }
	}
}
