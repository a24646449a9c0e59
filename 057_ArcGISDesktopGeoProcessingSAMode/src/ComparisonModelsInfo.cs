/*
 * Holds values for the whole comparison in plain settable properties. These cover connection
 * strings and colorizer XML for the mean and percent-difference outputs and their normalized
 * forms, a row count and a column count, sampling limits, summary statistics and default
 * thresholds. No property has logic behind it, so strings start as null and numbers start as 0
 * until the caller sets them.
 */
namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    public class ComparisonModelsInfo
    {
        /// <summary>
        /// Each connection string has a separate Saved counterpart. Nothing here copies one to the
        /// other, so the caller decides when the saved value changes.
        /// </summary>
        public string MeanConnect { get; set; }
        public string MeanConnectSaved { get; set; }
        public string MeanColorizerXML { get; set; }
        public string PercentDiffConnect { get; set; }
        public string PercentDiffConnectSaved { get; set; }
        public string NormalizedMeanConnect { get; set; }
        public string NormalizedMeanConnectSaved { get; set; }
        public string NormalizedMeanColorizerXML { get; set; }
        public string NormalizedPercentDiffConnect { get; set; }
        public string NormalizedPercentDiffConnectSaved { get; set; }

        /// <summary>
        /// The two counts are stored on their own and are not checked against each other or against
        /// any data.
        /// </summary>
        public int PercentDifferenceRowCount { get; set; }
        public int PercentDifferenceColCount { get; set; }

        /// <summary>
        /// Each lower and upper limit pair is independent, and nothing here stops the lower value
        /// from exceeding the upper one.
        /// </summary>
        public double ClusteringPercentSamplingLowerLimit { get; set; }
        public double ClusteringPercentSamplingUpperLimit { get; set; }

        public double SpatialAssocPercentSamplingLowerLimit { get; set; }
        public double SpatialAssocPercentSamplingUpperLimit { get; set; }

        /// <summary>
        /// There are four groups of four statistics: min, max, mean and standard deviation for the
        /// mean, the normalized mean, the percent difference and the normalized percent difference.
        /// </summary>
        public double MeanStatsMin { get; set; }
        public double MeanStatsMax { get; set; }
        public double MeanStatsMean { get; set; }
        public double MeanStatsStdv { get; set; }
        public double NormalizedMeanStatsMin { get; set; }
        public double NormalizedMeanStatsMax { get; set; }
        public double NormalizedMeanStatsMean { get; set; }
        public double NormalizedMeanStatsStdv { get; set; }
        public double PercentDifferenceStatsMin { get; set; }
        public double PercentDifferenceStatsMax { get; set; }
        public double PercentDifferenceStatsMean { get; set; }
        public double PercentDifferenceStatsStdv { get; set; }
        public double NormalizedPercentDifferenceStatsMin { get; set; }
        public double NormalizedPercentDifferenceStatsMax { get; set; }
        public double NormalizedPercentDifferenceStatsMean { get; set; }
        public double NormalizedPercentDifferenceStatsStdv { get; set; }

        /// <summary>
        /// Each default threshold has a normalized twin, and the two sets are stored separately
        /// rather than derived from one another.
        /// </summary>
        public double DefaultSuitabilityThreshold { get; set; }
        public double DefaultNormalizedSuitabilityThreshold { get; set; }

        public double DefaultSimilarityThresholdByValues { get; set; }
        public double DefaultDifferenceThresholdByValues { get; set; }
        public double DefaultHighSuitabilityThresholdByValues { get; set; }
        public double DefaultLowSuitabilityThresholdByValues { get; set; }
        public double DefaultMediumSuitabilityThresholdByValues { get; set; }

        public double DefaultNormalizedSimilarityThresholdByValues { get; set; }
        public double DefaultNormalizedDifferenceThresholdByValues { get; set; }
        public double DefaultNormalizedHighSuitabilityThresholdByValues { get; set; }
        public double DefaultNormalizedLowSuitabilityThresholdByValues { get; set; }
        public double DefaultNormalizedMediumSuitabilityThresholdByValues { get; set; }
    }
}
