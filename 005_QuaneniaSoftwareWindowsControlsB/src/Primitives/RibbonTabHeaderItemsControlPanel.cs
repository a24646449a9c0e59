using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Media;

#if true
namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	/// <summary>
	/// Represents a panel that displays hosted <see cref="RibbonTabHeader"/> items.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonTabHeaderItemsControlPanel : System.Windows.Controls.Panel {

		#region TabMeasurementTable Class

		/// <summary>
		/// Represents the tab measurement data for a set of tab headers.
		/// </summary>
		private class TabMeasurementTable : List<TabMeasurementData> {

			/// <summary>Gets the combined surface area based on the minimum calculated width for each tab header.</summary>
			/// <returns>The combined surface area tab headers.</returns>
			public double Step1MaxWidth {
				get { return this.Sum(t => t.Step1MaxWidth); }
			}

			/// <summary>Gets the combined surface area using MinWidth and padding trimming for each tab header.</summary>
			/// <returns>The combined surface area tab headers.</returns>
			public double Step2MinPadding {
				get { return this.Sum(t => t.Step2MinPadding); }
			}

			/// <summary>Gets the combined surface area using MinWidth and label trimming for each tab header.</summary>
			/// <returns>The combined surface area tab headers.</returns>
			public double Step4MinWidth {
				get { return this.Sum(t => t.Step4MinWidth); }
			}

			/// <summary>Gets the opacity value to apply to the tab header separators given the specified surface area available to all tab headers.</summary>
			/// <remarks>As the width available to the tab headers increasingly decreases after the maximum width is reached, the opacity of the separators gradually decreases to 0.</remarks>
			/// <param name="tabsWidth">The surface area available to all tab headers.</param>
			/// <returns>An opacity value.</returns>
			public double GetSeparatorOpacity(double tabsWidth) {
				double result = 0;
				tabsWidth = Math.Max(0, tabsWidth);

				var step1MaxWidth = this.Step1MaxWidth;
				if (tabsWidth < step1MaxWidth) {
					var step4MinWidth = this.Step4MinWidth;
					if (step1MaxWidth > step4MinWidth)
						result = Math.Max(0, Math.Min(1, (step1MaxWidth - tabsWidth) / (step1MaxWidth - step4MinWidth)));
				}

				return result;
			}

			/// <summary>Measures each tab header according to the available size.</summary>
			/// <param name="availableSize">The available size that is granted by the <see cref="RibbonTabHeaderItemsControlPanel"/>.</param>
			/// <param name="tabsDesiredWidth">When the method returns, this contains the width of the tab headers.</param>
			/// <returns><lt>true</lt> if the measure pass needs to be performed again for the available size; otherwise, <lt>false</lt>.</returns>
			public bool RemeasureForAvailableWidth(Size availableSize, out double tabsDesiredWidth) {
				tabsDesiredWidth = 0;

				// If there are any to measure
				if (this.Count > 0) {
					// If we're shorter than the minimum padding amount
					var reductionExtent = this.Step2MinPadding - availableSize.Width;
					if (reductionExtent > 0) {
						if (this.Count > 1) {
							var comparer = new TabWidthComparer();
							while (reductionExtent > 0) {
								this.Sort(comparer);

								// Abort if smallest tab is already fully trimmed
								if (this[0].Step3LabelTrim == this[0].Step4MinWidth)
									break;

								var currentExtent = Math.Min(reductionExtent, Math.Max(1, this[0].Step3LabelTrim - this[1].Step3LabelTrim));
								this[0].Step3LabelTrim -= currentExtent;
								reductionExtent -= currentExtent;
							}

							foreach (var tabData in this) {
								tabsDesiredWidth += tabData.TabHeader.MeasureWithHorizontalPadding(new Size(tabData.Step3LabelTrim, availableSize.Height), tabData.MinPaddingExtent).Width;
							}
						}
						else {
							var step3Width = Math.Max(availableSize.Width, this[0].TabHeader.MinWidth);
							tabsDesiredWidth += this[0].TabHeader.MeasureWithHorizontalPadding(new Size(step3Width, availableSize.Height), this[0].MinPaddingExtent).Width;
						}
						return true;
					}

					// If we're wider than ideal padding
					reductionExtent = this.Step1MaxWidth - availableSize.Width;
					if (reductionExtent > 0) {
						var uniformStep1ReductionExtent = Math.Ceiling(reductionExtent / this.Count);

						foreach (var tabData in this) {
							var actualReductionExtent = Math.Min(reductionExtent, uniformStep1ReductionExtent);
							reductionExtent = Math.Max(0, reductionExtent - actualReductionExtent);

							// Adjust step 1 values which don't factor in padding (which we don't want to reduce too small)
							var step1MaxWidth = Math.Max(0, tabData.Step1MaxWidth - actualReductionExtent);
							var maxPaddingExtent = Math.Max(0, tabData.MaxPaddingExtent - (actualReductionExtent / 2));

							tabsDesiredWidth += tabData.TabHeader.MeasureWithHorizontalPadding(new Size(step1MaxWidth, availableSize.Height), maxPaddingExtent).Width;
						}
						return true;
					}
				}

				// Return not completed
				return false;
			}
		}

		#endregion

		#region TabMeasurementData Class

		/// <summary>
		/// Represents the tab measurement data for a <see cref="RibbonTabHeader"/>.
		/// </summary>
		private class TabMeasurementData {

			/// <summary>
			/// Initializes a new instance of the <see cref="TabMeasurementData" /> class.
			/// </summary>
			/// <param name="tabHeader">The tab header for which measurement data is being captured.</param>
			/// <param name="availableSize">The available size for the tab header.</param>
			public TabMeasurementData(RibbonTabHeader tabHeader, Size availableSize) {
				this.TabHeader = tabHeader ?? throw new System.ArgumentNullException(nameof(tabHeader));

				// Store the desired width
				tabHeader.MeasureWithHorizontalPadding(availableSize, this.MaxPaddingExtent);
				this.Step1MaxWidth = tabHeader.DesiredSize.Width;

				// Compensate for max padding because we know that labels are never smaller than MinWidth
				var maxPaddingTrimAmount = Math.Max(0, this.MaxPaddingExtent - this.MinPaddingExtent);
				this.Step2MinPadding = Math.Max(tabHeader.MinWidth, this.Step1MaxWidth - (2 * maxPaddingTrimAmount));

				// Start the label trim at the step 2 min padding value
				this.Step3LabelTrim = this.Step2MinPadding;

				// If there's no padding and labels are trimmed, only our MinWidth is enforced
				this.Step4MinWidth = tabHeader.MinWidth;
			}

			/// <summary>Gets the maximum tab header padding extent.</summary>
			/// <value>By default, this value is derived from <see cref="RibbonTabHeader.MaxPaddingExtent"/> compensating for <see cref="MinPaddingExtent"/>.</value>
			public double MaxPaddingExtent {
				get { return Math.Max(this.MinPaddingExtent + 3, this.TabHeader.MaxPaddingExtent); }
			}

			/// <summary>Gets the minimum tab header padding extent.</summary>
			/// <value>By default, this value is derived from <see cref="RibbonTabHeader.MinPaddingExtent"/>, with a lower bound.</value>
			public double MinPaddingExtent {
				get { return Math.Max(4, this.TabHeader.MinPaddingExtent); }
			}

			/// <summary>Gets the maximum width of the tab header without adjusting label trim or padding.</summary>
			/// <value>This value may exceed the available size.</value>
			public double Step1MaxWidth { get; private set; }

			/// <summary>Gets the minimum width of the tab header while maintaining padding but not adjusting label trim.</summary>
			public double Step2MinPadding { get; private set; }

			/// <summary>Gets or sets the maximum label width, which may require label trimming.</summary>
			public double Step3LabelTrim { get; set; }

			/// <summary>Gets the width of the tab header with minimum width enforced and label trimming if required.</summary>
			public double Step4MinWidth { get; private set; }

			/// <summary>Gets the associated tab header.</summary>
			public RibbonTabHeader TabHeader { get; private set; }
		}

		#endregion

		#region TabWidthComparer Class

		/// <summary>
		/// Represents a <see cref="TabMeasurementData"/> comparer based on the label trim widths.
		/// </summary>
		private class TabWidthComparer : IComparer<TabMeasurementData> {

			/// <summary>
			/// Compares two <see cref="TabMeasurementData"/> objects and returns a value indicating whether one is less than, equal to, or greater than the other.
			/// </summary>
			/// <param name="x">The first tab measurement object to compare.</param>
			/// <param name="y">The second tab measurement object to compare.</param>
			public int Compare(TabMeasurementData x, TabMeasurementData y) {
				return -1 * x.Step3LabelTrim.CompareTo(y.Step3LabelTrim);
			}
		}

		#endregion

		#region Private Properties

		/// <summary>Gets the owning <see cref="RibbonTabHeaderItemsControl"/> instance.</summary>
		/// <value>The owning <see cref="RibbonTabHeaderItemsControl"/> instance.</value>
		private RibbonTabHeaderItemsControl Owner {
			get {
				if (this.TemplatedParent is FrameworkElement visualHost)
					return visualHost.TemplatedParent as RibbonTabHeaderItemsControl;
				return null;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>Update each tab header in the specified measurement table after the final size is measured.</summary>
		/// <param name="tabMeasurements">The table of tab measurement data.</param>
		/// <param name="tabsTotalExtent">The width of the tab headers before we measured them again.</param>
		private static void UpdateTabPropertiesAfterFinalMeasure(TabMeasurementTable tabMeasurements, double tabsTotalExtent) {
			// Update separator opacity
			var separatorOpacity = tabMeasurements.GetSeparatorOpacity(tabsTotalExtent);

			// Update truncation
			foreach (var data in tabMeasurements) {
				data.TabHeader.SeparatorOpacity = separatorOpacity;
				data.TabHeader.IsContentTruncated = data.TabHeader.DesiredSize.Width < data.Step2MinPadding;
			}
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
					child.Arrange(new Rect(extent, 0, child.DesiredSize.Width, finalSize.Height));
					extent += child.DesiredSize.Width;
				}

			// Update the MinChildExtent property of our surrounding OverflowPresenter so that it doesn't attempt to trim us
			var overflowPresenter = this.GetAncestor<OverflowPresenter>();
			if (overflowPresenter != null)
				overflowPresenter.MinChildExtent = extent;

			// Refresh the hover/selection element
			this.Owner?.ArrangeSelectionElement(false);

			return finalSize;
		}

		/// <summary>Returns a <see cref="T:System.Windows.Media.Geometry"/> for use in clipping the <see cref="T:System.Windows.Controls.Panel"/> element.</summary>
		/// <param name="layoutSlotSize">Size of the layout slot.</param>
		/// <returns>The <see cref="T:System.Windows.Media.Geometry"/> for use in clipping the object.</returns>
		protected override Geometry GetLayoutClip(Size layoutSlotSize) {
			return null;
		}

		/// <summary>Measures the child elements of a <see cref="T:System.Windows.Controls.Panel"/> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)"/> pass.</summary>
		/// <param name="availableSize">The available size that this element can give to child elements. Infinity can be specified as a value to indicate that the element will size to whatever content is available.</param>
		/// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			var desiredWidth = 0.0;
			var desiredHeight = 0.0;
			var nonTabDesiredWidth = 0.0;
			var infiniteWidthSize = new Size(double.PositiveInfinity, availableSize.Height);

			// Measure children, capturing measurement data for tab headers
			var tabMeasurements = new TabMeasurementTable();
			foreach (UIElement child in base.Children)
				if (child.Visibility != Visibility.Collapsed) {
					if (child is RibbonTabHeader tabHeader)
						tabMeasurements.Add(new TabMeasurementData(tabHeader, infiniteWidthSize));
					else {
						child.Measure(infiniteWidthSize);
						nonTabDesiredWidth += child.DesiredSize.Width;
					}

					desiredWidth += child.DesiredSize.Width;
					desiredHeight = Math.Max(desiredHeight, child.DesiredSize.Height);
				}

			// If the available size is finite and the measured desired width exceeds the available width
			if (!double.IsPositiveInfinity(availableSize.Width) && desiredWidth > availableSize.Width) {
				var availableTabsSize = Math.Max(0, availableSize.Width - nonTabDesiredWidth);
				if (tabMeasurements.RemeasureForAvailableWidth(new Size(availableTabsSize, availableSize.Height), out var tabsDesiredWidth))
					desiredWidth = nonTabDesiredWidth + tabsDesiredWidth;
			}

			// Process any final modifications for the items
			UpdateTabPropertiesAfterFinalMeasure(tabMeasurements, desiredWidth - nonTabDesiredWidth);

			// Return the desired size
			return new Size(desiredWidth, desiredHeight);
		}
		#endregion
	}
}
#endif
