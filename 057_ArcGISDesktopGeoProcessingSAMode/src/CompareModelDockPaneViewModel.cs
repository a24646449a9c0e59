using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>The suitability models comparison dock pane: the compare map view the compare parameters panel shows and
    /// the compare parameters whose ribbon buttons the panel resets.</summary>
    internal class CompareModelDockPaneViewModel : DockPane
    {
        internal const string DockPaneId = "esri_geoprocessing_compareModelDockPane";

        private Map _compareMapView;
        private CompareParameters _compareParams;

        /// <summary>The map the comparison shows (its URI and name).</summary>
        public Map CompareMapView
        {
            get { return _compareMapView; }
            set { SetProperty(ref _compareMapView, value, () => CompareMapView); }
        }

        public CompareParameters CompareParams
        {
            get { return _compareParams; }
            set { SetProperty(ref _compareParams, value, () => CompareParams); }
        }
    }

    /// <summary>The comparison's parameters: the models compared (ModelInfo) and the ribbon's compare parameters button.</summary>
    internal class CompareParameters
    {
        /// <summary>The condition of the ribbon's compare parameters button: on while no compare parameters panel is open.</summary>
        internal const string CompareParamsEnableState = "esri_geoprocessing_compareparams_enable";

        /// <summary>One model of the comparison, as the overview parameters tab lists them.</summary>
        public class ModelInfo
        {
        }

        internal void SetRibbonCompareParamsButtonStates()
        {
            if (FrameworkApplication.Panes.OfType<CompareParamsPanelViewModel>().Any())
                FrameworkApplication.State.Deactivate(CompareParamsEnableState);
            else
                FrameworkApplication.State.Activate(CompareParamsEnableState);
        }
    }
}
