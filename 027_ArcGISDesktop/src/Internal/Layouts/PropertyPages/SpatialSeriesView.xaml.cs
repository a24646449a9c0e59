/*
 * Code-behind for the spatial series resource dictionary. When the expander named FieldsExpander
 * or ExtentExpander opens, it is brought into view using the extent CoreUtil.GetExtent returns for
 * "_mapSeriesPage". Expanders with other names are ignored.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  /// <summary>
  /// Interaction logic for SpatialSeriesView.xaml
  /// </summary>
  public partial class SpatialSeriesView : ResourceDictionary
  {
    public SpatialSeriesView()
    {
      InitializeComponent();
    }


    public void OnExpanderExpanded(object sender, RoutedEventArgs e)
    {
      var element = sender as Expander;
      if (element.Name == "FieldsExpander")
        element.BringIntoView(CoreUtil.GetExtent(element, "_mapSeriesPage"));
      else if (element.Name == "ExtentExpander")
        element.BringIntoView(CoreUtil.GetExtent(element, "_mapSeriesPage"));
    }
  }
}
