namespace QuaneniaSoftware.Windows.Controls.Primitives {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media;
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Automation;
	using QuaneniaSoftware.Windows.Controls;
	using QuaneniaSoftware.Windows.Data;
	using QuaneniaSoftware.Windows.Extensions;

	/// <summary>
	/// Represents a panel that provides the inline panel for a <see cref="AvatarGroup"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class AvatarGroupPanel : OverflowingItemsControlPanelBase, IOrientedElement {
		/// <summary>
		/// Only realized containers count. A null result from GetRealizedContainers yields an empty
		/// list.
		/// </summary>
		private IList<UIElement> AllVisibleChildren {
			get => GetRealizedContainers()
				?.Where(c => c.Visibility != Visibility.Collapsed)
				?.ToArray()
				?? Array.Empty<UIElement>();
		}
		private double ChildLength {
			get => Owner?.ItemLength ?? (double)AvatarGroup.ItemLengthProperty.GetMetadata(typeof(AvatarGroup)).DefaultValue;
		}
		/// <summary>
		/// Registers this panel as the owner's items host panel. Without an AvatarGroup owner it
		/// does nothing.
		/// </summary>
		private void EnsureOwnerBound() {
			if (this.Owner is AvatarGroup avatarGroup)
				avatarGroup.ItemsHostPanel = this;
		}
		private int MaxInlineCount {
			get => Owner?.MaxInlineCount ?? (int)AvatarGroup.MaxInlineCountProperty.GetMetadata(typeof(AvatarGroup)).DefaultValue;
		}
		private double OverlapPercentage {
			// Capped at 1, so the step between children, length times (1 - overlap), never goes
			// negative.
			get => Math.Min(1d, Owner?.OverlapPercentage ?? (double)AvatarGroup.OverlapPercentageProperty.GetMetadata(typeof(AvatarGroup)).DefaultValue);
		}
		private AvatarGroup Owner {
			get => this.ItemsControl as AvatarGroup;
		}

