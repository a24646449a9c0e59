/*
 * Lets a browse dialog host custom WPF content and react to selection, filter and navigation
 * changes.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	using ArcGIS.Desktop.Core;
	using DesktopService;
	using System.Collections.Generic;
	using System.Windows;

	public interface ICustomBrowseDialog
	{
		FrameworkElement CustomContent { get; }
		void OnSelectionChanged(IEnumerable<Item> SelectedItems);
		void OnFilterChanged(BrowseProjectFilter filter);
		/// <summary>
		/// Receives the selected paths as strings, not as Item objects.
		/// </summary>
		bool IsActionButtonEnabled(string[] selectedPaths);
		ImportParameters ImportParameters { get; }
		void OnNavigationComplete();
	}
}
