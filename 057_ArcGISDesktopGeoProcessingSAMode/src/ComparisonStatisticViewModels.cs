using System.Globalization;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>Base of the comparison dock pane's statistic view models: a statistic's parameters, whose defaults are
    /// the comparison's threshold defaults (normalized ones while the comparison is normalized).</summary>
    internal abstract class ComparisonStatisticViewModel : ViewModelBase
    {
        private bool _isDirty;

        public bool IsDirty => _isDirty;

        /// <summary>Marks the statistic as needing a new run.</summary>
        internal void SetStatisticDirty()
        {
            _isDirty = true;
        }

        protected static ComparisonModelsInfo Defaults(out bool normalized)
        {
            var gcp = new SACompareUtil().GetPanelParameters("Grouped") as GroupedComparisonParameters;
            normalized = gcp?.NormalizeCheckBox?.IsChecked == true;
            return gcp?.ComparisonInfo ?? new ComparisonModelsInfo();
        }

        protected static string Text(double value) => value.ToString(CultureInfo.CurrentCulture);

        protected void Reset()
        {
            _isDirty = false;
            NotifyPropertyChanged(string.Empty);
        }
    }

    internal class StatisticDifferenceInSuitViewModel : ComparisonStatisticViewModel
    {
        public string DifferenceMethodSelectedItem { get; set; } = SaModelsResources.SimParamDiffPctChange;
    }

    internal class StatisticSimilarBetModelsViewModel : ComparisonStatisticViewModel
    {
        public string SimThresholdMethodSelectedItem { get; set; }
        public string SimThreshTextValue { get; set; }

        internal void SetSimilarityParameterDefaults()
        {
            var info = Defaults(out bool norm);
            SimThresholdMethodSelectedItem = SaModelsResources.SimParamThreshByValues;
            SimThreshTextValue = Text(norm ? info.DefaultNormalizedSimilarityThresholdByValues : info.DefaultSimilarityThresholdByValues);
            Reset();
        }
    }

    internal class StatisticSimilarVsDiffViewModel : ComparisonStatisticViewModel
    {
        public string ThresholdSpecificSelectedItem { get; set; }
        public string SimilarityThresholdTextValue { get; set; }
        public string DifferenceThresholdTextValue { get; set; }

        internal void SetSimilarityVsDifferencesParameterDefaults()
        {
            var info = Defaults(out bool norm);
            ThresholdSpecificSelectedItem = SaModelsResources.SimParamThreshByValues;
            SimilarityThresholdTextValue = Text(norm ? info.DefaultNormalizedSimilarityThresholdByValues : info.DefaultSimilarityThresholdByValues);
            DifferenceThresholdTextValue = Text(norm ? info.DefaultNormalizedDifferenceThresholdByValues : info.DefaultDifferenceThresholdByValues);
            Reset();
        }
    }

    internal class StatisticClusterOfDiffsViewModel : ComparisonStatisticViewModel
    {
        public string ClustOfDiffsSelectedItem { get; set; }
        public string DistanceMethodSelectedItem { get; set; }
        public string DistanceBandText { get; set; }
        public string NumberOfNeighborsText { get; set; }
        public double PercentSamplingUsed { get; set; }

        internal void SetClusteringOfDiffsParameterDefaults()
        {
            var info = Defaults(out _);
            DistanceMethodSelectedItem = SaModelsResources.DistanceMethodEucOpt;
            PercentSamplingUsed = info.ClusteringPercentSamplingUpperLimit;
            Reset();
        }
    }

    internal class StatisticSimWithHighSuitViewModel : ComparisonStatisticViewModel
    {
        public string SimilarHSThreshSelectedItem { get; set; }
        public string SimilarityParamThreshTextValue { get; set; }
        public string HighSuitParamThreshTextValue { get; set; }

        internal void SetSimilarWithHighSuitParameterDefaults()
        {
            var info = Defaults(out bool norm);
            SimilarHSThreshSelectedItem = SaModelsResources.SimParamThreshByValues;
            SimilarityParamThreshTextValue = Text(norm ? info.DefaultNormalizedSimilarityThresholdByValues : info.DefaultSimilarityThresholdByValues);
            HighSuitParamThreshTextValue = Text(norm ? info.DefaultNormalizedHighSuitabilityThresholdByValues : info.DefaultHighSuitabilityThresholdByValues);
            Reset();
        }
    }

    internal class StatisticPctChangeInHighSuitViewModel : ComparisonStatisticViewModel
    {
        public string PctThresholdMethodSelectedItem { get; set; }
        public string HSThreshTextValue { get; set; }

        internal void SetPctDiffInHighSuitParameterDefaults()
        {
            var info = Defaults(out bool norm);
            PctThresholdMethodSelectedItem = SaModelsResources.SimParamThreshByValues;
            HSThreshTextValue = Text(norm ? info.DefaultNormalizedHighSuitabilityThresholdByValues : info.DefaultHighSuitabilityThresholdByValues);
            Reset();
        }
    }

    internal class StatisticSimAndDiffWithHighSuitViewModel : ComparisonStatisticViewModel
    {
        public string ThresholdSpecSelectedItem { get; set; }
        public string SimilarityThreshTextValue { get; set; }
        public string DifferenceThreshTextValue { get; set; }
        public string HighSuitabilityThreshTextValue { get; set; }
    }

    internal class StatisticSimWithLowSuitViewModel : ComparisonStatisticViewModel
    {
        public string SimilarLSThreshSelectedItem { get; set; }
        public string SimilarWithLSThreshTextValue { get; set; }
        public string LowSuitParamThreshTextValue { get; set; }

        internal void SetSimilarWithLowSuitParameterDefaults()
        {
            var info = Defaults(out bool norm);
            SimilarLSThreshSelectedItem = SaModelsResources.SimParamThreshByValues;
            SimilarWithLSThreshTextValue = Text(norm ? info.DefaultNormalizedSimilarityThresholdByValues : info.DefaultSimilarityThresholdByValues);
            LowSuitParamThreshTextValue = Text(norm ? info.DefaultNormalizedLowSuitabilityThresholdByValues : info.DefaultLowSuitabilityThresholdByValues);
            Reset();
        }
    }

    internal class StatisticSpatialAssocViewModel : ComparisonStatisticViewModel
    {
        public string NbrhoodTypeSelectedItem { get; set; }
        public string DistanceBandText { get; set; }
        public string NumberOfNbrsText { get; set; }
        public double PercentSamplingUsed { get; set; }

        internal void SetSpatialAssociationParameterDefaults()
        {
            var info = Defaults(out _);
            PercentSamplingUsed = info.SpatialAssocPercentSamplingUpperLimit;
            Reset();
        }
    }

    internal class StatisticChangeInSuitViewModel : ComparisonStatisticViewModel
    {
        public string NumClassesSelectedItem { get; set; }

        internal void SetChangeInSuitabilityParameterDefaults()
        {
            NumClassesSelectedItem = null;
            Reset();
        }
    }

    internal class StatisticRegionOverlapWithSuitViewModel : ComparisonStatisticViewModel
    {
        public string SimilarBetModelsSelectedItem { get; set; }
        public string HSThreshTextValue { get; set; }
        public string MSThreshTextValue { get; set; }

        internal void SetRegionOverlapWithSuitDefaults()
        {
            var info = Defaults(out bool norm);
            SimilarBetModelsSelectedItem = SaModelsResources.SimParamThreshByValues;
            HSThreshTextValue = Text(norm ? info.DefaultNormalizedHighSuitabilityThresholdByValues : info.DefaultHighSuitabilityThresholdByValues);
            MSThreshTextValue = Text(norm ? info.DefaultNormalizedMediumSuitabilityThresholdByValues : info.DefaultMediumSuitabilityThresholdByValues);
            Reset();
        }
    }
}