		/// <summary>
		/// When implemented in a derived class, returns class-specific arrangement size.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this element should use to arrange itself and its child elements.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			double currExtent = 0d;
			double ascent = this.GetSizeAscent(finalSize);
			double avatarLength = this.ChildLength;
			int childCount = 0;
			// Every child gets the square ItemLength slot whatever its desired size. Example:
			// length 32 and overlap 0.25 place children at 0, 24 and 48.
			foreach (var child in Children.OfType<UIElement>().Where(c => c.Visibility != Visibility.Collapsed)) {
				if (childCount > 0)
					currExtent -= avatarLength * this.OverlapPercentage;
				// Centred across the row. If ascent is smaller than the length, the offset is
				// negative.
				child.Arrange(this.CreateRect(currExtent, (ascent - avatarLength) / 2, avatarLength, avatarLength));
				currExtent += avatarLength;
				childCount++;
			}
			return this.CreateSize(currExtent, ascent);
		}

		/// <summary>
		/// Gets the layout clip that should be applied upon arrange.
		/// </summary>
		/// <param name="layoutSlotSize">The estimated size for the layout slot so far.</param>
		/// <returns>The layout clip that should be applied upon arrange.</returns>
		/// <remarks>
		/// This method allows derived classes the opportunity to control whether the panel should indeed clip in an arrange
		/// scenario when it needs to--which is normally done unless it's using virtualization.  This is different from layout
		/// clipping in general in that this method is invoked regardless whether clipping is enabled; if clipping is disabled,
		/// a derived class is allowed to return any geometry for clipping because it will be ignored.
		/// </remarks>
		protected override Geometry GetLayoutClip(Size layoutSlotSize) {
			// Force a null clip which is faster
			return null;
		}

		/// <summary>
		/// When implemented in a derived class, returns class-specific measurement size.
		/// </summary>
		/// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
		/// <returns>The size that represents the union of the children sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			// The reported height is always ItemLength, whatever the children measure.
			double totalExtent = 0d;
			double avatarLength = this.ChildLength;
			var allChildren = Children;
			double childConstraintValue = this.ChildLength;
			var childConstraint = new Size(childConstraintValue, childConstraintValue);
			// Space shared by neighbours, e.g. 32 × 0.25 = 8.
			double avatarOverlapLength = childConstraintValue * OverlapPercentage;

			// Determine how much indent is available to display children
			double availableExtent = this.GetSizeExtent(availableSize);

			// Realize all containers
			this.RealizeAllContainers();

			// Determine if overflow can be supported
			bool isOverflowSupported = this.IsOverflowSupported;
			// If even one avatar is wider than the available extent, every child overflows from
			// the start.
			bool isOverflowing = isOverflowSupported && (childConstraintValue > availableExtent);

			// Compute the indent for each child or copy its cached indent if appropriate
			int maxInlineCount = this.MaxInlineCount;
			// Counters give each child its index in its target panel, keeping the item order in
			// both panels.
			int inlineCount = 0;
			int overflowCount = 0;
			var allVisibleChildren = this.AllVisibleChildren;

			for (int childIndex = 0; childIndex < allVisibleChildren.Count; childIndex++) {
				var child = allVisibleChildren[childIndex];

				// Give the child as much space as it wants
				child.Measure(childConstraint);

				// If not overflowing yet, check to see if this child would trigger it
				if (!isOverflowing) {
					// MaxInlineCount applies even when overflow is unsupported. Children past it
					// still go to the overflow panel.
					bool isOverLimit = (childIndex >= maxInlineCount);
					// The extent this child would need, less the overlap after the first child.
					// Example: with 32 already used, 32 - 8 + 32 = 56.
					bool isOutOfSpace = (totalExtent - (childIndex > 0 ? avatarOverlapLength : 0d) + childConstraintValue) > availableExtent;
					isOverflowing =
						  isOverLimit
						||
						(isOverflowSupported && isOutOfSpace);

					// If just now detected overflow, check to see if this (or next) child wouldn't fit
					if (isOverflowSupported && !isOverflowing) {
						// Looks one child ahead. If this child and the next would not both fit,
						// overflow starts here, unless this is the last child, which stays inline
						// when it fits alone. Example: available 60, length 32, overlap 8: with
						// three children only the first stays inline, and with two children both
						// stay inline, using 56.
						if ((totalExtent - (childIndex > 0 ? avatarOverlapLength : 0d) + childConstraintValue - avatarOverlapLength + childConstraintValue) > availableExtent)
							if (childIndex < (allVisibleChildren.Count - 1))
								isOverflowing = true;
					}

					// Once isOverflowing is set it stays set, so every later child goes to the
					// overflow panel.
					if (!isOverflowing) {
						// Move child to children collection
						this.MoveChildToThisPanel(inlineCount++, child);
						// Grows by the full length for the first child and by length minus overlap
						// after that.
						totalExtent += (childIndex > 0 ? -avatarOverlapLength : 0d) + childConstraintValue;
					}
				}

				if (isOverflowing) {
					// Move child to Overflow panel
					MoveChildToOverflowPanel(overflowCount++, child);
				}
			}

			// Remove the last child's overlap spacing
			if ((this.IsOverflowSupported) && isOverflowing && (totalExtent > 0))
				totalExtent = Math.Max(0, totalExtent - avatarOverlapLength);

			// Set the overflow count
			if (this.ItemsControl is ItemsControl itemsControl)
				SetOverflowedItemCount(itemsControl, overflowCount);

			// Return the result of the measure
			return this.CreateSize(totalExtent, avatarLength);
		}

		/// <summary>
		/// Invoked by the <see cref="OverflowingItemsControlPanelBase"/> when the specified value of the <see cref="ItemsControl.IsItemsHost"/> property is changed in the type or a derived type.
		/// </summary>
		/// <param name="oldIsItemsHost">
		/// The old value of this property.
		/// </param>
		/// <param name="newIsItemsHost">
		/// The new value of this property.
		/// </param>
		protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost) {
			// Include base call
			base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);

			// Ensure this panel is hooked to its owner
			this.EnsureOwnerBound();
		}

		/// <summary>
		/// Gets the orientation of the panel, which is always <see cref="Orientation.Horizontal"/>.
		/// </summary>
		public Orientation Orientation {
			// Matches the explicit horizontal orientation used by the extent and ascent helpers.
			get => Orientation.Horizontal;
		}
	}
}
