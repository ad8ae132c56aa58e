// Stand-in for the UI library's helpers (NGUI): NGUITools.AddChild, NGUIText.EncodeColor, NGUIDebug.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates the prefab under the parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}

public static class NGUIText
{
	public static string EncodeColor(Color c)
	{
		int Byte(float v) { return Mathf.RoundToInt(Mathf.Clamp01(v) * 255f); }
		return (Byte(c.r) << 16 | Byte(c.g) << 8 | Byte(c.b)).ToString("X6");
	}
}

public static class NGUIDebug
{
	public static void Log(params object[] objs) { Debug.Log(string.Join(", ", objs)); }
}
