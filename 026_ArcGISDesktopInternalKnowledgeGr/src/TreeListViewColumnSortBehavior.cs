/*
 * Sorts a TreeListView when a column header is tapped, but only for columns whose string Tag
 * appears in the comma-separated SupportedColumnTags list. Each tap flips that column between
 * ascending and descending and replaces the adapter's sort descriptions. It then redraws the tree
 * from the root, passes the PathInfo items to the adapter and clears the sort marker on the other
 * columns.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using QuaneniaSoftware.Windows.Controls.Grids;
using Microsoft.Xaml.Behaviors;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	// https://docs.quaneniasoftware.com/Content/controls/wpf/TreeListView/CommonTasks/Sorting.htm
	internal class TreeListViewColumnSortBehavior : Behavior<TreeListView>
    {
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.ColumnHeaderTapped += AssociatedObject_ColumnHeaderTapped;
			GenerateColumnTags();
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			if (AssociatedObject != null)
			{
				AssociatedObject.ColumnHeaderTapped -= AssociatedObject_ColumnHeaderTapped;
			}
		}

		private void AssociatedObject_ColumnHeaderTapped(object sender, TreeListViewColumnEventArgs e)
        {
			if (sender is TreeListView tv)
			{
				if (e.Column != null)
                {
					if (tv.ItemAdapter is ISupportTreeListBoxAdapter adapter)
                    {
						// Ascending becomes descending, and descending or no sort becomes
						// ascending, so the first tap sorts ascending.
						ColumnSortDirection direction = e.Column.SortDirection == ColumnSortDirection.Ascending ? ColumnSortDirection.Descending : ColumnSortDirection.Ascending;

						// This yields the tapped column only when its whole Tag matches a
						// supported entry exactly; otherwise the tap is left unhandled.
						TreeListViewColumn column = tv.Columns.FirstOrDefault(col => ReferenceEquals(col, e.Column) && col.Tag is string headerTag && _supportedColumnTags.Contains(headerTag));
						if (column != null)
						{
							string tag = e.Column.Tag as string;
							if (tag != null)
							{
								adapter.SortDescriptions.Clear();
								// A tag such as "Length:Count" sorts by Length and then by Count,
								// both in the same direction.
								if (tag.Contains(":"))
                                {
									string[] components = tag.Split(':');
									foreach (string component in components)
										adapter.SortDescriptions.Add(new SortDescription(component, direction == ColumnSortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
                                }
								else
									adapter.SortDescriptions.Add(new SortDescription(tag, direction == ColumnSortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
								tv.InvalidateChildren(tv.RootItem);
								adapter.OnSortingCompleted(AssociatedObject.Items.OfType<PathInfo>().ToList());

								column.SortDirection = direction;
								tv.Columns.Where(col => !ReferenceEquals(col, e.Column)).ForEach(col => { col.SortDirection = null; /*To clear the previous sorting*/ });
								e.Handled = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The list is read once, on attach, and split on commas without trimming, so "Name, Size"
		/// yields "Name" and " Size".
		/// </summary>
		public string SupportedColumnTags { get; set; } = string.Empty;
		private List<string> _supportedColumnTags = new List<string>();
		private void GenerateColumnTags()
        {
			_supportedColumnTags.AddRange(SupportedColumnTags.Split(',', System.StringSplitOptions.RemoveEmptyEntries));
		}
    }
}
