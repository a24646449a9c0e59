namespace QuaneniaSoftware.Windows.Controls.Primitives;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

/// <summary>
/// Represents a resize grip used for resizing a popup.
/// </summary>
[ToolboxItem(false)]
public class PopupResizeGrip : Thumb
{
	// Members
	private Point previousPointerScreenLocation = new Point();

	/// <summary>
	/// Identifies the <see cref="ResizeMode"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty ResizeModeProperty = DependencyProperty.Register(nameof(ResizeMode), typeof(ControlResizeMode), typeof(PopupResizeGrip), new FrameworkPropertyMetadata(ControlResizeMode.None));

	/// <summary>
	/// Initializes a new instance of the <see cref="PopupResizeGrip"/> class.
	/// </summary>
	public PopupResizeGrip()
	{
		this.DefaultStyleKey = typeof(PopupResizeGrip);

		this.DragStarted += OnDragStarted;
	}

	/// <summary>
	/// Gets an adjusted drag delta.
	/// </summary>
	/// <param name="e">The <see cref="DragDeltaEventArgs"/> that contains the event data</param>
	/// <returns>A <see cref="Point"/> representing the adjusted drag delta</returns>
	internal Point GetDragDelta(DragDeltaEventArgs e)
	{
		// Get the current pointer location on the screen
		var pointerScreenLocation = this.GetPointerScreenLocation();

		// Get actual mouse delta
		var actualFullDragDelta = new Point(e.HorizontalChange, e.VerticalChange);

		// Get approximate screen mouse delta
		var approximateFullScreenDragDelta = new Point(
			pointerScreenLocation.X - previousPointerScreenLocation.X,
			pointerScreenLocation.Y - previousPointerScreenLocation.Y);

		// Adjust for edge cases where the actual delta doesn't match any screen movement
		if ((pointerScreenLocation.X == previousPointerScreenLocation.X) || ((approximateFullScreenDragDelta.X < 0 && actualFullDragDelta.X > 0) || (approximateFullScreenDragDelta.X > 0 && actualFullDragDelta.X < 0)))
			actualFullDragDelta.X = 0;
		// Same rule for the vertical axis: screen Y unchanged, or a drag delta against the screen
		// movement, gives 0.
		if ((pointerScreenLocation.Y == previousPointerScreenLocation.Y) || ((approximateFullScreenDragDelta.Y < 0 && actualFullDragDelta.Y > 0) || (approximateFullScreenDragDelta.Y > 0 && actualFullDragDelta.Y < 0)))
			actualFullDragDelta.Y = 0;

		// Update previous pointer screen location
		previousPointerScreenLocation = pointerScreenLocation;

		return actualFullDragDelta;
	}

	/// <summary>
	/// Gets the pointer screen location.
	/// </summary>
	/// <returns>A <see cref="Point"/> for the pointer screen location</returns>
	private Point GetPointerScreenLocation()
	{
		return this.PointToScreen(Mouse.GetPosition(this));
	}

	/// <summary>
	/// Occurs when a drag gesture is started.
	/// </summary>
	/// <param name="sender">The object where the event handler is attached</param>
	/// <param name="e">The <see cref="DragStartedEventArgs"/> that contains the event data.</param>
	private void OnDragStarted(object sender, DragStartedEventArgs e)
	{
		// Sets the starting point, since the first delta is measured from where the drag began.
		previousPointerScreenLocation = this.GetPointerScreenLocation();
	}

	/// <summary>
	/// Gets or sets a value indicating how the pull down can be resized.
	/// </summary>
	/// <value>
	/// One of the <see cref="ControlResizeMode"/> values. The default is <see cref="ControlResizeMode.None"/>
	/// </value>
	public ControlResizeMode ResizeMode
	{
		get => (ControlResizeMode)GetValue(ResizeModeProperty);
		set => SetValue(ResizeModeProperty, value);
	}
}
