/*
 * Shows the timeline properties template only when the bound view model has a timeline mapping.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;

namespace ArcGIS.Desktop.Intelligence.Configuration.DataTemplateSelectors
{
  internal class TimelinePropertiesTemplateSelector : DataTemplateSelector
  {
    public DataTemplate NoTimelineSelectedTemplate { get; set; }

    public DataTemplate TimelineSelectedTemplate { get; set; }


    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var viewModel = item as TimelineMapPaneViewModel;
      // A null item, another type, or a null TimelineMapping all yield the no-timeline template.
      return viewModel?.TimelineMapping != null ? TimelineSelectedTemplate : NoTimelineSelectedTemplate;
    }
  }
}
