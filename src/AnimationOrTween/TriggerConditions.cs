namespace AnimationOrTween
{
	using UnityEngine;
	
	/// <summary>
	/// Tween direction.
	/// </summary>
	
	public enum Direction : int { Reverse = -1, Toggle = 0, Forward = 1 }
	
	/// <summary>
	/// Disable condition relative to direction.
	/// </summary>
	
	public enum DisableCondition : int { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
	
	/// <summary>
	/// Enable condition.
	/// </summary>
	
	public enum EnableCondition : int { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2 }
	
	/// <summary>
	/// NGUI event names that can start a tween.
	/// </summary>
	public enum Trigger
	{
	/// <summary>
	/// Default value, 0.
	/// </summary>
	OnClick,
	OnHover,
	OnPress,
	OnHoverTrue,
	OnHoverFalse,
	OnPressTrue,
	OnPressFalse,
	/// <summary>
	/// Activate triggers come in pairs, split by true and false state.
	/// </summary>
	OnActivate,
	OnActivateTrue,
	OnActivateFalse,
	OnDoubleClick,
	OnSelect,
	OnSelectTrue,
	OnSelectFalse,
	}
}
