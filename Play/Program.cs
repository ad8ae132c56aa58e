// The engine's part of the start: registers the two scenes, loads scene 0 and runs the player's
// commands from standard input, one a line, a frame after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>Registers the scene builders and loads the start-up scene.</summary>
	public static void Start()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Scenes[0] = Scenes.StartUp;
		Engine.Scenes[1] = Scenes.Play;
		Engine.LoadLevel(0);
	}

	/// <summary>Runs one command; every command but wait is followed by one frame.</summary>
	public static void Do(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "wait": Engine.Run(float.Parse(words[1])); return;
			case "click": Click(rest); break;
			case "type": Find(words[1]).GetComponent<UIInput>().value = string.Join(" ", words.Skip(2)); break;
			case "key": Engine.ReleaseKey(Enum.Parse<KeyCode>(words[1], true)); break;
			case "mouse": Engine.ReleaseMouse(int.Parse(words[1])); break;
			case "move":
				var mover = Find(string.Join(" ", words.Skip(1).Take(words.Length - 3))).transform;
				mover.position = new Vector3(float.Parse(words[^2]), float.Parse(words[^1]), mover.position.z);
				break;
			case "hit": Hit(Find(words[1]), Find(words[2]), float.Parse(words[3])); break;
			case "look":
				foreach (var label in Look()) Console.WriteLine(label);
				break;
			default: Console.WriteLine("unknown command: " + words[0]); return;
		}
		Engine.Frame();
	}

	static GameObject Find(string name)
	{
		var go = GameObject.Find(name);
		if (go == null) Console.WriteLine("no active object named " + name);
		return go;
	}

	static void Click(string name)
	{
		var go = Find(name);
		if (go == null) return;
		var toggle = go.GetComponent<UIToggle>();
		if (toggle != null) toggle.value = toggle.group != 0 || !toggle.value;
		var collider = go.GetComponent<Collider>();
		var button = go.GetComponent<UIButton>();
		if (button != null && (collider == null || collider.enabled)) EventDelegate.Execute(button.onClick);
	}

	static void Hit(GameObject target, GameObject other, float speed)
	{
		var coll = new Collision2D {
			gameObject = other, rigidbody = other.GetComponent<Rigidbody2D>(), relativeVelocity = new Vector2(speed, 0),
			contacts = new[] { new ContactPoint2D { point = target.transform.position } }
		};
		foreach (var script in target.transform.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == target))
			Engine.Call(script, "OnCollisionEnter2D", coll);
	}

	/// <summary>Every active label with text, as "path: text".</summary>
	public static string[] Look()
	{
		return UnityEngine.Object.FindObjectsOfType<UILabel>().Select(l => (Component)l).Where(l => ((UILabel)l).text != "")
			.Concat(UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.text != ""))
			.Select(c => Path(c.transform) + ": " + (c is UILabel l ? l.text : ((TextMesh)c).text)).ToArray();
	}

	static string Path(Transform t) { return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name; }

	static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Do(line); }
			catch (Exception e) { Console.WriteLine("cannot run \"" + line + "\": " + e.Message); }
		}
		Engine.Quit();
	}
}
