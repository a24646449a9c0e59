using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// Moves a <see cref="DockableToolBar"/> while its gripper (or floating title bar) is dragged: over its host the tool
	/// bar docks to the nearest edge at the pointer's offset, away from the host it floats, following the pointer.
	/// </summary>
	internal class DockableToolBarDragProcessor {

		/// <summary>How far outside its host the pointer may go before a docked tool bar floats.</summary>
		private const double DockingMargin = 20;

		private readonly DockableToolBar toolBar;
		private readonly Point dragOffset;
		private bool isStopped;

		private DockableToolBarDragProcessor(DockableToolBar toolBar, Point dragOffset) {
			this.toolBar = toolBar;
			this.dragOffset = dragOffset;
		}

		/// <summary>Occurs when the drag ends.</summary>
		public event EventHandler Stopped;

		/// <summary>Starts dragging the tool bar, holding the pointer at <paramref name="dragOffset"/> within it; <see langword="null"/> if the mouse can't be captured.</summary>
		public static DockableToolBarDragProcessor StartDrag(DockableToolBar toolBar, Point dragOffset) {
			if (toolBar?.Host == null)
				return null;

			var processor = new DockableToolBarDragProcessor(toolBar, dragOffset);
			if (!processor.Capture())
				return null;
			return processor;
		}

		private bool Capture() {
			this.toolBar.MouseMove += this.OnMouseMove;
			this.toolBar.MouseLeftButtonUp += this.OnMouseLeftButtonUp;
			this.toolBar.LostMouseCapture += this.OnLostMouseCapture;
			if (this.toolBar.CaptureMouse())
				return true;
			this.Stop();
			return false;
		}

		private void OnLostMouseCapture(object sender, MouseEventArgs e) {
			// Docking or floating moves the tool bar to another visual parent, which drops the capture; it is taken
			// again while the button is still down.
			if (!this.isStopped && (e.LeftButton == MouseButtonState.Pressed))
				this.toolBar.Dispatcher.BeginInvoke(new Action(() => {
					if (this.isStopped || (Mouse.LeftButton != MouseButtonState.Pressed) || !this.toolBar.CaptureMouse())
						this.Stop();
				}), System.Windows.Threading.DispatcherPriority.Input);
			else
				this.Stop();
		}

		private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			this.Stop();
			e.Handled = true;
		}

		private void OnMouseMove(object sender, MouseEventArgs e) {
			var host = this.toolBar.Host;
			if ((host == null) || (e.LeftButton != MouseButtonState.Pressed)) {
				this.Stop();
				return;
			}

			var location = e.GetPosition(host);
			var bounds = new Rect(host.RenderSize);
			bounds.Inflate(DockingMargin, DockingMargin);
			if (bounds.Contains(location)) {
				// The nearest edge takes the tool bar; the offset along it keeps the grab point under the pointer.
				var distances = new[] {
					new { Placement = Dock.Top, Distance = location.Y },
					new { Placement = Dock.Bottom, Distance = host.RenderSize.Height - location.Y },
					new { Placement = Dock.Left, Distance = location.X },
					new { Placement = Dock.Right, Distance = host.RenderSize.Width - location.X },
				};
				var placement = distances[0];
				foreach (var candidate in distances)
					if (candidate.Distance < placement.Distance)
						placement = candidate;

				var isHorizontal = (placement.Placement == Dock.Top) || (placement.Placement == Dock.Bottom);
				var offset = (int)Math.Max(0, isHorizontal ? location.X - this.dragOffset.X : location.Y - this.dragOffset.Y);
				var lineIndex = (this.toolBar.IsFloating || (this.toolBar.Placement != placement.Placement)) ? 0 : this.toolBar.LineIndex;
				if (this.toolBar.IsFloating || (this.toolBar.Placement != placement.Placement) || (this.toolBar.Offset != offset))
					this.toolBar.Dock(true, placement.Placement, lineIndex, offset);
			}
			else {
				this.toolBar.Float(location, this.dragOffset, this.toolBar.GetFloatingHostWindow());
			}
		}

		private void Stop() {
			if (this.isStopped)
				return;
			this.isStopped = true;

			this.toolBar.MouseMove -= this.OnMouseMove;
			this.toolBar.MouseLeftButtonUp -= this.OnMouseLeftButtonUp;
			this.toolBar.LostMouseCapture -= this.OnLostMouseCapture;
			if (this.toolBar.IsMouseCaptured)
				this.toolBar.ReleaseMouseCapture();
			this.Stopped?.Invoke(this, EventArgs.Empty);
		}
	}
}
