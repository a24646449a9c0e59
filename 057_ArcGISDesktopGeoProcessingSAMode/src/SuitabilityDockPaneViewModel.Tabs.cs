using System.Linq;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SuitabilityDockPaneViewModel
    {
        /// <summary>The state raised while the pane shows only the progress of a service run (no file gives its id: made as the part's other state ids).</summary>
        internal const string ProgressOnlyTabOpenState = "esri_geoprocessing_suitability_progressonly_tabopen";

        private object _activePanel;

        /// <summary>The panel the pane shows (one of Panels).</summary>
        internal object ActivePanel
        {
            get { return _activePanel; }
            set { SetProperty(ref _activePanel, value, () => ActivePanel); }
        }

        /// <summary>Shows the panel whose tab text is tabName; the pane keeps its panel when none has that text.</summary>
        internal void ActivateTab(string tabName)
        {
            var panel = Panels.Values.OfType<SuitabilityBase>().FirstOrDefault(p => p.Title == tabName);
            if (panel != null)
                ActivePanel = panel;
        }

        /// <summary>Shows the transform panel ("Transform").</summary>
        internal void ShowSuitabilityTransformPane()
        {
            if (Panels.TryGetValue("Transform", out var panel))
                ActivePanel = panel;
        }

        /// <summary>While an image service's suitability is made again, the pane shows only its progress.</summary>
        internal void SetProgressOnlyTabOpenState()
        {
            FrameworkApplication.State.Activate(ProgressOnlyTabOpenState);
        }
    }
}
