// Stand-in for the game engine's object model (UnityEngine), with only what the game's code calls:
// objects and components, their lifecycle, and the frame loop that the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = Cloner.Clone(source);
			if (original is GameObject) return clone;
			return clone.GetComponent(original.GetType());
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			if (delay > 0f) { Engine.destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj)); return; }
			// Destruction happens at once here, so the object already tests as null on the next
			// line. Unity delays it until the end of the current frame's update.
			if (obj is GameObject) ((GameObject)obj).DestroyNow();
			else if (obj is Component) ((Component)obj).DestroyNow();
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			if (typeof(T) == typeof(GameObject))
				return Engine.AllObjects().Where(g => g.activeInHierarchy).Cast<T>().ToArray();
			return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isPrefab = Engine.buildingPrefab;
			components.Add(new Transform { gameObjectValue = this });
			if (!isPrefab) Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isPrefab) return false;
				for (Transform t = transform; t != null; t = t.parentValue)
					if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value || destroyed) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			Engine.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObjectValue = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Enable(c as MonoBehaviour);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in transform.Subtree())
			{
				if (!go.activeInHierarchy && go != this) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.Subtree().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.destroyed) continue;
				received |= Engine.Call(b, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parentValue;
					match = t != null && t.name == path[i];
				}
				if (match && (!name.StartsWith("/") || t.parentValue == null)) return go;
			}
			return null;
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			bool wasActive = activeInHierarchy;
			foreach (GameObject go in transform.Subtree().Reverse().ToList())
			{
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
				{
					if (wasActive && go.activeSelfValue && b.enabled) Engine.Call(b, "OnDisable", null);
					Engine.Call(b, "OnDestroy", null);
				}
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			transform.SetParentInternal(null);
			Engine.roots.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectValue;
		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue.transform; } }
		public new string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
		public string tag { get { return gameObjectValue.tag; } }

		public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectValue.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectValue.SendMessage(methodName, value, options); }

		internal virtual void DestroyNow()
		{
			if (this is Transform) { gameObjectValue.DestroyNow(); return; }
			MonoBehaviour b = this as MonoBehaviour;
			if (b != null && b.enabled && b.awoken && gameObjectValue.activeInHierarchy) Engine.Call(b, "OnDisable", null);
			if (b != null && b.awoken) Engine.Call(b, "OnDestroy", null);
			destroyed = true;
			gameObjectValue.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				AudioSource source = this as AudioSource;
				// Toggling an AudioSource that has a clip writes a [music] line to the log here.
				// Unity logs nothing for this.
				if (source != null && source.clip != null) Debug.Log("[music] " + source.clip.name + (value ? " playing" : " stopped"));
				MonoBehaviour b = this as MonoBehaviour;
				if (b == null || !gameObject.activeInHierarchy) return;
				if (value) Engine.Enable(b); else if (b.awoken) Engine.Call(b, "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enabledSinceUpdate;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(p => p.target == this); }

		public bool IsInvoking(string methodName) { return Engine.invokes.Any(p => p.target == this && p.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waiting;
		internal bool done;

		internal void Step()
		{
			WWW www = waiting as WWW;
			// Only a yielded WWW holds the routine back. Any other yielded value, a Coroutine
			// included, resumes it at the next step, whereas Unity waits for a yielded Coroutine
			// to finish.
			if (www != null && !www.isDone) return;
			if (!routine.MoveNext()) { done = true; return; }
			waiting = routine.Current;
		}
	}

	/// <summary>The frame loop: the host builds scenes, steps frames with a fixed delta and reads what was drawn.</summary>
	public static class Engine
	{
		internal class Pending { public MonoBehaviour target; public string method; public float due; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		internal static bool buildingPrefab;
		/// <summary>Exceptions thrown by the game's code, logged and passed over as the engine does.</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		static bool loading;

		/// <summary>Builds scene NUMBER; the host sets it, and Application.LoadLevel calls it.</summary>
		public static Action<int> sceneBuilder;
		public static Action quitHandler;

		/// <summary>Objects made inside this call are prefabs: kept out of the scene until instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			buildingPrefab = true;
			try { return build(); } finally { buildingPrefab = false; }
		}

		/// <summary>Clears the scene (but DontDestroyOnLoad objects) and has the host build scene LEVEL.</summary>
		public static void LoadScene(int level)
		{
			foreach (GameObject go in roots.ToList())
				if (!go.keepOnLoad) go.DestroyNow();
			loading = true;
			try { sceneBuilder(level); } finally { loading = false; }
			foreach (GameObject go in roots.ToList())
				if (go.activeInHierarchy) ActiveChanged(go, false);
		}

		/// <summary>Forgets everything: a new process, as far as the game's code can tell.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToList()) go.DestroyNow();
			invokes.Clear(); coroutines.Clear(); destroyQueue.Clear(); errors.Clear();
			Time.time = 0f; Time.deltaTime = 0f; Time.frameCount = 0;
			Input.Clear(); GUILayout.Clear();
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			return roots.ToList().SelectMany(r => r.transform.Subtree());
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (loading) return;
			bool now = go.activeInHierarchy;
			if (wasActive == now) return;
			foreach (GameObject g in go.transform.Subtree().ToList())
			{
				bool chain = true;
				for (Transform t = g.transform; t != go.transform && chain; t = t.parentValue) chain = t.gameObject.activeSelfValue;
				if (!chain) continue;
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (now) Enable(b);
					else if (b.enabled && b.awoken) { Call(b, "OnDisable", null); coroutines.RemoveAll(c => c.owner == b); }
				}
			}
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (b == null || loading || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.enabledSinceUpdate = true; Call(b, "OnEnable", null); }
		}

		internal static bool Call(MonoBehaviour b, string method, object arg)
		{
			for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != method) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					object[] args = ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) };
					try { m.Invoke(b, args); }
					catch (TargetInvocationException e)
					{
						// As the engine does: the exception is logged and the frame goes on.
						errors.Add(e.InnerException);
						Debug.LogError(e.InnerException);
					}
					return true;
				}
			}
			return false;
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType(arg)) return arg;
			if (type.IsEnum) return Enum.ToObject(type, arg);
			return System.Convert.ChangeType(arg, type);
		}

		/// <summary>One frame: Start, Update, due invokes, coroutines, delayed destroys.</summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live)
				if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start", null); }
			// No FixedUpdate or LateUpdate is sent by this loop, though Unity sends both each
			// frame.
			foreach (MonoBehaviour b in live)
				if (b.started && b.isActiveAndEnabled && !b.destroyed) { b.enabledSinceUpdate = false; Call(b, "Update", null); }
			foreach (Pending p in invokes.Where(p => p.due <= Time.time).OrderBy(p => p.due).ToList())
			{
				invokes.Remove(p);
				if (!p.target.destroyed) Call(p.target, p.method, null);
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<float, Object> d in destroyQueue.Where(d => d.Key <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				Object.Destroy(d.Value);
			}
			GUILayout.BeginFrame();
			// OnGUI runs once per frame here. Unity calls it at least twice a frame, for the
			// layout and repaint events, and more often when input events arrive.
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled) Call(b, "OnGUI", null);
			GUILayout.EndFrame();
			Input.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		/// <summary>Sends OnApplicationQuit to every behaviour, as the engine does when the program ends.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit", null);
		}

		/// <summary>Whether a coroutine waits on a request, or has yet to take its answer.</summary>
		public static bool WaitingForNetwork
		{
			get { return coroutines.Any(c => c.waiting is WWW); }
		}

		/// <summary>Whether an active behaviour has yet to start, or to update since it was enabled.</summary>
		public static bool Starting { get { return Behaviours().Any(b => (!b.started || b.enabledSinceUpdate) && b.enabled); } }

		/// <summary>Behaviours with an Invoke due within the given seconds.</summary>
		public static IEnumerable<MonoBehaviour> InvokesDueWithin(float seconds)
		{
			return invokes.Where(p => p.due <= Time.time + seconds && !p.target.destroyed).Select(p => p.target).ToList();
		}

		/// <summary>Objects of the scene, inactive ones too (prefabs excepted).</summary>
		public static IEnumerable<T> FindAll<T>()
		{
			return AllObjects().SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>();
		}
	}
}
