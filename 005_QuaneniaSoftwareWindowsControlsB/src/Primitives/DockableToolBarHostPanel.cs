using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// The items host of a <see cref="DockableToolBarHost"/>; it realizes the containers of all the host's items itself, so
	/// that a tool bar can leave the panel while it floats and come back when it docks. It groups the docked tool bars into lines by placement
	/// and line index, and stacks the lines against the edges they dock to (top and bottom lines first, then left and right).
	/// </summary>
	[ToolboxItem(false)]
	public class DockableToolBarHostPanel : VirtualizingPanel {

		private static readonly Dock[] PlacementOrder = { Dock.Top, Dock.Bottom, Dock.Left, Dock.Right };

		private List<DockableToolBarLine> lines = new List<DockableToolBarLine>();
		private Size lastArrangeSize;

		/// <summary>Initializes a new instance of the <see cref="DockableToolBarHostPanel"/> class.</summary>
		public DockableToolBarHostPanel() {
			this.Loaded += (s, e) => this.EnsureOwnerBound();
		}

		/// <summary>Gets the lines of docked tool bars, as last measured.</summary>
		internal IList<DockableToolBarLine> Lines => this.lines;

		/// <summary>Gets the owning host.</summary>
		internal DockableToolBarHost Owner => (ItemsControl.GetItemsOwner(this) ?? this.TemplatedParent) as DockableToolBarHost;

		/// <summary>Takes a tool bar that floats away out of the panel.</summary>
		internal void RemoveToolBarFromThisPanel(DockableToolBar toolBar) {
			var index = this.InternalChildren.IndexOf(toolBar);
			if (index >= 0)
				this.RemoveInternalChildRange(index, 1);
			this.InvalidateMeasure();
		}

		/// <inheritdoc/>
		protected override Size ArrangeOverride(Size finalSize) {
			var isResizedHorizontally = this.lastArrangeSize.Width != finalSize.Width;
			var isResizedVertically = this.lastArrangeSize.Height != finalSize.Height;
			this.lastArrangeSize = finalSize;

			var clientBounds = new Rect(finalSize);
			foreach (var line in this.lines) {
				var ascent = line.Arrange(clientBounds, (element, rect, instantaneous) => element.Arrange(rect), true, isResizedHorizontally, isResizedVertically);
				switch (line.Placement) {
					case Dock.Top:
						clientBounds = new Rect(clientBounds.X, clientBounds.Y + ascent, clientBounds.Width, Math.Max(0, clientBounds.Height - ascent));
						break;
					case Dock.Bottom:
						clientBounds = new Rect(clientBounds.X, clientBounds.Y, clientBounds.Width, Math.Max(0, clientBounds.Height - ascent));
						break;
					case Dock.Left:
						clientBounds = new Rect(clientBounds.X + ascent, clientBounds.Y, Math.Max(0, clientBounds.Width - ascent), clientBounds.Height);
						break;
					case Dock.Right:
						clientBounds = new Rect(clientBounds.X, clientBounds.Y, Math.Max(0, clientBounds.Width - ascent), clientBounds.Height);
						break;
				}
			}

			// A child in no line (hidden or floating) gets no room.
			foreach (UIElement child in this.InternalChildren)
				if (!(child is DockableToolBar toolBar) || (toolBar.Line == null) || !this.lines.Contains(toolBar.Line))
					child.Arrange(new Rect());
			return finalSize;
		}

		/// <inheritdoc/>
		protected override Size MeasureOverride(Size availableSize) {
			this.EnsureOwnerBound();
			this.RestoreDockedToolBars();

			var toolBars = this.InternalChildren.OfType<DockableToolBar>().Where(t => !t.IsFloating).ToList();
			var newLines = new List<DockableToolBarLine>();
			foreach (var placement in PlacementOrder) {
				var lineIndex = 0;
				foreach (var group in toolBars.Where(t => t.Placement == placement).GroupBy(t => t.LineIndex).OrderBy(g => g.Key)) {
					var line = new DockableToolBarLine(this.Owner, placement, group.OrderBy(t => t.SortOrder).ThenBy(t => t.Offset)) { Index = lineIndex++ };
					// A line that holds the same tool bars keeps its instance, and with it its measured variants.
					line = this.lines.FirstOrDefault(l => l.Equals(line)) ?? line;
					foreach (var toolBar in line.ToolBars)
						toolBar.Line = line;
					newLines.Add(line);
				}
			}
			this.lines = newLines;

			double width = 0, height = 0, remainingWidth = availableSize.Width, remainingHeight = availableSize.Height;
			foreach (var line in this.lines) {
				var isHorizontal = line.Orientation == Orientation.Horizontal;
				var size = line.Measure(new Size(Math.Max(0, remainingWidth), Math.Max(0, remainingHeight)));
				if (isHorizontal) {
					height += size.Height;
					remainingHeight -= size.Height;
					width = Math.Max(width, size.Width);
				}
				else {
					width += size.Width;
					remainingWidth -= size.Width;
					height = Math.Max(height, size.Height);
				}
			}

			foreach (UIElement child in this.InternalChildren)
				if (!(child is DockableToolBar))
					child.Measure(availableSize);
			return new Size(double.IsInfinity(availableSize.Width) ? width : Math.Min(width, availableSize.Width), double.IsInfinity(availableSize.Height) ? height : Math.Min(height, availableSize.Height));
		}

		private void EnsureOwnerBound() {
			var owner = this.Owner;
			if ((owner != null) && (owner.ItemsHostPanel != this))
				owner.ItemsHostPanel = this;
		}

		/// <summary>Realizes the containers of the host's items and holds those of the docked tool bars as children.</summary>
		private void RestoreDockedToolBars() {
			var owner = this.Owner;
			var generator = this.ItemContainerGenerator;
			if ((owner == null) || (generator == null) || !this.IsItemsHost || (owner.Items.Count == 0))
				return;

			using (generator.StartAt(generator.GeneratorPositionFromIndex(0), GeneratorDirection.Forward, true)) {
				for (int index = 0; index < owner.Items.Count; index++) {
					if (!(generator.GenerateNext(out var isNewlyRealized) is UIElement child))
						continue;
					if (isNewlyRealized)
						generator.PrepareItemContainer(child);

					var isFloating = (child as DockableToolBar)?.IsFloating ?? false;
					var isChild = this.InternalChildren.Contains(child);
					if (!isFloating && !isChild && (System.Windows.Media.VisualTreeHelper.GetParent(child) == null))
						this.AddInternalChild(child);
				}
			}
		}

		/// <inheritdoc/>
		protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args) {
			base.OnItemsChanged(sender, args);
			// Children don't line up with item indexes (floating tool bars aren't children), so they are all let go and realized again.
			if (args.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add)
				this.RemoveInternalChildRange(0, this.InternalChildren.Count);
			this.InvalidateMeasure();
		}
	}
}
