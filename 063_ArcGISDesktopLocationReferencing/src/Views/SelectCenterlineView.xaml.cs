/*
 * A dialog for choosing one object ID from a list. The OK button is enabled only while a list item
 * is selected. Selecting an ID flashes that feature on the active map view, using the view model's
 * LayerId. OK or a double-click closes the dialog with a true result. Cancel clears both the list
 * selection and the view model's SelectedOid before closing with a false result.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.LocationReferencing.ViewModels;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Mapping;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.LocationReferencing.Views
{
  /// <summary>
  /// Interaction logic for SelectCenterlineView.xaml
  /// </summary>
  internal partial class SelectCenterlineView : MetroWindow
  {
    public SelectCenterlineView()
    {
      InitializeComponent();
      DataContext = new SelectCenterlineViewModel();
    }

    public SelectCenterlineView(SelectCenterlineViewModel viewModel)
    {
      InitializeComponent();
      DataContext = viewModel;
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
      // In WPF, setting DialogResult on a window opened with ShowDialog also closes it.
      DialogResult = true;
    }
    
    private void OidsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      OkButton.IsEnabled = OidsList.SelectedIndex >= 0;

      if (OidsList.SelectedIndex >= 0 &&
          OidsList.SelectedItem != null)
      {
        // The unboxing cast requires the list items to be long values.
        var oid = (long) OidsList.SelectedItem;
        var selectViewModel = DataContext as SelectCenterlineViewModel;
        // Object IDs of zero or less and a negative LayerId are skipped, because no feature can be
        // looked up from them.
        if (oid > 0 &&
            selectViewModel != null &&
            selectViewModel.LayerId >= 0)
        {
          // highlight the currently selected feature in the list
          var layer = ExtendsLayer.GetLayer(MapUtilities.ActiveMap, selectViewModel.LayerId) as BasicFeatureLayer;
          var mapView = MapUtilities.ActiveMapView;
          if (layer != null && mapView != null)
          {
            var ids = new List<long> {oid};
            var dict = new Dictionary<BasicFeatureLayer, List<long>> {{layer, ids}};
            // This one-layer, one-ID selection set is built only to pass to FlashFeature.
            var selection = SelectionSet.FromDictionary(dict);
            MapUtilities.ActiveMapView.FlashFeature(selection);
          }
        }
      }
    }
    
    private void OidsList_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // A double-click that lands on no item is ignored, so the dialog never returns true without
      // a selection.
      if (OidsList.SelectedIndex < 0)
        return;

      DialogResult = true;
      Close();
    }
    
    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      // Clearing the index raises SelectionChanged, which disables OK; SelectedOid is then set to
      // -1 so callers see that nothing was chosen.
      OidsList.SelectedIndex = -1;
      var selectViewModel = DataContext as SelectCenterlineViewModel;
      if (selectViewModel != null)
      {
        selectViewModel.SelectedOid = -1;
      }

      DialogResult = false;
      Close();
    }
  }
}
