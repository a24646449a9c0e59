namespace QuaneniaSoftware.Windows.Controls.Primitives {
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Automation;
	using QuaneniaSoftware.Windows.Controls;
	using QuaneniaSoftware.Windows.Data;
	using QuaneniaSoftware.Windows.Extensions;

	/// <summary>
	/// Represents a panel that provides the maximized overflow panel for a <see cref="AvatarGroup"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class AvatarGroupOverflowPanel : Panel, IOrientedElement {
		private double ChildLength {
			// Falls back to the AvatarGroup property default when the templated parent is not an
			// AvatarGroup.
			get => Owner?.ItemLength ?? (double)AvatarGroup.ItemLengthProperty.GetMetadata(typeof(AvatarGroup)).DefaultValue;
		}
		private double OverlapPercentage {
			// Unlike AvatarGroupPanel, the overlap is not capped at 1 here.
			get => Owner?.OverlapPercentage ?? (double)AvatarGroup.OverlapPercentageProperty.GetMetadata(typeof(AvatarGroup)).DefaultValue;
		}
		private AvatarGroup Owner {
			// The owner is the templated parent, not the items control as in AvatarGroupPanel.
			get => this.TemplatedParent as AvatarGroup;
		}

		Orientation IOrientedElement.Orientation {
			get => Orientation.Horizontal;
		}

		/// <summary>
		/// When implemented in a derived class, returns class-specific arrangement size.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this element should use to arrange itself and its child elements.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			double currExtent = 0d;
			double ascent = this.GetSizeAscent(finalSize);
			int childCount = 0;
			foreach (var child in Children.OfType<UIElement>().Where(c => c.Visibility != Visibility.Collapsed)) {
				double childExtent = this.GetSizeExtent(child.DesiredSize);
				double childAscent = this.GetSizeAscent(child.DesiredSize);
				// Each child after the first is pulled back by the overlap fraction of its own
				// extent. Example: extents of 32 and overlap 0.25 place children at 0, 24 and 48,
				// for a total of 80.
				if (childCount > 0)
					currExtent -= childExtent * this.OverlapPercentage;
				child.Arrange(this.CreateRect(currExtent, (ascent - childAscent) / 2, childExtent, childAscent));
				currExtent += childExtent;
				childCount++;
			}
			return this.CreateSize(currExtent, ascent);
		}

		/// <summary>
		/// When implemented in a derived class, returns class-specific measurement size.
		/// </summary>
		/// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
		/// <returns>The size that represents the union of the children sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			double totalExtent = 0d;
			double maxAscent = 0d;
			double avatarLength = this.ChildLength;
			var childConstraint = new Size(avatarLength, avatarLength);

			double extent = this.GetSizeExtent(availableSize);

			var allVisibleChildren = Children.OfType<UIElement>()
				.Where(c => c.Visibility != Visibility.Collapsed)
				.ToArray();

			for (int childIndex = 0; childIndex < allVisibleChildren.Length; childIndex++) {
				var child = allVisibleChildren[childIndex];
				// Every child is measured against the same square ItemLength constraint.
				child.Measure(childConstraint);

				// Determine if its measurement result can be accomodated
				double childExtent = this.GetSizeExtent(child.DesiredSize);
				double childAscent = this.GetSizeAscent(child.DesiredSize);
				// Repeats the overlap used in arrange, so the measured extent equals the arranged
				// extent.
				if (childIndex > 0)
					totalExtent -= childExtent * this.OverlapPercentage;
				totalExtent += childExtent;
				maxAscent = Math.Max(maxAscent, childAscent);
			}
			return this.CreateSize(totalExtent, maxAscent);
		}
	}
}
