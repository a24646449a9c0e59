/*
 * Picks a single or multiple swimlane template from a bound bool.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.DataTemplateSelectors
{
  internal class TimelineViewSwimlaneTemplateSelector : DataTemplateSelector
  {
    public DataTemplate SingleSwimlaneDataTemplate { get; set; }

    public DataTemplate MultipleSwimlaneDataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // Null is treated as false.
      if (item is null)
        return SingleSwimlaneDataTemplate;
      // Any non-null item must be a bool, or this unboxing throws.
      if (!(bool)item)
        return SingleSwimlaneDataTemplate;
      return MultipleSwimlaneDataTemplate;
    }
  }
}
