/*
 * Selects the tree-view template for a timeline row from its view model type: layer, swimlane or
 * summary view. Any other item, including null, throws ArgumentOutOfRangeException instead of
 * falling back to a default template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.DataTemplateSelectors
{
	internal class TimelineTreeViewTemplateSelector : DataTemplateSelector
	{
		public DataTemplate LayerTemplate { get; set; }

		public DataTemplate SwimlaneTemplate { get; set; }

		public DataTemplate SummaryViewTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			switch (item)
			{
				case TimelineLayerViewModel _:
					return LayerTemplate;
				case TimelineSwimlaneViewModel _:
					return SwimlaneTemplate;
				case TimelineSummaryViewModel _:
					return SummaryViewTemplate;
				default:
					throw new ArgumentOutOfRangeException("item", item, null);
			}
		}
	}
}
