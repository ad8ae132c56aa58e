/// <summary>
/// The linear toast message behavior.
/// </summary>
public enum ToastType
{
	/// <summary>
	/// Behaviour differs only by kind of toast.
	/// </summary>
	Normal,
	KeepOn,
	Overide
}
