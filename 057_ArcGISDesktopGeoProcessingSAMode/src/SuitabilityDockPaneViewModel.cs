using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// The suitability modeler's dock pane ("esri_geoprocessing_suitabilityDockPane"): it holds the model's panels,
    /// among them the evaluate panel while a model is evaluated (none otherwise).
    /// </summary>
    internal partial class SuitabilityDockPaneViewModel : DockPane
    {
        internal const string DockPaneId = "esri_geoprocessing_suitabilityDockPane";

        private EvaluatePanelViewModel _evaluatePane;

        /// <summary>The pane's panels by name ("Control", "Suitability", "Transform", "Locate", ...), as SAModelsUtil.GetPanelParameters finds them.</summary>
        internal readonly System.Collections.Generic.Dictionary<string, object> Panels = new System.Collections.Generic.Dictionary<string, object>();

        internal EvaluatePanelViewModel EvaluatePane
        {
            get { return _evaluatePane; }
            set { SetProperty(ref _evaluatePane, value, () => EvaluatePane); }
        }

        /// <summary>Whether a portal is signed on to: only then can the model run as web imagery.</summary>
        internal bool IsSignedOnToPortal => ArcGIS.Desktop.Core.ArcGISPortalManager.Current.GetActivePortal()?.IsSignedOn() == true;

        /// <summary>Set while the modeler removes layers itself, so that the map's layer removal is not taken as the user's.</summary>
        internal bool IgnoreRemove { get; set; }

        /// <summary>The criteria whose layers could not be found or made when the model was opened.</summary>
        internal System.Collections.ObjectModel.ObservableCollection<SuitabilityParameters.SuitabilityRow> BrokenCriteriaRows { get; } =
            new System.Collections.ObjectModel.ObservableCollection<SuitabilityParameters.SuitabilityRow>();
    }

    /// <summary>The dock pane that shares a suitability model ("esri_geoprocessing_suitabilitySharePane").</summary>
    internal class SuitabilitySharePaneViewModel : DockPane
    {
        internal const string DockPaneId = "esri_geoprocessing_suitabilitySharePane";
    }

    /// <summary>The suitability dock pane's evaluate panel (its tabs' charts read it).</summary>
    internal class EvaluatePanelViewModel : EvaluatePanel
    {
        /// <summary>The panel's pages; each is null until the page is made.</summary>
        internal EvaluateOverviewViewModel EvaluateOverview { get; set; }
        internal EvaluateCriteriaViewModel EvaluateCriteria { get; set; }
        internal EvaluateSummarizeViewModel EvaluateSummarize { get; set; }
        internal EvaluateValidateViewModel EvaluateValidate { get; set; }
        internal EvaluateLocateViewModel EvaluateLocate { get; set; }

        /// <summary>Closes the panel: the suitability dock pane no longer shows it.</summary>
        internal void Close()
        {
            var sdvm = new SAModelsUtil().GetSuitabilityPaneVM();
            if (sdvm != null && sdvm.EvaluatePane == this)
                sdvm.EvaluatePane = null;
        }
    }
}
