// The engine's part of the start: registers the two scenes, loads scene 0 (or the one named) and
// runs the player's commands from standard input, one a line, each inside a frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>Registers the scene builders and loads the first scene, the start-up scene unless named.</summary>
	public static void Start(int scene = 0)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Scenes[0] = Scenes.StartUp;
		Engine.Scenes[1] = Scenes.Play;
		Engine.LoadLevel(scene);
	}

	/// <summary>Runs one command: wait runs frames, set applies at once, any other runs inside the
	/// next frame, after its Starts and physics step, as the engine gives input.</summary>
	public static void Do(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		if (words[0] == "wait") { Engine.Run(float.Parse(words[1])); return; }
		if (words[0] == "set") { Set(Find(words[1]), words[2], string.Join(" ", words.Skip(3))); return; }
		Exception failed = null;
		Engine.Frame(() => {
			try { Input(words); }
			catch (Exception e) { failed = e; }
		});
		if (failed != null) throw failed;
	}

	static void Input(string[] words)
	{
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "click": Click(rest); break;
			case "type": Find(words[1]).GetComponent<UIInput>().value = string.Join(" ", words.Skip(2)); break;
			case "key": Engine.ReleaseKey(Enum.Parse<KeyCode>(words[1], true)); break;
			case "mouse": Engine.ReleaseMouse(int.Parse(words[1])); break;
			case "move":
				var mover = Find(string.Join(" ", words.Skip(1).Take(words.Length - 3))).transform;
				mover.position = new Vector3(float.Parse(words[^2]), float.Parse(words[^1]), mover.position.z);
				break;
			case "hit":
				Hit(Find(words[1]), Find(words[2]), float.Parse(words[3]));
				Hit(Find(words[2]), Find(words[1]), float.Parse(words[3]));
				break;
			case "look":
				foreach (var label in Look()) Console.WriteLine(label);
				break;
			case "where": Where(Find(rest)); break;
			case "add": Find(words[1]).AddComponent(typeof(CommonOperator).Assembly.GetType(words[2], true)); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	/// <summary>Sets a public field of a script on the object, as the inspector does.</summary>
	static void Set(GameObject go, string field, string value)
	{
		var script = go.transform.GetComponentsInChildren<MonoBehaviour>(true).First(c => c.gameObject == go && c.GetType().GetField(field) != null);
		var f = script.GetType().GetField(field);
		f.SetValue(script, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value, true) : Convert.ChangeType(value, f.FieldType));
	}

	static void Where(GameObject go)
	{
		float angle = 0;
		for (var t = go.transform; t != null; t = t.parent) angle += t.localEulerAngles.z;
		var body = go.GetComponent<Rigidbody2D>();
		Console.WriteLine(go.name + ": position " + go.transform.position + ", rotation " + angle % 360
			+ (body == null ? "" : ", velocity " + body.velocity + ", angular velocity " + body.angularVelocity));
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

	static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Do(line); }
			catch (Exception e) { Console.WriteLine("cannot run \"" + line + "\": " + e.Message); }
		}
		Engine.Quit();
	}
}
