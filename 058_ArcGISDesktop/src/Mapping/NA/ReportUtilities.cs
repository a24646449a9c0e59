using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using InternalNAClassType = ArcGIS.Desktop.Internal.Mapping.NAClassType;

namespace ArcGIS.Desktop.Mapping.NA
{
    /// <summary>
    /// The reports that the network analysis layers hand to the reports part.
    /// </summary>
    internal static class ReportUtilities
    {
        /// <summary>The reports' new report command; its wizard takes its source from the layer selected in the contents.</summary>
        private const string NewReportCommandID = "esri_reports_projectContainer_NewReport";

        /// <summary>
        /// A report of a route analysis layer's routes: the layer's Routes sublayer is selected in the
        /// active map's contents and the new report command opens on it. Nothing happens for no layer,
        /// a layer without routes or no active map view.
        /// </summary>
        internal static void CreateRouteReport(NetworkAnalystLayer naLayer)
        {
            if (naLayer == null)
                return;
            var routes = ((IInternalNetworkAnalystLayer)naLayer).FindSubDataLayer(InternalNAClassType.RTE_Routes) as Layer;
            var mapView = MapView.Active;
            if (routes == null || mapView == null)
                return;
            mapView.SelectLayers(new[] { routes });
            if (FrameworkApplication.GetPlugInWrapper(NewReportCommandID) is ICommand command && command.CanExecute(null))
                command.Execute(null);
        }
    }
}
