using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
	/// <summary>
	/// Represents a control used to host <see cref="Group"/> controls in a <see cref="Tab"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class GroupPresenter : ScrollableHorizontalSelector
	{
		#region Flags Enumeration

		/// <summary>
		/// Represents Boolean flags used by the <see cref="GroupPresenter"/> class.
		/// </summary>
		[Flags]
		private enum Flags {
			/// <summary>
			/// Indicates if the group variant table is being re-created.
			/// </summary>
			IsCreatingGroupVariantTableChange = 1,
			/// <summary>
			/// Indicates if the layout is checking for a possible group variant change.
			/// </summary>
			IsCheckingForPossibleVariantChange = 2,
		}

		#endregion

		#region FlagManager Class

		/// <summary>
		/// Represents an object that manages a set of Boolean flags.
		/// </summary>
		private class FlagManager {
			private Flags flags;

			/// <summary>
			/// Sets a flag in the stored bitmask.
			/// </summary>
			/// <param name="flag">The flag to modify.</param>
			/// <param name="set">A value indicating whether to set the flag.  <c>true</c> to set the flag; otherwise, <c>false</c> to clear the flag.</param>
			internal void SetFlag(Flags flag, bool set) {
				if (set)
					this.flags |= flag;
				else
					this.flags = (Flags)((int)this.flags & ~(int)flag);
			}
		}

		#endregion

		// Bitmask flags
		private FlagManager flags = new FlagManager();

		// Constants
		private const int GroupSizeBaseIndex = 2;
		private const int StepIndex = 1;
		private const int WidthIndex = 0;

		private int[,] groupVariantTable;
		private int selectedVariantIndex = -1;

		#region Static Constructor

		/// <summary>
		/// Called when the static constructor is invoked.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static GroupPresenter() {
			// Arrow-key navigation stays inside the presenter instead of moving out to other parts
			// of the ribbon.
			KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(GroupPresenter), new FrameworkPropertyMetadata(KeyboardNavigationMode.Contained));
		}

		#endregion

		#region GroupPresenter Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupPresenter"/> class.
		/// </summary>
		public GroupPresenter() : base() {
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Checks for a possible layout change, although the same number of items are present.
		/// </summary>
		/// <param name="width">The new width to consider.</param>
		private void CheckForPossibleLayoutChange(double width) {
			if (width > 0) {
				this.flags.SetFlag(Flags.IsCheckingForPossibleVariantChange, true);
				try {
					this.EnsureGroupVariantsCreated();
					if (this.groupVariantTable == null)
						return;

					// Kept to compare against after the search, because the loop overwrites
					// selectedVariantIndex on every pass.
					int startingIndex = this.selectedVariantIndex;

					var isInDesignMode = DesignerProperties.GetIsInDesignMode(this);
					for (int i = 0; i < this.groupVariantTable.GetLength(0); i++) {
						this.selectedVariantIndex = i;
						if (isInDesignMode) {
							// The design-mode table has no per-row fit test here. The first row
							// with step zero is taken, which stops at the end of the large rows.
							if (this.groupVariantTable[i, GroupPresenter.StepIndex] == 0)
								break;
						}
						else {
							// Rows run from widest to narrowest, so the first row whose total
							// width fits is the widest layout that fits. If none fits, the loop
							// ends on the last row, the minimum-size row, so groups still get a
							// size.
							if (width >= this.groupVariantTable[i, WidthIndex])
								break;
						}
					}

					// Update the sizing in the groups
					if (this.selectedVariantIndex != startingIndex) {
						int expandedVariantIndex = this.ExpandedVariantIndex;
						for (int groupIndex = 0; groupIndex < this.Items.Count; groupIndex++) {
							Group group = (Group)this.Items[groupIndex];
							// The last argument is true only for rows past the first row whose
							// step is at most one. Rows with a larger step come before it.
							group.SetVariantSize((VariantSize)this.groupVariantTable[this.selectedVariantIndex, GroupPresenter.GroupSizeBaseIndex + groupIndex], this.groupVariantTable[this.selectedVariantIndex, GroupPresenter.StepIndex], (this.selectedVariantIndex > expandedVariantIndex));
							group.UpdateLayout();
						}
					}
				}
				finally {
					this.flags.SetFlag(Flags.IsCheckingForPossibleVariantChange, false);
				}
			}
		}

		/// <summary>
		/// Creates the group variant table
		/// </summary>
		private void CreateGroupVariantTable() {
			this.flags.SetFlag(Flags.IsCreatingGroupVariantTableChange, true);
			try {
				// Reset so the next layout check always sees a changed row and pushes sizes to
				// every group, even if the same index is picked again.
				this.selectedVariantIndex = -1;
				if (this.Items.Count == 0) {
					this.groupVariantTable = null;
					return;
				}

				// Get a list of all the priorities used across all groups
				var priorities = new List<int>();
				foreach (Group group in this.Items) {
					foreach (GroupVariant variant in group.Variants) {
						if (!priorities.Contains(variant.Priority))
							priorities.Add(variant.Priority);
					}
				}

				// Sort the list of priorities
				priorities.Sort();

				// With no priorities declared on any variant, the table is built from a fixed size
				// cycle instead of from priorities. That same condition is passed to the groups as
				// design mode.
				var isInDesignMode = priorities.Count == 0;

				// Create sizes for all groups (which does not include all of the variants)
				foreach (Group group in this.Items)
					group.MeasureVariants(isInDesignMode);

				// Iterate each group and find at which indexes the group needs to change sizing
				int[] indexJumps = new int[this.Items.Count];
				var maximumStepCount = 1;
				for (int i = 0; i < indexJumps.Length; i++) {
					// The value 3 marks a group that has not yet shrunk in this pass. A group's
					// Medium step count is counted only on the first step down to Medium, not
					// while it stays at Medium.
					indexJumps[i] = 3;
					maximumStepCount = Math.Max(maximumStepCount, ((Group)this.Items[i]).GetStepCountForVariant(VariantSize.Large));
				}

				int groupVariantTableRowCount = 0;
				if (priorities.Count > 0) {
					// Iterate through the list of priorities to determine the maximum step index count
					int[] stepCounts = new int[priorities.Count];
					// One row per large step plus one. The extra row is the final minimum-size row
					// written after the priority rows.
					int rowCount = maximumStepCount + 1;
					for (int j = 0; j < priorities.Count; j++) {
						int priority = priorities[j];
						stepCounts[j] = 1;

						for (int i = 0; i < indexJumps.Length; i++) {
							GroupVariant variant = ((Group)this.Items[i]).GetVariant(priority);
							if ((variant.Size == VariantSize.Medium) && (indexJumps[i] == 3))
								stepCounts[j] = Math.Max(stepCounts[j], variant.StepCount);
							// Records this priority's size so the next priority can tell whether
							// the group has already left the starting state.
							indexJumps[i] = (int)variant.Size;
						}

						rowCount += stepCounts[j];
					}

					// Build the variant table of dimensions
					this.groupVariantTable = new int[rowCount, GroupPresenter.GroupSizeBaseIndex + this.Items.Count];

					// Add rows for the large sizes
					for (int j = maximumStepCount - 1; j >= 0; j--) {
						// Large rows count down to step 0. Example: maximumStepCount 3 gives rows
						// with steps 2, 1, 0.
						this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.StepIndex] = j;
						for (int i = 0; i < this.Items.Count; i++)
							this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.GroupSizeBaseIndex + i] = (int)VariantSize.Large;
						groupVariantTableRowCount++;
					}

					// Iterate through the priority list to put the shrinking states into the table
					for (int j = 0; j < priorities.Count; j++) {
						int priority = priorities[j];
						for (int i = stepCounts[j] - 1; i >= 0; i--) {
							this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.StepIndex] = i;
							for (int k = 0; k < this.Items.Count; k++) {
								GroupVariant variant = ((Group)this.Items[k]).GetVariant(priority);
								this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.GroupSizeBaseIndex + k] = (int)variant.Size;
							}
							groupVariantTableRowCount++;
						}
					}

					// Add a row for the smallest size the groups can display at for each group
					for (int i = 0; i < this.Items.Count; i++)
						this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.GroupSizeBaseIndex + i] = (int)((Group)this.Items[i]).MinimumVariantSize;
				}
				else {
					// Iterate each group and find at which indexes the group needs to change sizing
					int[] stepCounts = new int[this.Items.Count * 3];

					// Determine how big the table should be
					int rowCount = maximumStepCount;
					// stepCountIndex is a shared cursor into stepCounts. The fill loop below must visit size
					// and group in this same order, or the step counts will not line up with the
					// rows.
					int stepCountIndex = 0;
					for (VariantSize size = VariantSize.Large; size > 0; size--) {
						for (int i = this.Items.Count - 1; i >= 0; i--) {
							stepCounts[stepCountIndex] = 1;
							for (int k = 0; k < this.Items.Count; k++) {
								// Groups after index i are shown one size smaller. Decreasing i
								// shrinks groups from the right first. Example: 3 groups at Large,
								// i = 0 gives Large, Medium, Medium.
								VariantSize totalVariantSize = size - ((k <= i) ? 0 : 1);
								if ((totalVariantSize == VariantSize.Medium) && (indexJumps[k] == 3))
									stepCounts[stepCountIndex] = Math.Max(stepCounts[stepCountIndex], ((Group)this.Items[k]).GetStepCountForVariant(totalVariantSize));
								indexJumps[k] = (int)totalVariantSize;
							}
							rowCount += stepCounts[stepCountIndex++];
						}
					}

					// Build the variant table of dimensions
					this.groupVariantTable = new int[rowCount, GroupPresenter.GroupSizeBaseIndex + this.Items.Count];

					// Add rows for the large sizes
					stepCountIndex = 0;
					// This loop stops before step 0. Unlike the priority path, rowCount here does
					// not add one for it, and the final size cycle supplies the rows instead.
					for (int j = maximumStepCount - 1; j >= 1; j--) {
						this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.StepIndex] = j;
						for (int i = 0; i < this.Items.Count; i++)
							this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.GroupSizeBaseIndex + i] = (int)VariantSize.Large;
						groupVariantTableRowCount++;
					}

					// Iterate through the size cycles to put the shrinking states into the table
					for (VariantSize size = VariantSize.Large; size > 0; size--) {
						for (int i = this.Items.Count - 1; i >= 0; i--) {
							for (int j = stepCounts[stepCountIndex++] - 1; j >= 0; j--) {
								this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.StepIndex] = j;
								for (int k = 0; k < this.Items.Count; k++) {
									var group = (Group)this.Items[k];
									// Clamped so a group never goes below its own minimum size.
									VariantSize totalSize = (VariantSize)Math.Max((int)size - ((k <= i) ? 0 : 1), (int)group.MinimumVariantSize);
									this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.GroupSizeBaseIndex + k] = (int)totalSize;
								}
								groupVariantTableRowCount++;
							}
						}
					}

					// Add a row for the smallest size the groups can display at for each group
					for (int i = 0; i < this.Items.Count; i++) {
						var group = (Group)this.Items[i];
						// The minimum size is floored at 0 before it is stored as a table value.
						this.groupVariantTable[groupVariantTableRowCount, GroupPresenter.GroupSizeBaseIndex + i] = Math.Max(0, (int)group.MinimumVariantSize);
					}
				}

				// Sum all group widths to determine transition points
				var expandedVariantIndex = this.ExpandedVariantIndex;
				for (int i = 0; i < this.groupVariantTable.GetLength(0); i++) {
					var totalWidth = 0d;
					for (int j = 0; j < this.Items.Count; j++) {
						var group = (Group)this.Items[j];
						var variantSize = (VariantSize)this.groupVariantTable[i, GroupPresenter.GroupSizeBaseIndex + j];
						var stepIndex = this.groupVariantTable[i, GroupPresenter.StepIndex];
						// Large groups in rows after the first row with step at most one are
						// measured at step 0, their most compact large step.
						if ((variantSize == VariantSize.Large) && (i > expandedVariantIndex))
							stepIndex = 0;

						// Use variant width if not collapsed, otherwise if collapsed use 0 because the width will be shown in the menu
						if (group.IsVisible)
							totalWidth += group.GetVariantWidth(variantSize, stepIndex);
					}
					// Rounded up so a width that is a fraction too small never counts as fitting.
					// Example: 412.3 is stored as 413.
					this.groupVariantTable[i, GroupPresenter.WidthIndex] = (int)Math.Ceiling(totalWidth);
				}
			}
			finally {
				this.flags.SetFlag(Flags.IsCreatingGroupVariantTableChange, false);
			}
		}

		/// <summary>
		/// Gets the variant index at which the first group is fully expanded.
		/// </summary>
		private int ExpandedVariantIndex {
			get {
				// The first row with a step of at most one marks the point where the groups count
				// as fully expanded. This value is also the split used for the third argument of
				// SetVariantSize.
				if (this.groupVariantTable != null) {
					for (int i = 0; i < this.groupVariantTable.GetLength(0); i++) {
						if (this.groupVariantTable[i, GroupPresenter.StepIndex] <= 1)
							return i;
					}
				}
				// An empty table, or one with no row of step at most one, falls back to row 0.
				return 0;
			}
		}

		/// <summary>
		/// Gets the expanded logic width of the presenter.
		/// </summary>
		private double ExpandedWidth {
			get {
				if (this.groupVariantTable != null)
					return this.groupVariantTable[this.ExpandedVariantIndex, GroupPresenter.WidthIndex];
				return 0;
			}
		}

		/// <summary>
		/// Ensures the group variants are created.
		/// </summary>
		internal void EnsureGroupVariantsCreated() {
			if (this.groupVariantTable == null)
				this.CreateGroupVariantTable();
		}

		/// <summary>
		/// Invalidates the group variants by setting them to <c>null</c> and marking the <see cref="GroupPresenter"/> as having an invalid layout.
		/// </summary>
		/// <param name="forceLayout"><c>true</c> to force an immediate layout pass; otherwise, <c>false</c>.</param>
		internal void InvalidateGroupVariants(bool forceLayout) {
			// Only dropped here. The table is rebuilt lazily on the next layout check through
			// EnsureGroupVariantsCreated.
			this.groupVariantTable = null;
			if (forceLayout) {
				this.InvalidateMeasure();
				this.UpdateLayout();
			}
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Provides the behavior for the Arrange pass.
		/// </summary>
		/// <param name="arrangeBounds">The arrangeBounds <see cref="Size"/>.</param>
		/// <returns>The actual size <see cref="Size"/> that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size arrangeBounds) {
			// Runs before the groups' desired sizes are read, so the minimum content width
			// reflects any sizes just applied.
			this.CheckForPossibleLayoutChange(arrangeBounds.Width);

			double minContentWidth = 0d;
			foreach (Group child in this.Items)
				minContentWidth += child.DesiredSize.Width;
			this.MinContentWidth = Math.Ceiling(minContentWidth);
			this.UpdateScrollUI(arrangeBounds.Width);
			// Set after UpdateScrollUI, which receives the updated MinContentWidth.
			this.IsMinContentWidth = (arrangeBounds.Width <= this.MinContentWidth);

			return base.ArrangeOverride(arrangeBounds);
		}

		/// <summary>
		/// When implemented in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"></see>-derived class.
		/// </summary>
		/// <param name="availableSize">The available size that parent element can give to the child elements.</param>
		/// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			this.CheckForPossibleLayoutChange(availableSize.Width);

			Size desiredSize = base.MeasureOverride(availableSize);
			// The width is capped at the expanded width, so the presenter never asks for more than
			// the groups need fully expanded. The height is kept at 95 or more.
			return new Size(Math.Min(availableSize.Width, this.ExpandedWidth), Math.Max(desiredSize.Height, 95.0));
		}

		/// <summary>
		/// Called when the <see cref="ItemsControl.Items"/> property is changed.
		/// </summary>
		/// <param name="e">Arguments associated with the change in items.</param>
		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			// Group membership changed, so the old table's column count and widths no longer
			// apply.
			this.InvalidateGroupVariants(false);
			this.InvalidateArrange();
		}

		/// <summary>
		/// Called when the value of the <see cref="ItemsControl.ItemsSource"/> property changes.
		/// </summary>
		/// <param name="oldValue">Old value of the ItemsSource.</param>
		/// <param name="newValue">New value of the ItemsSource.</param>
		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) {
			base.OnItemsSourceChanged(oldValue, newValue);
			if (newValue != null) {
				var translateTransform = this.RenderTransform as TranslateTransform;
				// An existing TranslateTransform is reused. Any other render transform is replaced
				// so the X animation path resolves.
				if (translateTransform == null) {
					translateTransform = new TranslateTransform();
					this.RenderTransform = translateTransform;
				}

				// With animation unsupported, the duration is 0 and properties jump straight to
				// their final values.
				var duration = QuaneniaSoftware.Windows.Themes.ThemeManager.IsAnimationSupported ? .2 : 0;

				// Animate a property change
				this.AnimateDoubleProperty("(FrameworkElement.RenderTransform).(TranslateTransform.X)", 0d, duration, 0d, null, -10d);
				this.AnimateDoubleProperty("Opacity", 1d, duration, 0d, null, 0d);
			}
		}

		#endregion

	}

	/// <summary>
	/// Represents a virtualizating stack panel that guarantees its minimum width is as wide as its content.
	/// </summary>
	[ToolboxItem(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Virtualizing")]
	public class GrowOnlyVirtualizingStackPanel : VirtualizingStackPanel {

		private double minWidth;

		/// <summary>
		/// When implemented in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"></see>-derived class.
		/// </summary>
		/// <param name="constraint">The available size that parent element can give to the child elements.</param>
		/// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
		protected override Size MeasureOverride(Size constraint) {
			Size desiredSize = base.MeasureOverride(constraint);
			// The width only ever grows. Once content was measured at a width, the panel keeps at
			// least that width even after the content shrinks.
			this.minWidth = Math.Max(this.minWidth, desiredSize.Width);
			return new Size(this.minWidth, desiredSize.Height);
		}

	}

}
