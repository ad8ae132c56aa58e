// Stand-in for the UI library (NGUI): widgets, labels, sprites, textures, panels, buttons, toggles,
// inputs and the saved-option component. Nothing is drawn; they keep the state the scripts set.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100, height = 100;
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null) { width = mainTexture.width; height = mainTexture.height; }
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

/// <summary>Toggles with the same non-zero group are exclusive.</summary>
public class UIToggle : MonoBehaviour
{
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;

	public bool value
	{
		get { return state; }
		set
		{
			if (value == state) return;
			state = value;
			if (value && group != 0)
				foreach (var other in Engine.behaviours.OfType<UIToggle>().ToList())
					if (other != this && other.group == group) other.value = false;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	public bool isSelected;
}

/// <summary>Keeps its toggle's state in PlayerPrefs under keyName, as 1 or 0.</summary>
public class UISavedOption : MonoBehaviour
{
	public string keyName;

	void OnEnable()
	{
		var toggle = GetComponent<UIToggle>();
		toggle.value = PlayerPrefs.GetInt(keyName) == 1;
		EventDelegate.Add(toggle.onChange, Save);
	}

	void Save() { PlayerPrefs.SetInt(keyName, GetComponent<UIToggle>().value ? 1 : 0); }
}
