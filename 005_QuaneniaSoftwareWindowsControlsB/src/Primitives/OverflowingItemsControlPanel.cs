using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// Represents a root panel for a visual element used by a <see cref="IOverflowingBarItemsControl"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class OverflowingItemsControlPanel : OverflowingItemsControlPanelBase, IOrientedElement {

		/// <summary>
		/// Identifies the <see cref="ItemSpacing"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemSpacingProperty =
			DependencyProperty.Register("ItemSpacing", typeof(double), typeof(OverflowingItemsControlPanel), new FrameworkPropertyMetadata((double)0d));

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(OverflowingItemsControlPanel), new FrameworkPropertyMetadata(Orientation.Horizontal));

		private void EnsureOwnerBound() {
			IOverflowingBarItemsControl owner = this.Owner;
			if (owner != null)
				((IOverflowingItemsControl)owner).ItemsHostPanel = this;
		}

		/// <summary>
		/// Only elements whose direct visual parent is an overflow panel are handled. This
		/// invalidates the main host panel and its ancestors up to the owner, because changing an
		/// overflowed item can change what fits inline.
		/// </summary>
		internal static void InvalidateMeasureForChildControlWhenOverflowed(Visual element) {
			if (element != null) {
				OverflowingItemsControlOverflowPanel parentOverflowPresenter = (VisualTreeHelper.GetParent(element) as OverflowingItemsControlOverflowPanel);
				if (parentOverflowPresenter != null) {
					IOverflowingBarItemsControl parentOverflowingBarItemsControl = (parentOverflowPresenter.TemplatedParent as IOverflowingBarItemsControl);
					if (parentOverflowingBarItemsControl != null) {
						OverflowingItemsControlPanel parentOverflowingItemsControlPanel = (((IOverflowingItemsControl)parentOverflowingBarItemsControl).ItemsHostPanel as OverflowingItemsControlPanel);
						if (parentOverflowingItemsControlPanel != null)
							VisualTreeHelperExtended.InvalidateMeasureForVisualAncestorPath<IOverflowingBarItemsControl>(parentOverflowingItemsControlPanel);
					}
				}
			}
		}

		/// <summary>
		/// Gets the owner <see cref="IOverflowingBarItemsControl"/>.
		/// </summary>
		private IOverflowingBarItemsControl Owner {
			get { return this.ItemsControl as IOverflowingBarItemsControl; }
		}

		private void UpdateOrientationAndSpacerExtentFromOwner() {
			IOverflowingBarItemsControl owner = this.Owner;
			this.Orientation = (owner != null ? owner.Orientation : Orientation.Horizontal);
			this.ItemSpacing = (owner != null ? owner.ItemSpacing : 0);

			// Overflow spacing is copied from the owner on every measure, so spacing set directly
			// on the overflow panel gets overwritten.
			var overflowingItemsControlOverflowPanel = (owner != null ? ((IOverflowingItemsControl)owner).OverflowPanel : null) as OverflowingItemsControlOverflowPanel;
			if (overflowingItemsControlOverflowPanel != null)
				overflowingItemsControlOverflowPanel.ItemSpacing = this.ItemSpacing;
		}

		/// <summary>
		/// Applies size information per implementing UI technology.
		/// </summary>
		/// <param name="childElement">One of the realized items.</param>
		protected virtual void ApplyVariantSize(UIElement childElement) { }

		/// <summary>
		/// When arranging each child element, called to arrange and size the content of a <see cref="T:System.Windows.Controls.Panel"/> object. 
		/// </summary>
		/// <param name="finalSize">The <see cref="T:System.Windows.Size"/> that this object should use to arrange its child elements.</param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the arranged size of this <see cref="T:System.Windows.Controls.Panel"/> element and its child elements. Typically, this will be the same as the <paramref name="finalSize"/> parameter, but can be smaller if the parent doesn't need all of the child's allotted size, or larger if the parent can't accommodate the child's desired size.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			double offset = 0;

			int index = 0;
			foreach (UIElement child in this.Children) {
				if (child.Visibility != Visibility.Collapsed) {
					if (index++ > 0)
						offset += this.ItemSpacing;

					Rect rect = this.CreateRect(offset, 0, this.GetSizeExtent(child.DesiredSize), this.GetSizeAscent(finalSize));
					child.Arrange(rect);

					offset += this.GetSizeExtent(child.DesiredSize);
				}
			}

			return finalSize;
		}

		/// <summary>
		/// Gets or sets the amount of space to include between items.  This is a dependency property.
		/// </summary>
		public double ItemSpacing {
			get { return (double)GetValue(ItemSpacingProperty); }
			set { SetValue(ItemSpacingProperty, value); }
		}

		/// <summary>
		/// When measuring each child element, called to measure a <see cref="T:System.Windows.Controls.Panel"/>. 
		/// </summary>
		/// <param name="availableSize">The <see cref="T:System.Windows.Size"/> to measure. </param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the desired size of the element.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			this.UpdateOrientationAndSpacerExtentFromOwner();

			UIElementCollection children = this.Children;
			double availableExtent = this.GetSizeExtent(availableSize);
			double extent = 0;
			double ascent = 0;
			Boolean requiresOverflow = false;
			Boolean separatorMoved = false;
			Orientation layoutOrientation = this.Orientation;
			bool isVertical = layoutOrientation == Orientation.Vertical;

			IOverflowingBarItemsControl owner = this.Owner;
			Panel ownerOverflowPanel = (owner != null ? ((IOverflowingItemsControl)owner).OverflowPanel : null);
			if ((owner != null) && (ownerOverflowPanel != null)) {
				int internalChildrenCount = 0;
				int overflowItemCount = 0;
				bool previousChildMoved = false;
				UIElement previousInternalChild = null;

				foreach (UIElement element in this.GetRealizedContainers()) {
					// Update size
					this.ApplyVariantSize(element);

					// Sync orientation
					if (BarControlService.GetItemLayoutOrientation(element) != layoutOrientation) {
						BarControlService.SetItemLayoutOrientation(element, layoutOrientation);
						LayoutHelper.EnsureLayoutResumedOnChild(this, element);
					}

					// Determine move state
					bool shouldMove = requiresOverflow || ((isVertical && !BarControlService.GetIsVerticalLayoutOrientationSupported(element)));
					// A fixed extent of 5000 is used instead of infinity for this trial measure.
					// Overflowed items are measured again with infinite extent further below.
					element.Measure(this.CreateSize(5000, this.GetSizeAscent(availableSize)));
					double itemExtent = this.GetSizeExtent(element.DesiredSize);
					// A separator directly after an overflowed item follows it into overflow.
					if (previousChildMoved) {
						if (element is Separator)
							shouldMove = true;
					}
					if (!shouldMove) {
						Boolean isElementSeparator = element is Separator;
						// A value that does not fit triggers overflow and is treated as a
						// separator, so any separator just before it in the bar is also collapsed.
						// A bar of 100 holding 90 with spacing 4 overflows an item of 8, since 90
						// + 4 + 8 = 102.
						if ((extent + (internalChildrenCount > 0 ? this.ItemSpacing : 0) + itemExtent) > availableExtent) {
							requiresOverflow = true;
							shouldMove = true;
							isElementSeparator = true;
						}

						if ((isElementSeparator) && (previousInternalChild is Separator)) {
							// The trailing inline separator is measured at zero and its length
							// removed, but it stays in this panel.
							extent = Math.Max(0, extent - this.GetSizeExtent(previousInternalChild.DesiredSize));
							previousInternalChild.Measure(this.CreateSize(0, this.GetSizeAscent(availableSize)));
						}
					}

					separatorMoved |= shouldMove;
					if (!shouldMove) {
						this.MoveChildToThisPanel(internalChildrenCount++, element);

						// internalChildrenCount was already incremented, so this is true from the second item.
						// Spacing is therefore added for every inline item except the first.
						if (internalChildrenCount > 1)
							extent += this.ItemSpacing;

						extent += itemExtent;
						ascent = Math.Max(ascent, this.GetSizeAscent(element.DesiredSize));
						previousInternalChild = element;
					}
					else {
						// For each child overflowed, ensure it measures at infinite horizontal size
						this.MoveChildToOverflowPanel(overflowItemCount++, element);
						// Moved items are switched to horizontal and measured again, because the
						// overflow panel lays out only in rows.
						if (layoutOrientation != Orientation.Horizontal) {
							BarControlService.SetItemLayoutOrientation(element, Orientation.Horizontal);
							element.Measure(this.CreateSize(double.PositiveInfinity, this.GetSizeAscent(availableSize)));
						}
					}

					previousChildMoved = shouldMove;
				}

				// Update the owner's overflowed item count
				var overflowingItemsControl = base.ItemsControl;
				// The overflowed count is written every pass, including 0, so the owner can clear
				// its overflowed state.
				if (overflowingItemsControl != null)
					OverflowingItemsControlPanelBase.SetOverflowedItemCount(overflowingItemsControl, overflowItemCount);

				// Reserve spacing when any item was moved to the overflow panel
				if (separatorMoved == true)
					extent += this.ItemSpacing;
			}

			return this.CreateSize(extent, ascent);
		}

		/// <summary>
		/// Invoked when the <see cref="P:System.Windows.Controls.Panel.IsItemsHost"/> property changes. 
		/// </summary>
		/// <param name="oldIsItemsHost">Old value</param>
		/// <param name="newIsItemsHost">New value</param>
		protected override void OnIsItemsHostChanged(Boolean oldIsItemsHost, Boolean newIsItemsHost) {
			base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);
			// The owner is re-bound whenever IsItemsHost changes. This happens in either
			// direction.
			this.EnsureOwnerBound();
		}

		/// <summary>
		/// Gets the orientation in which the panel arranges its child elements.  This is a dependency property.
		/// </summary>
		public Orientation Orientation {
			get { return (Orientation)GetValue(OrientationProperty); }
			private set { SetValue(OrientationProperty, value); }
		}

	}
}
