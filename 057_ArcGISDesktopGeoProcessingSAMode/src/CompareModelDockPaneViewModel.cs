using System.Collections.Generic;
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

        /// <summary>The comparison's panel parameters by name (SACompareUtil.GetPanelParameters); "Grouped" is the comparison's.</summary>
        internal readonly Dictionary<string, object> Panels = new Dictionary<string, object>() { { "Grouped", new GroupedComparisonParameters() } };

        /// <summary>The comparison map (the compare map under the name the comparison file saves).</summary>
        public Map ComparisonMapView => CompareMapView;

        /// <summary>The compare maps' left and right views, and their layers' URIs by compare layer id.</summary>
        internal EvaluateMapView CompareLeftMapView { get; set; }
        internal EvaluateMapView CompareRightMapView { get; set; }
        internal Dictionary<int, string> LeftViewCompareURIs { get; } = new Dictionary<int, string>();
        internal Dictionary<int, string> RightViewCompareURIs { get; } = new Dictionary<int, string>();

        /// <summary>The group layer of the comparison map that holds the models' and statistics' layers.</summary>
        public GroupLayer ComparisonModelLayer { get; set; }

        internal StatisticDifferenceInSuitViewModel StatisticDifferenceInSuitVM { get; } = new StatisticDifferenceInSuitViewModel();
        internal StatisticSimilarBetModelsViewModel StatisticSimilarBetModelsVM { get; } = new StatisticSimilarBetModelsViewModel();
        internal StatisticSimilarVsDiffViewModel StatisticSimilarVsDiffVM { get; } = new StatisticSimilarVsDiffViewModel();
        internal StatisticClusterOfDiffsViewModel StatisticClusterOfDiffsVM { get; } = new StatisticClusterOfDiffsViewModel();
        internal StatisticSimWithHighSuitViewModel StatisticSimWithHighSuitVM { get; } = new StatisticSimWithHighSuitViewModel();
        internal StatisticPctChangeInHighSuitViewModel StatisticPctChangeInHighSuitVM { get; } = new StatisticPctChangeInHighSuitViewModel();
        internal StatisticSimAndDiffWithHighSuitViewModel StatisticSimAndDiffWithHighSuitVM { get; } = new StatisticSimAndDiffWithHighSuitViewModel();
        internal StatisticSimWithLowSuitViewModel StatisticSimWithLowSuitVM { get; } = new StatisticSimWithLowSuitViewModel();
        internal StatisticSpatialAssocViewModel StatisticSpatialAssocVM { get; } = new StatisticSpatialAssocViewModel();
        internal StatisticChangeInSuitViewModel StatisticChangeInSuitVM { get; } = new StatisticChangeInSuitViewModel();
        internal StatisticRegionOverlapWithSuitViewModel StatisticRegionOverlapWithSuitVM { get; } = new StatisticRegionOverlapWithSuitViewModel();
        internal StatisticParametersInModelsViewModel StatisticParamsInModelsVM { get; } = new StatisticParametersInModelsViewModel();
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
