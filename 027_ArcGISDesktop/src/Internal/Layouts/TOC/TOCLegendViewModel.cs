using System;
using System.Linq;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using System.Windows;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	/// <summary>
	/// The class used by the TOC to represent a legend in a layout
	/// </summary>
	internal class TOCLegendViewModel : TOCElementViewModel
	{
		private LayoutViewInternal _layoutViewInternal;

		#region Properties
		/// <summary>
		/// The associated legend
		/// </summary>
		internal ArcGIS.Desktop.Layouts.Legend Legend
		{
			get
			{
				return Element as ArcGIS.Desktop.Layouts.Legend;
			}
		}
		#endregion

		#region Constructor
		public TOCLegendViewModel(LayoutViewInternal layoutView, ArcGIS.Desktop.Layouts.Legend legend,
			ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(legend, root, parent)
		{
			_layoutViewInternal = layoutView;
			LoadChildren();
			RefreshExpander();
		}
		#endregion

		internal override void OnElementUpdated()
		{
			if (Legend == null || !(Legend.CIMElement is CIMLegend))
				return;

			LoadChildren();
			RefreshExpander();
			base.OnElementUpdated();
		}

		TreeViewItemViewModel AddColumnItem(int column)
		{
			TreeViewItemViewModel treeViewItem = new TOCCategoryViewModel(
				Layouts.Properties.Resources.Column + " " + column.ToString(),
				Root, this);
			treeViewItem.IsExpanded = true;

			Children.Add(treeViewItem);
			return treeViewItem;
		}

		#region Overrides

		/// <summary>
		/// Loads the children of this view model.
		/// </summary>
		internal override void LoadChildren()
		{
			// No point creating any more view models if we're not active
			LayoutUtil.EnsureGUIThread(true);

			try
			{
				// Loading children adds children by ourselves, so temporarily prevent selection being updated.
				using (new SuspendContainerSelectionUpdate(Root))
				{
					DisposeAndClearChildren();

					//The parent legend and its child legend items cannot be selected together so we unselect the parent if a child is selected
					if (ElementPart.IsPartSelected(this.Element))
					{
						Root.ItemSelection.ClearSelection();
					}

					CIMLegend legend = Element?.CIMElement as CIMLegend;

					if (legend != null && legend.Items?.Any() == true)
					{
						int column = -1;
						TreeViewItemViewModel treeViewItem = this;
						foreach (CIMLegendItem legendItem in (Element.CIMElement as CIMLegend).Items)
						{
							// In manual columns mode a column node is added for each column index
							// up to the item's ManualColumn; columns with no items still get a
							// node. Example: column -1 and ManualColumn 2 add "Column 1", "Column
							// 2" and "Column 3", and later items go under "Column 3".
							if (legend.FittingStrategy == LegendFittingStrategy.ManualColumns && column < legendItem.ManualColumn)
							{
								// The loop only runs when the item's column is greater than the
								// current one, so an item with a lower ManualColumn stays under
								// the latest column node.
								for (int i = column + 1; i <= legendItem.ManualColumn; i++)
								{
									treeViewItem = AddColumnItem(i + 1);
									column = legendItem.ManualColumn;
								}
							}
							TOCLegendItemViewModel legendItemTreeViewModel = new TOCLegendItemViewModel(Legend, legendItem, Root, treeViewItem);
							treeViewItem.Children.Add(legendItemTreeViewModel);
							// The item's selection is restored from the layout each time the
							// children are rebuilt.
							Root.ItemSelection.SelectItem(legendItemTreeViewModel,
								Layout.IsElementPartSelected(this.Legend, legendItem));
						}
						if (legend.FittingStrategy == LegendFittingStrategy.ManualColumns) // Add emtpy columns to display the correct number of columns
						{
							// Adds trailing empty columns so the tree shows legend.Columns
							// columns. Example: items in columns up to index 1 and Columns = 4 add
							// "Column 3" and "Column 4".
							for (int i = column + 1; i < legend.Columns; i++)
							{
								AddColumnItem(i + 1);
							}
						}
					}

					// The legend node takes the layout's selection only when none of its own items
					// is selected, so a parent and its child are never selected together.
					if (legend?.Items?.Any(legendItem => Layout.IsElementPartSelected(this.Legend, legendItem)) != true)
					{
						Root.ItemSelection.SelectItem(this,
							Layout.IsSelected(this.Legend));
					}
				}
			}
			catch (Exception ex)
			{
				// Load failures are logged and swallowed, which can leave the children partly
				// built.
				EventLog.Write(EventLog.EventType.Exception, "TOCLegendViewModel.LoadChildren: " + ex.Message, false);
			}
		}

		private void RefreshExpander()
		{
			// The expander shows only when the legend has at least one item.
			if (this.Element == null)
				this.ExpanderVisibility = Visibility.Hidden;
			else
			{
				CIMLegend legend = (Element.CIMElement as CIMLegend);
				if (legend == null || legend.Items == null)
					ExpanderVisibility = Visibility.Hidden;
				else
					ExpanderVisibility = legend.Items.Length > 0 ? Visibility.Visible : Visibility.Hidden;
			}
		}

		internal override bool HasParts
		{
			get
			{
				return true;
			}
		}
		#endregion
	}
}
