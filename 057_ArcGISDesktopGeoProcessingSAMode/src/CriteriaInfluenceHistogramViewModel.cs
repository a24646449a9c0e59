/*
 * Shows the criteria-influence histogram tab in a WebView2 browser. Assigning the browser builds a
 * JSEvaluateHelper around it. When the page finishes loading, the histogram is drawn through
 * EvaluateUtil with the CriteriaInfluence evaluate type. Plotting uses whatever helper exists at
 * that moment, so the browser is expected to be assigned before loading completes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using Microsoft.Web.WebView2.Core;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class CriteriaInfluenceHistogramViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag => "IH";

        public override string Title => SaModelsResources.EvaluateHistogramTab;

        public JSEvaluateHelper _jsHelper;
        public CIMChart _cimChart;
        
        private CoreWebView2 _influenceHistogramWebBrowser;
        public CoreWebView2 CriteriaInfluenceHistogramWebBrowser
        {
            get => _influenceHistogramWebBrowser
                ;
            set
            {
                SetProperty(ref _influenceHistogramWebBrowser
                    , value, () => CriteriaInfluenceHistogramWebBrowser);
                // Only a non-null browser gets a helper. Assigning null drops the previous
                // _jsHelper.
                if (value is not null)
                    _jsHelper = new JSEvaluateHelper(this, value);
                else
                    _jsHelper = null;
            }
        }
        #region WebBrowser events

        internal void OnLoadStarted()
        {

        }

        /// <summary>
        /// The histogram is plotted only after the page has loaded, so the script side is ready to
        /// receive the data.
        /// </summary>
        internal void OnLoadCompleted()
        {
            PlotCriteriaInfluenceHistogram();
        }


        #endregion

        /// <summary>
        /// A new EvaluateUtil is created on each call. It receives the current _jsHelper, which
        /// stays null until a non-null browser has been assigned.
        /// </summary>
        internal void PlotCriteriaInfluenceHistogram()
        {
            EvaluateUtil eUtility = new EvaluateUtil();
            eUtility.PlotEvaluateHistogram(_jsHelper, eEvaluateType.CriteriaInfluence);
        }
    }
}
