namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Which color ramp a suitability or evaluate raster is drawn with.
    /// </summary>
    internal enum eRampType
    {
        Original,
        Suitability,
        Suitable,
        EvaluateStat,
        EvaluateStat_FromMean,
        ComparisonStat
    }

    /// <summary>
    /// The kind of raster layer a suitability model adds to its map.
    /// </summary>
    internal enum eSuitabilityLayerType
    {
        Invalid,
        Criterion,
        CriterionClasses,
        CriterionUnique,
        Transform,
        ContinuousTransform,
        RangeTransform,
        UniqueTransform,
        SuitabilityMap,
        SuitableLocations,
        StatisticGeneral,
        StatisticFromMean
    }

    /// <summary>
    /// The evaluate pane's tabs, each of which plots its own chart.
    /// </summary>
    internal enum eEvaluateType
    {
        OverviewExplore,
        OverviewChange,
        CriteriaExplore,
        CriteriaInfluence,
        SummarizeCriteria,
        SummarizeSuitability,
        ValidateCriteria,
        ValidateSuitability,
        LocateCriteria,
        LocateSuitability
    }

    /// <summary>
    /// The form of a chart series' data: class counts or a continuous histogram.
    /// </summary>
    internal enum eSeriesType
    {
        Discrete,
        Continuous
    }

    /// <summary>
    /// The layer of a model that a comparison chart reads.
    /// </summary>
    internal enum eCompareLayerType
    {
        SuitabilityMap,
        LocateRegion,
        Statistic
    }

    /// <summary>
    /// The maps that a comparison histogram is drawn for.
    /// </summary>
    internal enum eCompareMapsType
    {
        OverviewSuitability,
        OverviewCriteria,
        CompareSuitability,
        CompareCriteria
    }

    /// <summary>
    /// The kind of raster layer the evaluate pane adds to the model's map: a statistic of the suitability map, in
    /// its own values or as the distance from its mean.
    /// </summary>
    internal enum eEvaluateLayerType
    {
        StatisticGeneral,
        StatisticFromMean
    }

    /// <summary>
    /// The chart that a validate statistic at point observations is drawn as.
    /// </summary>
    internal enum ePlotType
    {
        ScatterPlot = 2960,
        BarChart = 2961,
        BoxPlot = 2962
    }
}
