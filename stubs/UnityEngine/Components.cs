// Stand-in for the game engine's components and assets (UnityEngine): camera, 2D physics without a
// simulation, audio, animation, text mesh and textures. They keep the state the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera at its transform.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor;

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public enum ForceMode2D { Force, Impulse }

	/// <summary>No simulation: forces change the velocities only.</summary>
	public class Rigidbody2D : Component
	{
		public float mass = 1f, gravityScale = 1f, drag, angularDrag = 0.05f, angularVelocity;
		public bool isKinematic, fixedAngle;
		public Vector2 velocity;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity = velocity + force * ((mode == ForceMode2D.Impulse ? 1f : Time.deltaTime) / mass);
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) { AddForce(force, mode); }

		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
			angularVelocity += torque * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime) / mass;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collider2D : Collider { }

	public struct JointAngleLimits2D
	{
		public float min, max;
	}

	public class HingeJoint2D : Component
	{
		public JointAngleLimits2D limits;
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f, bounciness;
	}

	public static class Physics2D
	{
		public static void IgnoreCollision(Collider2D a, Collider2D b) { }
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	/// <summary>A collision as the host reports it.</summary>
	public class Collision2D
	{
		public GameObject gameObject;
		public Rigidbody2D rigidbody;
		public Vector2 relativeVelocity;
		public ContactPoint2D[] contacts;
	}

	public class AudioClip : Object
	{
		public string name;
	}

	/// <summary>Plays nothing but prints what it plays; the play position runs while it plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f, time;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot;
		bool paused;

		void Print(string what, AudioClip played)
		{
			if (played != null) Debug.Log("Audio: " + what + " " + played.name + ", loop " + loop + ", pitch " + pitch);
		}

		// Without a clip nothing plays.
		public void Play() { Print(paused ? "resume" : "play", clip); isPlaying = clip != null; paused = false; }
		public void Pause()
		{
			if (isPlaying) { Print("pause", clip); paused = true; }
			isPlaying = false;
		}
		public void Stop() { Print("stop", clip); isPlaying = paused = false; time = 0; }
		public void PlayOneShot(AudioClip clip) { Print("one-shot", clip); lastOneShot = clip; }
		void Update() { if (isPlaying) time += Time.deltaTime; }
	}

	public enum QueueMode { CompleteOthers, PlayNow }
	public enum PlayMode { StopSameLayer, StopAll }

	/// <summary>Keeps the names of the clips it was asked to play.</summary>
	public class Animation : Behaviour
	{
		public readonly List<string> played = new List<string>();
		public bool Play(string name = "default", PlayMode mode = PlayMode.StopSameLayer) { played.Add(name); return true; }
		public void PlayQueued(string name, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { played.Add(name); }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Texture : Object
	{
		public string name;
		public int width, height;
	}

	public enum TextureFormat { ARGB32, RGB24, ETC_RGB4 }

	/// <summary>A blank texture: pixels are not kept.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipmap = false)
		{
			this.width = width;
			this.height = height;
		}
	}
}
