// Stand-in for the game engine's player loop (UnityEngine): sends the scripts' messages frame by
// frame, runs coroutines and invokes, destroys objects and loads scenes. The host (Play/) registers
// the scene builders and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 1f / 60f;
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static int frameCount;
		static List<Action> later = new List<Action>();
		static List<Object> toDestroy = new List<Object>();
		static List<GameObject> deferred;
		static int pendingLevel = -1;
		static AsyncOperation pendingAsync;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Pending
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public Pending(MonoBehaviour target, string method, float time) { this.target = target; this.method = method; this.time = time; }
		}

		/// <summary>Forgets every object and all engine and stand-in state, as a new start of the app.</summary>
		public static void Reset()
		{
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); later.Clear(); toDestroy.Clear();
			deferred = null; pendingLevel = -1; pendingAsync = null; frameCount = 0;
			Time.Reset(); Input.Reset(); Random.Reset(); PlayerPrefs.DeleteAll();
			Application.platform = Application.Platform();
			AdMob.Reset(); FB.Reset(); ITGS.Gaming.Scores.Reset();
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (deferred != null) deferred.Add(go);
		}

		internal static void Register(Component c)
		{
			if (c is Behaviour b)
			{
				behaviours.Add(b);
				if (deferred == null && b.gameObject.activeInHierarchy) Wake(b);
			}
		}

		static void Wake(Behaviour b)
		{
			if (b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabledValue && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (deferred != null) return;
			foreach (var b in go.components.OfType<Behaviour>().ToList())
			{
				if (active) Wake(b);
				else if (b.awoken && b.enabledValue) Call(b, "OnDisable");
			}
			if (!active) coroutines.RemoveAll(c => c.owner.gameObject == go);
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a script's method by name, as the engine sends its messages; an IEnumerator
		/// result is started as a coroutine and an exception is printed.</summary>
		public static void Call(Component target, string name, params object[] args)
		{
			var m = Find(target.GetType(), name);
			if (m == null) return;
			try
			{
				var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
		}

		internal static void Report(Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>Runs an action at the start of the next frame, as a plug-in's callback arrives.</summary>
		internal static void Later(Action action) { later.Add(action); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { coroutines.Remove(c); return; }
			c.waitFor = c.routine.Current;
			c.frame = frameCount;
			if (c.waitFor is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		static bool Due(Coroutine c)
		{
			if (c.frame >= frameCount) return false;
			switch (c.waitFor)
			{
				case WaitForSeconds _: return Time.time >= c.until;
				case WaitForFixedUpdate _: return false;
				case WWW w: return w.isDone;
				case AsyncOperation a: return a.isDone;
				default: return true;
			}
		}

		static void ResumeAll(Func<Coroutine, bool> due)
		{
			foreach (var c in coroutines.ToList())
				if (coroutines.Contains(c) && due(c)) Resume(c);
		}

		static void Send(string message)
		{
			foreach (var b in behaviours.ToList())
				if (b.started && !b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy) Call(b, message);
		}

		/// <summary>Runs one frame of the player loop; input, when given, comes after the physics step.</summary>
		public static void Frame(Action input = null)
		{
			frameCount++;
			Time.Advance(Step);
			var now = later;
			later = new List<Action>();
			foreach (var a in now)
			{
				try { a(); } catch (Exception e) { Report(e); }
			}
			foreach (var b in behaviours.ToList())
				if (!b.started && !b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs once in every frame with a positive time scale here, always at
				// the fixed step of 1/60 s, while Unity runs it zero or more times per frame as
				// its fixed timestep falls due.
				Send("FixedUpdate");
				ResumeAll(c => c.waitFor is WaitForFixedUpdate && c.frame < frameCount);
			}
			// Keys and buttons released at one frame's input point hold until the next one.
			Input.EndFrame();
			input?.Invoke();
			Send("Update");
			ResumeAll(Due);
			foreach (var p in invokes.Where(p => Time.time >= p.time).ToList())
			{
				invokes.Remove(p);
				if (p.target) Call(p.target, p.method);
			}
			Send("LateUpdate");
			EndOfFrame();
		}

		/// <summary>Runs frames for the given seconds of real time.</summary>
		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / Step); i > 0; i--) Frame();
		}

		static void EndOfFrame()
		{
			foreach (var o in toDestroy.ToList())
			{
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); Forget(c); }
			}
			toDestroy.Clear();
			if (pendingAsync != null)
			{
				// Each end of frame adds 0.34 to the async load's progress, capped at 1, so a load
				// that starts from zero finishes at its third end of frame whatever the scene
				// holds; in Unity, progress and isDone follow the actual loading.
				pendingAsync.progress = Mathf.Min(1f, pendingAsync.progress + 0.34f);
				if (pendingAsync.progress >= 1f)
				{
					var a = pendingAsync;
					pendingAsync = null;
					LoadLevel(a.level);
					a.isDone = true;
				}
			}
			if (pendingLevel >= 0)
			{
				int n = pendingLevel;
				pendingLevel = -1;
				LoadLevel(n);
			}
		}

		static void Forget(Component c)
		{
			if (c is Behaviour b) behaviours.Remove(b);
			coroutines.RemoveAll(x => x.owner == c);
			invokes.RemoveAll(x => x.target == c);
		}

		internal static void Destroy(Object obj) { toDestroy.Add(obj); }

		static void DestroyNow(GameObject go)
		{
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (var t in go.transform.Descendants().ToList())
			{
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
				foreach (var c in t.gameObject.components) { c.destroyed = true; Forget(c); }
			}
		}

		internal static void LoadLevelAtEndOfFrame(int level) { pendingLevel = level; }

		internal static AsyncOperation LoadLevelAsync(int level)
		{
			return pendingAsync = new AsyncOperation { level = level };
		}

		/// <summary>Loads a scene now: every object not kept goes, the scene's builder makes the new
		/// ones, they wake, and every object hears OnLevelWasLoaded.</summary>
		public static void LoadLevel(int level)
		{
			foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
			deferred = new List<GameObject>();
			Scenes[level]();
			WakeDeferred();
			foreach (var b in behaviours.ToList())
				if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnLevelWasLoaded", level);
		}

		static void WakeDeferred()
		{
			var made = deferred;
			deferred = null;
			foreach (var go in made)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var b in go.components.OfType<Behaviour>().ToList()) Wake(b);
		}

		/// <summary>Copies a hierarchy: values copied, lists and arrays made anew, references into the
		/// copied hierarchy pointed at the copies, other references kept.</summary>
		internal static Object Instantiate(Object original)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var outer = deferred;
			deferred = new List<GameObject>();
			var pairs = new List<(Component, Component)>();
			foreach (var t in src.transform.Descendants())
			{
				var g = new GameObject(t == src.transform ? t.gameObject.name + "(Clone)" : t.gameObject.name, true);
				g.tag = t.gameObject.tag;
				g.activeSelfValue = t.gameObject.activeSelfValue;
				Register(g);
				map[t.gameObject] = g;
				foreach (var c in t.gameObject.components)
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(copy);
					if (copy is Transform tr) g.transform = tr;
					map[c] = copy;
					pairs.Add((c, copy));
				}
			}
			foreach (var (c, copy) in pairs)
			{
				if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
				if (c is Transform t)
				{
					var ct = (Transform)copy;
					ct.localPosition = t.localPosition; ct.localScale = t.localScale; ct.localEulerAngles = t.localEulerAngles;
					if (t != src.transform) ct.SetParentLocal((Transform)map[t.parent]);
					continue;
				}
				// Every instance field declared below the engine base classes is copied, private
				// and unserialized ones included, whereas Unity's Instantiate copies only
				// serialized fields and leaves the others at their defaults.
				for (var type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
					foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Remap(f.GetValue(c), map));
			}
			var made = deferred;
			deferred = outer;
			if (outer != null) outer.AddRange(made);
			else { deferred = made; WakeDeferred(); }
			return (Object)map[original];
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out var mapped)) return mapped;
			if (v is Array arr)
			{
				var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in list) copy.Add(Remap(x, map));
				return copy;
			}
			return v;
		}

		/// <summary>Ends the app: every object hears OnApplicationQuit, then the settings are written.</summary>
		public static void Quit()
		{
			foreach (var b in behaviours.ToList())
				if (!b.destroyed) Call(b, "OnApplicationQuit");
			PlayerPrefs.Write();
		}

		/// <summary>Releases a key until the next frame's input point.</summary>
		public static void ReleaseKey(KeyCode key) { Input.keys.Add(key); }

		/// <summary>Releases a mouse button until the next frame's input point.</summary>
		public static void ReleaseMouse(int button) { Input.buttons.Add(button); }
	}
}
