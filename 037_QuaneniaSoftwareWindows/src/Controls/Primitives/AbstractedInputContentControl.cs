using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>
	/// A content control that hands its preview mouse wheel and touch input to overridable methods
	/// as device-neutral event data.
	/// </summary>
	public abstract class AbstractedInputContentControl : ContentControl
	{
		/// <summary>Captures the mouse to the control for the pointer of <paramref name="e"/> (or the mouse when <c>null</c>).</summary>
		protected bool CaptureMouse(InputPointerEventArgs e)
		{
			if (e?.WrappedEventArgs is TouchEventArgs touchArgs)
				return this.CaptureTouch(touchArgs.TouchDevice);
			return this.CaptureMouse();
		}

		/// <summary>Called on a preview mouse wheel event.</summary>
		protected virtual void OnInputPreviewMouseWheel(object sender, InputMouseWheelEventArgs args) { }

		/// <summary>Called on a preview touch down event.</summary>
		protected virtual void OnInputPreviewTouchDown(object sender, InputTouchEventArgs args) { }

		/// <summary>Called on a preview touch move event.</summary>
		protected virtual void OnInputPreviewTouchMove(object sender, InputTouchEventArgs args) { }

		/// <summary>Called on a preview touch up event.</summary>
		protected virtual void OnInputPreviewTouchUp(object sender, InputTouchEventArgs args) { }

		/// <inheritdoc/>
		protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
		{
			base.OnPreviewMouseWheel(e);
			this.OnInputPreviewMouseWheel(this, new InputMouseWheelEventArgs(new InputMouseWheelFrame(e)));
		}

		/// <inheritdoc/>
		protected override void OnPreviewTouchDown(TouchEventArgs e)
		{
			base.OnPreviewTouchDown(e);
			this.OnInputPreviewTouchDown(this, new InputTouchEventArgs(e));
		}

		/// <inheritdoc/>
		protected override void OnPreviewTouchMove(TouchEventArgs e)
		{
			base.OnPreviewTouchMove(e);
			this.OnInputPreviewTouchMove(this, new InputTouchEventArgs(e));
		}

		/// <inheritdoc/>
		protected override void OnPreviewTouchUp(TouchEventArgs e)
		{
			base.OnPreviewTouchUp(e);
			this.OnInputPreviewTouchUp(this, new InputTouchEventArgs(e));
		}
	}
}

namespace QuaneniaSoftware.Windows
{
	/// <summary>An element that keeps logical children of its own.</summary>
	public interface ILogicalParent
	{
		/// <summary>Adds a logical child.</summary>
		void AddLogicalChild(object child);

		/// <summary>Removes a logical child.</summary>
		void RemoveLogicalChild(object child);
	}
}
