namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The buttons and the wheel are numbered 0 to 3 in declaration order.
/// </summary>
public enum InputMouseLayout
{
	LeftButton,
	MiddleButton,
	RightButton,
	Wheel,
	/// <summary>The left button (the name the presentation pane sets it by).</summary>
	LBtn = LeftButton,
	/// <summary>The right button (the name the presentation pane sets it by).</summary>
	RBtn = RightButton,
	/// <summary>The wheel (the name the presentation pane sets it by).</summary>
	MouseWheel = Wheel,
	/// <summary>A drag with the left button (appended after the wheel).</summary>
	LBtnDrag = Wheel + 1
	// The timeline views' names: the buttons and the wheel, the layout of a drag with the default button, touch.
	, Left = LeftButton, Right = RightButton, MiddleWheel = Wheel, Default = 600, Touch = 601
}
