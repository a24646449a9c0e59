/*
 * Draws a criteria-validation histogram into a WebView2 page once that page has loaded. Setting
 * the browser property binds a JSEvaluateHelper to it. OnLoadCompleted then calls the plot method,
 * which reads the suitability evaluate pane view model to learn whether the validation
 * observations are points. It hands the helper to EvaluateUtil for the matching histogram. The
 * browser must be set before loading completes, or the helper passed on is null.
 */
using System.Windows;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;

using Newtonsoft.Json;
using Microsoft.Web.WebView2.Core;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Holds the plotting state for one histogram tab; the public helper field is replaced each
    /// time the browser property changes.
    /// </summary>
    internal class ValidateCriteriaHistogramViewModel : SuitabilityEvaluateViewModel
    {
        public JSEvaluateHelper _jsHelper;
        public CIMChart _cimChart;

        private CoreWebView2 _validateCriteriaHistogramWebBrowser;

        #region Properties
        public override string Tag
        {
            get { return "VCH"; }
        }

        public override string Title
        {
            get
            {
                return SaModelsResources.EvaluateHistogramTab;
            }
        }

        public CoreWebView2 ValidateCriteriaHistogramWebBrowser
        {
            get
            {
                return this._validateCriteriaHistogramWebBrowser;
            }
            set
            {
                this.SetProperty(ref _validateCriteriaHistogramWebBrowser, value, () => ValidateCriteriaHistogramWebBrowser);
                // A new helper is bound to each non-null browser, so plots go to the current
                // instance; a null value drops the previous helper.
                _jsHelper = (value != null) ? new JSEvaluateHelper(this, value) : null;
            }
        }
        #endregion


        internal void OnLoadStarted()
        {
        }

        /// <summary>
        /// Each call redraws the histogram from the pane's current validation settings.
        /// </summary>
        internal void OnLoadCompleted()
        {
            PlotValidateCriteriaHistogram();
        }

        internal void PlotValidateCriteriaHistogram()
        {
            SAModelsUtil util = new SAModelsUtil();
            EvaluatePanelViewModel evalPaneVM = util.GetSuitabilityEvaluatePaneVM();

            // Stays false, so the area histogram is chosen, when the pane or its validate view
            // model is missing, or when the observations have any feature type other than ePoint.
            bool eValidatePoints = false;
            if (evalPaneVM != null && evalPaneVM.EvaluateValidate != null)
                if (evalPaneVM.EvaluateValidate.GetFeatureType(evalPaneVM.EvaluateValidate.ValidateCriteriaObservations) == EvaluateValidateViewModel.eValidateType.ePoint)
                    eValidatePoints = true;

            // Both branches pass ValidateCriteria and the same helper; only the point check
            // decides which EvaluateUtil call draws the histogram.
            EvaluateUtil evaluteUtil = new EvaluateUtil();
            //validate with point observations
            if (eValidatePoints)
                evaluteUtil.PlotEvaluateHistogramForPoints(_jsHelper, eEvaluateType.ValidateCriteria);

            //validate with area observations
            else
                evaluteUtil.PlotEvaluateHistogram(_jsHelper, eEvaluateType.ValidateCriteria);
        }
    }
}
