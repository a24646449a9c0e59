using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SuitabilityDockPaneViewModel
    {
        /// <summary>
        /// The evaluate panel's tab shown: the locate page's suitability histogram when its suitability tab strip shows the
        /// histogram tab (by its header, LocateSuitabilityHistogramViewModel.Title); none (0) otherwise.
        /// </summary>
        internal TabViewModel.TabType EvaluateCurrentTab =>
            EvaluatePane?.EvaluateLocate?.ActiveLocateSuitabilityTab is EvaluateLocateViewModel.header_locate_suit tab && tab.Text == SaModelsResources.EvaluateHistogramTab
                ? TabViewModel.TabType.LocateSettlementHist : 0;

        /// <summary>The evaluate left map's view (its map; none until the evaluate views are made).</summary>
        internal EvaluateMapView EvaluateLeftMapView { get; set; }

        /// <summary>The evaluate right map's view (its map; none until the evaluate views are made).</summary>
        internal EvaluateMapView EvaluateRightMapView { get; set; }

        /// <summary>The URI of the layer each evaluate view zooms to, by the view's container group id.</summary>
        internal System.Collections.Generic.Dictionary<int, string> LeftViewEvaluateURIs { get; set; } = new System.Collections.Generic.Dictionary<int, string>();
        internal System.Collections.Generic.Dictionary<int, string> RightViewEvaluateURIs { get; set; } = new System.Collections.Generic.Dictionary<int, string>();

        /// <summary>The suitability environments' controls (the environments tab's items) whose values a run takes.</summary>
        internal System.Collections.ObjectModel.ObservableCollection<SAEnvironments.SuitabilityPaneEnvironmentsViewModel.suitabilityFilteredItem> SuitEnvItems { get; set; }

        /// <summary>Set while the evaluate windows are being closed, so that they are not moved back meanwhile.</summary>
        internal bool ClosingEvaluateWindows { get; set; }

        /// <summary>The names of the evaluate maps' layers: the validate page's left layer is the one its left view shows.</summary>
        internal EvaluateMapLayerNames EvaluateLayerNames => new EvaluateMapLayerNames
        {
            ValidateLeftMapLayerName = EvaluatePane?.EvaluateValidate?.LeftView?.LayerView?.Name
        };
    }

    /// <summary>An evaluate map view: the map it shows.</summary>
    internal class EvaluateMapView
    {
        public ArcGIS.Desktop.Mapping.Map ViewMap { get; set; }

        /// <summary>The view's name (its map's).</summary>
        public string Name { get; set; }

        /// <summary>The docking window the view opened in; null until opened and once closed.</summary>
        public QuaneniaSoftware.Windows.Controls.Docking.DocumentWindow ViewWindow { get; set; }

        /// <summary>The definitions (CIM XML) of the layers of the group the view keeps.</summary>
        public System.Collections.Generic.List<string> LayerDefs { get; set; }
    }

    /// <summary>The names of the evaluate maps' layers.</summary>
    internal class EvaluateMapLayerNames
    {
        public string ValidateLeftMapLayerName { get; set; }
    }
}
