using UnityEngine;

/// <summary>
/// For set values that are easily held in the inspector panel.
/// </summary>
public class ValueHolder:MonoBehaviour
{
	public bool thisBool;
	public int thisInt;
	/// <summary>
	/// Starts at 1 in the inspector, not 0.
	/// </summary>
	public uint thisUInt = 1;
}
