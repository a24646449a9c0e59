/*
 * Draws a criteria-validation statistical plot into a WebView2 page once it has loaded, but only
 * for point observations that have a statistic row selected. As in the histogram tab, the browser
 * setter binds a JSEvaluateHelper and OnLoadCompleted triggers plotting. The plot method looks up
 * the evaluate pane view model and checks the observation feature type and the row. It then lets
 * the row's PlotType choose among the scatter, bar-chart and box-plot calls on EvaluateUtil.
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
    /// Shares the SuitabilityEvaluateViewModel base with the histogram tab and differs in its tag,
    /// its title and the plots it draws.
    /// </summary>
    internal class ValidateCriteriaStatisticalPlotViewModel : SuitabilityEvaluateViewModel
    {
        public JSEvaluateHelper _jsHelper;
        public CIMChart _cimChart;

        private CoreWebView2 _validateCriteriaStatisticalPlotWebBrowser;

        #region Properties
        public override string Tag
        {
            get { return "VCSP"; }
        }

        public override string Title
        {
            get { return SaModelsResources.EvaluateStatisticalPlotTab; }
        }

        public CoreWebView2 ValidateCriteriaStatisticalPlotWebBrowser
        {
            get
            {
                return this._validateCriteriaStatisticalPlotWebBrowser;
            }
            set
            {
                this.SetProperty(ref _validateCriteriaStatisticalPlotWebBrowser, value, () => ValidateCriteriaStatisticalPlotWebBrowser);
                // A new helper is bound to each non-null browser; a null value drops the previous
                // helper, so plots do not target the old instance.
                _jsHelper = (value != null) ? new JSEvaluateHelper(this, value) : null;
            }
        }
        #endregion


        internal void OnLoadStarted()
        {
        }

        /// <summary>
        /// Plotting runs only from here once the page reports its load is complete.
        /// </summary>
        internal void OnLoadCompleted()
        {
            PlotValidateCriteriaStatisticalPlot();
        }

        /// <summary>
        /// Nothing is drawn when the observations are not points, when no statistic row is
        /// selected, or when the row's plot type is none of the three handled ones; in those cases
        /// the helper is never used.
        /// </summary>
        internal void PlotValidateCriteriaStatisticalPlot()
        {
            SAModelsUtil util = new SAModelsUtil();
            EvaluatePanelViewModel evalPaneVM = util.GetSuitabilityEvaluatePaneVM();

            bool eValidatePoints = false;
            if (evalPaneVM != null && evalPaneVM.EvaluateValidate != null)
                eValidatePoints = evalPaneVM.EvaluateValidate.GetFeatureType(evalPaneVM.EvaluateValidate.ValidateCriteriaObservations) == EvaluateValidateViewModel.eValidateType.ePoint;

            //only plot statistical plot if all conditions met
            if (evalPaneVM != null && evalPaneVM.EvaluateValidate != null && eValidatePoints && evalPaneVM.EvaluateValidate.ValidateCriteriaStatisticRow != null)
            {
                // Example: point observations with a row whose PlotType is BoxPlot skip the
                // scatter and bar-chart branches and reach the box-plot call.
                EvaluateUtil evaluteUtil = new EvaluateUtil();

                //scatterplot
                if (evalPaneVM.EvaluateValidate.ValidateCriteriaStatisticRow.PlotType == ePlotType.ScatterPlot)
                    evaluteUtil.PlotEvaluateScatterStatistics(_jsHelper, eEvaluateType.ValidateCriteria);

                //barchart
                else if (evalPaneVM.EvaluateValidate.ValidateCriteriaStatisticRow.PlotType == ePlotType.BarChart)
                    evaluteUtil.PlotEvaluateBarChartStatistics(_jsHelper, eEvaluateType.ValidateCriteria);

                //boxplot
                else if (evalPaneVM.EvaluateValidate.ValidateCriteriaStatisticRow.PlotType == ePlotType.BoxPlot)
                    evaluteUtil.PlotEvaluateBoxPlotStatistics(_jsHelper, eEvaluateType.ValidateCriteria);
            }
        }
    }
}
