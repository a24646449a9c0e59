/*
 * Keeps the rows of a scale-values grid sorted by ascending "Max". Setting the attached bool to
 * true on a DataGrid subscribes to its Loaded event, and setting it to false unsubscribes. When
 * the grid loads, the handler checks whether its DataContext is a ClassBreakContainer,
 * UniqueValueContainer or DisplayFilter that has alternate symbols and a non-empty
 * ScaleValuesCollection. If so, it fetches the collection's default view and adds the sort only
 * when the view has no sort yet.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public class AlternateSymbolsDataGridBehavior
	{
		/// <summary>
		/// Defaults to false, so a grid takes part only when it is explicitly set to true; each
		/// change runs OnRestoreSortDescriptions.
		/// </summary>
		public static readonly DependencyProperty RestoreSortDescriptionsProperty =
			DependencyProperty.RegisterAttached(
			   "RestoreSortDescriptions",
			   typeof(bool),
			   typeof(AlternateSymbolsDataGridBehavior),
			   new UIPropertyMetadata(false, OnRestoreSortDescriptions));

		public static bool GetRestoreSortDescriptionsProperty(DataGrid obj)
		{
			return (bool)obj.GetValue(RestoreSortDescriptionsProperty);
		}

		public static void SetRestoreSortDescriptionsProperty(DataGrid obj, bool value)
		{
			obj.SetValue(RestoreSortDescriptionsProperty, value);
		}
		private static void OnRestoreSortDescriptions(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
		{
			//only hooking this event for performance reasons
			var dataGrid = depObj as DataGrid;
			// Targets that are not DataGrids are ignored.
			if (dataGrid == null || !(e.NewValue is bool)) return;
			// The callback runs only when the value changes, so false removes the handler that an
			// earlier true added.
			if ((bool)e.NewValue)
				dataGrid.Loaded += DataGrid_Loaded;
			else
				dataGrid.Loaded -= DataGrid_Loaded;
		}

		private static void DataGrid_Loaded(object sender, RoutedEventArgs e)
		{

			var dataGrid = sender as DataGrid;
			if (dataGrid != null)
			{
				var dataContext = dataGrid.DataContext;
				var cbViewModel = dataContext as ClassBreakContainer;
				if (cbViewModel != null)
				{
					if (cbViewModel == null || !cbViewModel.HasAlternateSymbols || cbViewModel.ScaleValuesCollection.Count == 0)
						return;

					// The default view is shared by every binding to this collection, so the sort
					// also applies to them.
					var view = Utilities.RunOnUIThread(() => CollectionViewSource.GetDefaultView(cbViewModel.ScaleValuesCollection));
					if (view == null) return;

					// Adding only when empty keeps an existing sort and stops repeated Loaded
					// events from stacking duplicate sorts.
					if (view.SortDescriptions.Count == 0)
					{
						view.SortDescriptions.Add(new SortDescription("Max", ListSortDirection.Ascending));
					}
				}
				else
				{
					// The same steps repeat for each container type, and a DataContext of any
					// other type is left unsorted.
					dataContext = dataGrid.DataContext;
					var uvViewModel = dataContext as UniqueValueContainer;
					if (uvViewModel != null)
					{
						if (uvViewModel == null || !uvViewModel.HasAlternateSymbols || uvViewModel.ScaleValuesCollection.Count == 0)
							return;

						var view = Utilities.RunOnUIThread(() => CollectionViewSource.GetDefaultView(uvViewModel.ScaleValuesCollection));
						if (view == null) return;

						if (view.SortDescriptions.Count == 0)
						{
							view.SortDescriptions.Add(new SortDescription("Max", ListSortDirection.Ascending));
						}
					}
					else
					{
						dataContext = dataGrid.DataContext;
						var displayFilter = dataContext as DisplayFilter;
						if (displayFilter != null)
						{
							if (displayFilter == null || !displayFilter.HasAlternateSymbols || displayFilter.ScaleValuesCollection.Count == 0)
								return;

							var view = Utilities.RunOnUIThread(() => CollectionViewSource.GetDefaultView(displayFilter.ScaleValuesCollection));
							if (view == null) return;

							if (view.SortDescriptions.Count == 0)
							{
								view.SortDescriptions.Add(new SortDescription("Max", ListSortDirection.Ascending));
							}
						}
					}
				}
			}
		}
	}
}
