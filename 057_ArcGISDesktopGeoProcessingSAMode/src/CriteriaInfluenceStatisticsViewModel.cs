/*
 * Shows min, max, mean and standard deviation for the criteria-influence row chosen in the
 * evaluate pane. ShowCriteriaInfluenceStatistics finds the pane's view model through SAModelsUtil
 * and reads its CriteriaInfluenceRow. It writes rounded copies into the backing fields, then
 * raises a change notification for each bound property. If any piece is missing or any value is
 * NaN, it returns early and the previous display stays as it was.
 */
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using System;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class CriteriaInfluenceStatisticsViewModel : SuitabilityEvaluateViewModel
    {

        /// <summary>
        /// These fields keep the last values that were shown, because an early return in
        /// ShowCriteriaInfluenceStatistics does not clear them.
        /// </summary>
        private String _criteriaInfluenceStatsTitle;
        private double _criteriaInfluenceStatsMin;
        private double _criteriaInfluenceStatsMax;
        private double _criteriaInfluenceStatsMean;
        private double _criteriaInfluenceStatsStdv;


        public override string Tag => "IS";

        public override string Title => SaModelsResources.EvaluateStatisticsTab;

        #region Criteria Influence Statistics
        public string CriteriaInfluenceStatsTitle
        {
            get => _criteriaInfluenceStatsTitle;
            set => SetProperty(ref _criteriaInfluenceStatsTitle, value, () => CriteriaInfluenceStatsTitle);
        }

        public double CriteriaInfluenceStatsMin
        {
            get => _criteriaInfluenceStatsMin;
            set => SetProperty(ref _criteriaInfluenceStatsMin, value, () => CriteriaInfluenceStatsMin);
        }

        public double CriteriaInfluenceStatsMax
        {
            get => _criteriaInfluenceStatsMax;
            set => SetProperty(ref _criteriaInfluenceStatsMax, value, () => CriteriaInfluenceStatsMax);
        }

        public double CriteriaInfluenceStatsMean
        {
            get => _criteriaInfluenceStatsMean;
            set => SetProperty(ref _criteriaInfluenceStatsMean, value, () => CriteriaInfluenceStatsMean);
        }

        public double CriteriaInfluenceStatsStdv
        {
            get => _criteriaInfluenceStatsStdv;
            set => SetProperty(ref _criteriaInfluenceStatsStdv, value, () => CriteriaInfluenceStatsStdv);
        }

        #endregion

        #region Public Method
        /// <summary>
        /// Each guard below returns without touching the fields: a null pane view model, null
        /// EvaluateCriteria, or a null CriteriaInfluenceRow.
        /// </summary>
        internal void ShowCriteriaInfluenceStatistics()
        {
            SAModelsUtil saUtil = new SAModelsUtil();
            EvaluatePanelViewModel evVM = saUtil.GetSuitabilityEvaluatePaneVM();

            if (evVM is null)
                return;

            if (evVM.EvaluateCriteria is null)
                return;

            EvaluateCriteriaViewModel.CriteriaInfluenceInfo cii = null;
            if (evVM.EvaluateCriteria is not null)
                cii = evVM.EvaluateCriteria.CriteriaInfluenceRow;

            if (cii is null)
                return;

            // All four values must be real numbers. A single NaN skips the update entirely, so no
            // partial set of statistics is ever shown.
            if (Double.IsNaN(cii.Min) || Double.IsNaN(cii.Max) || Double.IsNaN(cii.Mean) || Double.IsNaN(cii.Stdv))
                return;

            // The title is the localized prefix joined directly to the selected statistic's name.
            // Fields are assigned first and notifications follow, one per property.
            _criteriaInfluenceStatsTitle = SaModelsResources.StatisticsFor + evVM.EvaluateCriteria.CriteriaInfluenceStatisticSelectedItem.StatisticName;
            NotifyPropertyChanged(() => CriteriaInfluenceStatsTitle);

            // Rounding keeps six decimals, for example 0.123456789 becomes 0.123457. The default
            // Math.Round settles exact midpoints toward the even digit.
            _criteriaInfluenceStatsMin = Math.Round(cii.Min, 6);
            NotifyPropertyChanged(() => CriteriaInfluenceStatsMin);

            _criteriaInfluenceStatsMax = Math.Round(cii.Max, 6);
            NotifyPropertyChanged(() => CriteriaInfluenceStatsMax);

            _criteriaInfluenceStatsMean = Math.Round(cii.Mean, 6);
            NotifyPropertyChanged(() => CriteriaInfluenceStatsMean);

            _criteriaInfluenceStatsStdv = Math.Round(cii.Stdv, 6);
            NotifyPropertyChanged(() => CriteriaInfluenceStatsStdv);
        }

        #endregion



    }
}
