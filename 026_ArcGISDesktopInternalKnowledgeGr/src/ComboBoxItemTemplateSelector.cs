/*
 * Returns DropDownTemplate when the container lies inside a ComboBoxItem, which is an entry of the
 * open list, and returns SelectedTemplate everywhere else.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class ComboBoxItemTemplateSelector : DataTemplateSelector
  {
    public DataTemplate SelectedTemplate { get; set; }
    public DataTemplate DropDownTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item,
        DependencyObject container)
    {
      DependencyObject element = container;

      while (element != null)
      {
        // The walk starts at the container's parent, so a container that is itself a ComboBoxItem
        // is not matched.
        element = VisualTreeHelper.GetParent(element);
        if (element is ComboBoxItem)
          return DropDownTemplate;
      }
      return SelectedTemplate;
    }
  }
}
