// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and transforms, enough to run the game's scripts outside the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		// Like the engine, a destroyed object compares equal to null.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj is Component c ? c.gameObject : obj as GameObject;
			go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		/// <summary>The active components of a type, in creation order.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		internal bool activeSelfValue = true;
		internal bool keep;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; internal set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Engine.Register(this);
			transform = AddComponent<Transform>();
		}

		internal GameObject(string name, bool bare) { this.name = name; }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			var all = transform.Descendants().Select(t => t.gameObject).ToList();
			var before = all.Select(g => g.activeInHierarchy).ToList();
			activeSelfValue = value;
			for (int i = 0; i < all.Count; i++)
				if (before[i] != all[i].activeInHierarchy) Engine.ActivationChanged(all[i], !before[i]);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
		}

		public T GetComponent<T>() where T : class
		{
			return components.FirstOrDefault(c => c is T && !c.destroyed) as T;
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so nothing is logged when no component receives the
			// message, unlike Unity with RequireReceiver.
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(c, methodName);
		}

		public void BroadcastMessage(string methodName)
		{
			foreach (var t in transform.Descendants().Where(t => t.gameObject.activeInHierarchy))
				foreach (var c in t.gameObject.components.OfType<MonoBehaviour>().ToList())
					Engine.Call(c, methodName);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (gameObject != null && gameObject.activeInHierarchy && awoken)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal int frame;
		internal float until;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending(this, methodName, Time.time + time)); }

		public bool IsInvoking(string methodName)
		{
			return Engine.invokes.Any(p => p.target == this && p.method == methodName);
		}
	}

	public class Transform : Component
	{
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Vector3 euler;

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				var world = position;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		internal void SetParentLocal(Transform p)
		{
			parentValue = p;
			if (p != null) p.children.Add(this);
		}

		public Transform root { get { return parentValue == null ? this : parentValue.root; } }

		public Vector3 position
		{
			// World position is only the sum of the ancestors' local positions, so a parent's
			// rotation and scale have no effect here, whereas Unity applies both.
			get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
			set { localPosition = parentValue == null ? value : value - parentValue.position; }
		}

		// Angles read back in 0..360, as the engine gives them.
		public Vector3 localEulerAngles
		{
			get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
			set { euler = value; }
		}

		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

		/// <summary>
		/// This moves along the world axes, while Unity's one-argument Translate moves along the
		/// object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { position = position + translation; }

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

		internal IEnumerable<Transform> Descendants()
		{
			yield return this;
			foreach (var c in children.ToList())
				foreach (var d in c.Descendants()) yield return d;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			return Descendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}
	}
}
