/*
 * A context-menu button that zooms or pans the active map view to the network element in
 * NetElementInfo, then runs the flash command and ends the click. An element whose class ID is -1
 * produces a warning dialog instead of navigation. A COM failure during the zoom is shown in a
 * warning dialog rather than propagated.
 */
using ArcGIS.Desktop.NetworkAnalysis.Facility;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Std = System.Windows.Input;
using Int = ArcGIS.Desktop.Internal.Mapping;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  class ZoomToNetworkElement : NetworkElementMenuButton
  {
    /// <summary>
    /// Checks run in order: with no element info the method returns silently, a class ID of -1
    /// warns the user, and an invalid element or a missing map returns silently before any
    /// navigation.
    /// </summary>
    protected override async void OnClick()
    {
      if (this.NetElementInfo == null)
        return;
      if (this.NetElementInfo.ClassID == -1) // could not find layer
      {
        new ErrorMessageDialog(Resources.Warning, Resources.Warning_NoMatchingLayer, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning).ShowDialog();
        return;
      }

      var map = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      var geoMap = this.NetElementInfo.GetGeoMap();
      if (this.NetElementInfo == null || !this.NetElementInfo.IsValid() || geoMap == null)
        return;

      try
      {
        await NetworkAnalysisFacilityModule.Singleton.ZoomOrPanToAsync(geoMap, map, isFlash: true, this.NetElementInfo.ClassID, this.NetElementInfo.OID, Progressor.None);
        // The flash command is looked up by its ID on each click and runs only if the lookup
        // yields an ICommand; otherwise it is skipped without an error.
        Std.ICommand flashNetworkElement = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_Flash_NetworkElement", true) as Std.ICommand;
        if (flashNetworkElement != null)
          flashNetworkElement.Execute(null);
        // Reached only after the zoom succeeds, so after a COM failure this termination step does
        // not run.
        TerminateOnClick();
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        new ErrorMessageDialog(Resources.Warning, "NetworkAnaysis_FacilityService::ZoomToNetworkElement Error: " + ex.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning).ShowDialog();
      }
    }
  }
}
