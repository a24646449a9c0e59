/*
 * Selects every child of the element in context. For each child it finds the map layers matching
 * the child's class ID and selects the child's object ID in them, using the map's selection
 * combination method. The last argument is false for the first child and true for each later one.
 * A child with no matching layer shows a warning and stops the loop, leaving earlier selections in
 * place. COM failures show a warning.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  using System;
  using System.Runtime.InteropServices;

  using ArcGIS.Desktop.Framework.Threading.Tasks;
  using ArcGIS.Desktop.Internal.Framework.Controls;
  using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;

  internal class SelectAllNetworkElements : NetworkElementMenuButton
  {
    protected override async void OnClick()
    {
      if (NetElementInfo == null)
      {
        return;
      }

      var map = NetElementInfo.GetGeoMap();

      try
      {
        var firstElement = true;
        // The children are handled one at a time, each query and selection being awaited before
        // the next child starts.
        foreach (var child in NetElementInfo.ChildrenOfRoot)
        {
          var layerIndices = await NetworkAnalysisFacilityModule.Singleton.QueryLayersByClassIDAsync(
              map, child.ClassID);
          if (!NAFacilityUtil.IsEmpty(layerIndices))
          {
            await NetworkAnalysisFacilityModule.Singleton.SetSelectionAsync(map, child.Oid,
              layerIndices, NetworkAnalysisFacilityModule.MappingInternal.SelectionSettings.CombinationMethod, !firstElement);
          }
          else
          {
            new ErrorMessageDialog(Properties.Resources.Warning, Resources.Warning_NoMatchingLayer,
            MessageType.Warning).ShowDialog();
            return;
          }
          firstElement = false;
        }
      }
      catch (COMException ex)
      {
        new ErrorMessageDialog(Properties.Resources.Warning, ex.Message,
          MessageType.Warning).ShowDialog();
      }
    }
  }
}
