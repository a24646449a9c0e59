using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// The panel that lays out the columns of a <see cref="TaskBoard"/> one after another along its
	/// orientation, and tells a column drag where the dragged column would land.
	/// </summary>
	public class TaskColumnPanel : Panel, IOrientedElement {

		/// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(TaskColumnPanel),
			new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

		private TaskBoard owner;

		/// <summary>Gets or sets the direction the columns follow one another in.</summary>
		public Orientation Orientation {
			get { return (Orientation)this.GetValue(OrientationProperty); }
			set { this.SetValue(OrientationProperty, value); }
		}

		private void EnsureOwnerBound() {
			if (owner == null) {
				owner = VisualTreeHelperExtended.GetAncestor<TaskBoard>(this);
				if (owner != null)
					owner.ColumnPanel = this;
			}
		}

		internal IEnumerable<TaskColumn> GetChildElements() {
			return this.Children.OfType<TaskColumn>();
		}

		/// <summary>Returns the least and greatest offsets a dragged column may take along the orientation.</summary>
		internal Tuple<double, double> GetDragOffsetRange() {
			return Tuple.Create(0d, this.GetSizeExtent(this.RenderSize));
		}

		/// <summary>
		/// Returns whether the center of the dragged column at <paramref name="draggedChildOffset"/> is
		/// over <paramref name="child"/>: <c>null</c> when it is not, otherwise whether it is over the
		/// child's first half.
		/// </summary>
		internal static bool? GetIsOverChild(Orientation childLayoutOrientation, TaskColumn draggedChild, TaskColumn child, double draggedChildOffset) {
			var slot = LayoutInformation.GetLayoutSlot(child);
			double center, start, length;
			if (childLayoutOrientation == Orientation.Horizontal) {
				center = draggedChildOffset + draggedChild.ActualWidth / 2;
				start = slot.X;
				length = slot.Width;
			}
			else {
				center = draggedChildOffset + draggedChild.ActualHeight / 2;
				start = slot.Y;
				length = slot.Height;
			}

			if ((center < start) || (center >= start + length))
				return null;
			return center < start + length / 2;
		}

		/// <summary>Returns the index the dragged column would take at the offset.</summary>
		internal int GetTargetIndex(TaskColumn draggedChild, double draggedChildOffset) {
			int childIndex = 0;
			bool foundChild = false;
			foreach (TaskColumn child in this.GetChildElements()) {
				if ((child != draggedChild) && (child.Visibility != Visibility.Collapsed)) {
					foundChild = true;
					bool? isInFirstHalf = GetIsOverChild(this.Orientation, draggedChild, child, draggedChildOffset);
					if (isInFirstHalf != null)
						return (isInFirstHalf == false) ? childIndex + 1 : childIndex;
				}
				childIndex++;
			}

			// Before every column it takes the first place; past them all, the last.
			if (foundChild && (draggedChildOffset + this.GetSizeExtent(draggedChild.DesiredSize) <= 0))
				return 0;
			return childIndex;
		}

		/// <inheritdoc/>
		protected override Size MeasureOverride(Size availableSize) {
			this.EnsureOwnerBound();
			var childConstraint = this.CreateSize(double.PositiveInfinity, this.GetSizeAscent(availableSize));
			double extent = 0, ascent = 0;
			foreach (UIElement child in this.Children) {
				child.Measure(childConstraint);
				extent += this.GetSizeExtent(child.DesiredSize);
				ascent = Math.Max(ascent, this.GetSizeAscent(child.DesiredSize));
			}
			return this.CreateSize(extent, ascent);
		}

		/// <inheritdoc/>
		protected override Size ArrangeOverride(Size finalSize) {
			double extent = 0;
			var ascent = this.GetSizeAscent(finalSize);
			foreach (UIElement child in this.Children) {
				var childExtent = this.GetSizeExtent(child.DesiredSize);
				child.Arrange(this.CreateRect(extent, 0, childExtent, ascent));
				extent += childExtent;
			}
			return finalSize;
		}
	}
}
