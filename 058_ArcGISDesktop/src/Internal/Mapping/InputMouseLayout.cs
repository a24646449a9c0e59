namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The buttons and the wheel are numbered 0 to 3 in declaration order.
/// </summary>
public enum InputMouseLayout
{
	LeftButton,
	MiddleButton,
	RightButton,
	Wheel
}
