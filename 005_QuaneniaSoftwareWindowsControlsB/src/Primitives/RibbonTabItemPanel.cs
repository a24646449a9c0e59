using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	/// <summary>Represents a panel that displays hosted <see cref="RibbonTabItem"/> items.</summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonTabItemPanel : AnimatedPanelBase {
		
		/// <summary>Initializes a new instance of the <see cref="RibbonTabItemPanel"/> class.</summary>
		public RibbonTabItemPanel() : base() {
			// Measure runs before the panel is loaded, so this handler forces one more measure
			// once loaded, when variant sizing can take over.
			this.Loaded += this.OnLoaded;
		}

		#region Private Methods

		/// <summary>Ensures the <see cref="Owner"/> uses this element instance as its items host panel.</summary>
		private void EnsureOwnerBound() {
			var owner = this.Owner;
			if (owner != null)
				owner.ItemsHostPanel = this;
		}

		/// <summary>Handles the Loaded event of the UIElement.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void OnLoaded(object sender, RoutedEventArgs e) {
			// We must invalidate measure after it's rendered because otherwise the MinWidth of this
			// panel is never applied (due to width set on panel).  Apply MinWidth to panel giving you
			// a size matching the largest MinWidth item in the panel.
			this.InvalidateMeasure();
		}
		#endregion

		#region Internal Properties

		/// <summary>Gets the owning <see cref="RibbonTabItem"/> instance.</summary>
		/// <value>The owning <see cref="RibbonTabItem"/> instance.</value>
		internal RibbonTabItem Owner {
			// The panel sits inside a template part whose own templated parent is the tab item, so
			// two hops are needed; either hop failing yields null.
			get { return (this.TemplatedParent as FrameworkElement)?.TemplatedParent as RibbonTabItem; }
		}
		#endregion
		
		#region Protected Methods

		/// <summary>Arranges the content of a <see cref="T:System.Windows.Controls.Panel"/> element.</summary>
		/// <param name="finalSize">The <see cref="T:System.Windows.Size"/> that this <see cref="T:System.Windows.Controls.Panel"/> element should use to arrange its child elements.</param>
		/// <returns>The <see cref="T:System.Windows.Size"/> that represents the arranged size of this <see cref="T:System.Windows.Controls.Panel"/> element and its child elements.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			var extent = 0.0;
			foreach (UIElement child in base.Children)
				if (child.Visibility != Visibility.Collapsed) {
					// Children are laid side by side at their desired widths with no gap; the
					// final width is ignored, so content past it is not squeezed.
					this.ArrangeChildWithAnimation(child, new Rect(extent, 0, child.DesiredSize.Width, finalSize.Height));
					extent += child.DesiredSize.Width;
				}

			// Update the MinChildExtent property of our surrounding OverflowPresenter so that it doesn't attempt to trim us
			var overflowPresenter = this.GetAncestor<OverflowPresenter>();
			// Reporting the total child width keeps the overflow presenter from trimming this
			// panel below what its children need.
			if (overflowPresenter != null)
				overflowPresenter.MinChildExtent = extent;

			return finalSize;
		}

		/// <summary>Returns a <see cref="T:System.Windows.Media.Geometry"/> for use in clipping the <see cref="T:System.Windows.Controls.Panel"/> element.</summary>
		/// <param name="layoutSlotSize">Size of the layout slot.</param>
		/// <returns>The <see cref="T:System.Windows.Media.Geometry"/> for use in clipping the object.</returns>
		protected override Geometry GetLayoutClip(Size layoutSlotSize) {
			// Returning null turns off layout clipping, so children that extend past the slot stay
			// visible.
			return null;
		}

		/// <summary>Measures the child elements of a <see cref="T:System.Windows.Controls.Panel"/> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)"/> pass.</summary>
		/// <param name="availableSize">The available size that this element can give to child elements. Infinity can be specified as a value to indicate that the element will size to whatever content is available.</param>
		/// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			var result = Size.Empty;

			// A nullable bool: null when there is no owner, which then compares equal on every
			// pass and ends the loop after one measure.
			var hasStartingOverflowButtonExtent = this.Owner?.IsOverflowButtonVisible;

			// Test twice if we've loaded or repeat if overflow button visibility changed (to give them a chance to opt into or out of variant size changes)
			for (var i = 0; i < 2; i++) {
				// Always use base measurement when not loaded because we need that pass to determine overflow button visibility (which is used by variant size changes)
				if (this.IsLoaded && this.Owner is IVariantSizeItemContainer ownerContainer)
					result = ownerContainer.ApplyVariantSizing(availableSize);
				else
					result = base.MeasureOverride(availableSize);

				// Stop if we tried once and overflow button visibility hasn't changed
				if (i == 0 && this.Owner?.IsOverflowButtonVisible != hasStartingOverflowButtonExtent) {
					// Adjust the size for our button's added or subtracted extent if this is our first pass and the button's needs-to-be-visible-again state changed
					if (this.Owner?.OverflowButton is RibbonTabItemOverflowButton overflowButton) {
						// The button is measured at infinite width so its desired width can be
						// added back or taken away from the space for items.
						overflowButton.Measure(new Size(double.PositiveInfinity, availableSize.Height));
						// When the button was visible at first and has now hidden, its width is
						// freed for items; otherwise items lose that width, floored at zero.
						if (hasStartingOverflowButtonExtent == true)
							availableSize = new Size(availableSize.Width + overflowButton.DesiredSize.Width, availableSize.Height);
						else
							availableSize = new Size(Math.Max(0, availableSize.Width - overflowButton.DesiredSize.Width), availableSize.Height);
					}
					else
						break;
				}
				else
					break;
			}

			// The loop runs at most twice, so a button that keeps toggling cannot cause an endless
			// measure.
			return result;
		}

		/// <summary>Raises the <see cref="E:System.Windows.Controls.Primitives.Selector.IsItemsHostChanged"></see> event by using the event data.</summary>
		/// <param name="oldIsItemsHost">if set to <c>true</c> the old value of the <see cref="F:System.Windows.Controls.Primitives.Selector.IsItemsHostProperty" /> was <c>true</c>.</param>
		/// <param name="newIsItemsHost">if set to <c>true</c> the new value of the <see cref="F:System.Windows.Controls.Primitives.Selector.IsItemsHostProperty" /> is <c>true</c>.</param>
		protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost) {
			base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);

			// Rebinding whenever the items-host flag changes keeps the owner pointing at this
			// panel as its items host.
			this.EnsureOwnerBound();
		}
		#endregion
	}
}
