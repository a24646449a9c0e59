/*
 * Serves as the view model for an evaluate tab that shows a locate-suitability histogram in a
 * WebView2 browser. When a web view is assigned, it builds a script helper bound to this model and
 * that view. When the page finishes loading, it draws the histogram through that helper. It draws
 * only if the suitability dock pane can be found and its current evaluate tab is the locate
 * settlement histogram.
 */
using ArcGIS.Core.CIM;
using Microsoft.Web.WebView2.Core;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class LocateSuitabilityHistogramViewModel: SuitabilityEvaluateViewModel
    {
        /// <summary>
        /// Stays null until a non-null web view is assigned, and is handed as is to the histogram
        /// plot.
        /// </summary>
        public JSEvaluateHelper _jsHelper;
        public CIMChart _cimChart;
        private CoreWebView2 _locateSuitabilityHistogramWebBrowser;
        public override string Tag => "LSH";
        public override string Title => SaModelsResources.EvaluateHistogramTab;

        public CoreWebView2 LocateSuitabilityHistogramWebBrowser
        {
            get { return _locateSuitabilityHistogramWebBrowser; }
            set
            {
                SetProperty(ref _locateSuitabilityHistogramWebBrowser, value, () => LocateSuitabilityHistogramWebBrowser);
                if (value != null)
                {
                    // The JS helper is rebuilt for each new non-null web view; setting null drops
                    // the previous helper.
                    _jsHelper = new JSEvaluateHelper(this, value);
                }
                else
                {
                    _jsHelper = null;
                }
            }
        }
        internal void OnLoadStarted()
        {
        }

        internal void OnLoadCompleted()
        {
            // Plotting waits for page load because the chart is drawn through the web view's
            // helper.
            PlotLocateSuitabilityHistogram();
        }

        internal void PlotLocateSuitabilityHistogram()
        {
            SAModelsUtil saModelsUtil = new SAModelsUtil();
            SuitabilityDockPaneViewModel suitabilityPaneVM = saModelsUtil.GetSuitabilityPaneVM();
            if (suitabilityPaneVM == null)
                return;
            // Skips drawing when any other evaluate tab is current, so a load finishing in the
            // background draws nothing.
            if (suitabilityPaneVM.EvaluateCurrentTab != TabViewModel.TabType.LocateSettlementHist)
                return;

            EvaluateUtil evaluateUtil = new EvaluateUtil();
            // The evaluate type tells the shared histogram routine to plot locate-suitability
            // data.
            evaluateUtil.PlotEvaluateHistogram(_jsHelper, eEvaluateType.LocateSuitability);
        }
    }
}
