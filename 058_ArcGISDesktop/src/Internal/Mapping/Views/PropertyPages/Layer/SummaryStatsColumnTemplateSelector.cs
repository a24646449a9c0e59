/*
 * Chooses a DataGrid cell template for a summary-statistics field: read-only rows get the
 * feature-table template and all other rows the user-added template.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  public class SummaryStatsColumnTemplateSelector : DataTemplateSelector
  {
    public DataTemplate FromFeatureTableTemplate
    {
      get;
      set;
    }

    public DataTemplate UserAddedTemplate
    {
      get;
      set;
    }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // The row comes from the data context of the DataGridCell that parents the ContentPresenter,
      // not from item. Another context type makes the method return null.
      AggregateFieldItemViewModel fieldItem = ((FrameworkElement)((container as ContentPresenter).Parent as DataGridCell)).DataContext as AggregateFieldItemViewModel;

      if (fieldItem == null)
        return null;

      if (fieldItem.IsReadOnly)
        return FromFeatureTableTemplate;
      else
        return UserAddedTemplate;
    }
  }
}
