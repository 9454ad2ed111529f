using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Toggle is zero, so an unset Direction is Toggle; Reverse and Forward are -1 and 1.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward,
	}
	
	/// <summary>
	/// Disable the target after playing the animation in reverse.
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// These values mirror Direction, -1 for reverse and 1 for forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Should we enable the target game object before playing the animation?
	/// </summary>
	
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Which tween group should be animated?
	/// </summary>
	
	public enum Trigger
	{
		/// <summary>
		/// No explicit values are set, so reordering these entries changes any stored trigger.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
