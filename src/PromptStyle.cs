/// <summary>
/// The prompt user interface style.
/// </summary>
public enum PromptStyle
{
	/// <summary>
	/// Cancel button plus the assigned method buttons.
	/// </summary>
	CancelAndMethods,//includes cancel button and asigned method buttons
	OkAndClose,//include Ok button only and does nothing on click
}
