/*
 * Code-behind for the map service view with two hyperlink handlers. One shows the map's
 * service-layer-ID setting through a shared utility. The other opens the properties dialog for the
 * layer or standalone table behind a clicked row, first opening the sharing pane's map if a
 * different map is active.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for MapServiceView.xaml
  /// </summary>
  internal partial class MapServiceView : System.Windows.Controls.UserControl
  {
    public MapServiceView()
    {
      InitializeComponent();
    }

    private async void Hyperlink_Click_MapProperty(object sender, RoutedEventArgs e)
    {
      await SharingUtilities.ShowMapUseServiceLayerIDs();
    }

    private async void Hyperlink_Click_LayerID(object sender, RoutedEventArgs e)
    {
      // The hyperlink's DataContext is expected to be the row's ServiceLayerItemViewModel; any
      // other context ends the handler.
      var vm = ((FrameworkContentElement)(sender as System.Windows.Documents.Hyperlink)).DataContext as ServiceLayerItemViewModel;
      if (vm == null)
        return;

      try
      {
        // The pane is looked up by its id; if it is not found or has another type, nothing
        // happens.
        var sharingPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
        if (sharingPane == null)
          return;

        // The map comes from the sharing pane's current map view, which need not be the active
        // one; a false result from OpenMap stops before any dialog.
        var mapUri = sharingPane.CurrentMapView.MapURI;
        //Only open the map if its different than the Active Map
        if (SharingModule.MappingInternal.ActiveMapView != null && SharingModule.MappingInternal.ActiveMapView.MapURI != mapUri)
          if (await SharingUtilities.OpenMap(mapUri, false) == false)
            return;

        //Show the Layer Properties dialog
        var editor = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
        // A layer takes precedence over a table; if neither is set, no dialog is shown, and any
        // exception is swallowed by the empty catch.
        if (vm.layer != null)
          await editor.ShowLayerProperties(new System.Collections.Generic.List<Layer> { vm.layer }, null, "", true);
        else if (vm.table != null)
          await editor.ShowStandaloneTableProperties(new System.Collections.Generic.List<StandaloneTable> { vm.table }, null, "");
      }
      catch (Exception) { }
    }
  }
}
