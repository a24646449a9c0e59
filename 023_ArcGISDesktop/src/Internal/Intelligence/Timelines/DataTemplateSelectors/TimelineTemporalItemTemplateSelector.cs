/*
 * Chooses a template for timeline items. Summary items get the summary template, temporal items
 * whose start and end are equal get the single date-time template, and everything else gets the
 * dual template.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.DataTemplateSelectors
{
	internal class TimelineTemporalItemTemplateSelector : DataTemplateSelector
	{
		public DataTemplate SingleDateTimeDataTemplate { get; set; }

		public DataTemplate DualDateTimeDataTemplate { get; set; }

		public DataTemplate SummaryViewItemDataTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is SummaryTemporalItem)
			{
				return SummaryViewItemDataTemplate;
			}
			// Objects that are not a TemporalItem, including null, fall to the dual template
			// instead of failing.
			if (!(item is TemporalItem temporalItem) || !temporalItem.IsStartAndEndDateTimeEqual)
			{
				return DualDateTimeDataTemplate;
			}
			return SingleDateTimeDataTemplate;
		}

	}
}
