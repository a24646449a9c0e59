/*
 * Sizes the tabs of a horizontally scrolling strip, shrinking them in stages as the available
 * width drops. On each measure and arrange pass, and once more after the item list changes,
 * CheckForPossibleLayoutChange gathers each tab's candidate widths into a table. It applies the
 * widest stage whose total fits, writing Width, LabelMargin, SeparatorOpacity and contextual-group
 * margins back to the tabs. A bring-into-view class handler scrolls the strip so a requested tab
 * shows, and ArrangeSelectionElement slides and sizes the selection indicator under the selected
 * tab. Two private comparers reorder the table rows in the tightest shrinking stage and then
 * restore their order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Themes;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>Represents the horizontally scrollable selector for the tabs of a <see cref="RibbonControl"/>.</summary>
	[ToolboxItem(false)]
	public class TabStrip : ScrollableHorizontalSelector {

		// Fields
		private const int Index = 0;
		/// <summary>
		/// Column positions in each resize-table row. A stage that reads "X + 1" uses the column
		/// after the named constant: ContextualTab + 1 is column 2, Step1 + 1 is 3, Step2 + 1 is 4,
		/// Step3 + 1 and Step3C are both 5, and Step3C + 1 is 6.
		/// </summary>
		private const int ContextualTab = 1;
		private const int Step1 = 2;
		private const int Step2 = 3;
		private const int Step3 = 4;
		private const int Step3C = 5;
		private const int Step5 = 6;

		/// <summary>
		/// Initializes type information.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static TabStrip() {
			//
			// Override metadata
			//
			AutomationProperties.NameProperty.OverrideMetadata(typeof(TabStrip), new FrameworkPropertyMetadata("RibbonTabStrip"));

			// Once mode lets the Tab key enter the strip at a single element and then leave it,
			// instead of stopping at every tab.
			KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(TabStrip), new FrameworkPropertyMetadata(KeyboardNavigationMode.Once));

			//
			// Register event handlers
			//
			EventManager.RegisterClassHandler(typeof(TabStrip), RequestBringIntoViewEvent, new RoutedEventHandler(OnRequestBringIntoViewEvent));
		}

		/// <summary>
		/// Builds one row per tab plus a totals row, then tests five ever-narrower stages in order.
		/// The first stage whose column total fits in width minus 20 per contextual group is
		/// applied, and if none fits every tab gets its minimum width. Each property is assigned
		/// only when it differs from its target. Every item is cast to Tab.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		private void CheckForPossibleLayoutChange(double width) {
			int tabCount = this.Items.Count;

			//
			// Get all item info
			//
			double[][] resizeData = new double[tabCount + 1][];
			// The extra row at index tabCount sums columns 2 to 6. Its column 0 of MaxValue keeps
			// it last when rows are sorted back by index, and its column 1 stays 0, so it counts
			// as a normal tab.
			int lastIndex = tabCount;
			// Stays at tabCount when no tab is contextual, so every tab then falls on the normal
			// side of the i < firstContextualTab tests below. Those tests treat all tabs from the
			// first contextual one onward as contextual.
			int firstContextualTab = tabCount;
			resizeData[tabCount] = new double[7];
			resizeData[tabCount][0] = double.MaxValue;
			// Counts contextual groups by their first tabs. Each group is charged 20 units of left
			// margin in every fit test, so two groups take 40 from the width.
			int currentContextualTabEnumIndex = 0;
			for (int i = 0; i < tabCount; i++) {
				Tab tab = (Tab)this.Items[i];
				tab.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				tab.UpdateLayout();
				if (tab.IsContextualTab)
					firstContextualTab = Math.Min(firstContextualTab, i);
				if (tab.IsFirstTabInContextualTabGroup)
					currentContextualTabEnumIndex++;

				// Row layout: 0 original index; 1 contextual flag; 2
				// ResizeMaxWidthContextualPadding; 3 ResizeMaxWidth; 4 ResizeMaxWidth for
				// contextual tabs but ResizeMaxWidthMinPadding for normal ones; 5
				// ResizeMaxWidthMinPadding; 6 ResizeMinWidth.
				resizeData[i] = new double[7];
				resizeData[i][0] = i;
				resizeData[i][1] = (tab.IsContextualTab ? 1 : 0);
				resizeData[i][2] = tab.ResizeMaxWidthContextualPadding;
				resizeData[i][3] = tab.ResizeMaxWidth;
				resizeData[i][4] = (tab.IsContextualTab ? tab.ResizeMaxWidth : tab.ResizeMaxWidthMinPadding);
				resizeData[i][5] = tab.ResizeMaxWidthMinPadding;
				resizeData[i][6] = tab.ResizeMinWidth;

				resizeData[lastIndex][2] += resizeData[i][2];
				resizeData[lastIndex][3] += resizeData[i][3];
				resizeData[lastIndex][4] += resizeData[i][4];
				resizeData[lastIndex][5] += resizeData[i][5];
				resizeData[lastIndex][6] += resizeData[i][6];
			}

			// Update MinContentWidth
			this.MinContentWidth = resizeData[lastIndex][6];

			// Stage 1 applies when the column 2 total fits; a width of 800 with one contextual
			// group leaves 780 to compare against.
			if (resizeData[lastIndex][ContextualTab + 1] <= width - 20 * currentContextualTabEnumIndex) {
				// Step 1: Full width
				this.IsTrimmingContextualTabs = false;
				for (int i = 0; i < tabCount; i++) {
					Tab tab = (Tab)this.Items[i];
					if (tab.LabelMargin != 15d)
						tab.LabelMargin = 15d;
					if (tab.SeparatorOpacity != 0d)
						tab.SeparatorOpacity = 0d;

					if (tab.Width != resizeData[i][ContextualTab + 1])
						tab.Width = Math.Max(0, resizeData[i][ContextualTab + 1]);

					if (tab.IsFirstTabInContextualTabGroup) {
						if (tab.Margin.Left != 20)
							tab.Margin = new Thickness(20, 0, 0, 0);
					}
				}
			} else if (resizeData[lastIndex][Step1 + 1] <= width - 20 * currentContextualTabEnumIndex) {
				// Step 2: Trim labels in normal tabs, keep contextual full
				this.IsTrimmingContextualTabs = true;
				for (int i = 0; i < tabCount; i++) {
					Tab tab = (Tab)this.Items[i];
					if (tab.LabelMargin != 15d)
						tab.LabelMargin = 15d;
					if (tab.SeparatorOpacity != 0d)
						tab.SeparatorOpacity = 0d;

					if (tab.Width != resizeData[i][Step1 + 1])
						tab.Width = Math.Max(0, resizeData[i][Step1 + 1]);

					if (tab.IsFirstTabInContextualTabGroup) {
						if (tab.Margin.Left != 20)
							tab.Margin = new Thickness(20, 0, 0, 0);
					}
				}
			} else if (resizeData[lastIndex][Step2 + 1] <= width - 20 * currentContextualTabEnumIndex) {
				// Step 3: Trim labels in normal tabs, trim labels in contextual tabs to equal widths
				this.IsTrimmingContextualTabs = true;
				// Leftover room is split evenly across the normal tabs, those before
				// firstContextualTab. For example, width 600, a column 4 total of 520, one group
				// and four normal tabs give (600 - 520 - 20) / 4 = 15 each.
				double extraWidth = ((width - resizeData[lastIndex][Step2 + 1] - 20 * currentContextualTabEnumIndex) / firstContextualTab);
				for (int i = 0; i < tabCount; i++) {
					Tab tab = (Tab)this.Items[i];
					if (i < firstContextualTab) {
						// Half the extra goes to each label side over a base margin of 4.
						// Separator opacity falls from 1 at margin 4 to 0 at margin 15, so extra
						// 15 gives margin 11.5 and opacity about 0.32.
						if (tab.LabelMargin != 4 + extraWidth / 2)
							tab.LabelMargin = 4 + extraWidth / 2;
						if (tab.SeparatorOpacity != 1 - (tab.LabelMargin - 4) / 11)
							tab.SeparatorOpacity = 1 - (tab.LabelMargin - 4) / 11;

						if (tab.Width != resizeData[i][Step2 + 1] + extraWidth)
							tab.Width = Math.Max(0, resizeData[i][Step2 + 1] + extraWidth);
					}
					else {
						// Contextual tabs keep margin 15, so the opacity formula yields 0 for
						// them.
						if (tab.LabelMargin != 15d)
							tab.LabelMargin = 15d;
						if (tab.SeparatorOpacity != 1 - (tab.LabelMargin - 4) / 11)
							tab.SeparatorOpacity = 1 - (tab.LabelMargin - 4) / 11;

						if (tab.Width != resizeData[i][Step2 + 1])
							tab.Width = Math.Max(0, resizeData[i][Step2 + 1]);
					}

					if (tab.IsFirstTabInContextualTabGroup) {
						if (tab.Margin.Left != 20)
							tab.Margin = new Thickness(20, 0, 0, 0);
					}
				}
			} else if ((resizeData[lastIndex][Step3 + 1] <= width - 20 * currentContextualTabEnumIndex) && (tabCount - firstContextualTab > 0)) {
				// Step 4: Trim labels in normal tabs to equal widths, restore labels in contextual tabs
				this.IsTrimmingContextualTabs = true;
				// Normal tabs sit at their min-padding widths here, and the leftover is shared
				// among the contextual tabs, which the condition requires to exist.
				double extraWidth = ((width - resizeData[lastIndex][Step3 + 1] - 20 * currentContextualTabEnumIndex) / (tabCount - firstContextualTab));
				for (int i = 0; i < tabCount; i++) {
					Tab tab = (Tab)this.Items[i];
					if (i < firstContextualTab) {
						if (tab.LabelMargin != 4)
							tab.LabelMargin = 4;
						if (tab.SeparatorOpacity != 1 - (tab.LabelMargin - 4) / 11)
							tab.SeparatorOpacity = 1 - (tab.LabelMargin - 4) / 11;

						if (tab.Width != resizeData[i][Step3 + 1])
							tab.Width = Math.Max(0, resizeData[i][Step3 + 1]);
					}
					else {
						if (tab.LabelMargin != 4 + extraWidth / 2)
							tab.LabelMargin = 4 + extraWidth / 2;
						if (tab.SeparatorOpacity != 1 - (tab.LabelMargin - 4) / 11)
							tab.SeparatorOpacity = 1 - (tab.LabelMargin - 4) / 11;

						if (tab.Width != resizeData[i][Step3 + 1] + extraWidth)
							tab.Width = Math.Max(0, resizeData[i][Step3 + 1] + extraWidth);
					}
					if (tab.IsFirstTabInContextualTabGroup) {
						if (tab.Margin.Left != 20)
							tab.Margin = new Thickness(20, 0, 0, 0);
					}
				}
			} else if ((resizeData[lastIndex][Step3C + 1] <= width - 20 * currentContextualTabEnumIndex) && (tabCount >= 2)) {
				// Step 5: Trim labels in all tabs to equal widths, allow normal tabs to resize a little
				this.IsTrimmingContextualTabs = true;
				// Overflow to remove: the column 5 total minus the room left after group margins.
				// A total of 700, width 660 and one group give 700 - 660 + 20 = 60.
				double extraWidth = resizeData[lastIndex][Step3 + 1] - width + 20 * currentContextualTabEnumIndex;
				ResizeDataStep5Comparer resizeDataComparer = new ResizeDataStep5Comparer();
				// Each pass shrinks the row at index 1 toward the row at index 2. For example,
				// rows at 120 and 100 with 30 to remove first lose 20; the two rows at 100 then
				// lose single units in turn until the remaining 10 is gone.
				while (extraWidth > 0) {
					// The totals row's summed width keeps it ahead of the normal rows. Within each
					// contextual-flag group, rows run widest first by column 5.
					Array.Sort(resizeData, resizeDataComparer);
					// Once the row at index 1 has reached its column 6 minimum, the comparer
					// switches to putting contextual rows first and the table is re-sorted. The
					// switch happens at most once.
					if ((resizeData[1][Step3 + 1] == resizeData[1][Step3C + 1]) && !resizeDataComparer.ContextTabMode) {
						resizeDataComparer.ContextTabMode = true;
						Array.Sort(resizeData, resizeDataComparer);
					}
					// A zero or negative gap means equal widths, so one unit is taken instead and
					// the loop keeps progressing.
					double shrinkAmount = resizeData[1][Step3 + 1] - resizeData[2][Step3 + 1];
					if (shrinkAmount > 0)
						shrinkAmount = Math.Min(shrinkAmount, extraWidth);
					else
						shrinkAmount = 1;
					resizeData[1][Step3 + 1] = resizeData[1][Step3 + 1] - shrinkAmount;
					extraWidth -= shrinkAmount;
				}
				// Restores the original order by column 0, with the totals row last, so row i
				// again matches Items[i].
				Array.Sort(resizeData, new ResizeDataIndexComparer());

				for (int i = 0; i < tabCount; i++) {
					Tab tab = (Tab)this.Items[i];

						if (tab.LabelMargin != 4)
							tab.LabelMargin = 4;
						if (tab.SeparatorOpacity != 1)
							tab.SeparatorOpacity = 1;

					if (tab.Width != resizeData[i][Step3 + 1])
						tab.Width = Math.Max(0, resizeData[i][Step3 + 1]);

					if (tab.IsFirstTabInContextualTabGroup) {
						if (tab.Margin.Left != 20)
							tab.Margin = new Thickness(20, 0, 0, 0);
					}
				}
			} else {
				// Step 6: Completely trimmed, use minimum widths
				this.IsTrimmingContextualTabs = true;
				for (int i = 0; i < tabCount; i++) {
					Tab tab = (Tab)this.Items[i];
					if (tab.LabelMargin != 4)
						tab.LabelMargin = 4;
					if (tab.SeparatorOpacity != 1)
						tab.SeparatorOpacity = 1;

					if (tab.Width != resizeData[i][Step3C + 1])
						tab.Width = Math.Max(0, resizeData[i][Step3C + 1]);

					if (tab.IsFirstTabInContextualTabGroup) {
						// With no room left, the 20-unit gap before each contextual group is
						// removed as well.
						tab.Margin = new Thickness(0, 0, 0, 0);
					}
				}
			}

			// IsMinContentWidth flags a width at or below the summed minimum widths.
			this.UpdateScrollUI(width);
			this.IsMinContentWidth = (width <= this.MinContentWidth);
		}

		/// <summary>
		/// False only in the full-width stage; every later stage sets it to true.
		/// </summary>
		internal bool IsTrimmingContextualTabs { get; set; }

		/// <summary>
		/// Finds the requested tab's left edge by summing the Width of the visible tabs before it,
		/// then sets a negative scroll offset that brings the tab into view. Does nothing when the
		/// source is not a Tab or the strip has no width yet.
		/// </summary>
		private static void OnRequestBringIntoViewEvent(object sender, RoutedEventArgs e) {
			TabStrip tabStrip = (TabStrip)sender;
			Tab tab = (e.OriginalSource as Tab);
			if ((tab != null) && (tabStrip.ActualWidth > 0)) {
				double tabLocation = 0;
				foreach (Tab item in tabStrip.Items) {
					if (item == tab)
						break;
					if (item.Visibility != Visibility.Collapsed)
						tabLocation += item.Width;
				}

				// Find left, right, width
				double left = Math.Abs(tabStrip.ScrollOffset);
				// The visible range runs from the offset's magnitude to that plus ActualWidth, and
				// width holds the tab's right edge. With ActualWidth 300 and offset -100 the range
				// is 100 to 400, so a tab at 380 with Width 50 ends at 430 and the target becomes
				// -130.
				double right = Math.Abs(tabStrip.ScrollOffset) + tabStrip.ActualWidth;
				double width = tabLocation + tab.Width;
				// Starting from the current target leaves the scroll unchanged for a tab already
				// in view. The left-edge check runs last, so it wins for a tab wider than the
				// view.
				double targetScrollOffset = tabStrip.TargetScrollOffset;

				// Item is larger than viewable area
				if (width > right)
					targetScrollOffset = -(width - tabStrip.ActualWidth);

				// Item has left of it scrolled offscreen
				if (tabLocation < left)
					targetScrollOffset = -tabLocation;

				// Scroll to new location
				if (tabStrip.TargetScrollOffset != targetScrollOffset)
					tabStrip.ScrollTo(targetScrollOffset);
			}
		}

		/// <summary>
		/// Arranges the selection element to show the selected item in the correct position.
		/// </summary>
		/// <param name="animate">If animation should be used.</param>
		protected internal override void ArrangeSelectionElement(bool animate) {
			FrameworkElement selElement = this.SelectionElement;
			if (selElement != null) {
				TranslateTransform transform = (selElement.RenderTransform as TranslateTransform);
				if (transform == null) {
					transform = new TranslateTransform();
					selElement.RenderTransform = transform;
				}

				Tab selectedTab = (this.SelectedItem as Tab);
				// Skipped unless the selected item is a Tab inside this strip's visual tree, since
				// TransformToAncestor needs this strip as an ancestor.
				if ((selectedTab != null) && this.IsAncestorOf(selectedTab)) {

					animate &= ThemeManager.IsAnimationSupported;
					// The move animates for 0.15 seconds only when requested and the theme
					// supports animation; otherwise a zero duration is passed.
					double animationSeconds = (animate ? 0.15 : 0);

					// Get offset
					GeneralTransform gt = selectedTab.TransformToAncestor(this);
					double x = gt.Transform(new Point()).X;
					double width = selectedTab.ActualWidth;
					// Unless the mouse is over the tab, the indicator is inset by the label margin
					// on each side. An x of 50, width 100 and margin 15 give x 65 and width 70,
					// with width kept at zero or more.
					if (selectedTab.IsMouseOverTab == false) {
						double padding = selectedTab.LabelMargin;
						x += padding;
						width = Math.Max(0, width - (2 * padding));
					}

					selElement.AnimateDoubleProperty(
						"(FrameworkElement.RenderTransform).(TranslateTransform.X)",
						x,
						animationSeconds
					);

					selElement.AnimateDoubleProperty(
						"Width",
						width,
						animationSeconds
					);
				}
			}
		}

		/// <summary>Provides the behavior for the Arrange pass of layout.</summary>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		/// <param name="arrangeBounds">The final area within the parent that this object should use to arrange itself and its children.</param>
		protected override Size ArrangeOverride(Size arrangeBounds) {
			// Both layout passes run the staged sizing against their given width, so tab widths
			// are set before the base class lays out the tabs.
			this.CheckForPossibleLayoutChange(arrangeBounds.Width);

			return base.ArrangeOverride(arrangeBounds);
		}

        /// <summary>Provides the behavior for the Measure pass of layout.</summary>
        /// <returns>The size that this object determines it needs during layout, based on its calculations of child object allocated sizes.</returns>
        /// <param name="availableSize">The available size that is given by the parent object. This is a "suggested" size.</param>
        protected override Size MeasureOverride(Size availableSize) {
            this.CheckForPossibleLayoutChange(availableSize.Width);

			return base.MeasureOverride(availableSize);
		}
		
		/// <summary>Returns an <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> for this control.</summary>
		/// <returns>An AutomationPeer appropriate for this control.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {

			return new RibbonControlAutomationPeer(this, AutomationControlType.Tab);
		}

		/// <summary>
		/// Called when the <see cref="P:System.Windows.Controls.ItemsControl.Items"/> property collection changes.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> that describes what changed.</param>
		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {

			base.OnItemsChanged(e);
			
			// Queued at Send priority rather than run inline, and it uses the width from the last
			// layout pass.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DispatcherOperationCallback(delegate(object d) {					
				this.CheckForPossibleLayoutChange(this.ActualWidth);
				return null;
			}), null);
		}

		/// <summary>
		/// Orders rows by column 0, the original tab index; the MaxValue in the totals row sends it
		/// last.
		/// </summary>
		private class ResizeDataIndexComparer : System.Collections.IComparer {
			public int Compare(object x, object y) {
				return ((double[])x)[Index].CompareTo(((double[])y)[Index]);
			}
		}
		/// <summary>
		/// Groups rows by the contextual flag, normal rows first unless ContextTabMode is set.
		/// Within a group, rows are ordered by column 5, widest first.
		/// </summary>
		private class ResizeDataStep5Comparer : System.Collections.IComparer {
			internal bool ContextTabMode;
			public int Compare(object x, object y) {
				double[] c1 = (double[]) x;
				double[] c2 = (double[]) y;
				if (c1[ContextualTab] == c2[ContextualTab])
					return -1 * c1[Step3C].CompareTo(c2[Step3C]);
				else if (c1[ContextualTab] < c2[ContextualTab])
					return (this.ContextTabMode ? 1 : -1);
				else
					return (this.ContextTabMode ? -1 : 1);
			}
		}
	}
}
