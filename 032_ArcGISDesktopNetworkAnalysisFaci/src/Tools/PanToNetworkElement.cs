/*
 * Pans the active view to the element in context, through the module with a false zoom flag. It
 * then runs the flash command found by its plug-in ID and clears the element info. A class ID of
 * -1 shows the no-matching-layer warning. Info that fails IsValid, or a missing map, ends the
 * command silently. A COM failure shows a warning and skips the clearing.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  using System;
  using System.Runtime.InteropServices;
  using System.Windows.Input;

  using ArcGIS.Desktop.Framework;
  using ArcGIS.Desktop.Internal.Framework.Controls;

  internal class PanToNetworkElement : NetworkElementMenuButton
  {
    protected override async void OnClick()
    {
      if (NetElementInfo == null)
        return;
      if (NetElementInfo.ClassID == -1)
      {
        new ErrorMessageDialog(Properties.Resources.Warning, Properties.Resources.Warning_NoMatchingLayer,
          MessageType.Warning).ShowDialog();
        return;
      }

      var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      var map = NetElementInfo.GetGeoMap();
      if (NetElementInfo == null || !NetElementInfo.IsValid() || map == null)
        return;

      try
      {
        await NetworkAnalysisFacilityModule.Singleton.ZoomOrPanToAsync(map, mapView, false, NetElementInfo.ClassID,
          NetElementInfo.OID);
        // The flash runs before TerminateOnClick, while the module-level info that the flash
        // command may fall back to is still set.
        var flash = FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_Flash_NetworkElement", true) as ICommand;
        if (flash != null)
        {
          flash.Execute(null);
        }
        TerminateOnClick();
      }
      catch (COMException ex)
      {
        new ErrorMessageDialog(Properties.Resources.Warning, ex.Message,
          MessageType.Warning).ShowDialog();
      }
    }
  }
}
