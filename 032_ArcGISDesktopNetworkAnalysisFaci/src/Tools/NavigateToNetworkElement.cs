/*
 * Shows the connectivity of the element in context. It asks the module for the element's
 * properties as XML, turns each non-empty nested property set into a NetworkElement model, and
 * loads the list into the connectivity info pane's view model. The base layer path is the utility
 * network layer path, or the trace network layer path when that is empty. A missing view, map,
 * result or pane ends the command without a message. COM failures are shown as warnings.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.NetworkAnalysis.Facility.ViewModels;
using ServiceContracts;
using Polyline = ArcGIS.Core.Geometry.Polyline;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class NavigateToNetworkElement: NetworkElementMenuButton
  {
    protected override async void OnClick()
    {
      // An element whose source ID is 1 gets the no-matching-layer warning and is not queried.
      if (NetElementInfo.SourceID == 1)
      {
        new ErrorMessageDialog(Properties.Resources.Warning, Properties.Resources.Warning_NoMatchingLayer,
          MessageType.Warning).ShowDialog();
        return;
      }

      var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      var map = NAFacilityUtil.GetMap(mapView);
      if (mapView == null || map == null)
        return;

      // The trace network path is used only when the utility network path is null or empty.
      var baseNetworkLayerPath = NetworkAnalysisFacilityModule.Singleton.GetUtilityNetworkLayerPath(map);
      if (string.IsNullOrEmpty(baseNetworkLayerPath))
        baseNetworkLayerPath = NetworkAnalysisFacilityModule.Singleton.GetTraceNetworkLayerPath(map);
      try
      {
        var propertiesStr = await NetworkAnalysisFacilityModule.Singleton.QuerySingleNetworkElementInfoAsync(
            mapView, baseNetworkLayerPath, NetElementInfo.ClassID, NetElementInfo.OID);
        if (string.IsNullOrEmpty(propertiesStr))
          return;

        var pane = FrameworkApplication.DockPaneManager.Find(
            "esri_networkanalysis_utility_ConnectivityInfo_Pane") ;
        if (pane == null)
          return;

        // A pane that is not the connectivity view model ends the command silently.
        var networkElement = pane as ConnectivityInfoPaneViewModel;
        if (networkElement == null)
          return;

        var networkElems = new Collection<Models.NetworkElement>();
        var properties = XmlUtil.DeserializeXML<PropertySet>(propertiesStr, false);
        if (properties != null)
        {
          // Each top-level property is expected to hold a nested property set, and one with an
          // empty property array produces no element.
          foreach (PropertySetProperty property in NAFacilityUtil.Safe(properties.PropertyArray))
          {
            var cimPropObj = property.Value as PropertySet;
            if (!NAFacilityUtil.IsEmpty(cimPropObj.PropertyArray))
            {
              var element = new Models.NetworkElement(cimPropObj, ((IInternalMap)map).ID, baseNetworkLayerPath);
              networkElems.Add(element);
            }
          }
        }
        // The pane is initialized even when the XML gave no properties, and then it gets an empty
        // collection.
        await networkElement.InitializeAsync(networkElems, map ,baseNetworkLayerPath);
      }
      catch (COMException ex)
      {
        // COM failures are reported to the user with the original detail.
        new ErrorMessageDialog(Properties.Resources.Warning, ex.Message,
          MessageType.Warning).ShowDialog();
      }
    }
  }
}
