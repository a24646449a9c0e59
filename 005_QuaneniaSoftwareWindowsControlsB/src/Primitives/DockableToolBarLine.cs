using QuaneniaSoftware.Windows.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>Represents a logical line of one or more attached <see cref="DockableToolBar"/> instances.</summary>
	/// <threadsafety static="true" instance="false" />
	internal class DockableToolBarLine : IOrientedElement, IVariantSizeItemContainer {

		// Fields
		private bool _hasOverflowedItems;
		private readonly IList<DockableToolBar> _toolBars;
		private VariantSizeItemContainerHelper _variantHelper;

		/// <summary>Initializes a new instance of the <see cref="DockableToolBarLine" /> class.</summary>
		/// <param name="host">The <see cref="DockableToolBarHost" /> that acts as the parent container.</param>
		/// <param name="placement">The <see cref="Dock" /> value representing the placement location.</param>
		/// <param name="toolBars">The <see cref="IEnumerable{T}" /> collection of <see cref="DockableToolBars" />.</param>
		public DockableToolBarLine(DockableToolBarHost host, Dock placement, IEnumerable<DockableToolBar> toolBars) {
			this.Host = host;
			this.Placement = placement;
			// Copied into an array so later changes to the source sequence don't alter this line
			// or its equality checks.
			this._toolBars = toolBars.ToArray();
			// Left and right docked lines run top to bottom; every other placement, including
			// Fill, is treated as a horizontal line.
			this.Orientation = placement == Dock.Left || placement == Dock.Right ? Orientation.Vertical : Orientation.Horizontal;
		}

		/// <summary>Gets or sets whether the line contains any overflowed items.</summary>
		bool IVariantSizeItemContainer.HasOverflowedItems {
			get { return _hasOverflowedItems; }
			set { _hasOverflowedItems = value; }
		}

		/// <summary>Gets whether the tool bar container is a <see cref="DockableToolBarHost" />.</summary>
		bool IVariantSizeItemContainer.IsForToolBar {
			get { return true; }
		}

		/// <summary>Gets the collection of variant-aware sizable items.</summary>
		IEnumerable<IVariantSizeItem> IVariantSizeItemContainer.Items {
			get {
				// Each visible tool bar is yielded before the items inside it, so the helper gets
				// the bar and its contents in layout order.
				foreach (var toolBar in this.VisibleToolBars) {
					yield return toolBar;
					foreach (var item in toolBar.GetContainedVariantSizeItems())
						yield return item;
				}
			}
		}

		/// <summary>Gets the collection of variants.</summary>
		IEnumerable<IVariant> IVariantSizeItemContainer.Variants {
			get { return this.Host?.ControlVariants; }
		}

		/// <summary>Applies visibility modifications of the item's content to reflect overflowed state.</summary>
		/// <param name="availableSize">The available size to apply to the content.</param>
		/// <returns>The applied size.</returns>
		Size IVariantSizeItemContainer.ApplyVariantSizing(Size availableSize) {
			return this.VariantHelper.ApplyVariantSizing(availableSize);
		}

		/// <summary>Gets the <see cref="DockableToolBarHost" /> that acts as the parent container.</summary>
		internal DockableToolBarHost Host { get; private set; }

		/// <summary>Invalidates the variants.</summary>
		internal void InvalidateVariants() {
			this.VariantHelper.InvalidateCache();
		}

		/// <summary>Gets the spacing between tool bars.</summary>
		private double ToolBarSpacing {
			// Falls back to 1 when there is no host.
			get { return this.Host?.ToolBarSpacing ?? 1; }
		}

		/// <summary>Gets the <see cref="VariantSizeItemContainerHelper" />.</summary>
		private VariantSizeItemContainerHelper VariantHelper {
			get { return this._variantHelper ?? (this._variantHelper = new VariantSizeItemContainerHelper(this)); }
		}

		/// <summary>Arranges the contained tool bars.</summary>
		/// <param name="clientBounds">The available client bounds for the tool bar line.</param>
		/// <param name="arrangeAction">A <see cref="Action{T1,T2,T3}" /> delegate which surfaces arranging the elements.</param>
		/// <param name="instantaneous">Whether the arrange should have animated state overrides removed.</param>
		/// <param name="isHostResizedHorizontally">Whether the hosting panel is being resized horizontally.</param>
		/// <param name="isHostResizedVertically">Whether the hosting panel is being resized vertically.</param>
		/// <returns>The desired height of the line.</returns>
		public double Arrange(
			Rect clientBounds,
			Action<UIElement, Rect, bool> arrangeAction,
			bool instantaneous,
			bool isHostResizedHorizontally,
			bool isHostResizedVertically
		) {

			// Get parameters
			var toolBars = this.VisibleToolBars.ToArray();
			var toolBarSpacing = this.ToolBarSpacing;
			// Spacing is counted only between tool bars: 3 bars with spacing 2 add 4, and 0 or 1
			// bar adds none.
			var requestedSpacings = Math.Max(0, toolBars.Length - 1);
			var requestedExtent = toolBars.Sum(t => t.GetSizeExtent(t.DesiredSize)) + requestedSpacings * toolBarSpacing;
			// Free space the line has beyond what the tool bars request; it may be negative when
			// they don't fit.
			var extentRemainder = this.GetSizeExtent(clientBounds) - requestedExtent;

			// Calculate the bounds
			var invariantThickness = toolBars.Any() ? toolBars.Max(t => t.GetSizeAscent(t.DesiredSize)) : 0;
			double lineAscent;
			switch (this.Placement) {
				case Dock.Bottom:
					// The line's thickness is the thickest visible tool bar, and each placement
					// pins the line to its own edge of clientBounds.
					lineAscent = invariantThickness;
					this.Bounds = new Rect(
						clientBounds.X,
						clientBounds.Bottom - lineAscent,
						clientBounds.Width,
						lineAscent
					);
					break;
				case Dock.Left:
					lineAscent = invariantThickness;
					this.Bounds = new Rect(
						clientBounds.X,
						clientBounds.Y,
						lineAscent,
						clientBounds.Height
					);
					break;
				case Dock.Right:
					lineAscent = invariantThickness;
					this.Bounds = new Rect(
						clientBounds.Right - lineAscent,
						clientBounds.Y,
						lineAscent,
						clientBounds.Height
					);
					break;
				default:
					lineAscent = invariantThickness;
					this.Bounds = new Rect(
						clientBounds.X,
						clientBounds.Y,
						clientBounds.Width,
						lineAscent
					);
					break;
			}

			// Arrange tool bars
			double layoutOffset = 0;
			int sortOrder = 0;
			foreach (var toolBar in toolBars) {

				// Calculate the offset
				var leadingSpacing = (layoutOffset > 0 ? toolBarSpacing : 0);
				var offset = Math.Max(
					leadingSpacing,
					Math.Min(extentRemainder + leadingSpacing, toolBar.Offset - layoutOffset)
				);
				// Free space taken by one bar's gap is gone for the bars after it, which keeps
				// later bars inside the line.
				extentRemainder = Math.Max(0, extentRemainder - (offset - leadingSpacing));
				layoutOffset += offset;
				
				// Set main properties
				toolBar.LineIndex = this.Index;
				toolBar.SortOrder = sortOrder++;

				// Arrange the tool bar
				Rect rect;
				bool localInstantaneous = instantaneous;
				switch (this.Placement) {
					case Dock.Bottom:
						rect = new Rect(this.Bounds.X + layoutOffset, this.Bounds.Y, toolBar.DesiredSize.Width, this.Bounds.Height);
						// Bars on the far edge shift whenever the host resizes along that axis, so
						// the move is forced to be instantaneous rather than animated.
						localInstantaneous |= isHostResizedVertically;
						break;
					case Dock.Left:
						rect = new Rect(this.Bounds.X, this.Bounds.Y + layoutOffset, this.Bounds.Width, toolBar.DesiredSize.Height);
						break;
					case Dock.Right:
						rect = new Rect(this.Bounds.X, this.Bounds.Y + layoutOffset, this.Bounds.Width, toolBar.DesiredSize.Height);
						localInstantaneous |= isHostResizedHorizontally;
						break;
					default:
						rect = new Rect(this.Bounds.X + layoutOffset, this.Bounds.Y, toolBar.DesiredSize.Width, this.Bounds.Height);
						break;
				}
				arrangeAction(toolBar, rect, localInstantaneous);
				// Stored before the bar's own extent is added, so it holds the bar's leading edge.
				toolBar.LayoutOffset = layoutOffset;

				// Calculate the new layout offset
				layoutOffset += toolBar.GetSizeExtent(rect);
			}

			// Return the ascent
			return lineAscent;
		}

		/// <summary>Gets the rendered size and bounds for the line.</summary>
		public Rect Bounds { get; private set; }

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current System.Object.
		/// </summary>
		/// <param name="obj">A System.Object to compare with this instance.</param>
		/// <returns>true if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
		public override bool Equals(object obj) {
			if (obj is DockableToolBarLine typedObj) {
				// Lines are equal when placement, index and the same tool bar instances in the
				// same order all match.
				if (this.Placement == typedObj.Placement && this.Index == typedObj.Index && this._toolBars.Count == typedObj._toolBars.Count) {
					for (int index = this._toolBars.Count - 1; index >= 0; index--) {
						if (this._toolBars[index] != typedObj._toolBars[index])
							return false;
					}
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A hash code for the current System.Object.</returns>
		public override int GetHashCode() {
			// Uses only values compared in Equals, so equal lines always share a hash.
			return this.Placement.GetHashCode() ^ this.Index.GetHashCode() ^ this._toolBars.Count.GetHashCode();
		}

		/// <summary>Gets the index of the line.</summary>
		public int Index { get; internal set; }

		/// <summary>Measures the contained tool bars.</summary>
		/// <param name="constraint">The size to constrain the measurement.</param>
		/// <returns>The measured size of the line.</returns>
		public Size Measure(Size constraint) {
			double invariantThickness = 0;
			double ascentRequested = 0;
			var toolBars = this.VisibleToolBars.ToArray();
			var toolBarSpacing = this.ToolBarSpacing;
			var requestedSpacings = Math.Max(0, toolBars.Length - 1);
			var availableSize = new Size(
				Math.Max(0, constraint.Width - (this.Orientation == Orientation.Horizontal ? requestedSpacings * toolBarSpacing : 0)),
				Math.Max(0, constraint.Height - (this.Orientation == Orientation.Vertical ? requestedSpacings * toolBarSpacing : 0))
			);
			// Variant sizing runs before the bars are measured so their measure reflects any
			// overflowed content.
			this.VariantHelper.ApplyVariantSizing(availableSize);
			foreach (var toolBar in this.VisibleToolBars) {
				// Measured without limits; any shrinking to fit comes from variant sizing, not
				// from this constraint.
				toolBar.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
				// Despite the name, this sums the extent along the line, and the max below gives
				// the thickness across it.
				ascentRequested += toolBar.GetSizeExtent(toolBar.DesiredSize);
				invariantThickness = Math.Max(invariantThickness, toolBar.GetSizeAscent(toolBar.DesiredSize));
			}

			// Calculate the line size
			return this.CreateSize(
				ascentRequested + requestedSpacings * toolBarSpacing,
				invariantThickness
			);
		}

		/// <summary>Gets the coordinate system the line uses for object measurement and arrangement.</summary>
		public Orientation Orientation { get; }

		/// <summary>Gets the <see cref="Dock"/> value representing the placement location.</summary>
		public Dock Placement { get; }

		/// <summary>Gets the <see cref="IEnumerable{T}" /> collection of <see cref="DockableToolBars" />.</summary>
		public IEnumerable<DockableToolBar> ToolBars {
			get { return this._toolBars; }
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString() {
			return $"{this.GetType().FullName}[Placement='{this.Placement}', Index={this.Index}]";
		}

		/// <summary>Gets the <see cref="IEnumerable{T}" /> collection of visible <see cref="DockableToolBars" />.</summary>
		public IEnumerable<DockableToolBar> VisibleToolBars {
			// Only Visible counts; Hidden bars are left out like Collapsed ones and take no space
			// in measure or arrange.
			get { return this._toolBars.Where(tb => tb.Visibility == Visibility.Visible); }
		}
	}
}
