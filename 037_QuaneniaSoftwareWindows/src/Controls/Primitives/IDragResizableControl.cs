namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>A control that a resize grip resizes by dragging.</summary>
	public interface IDragResizableControl
	{
		/// <summary>Applies a resize by the given deltas.</summary>
		/// <summary>Gets the directions in which the control can be resized.</summary>
		ControlResizeMode ResizeMode { get; }

		void ApplyDragResizeDelta(double horizontalDelta, double verticalDelta);
	}
}
