/*
 * Enums for playback direction, disable and enable conditions and UI trigger events; Direction and
 * DisableCondition both use -1 and 1 for reverse and forward, with 0 between.
 */
namespace AnimationOrTween{
	public enum Direction{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum DisableCondition{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum EnableCondition{
		DoNothing = 0,
		EnableThenPlay,
	}

	public enum Trigger{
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
