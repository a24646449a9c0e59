/*
 * Passes FilterTerm to the TreeListView's adapter whenever the term changes, provided the adapter
 * implements ISupportTreeListBoxFilter. It then redraws the tree from its root and hands the
 * PathInfo items in Items to the adapter.
 */
using System.Linq;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Grids;
using Microsoft.Xaml.Behaviors;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	// https://docs.quaneniasoftware.com/Content/controls/wpf/TreeListView/CommonTasks/Filtering.htm
	internal class TreeListViewFilteringBehavior : Behavior<TreeListView>
    {
		public static readonly DependencyProperty FilterTermProperty = DependencyProperty.Register(
			name: nameof(FilterTerm), propertyType: typeof(string), ownerType: typeof(TreeListViewFilteringBehavior),
			typeMetadata: new UIPropertyMetadata(string.Empty, new PropertyChangedCallback(OnFilterTermChanged)));

		public string FilterTerm
		{
			get { return (string)GetValue(FilterTermProperty); }
			set { SetValue(FilterTermProperty, value); }
		}

		private static void OnFilterTermChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			if (dp is TreeListViewFilteringBehavior behavior)
			{
				// A null term fails this test and is ignored, and the empty default never raises
				// the callback until a different value has been set.
				if (e.NewValue is string filterTerm)
				{
					if (behavior.AssociatedObject.ItemAdapter is ISupportTreeListBoxFilter adapter)
					{
						adapter.FilterTerm = filterTerm;
						behavior.AssociatedObject.InvalidateChildren(behavior.AssociatedObject.RootItem);
						adapter.OnFilteringCompleted(behavior.AssociatedObject.Items.OfType<PathInfo>().ToList());
					}
				}
			}
		}
    }
}
