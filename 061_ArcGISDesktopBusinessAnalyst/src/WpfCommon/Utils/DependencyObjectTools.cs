using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.BusinessAnalyst.WpfCommon.Utils
{
	/// <summary>
	/// various tools require for window and view models
	/// </summary>
	public static class DependencyObjectTools
	{
		/// <summary>
		/// searches the visual tree upwards for the nearest parent of the given type
		/// </summary>
		/// <typeparam name="T">Type of the parent to find</typeparam>
		/// <param name="child">element to start the search from</param>
		/// <returns>nearest parent of the given type or null when there is none</returns>
		public static T FindParent<T>(DependencyObject child) where T : DependencyObject
		{
			//get parent item
			DependencyObject parentObject = VisualTreeHelper.GetParent(child);

			//we've reached the end of the tree
			if (parentObject == null) return null;
			// The search starts at the parent, so child itself is never returned even when it is
			// of type T. Only visual parents are followed.
			var parent = parentObject as T;
			//check if the parent matches the type we're looking for
			return parent ?? FindParent<T>(parentObject);
		}
	}
}
