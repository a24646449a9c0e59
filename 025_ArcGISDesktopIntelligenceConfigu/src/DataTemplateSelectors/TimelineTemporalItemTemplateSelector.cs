/*
 * Picks a one-date template for temporal items whose start and end are equal, and a two-date
 * template for everything else.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;

namespace ArcGIS.Desktop.Intelligence.Configuration.DataTemplateSelectors
{
  internal class TimelineTemporalItemTemplateSelector : DataTemplateSelector
  {
    public DataTemplate SingleDateTimeDataTemplate { get; set; }

    public DataTemplate DualDateTimeDataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object? item, DependencyObject container)
    {
      // The property pattern matches only an ITemporalItem whose flag is true. Null and other
      // types fall to the dual template.
      if (item is ITemporalItem { IsStartAndEndDateTimeEqual: true })
        return SingleDateTimeDataTemplate;
      return DualDateTimeDataTemplate;
    }
  }
}
