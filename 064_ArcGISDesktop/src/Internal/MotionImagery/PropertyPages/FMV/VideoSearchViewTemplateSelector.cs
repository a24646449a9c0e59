/*
 * Picks OptionsTemplate when the templated parent of the container has a
 * VideoSearchOptionsViewModel as its data context, and WorkspaceTemplate otherwise; the item
 * argument is ignored.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV
{
  internal class VideoSearchViewTemplateSelector : PropertyPageTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var templatedParent = (container as FrameworkElement)?.TemplatedParent as FrameworkElement;
      return (templatedParent?.DataContext as VideoSearchOptionsViewModel) != null ? OptionsTemplate : WorkspaceTemplate;
    }
  }
}
