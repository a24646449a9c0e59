/*
 * Picks the pane template from the current view model: null or the dock pane model gets the list
 * template, a LaunchActionViewModel gets the item template, and anything else gets null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Indoors
{
  public class LaunchActionTemplateSelector : DataTemplateSelector
	{
		public DataTemplate LaunchActionTemplate { get; set; }
		public DataTemplate LaunchActionItemTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item == null)
				return LaunchActionTemplate;

			if (item is LaunchActionDockPaneViewModel)
				return LaunchActionTemplate;

			if (item is LaunchActionViewModel)
				return LaunchActionItemTemplate;

			return null;
		}
	}
}
