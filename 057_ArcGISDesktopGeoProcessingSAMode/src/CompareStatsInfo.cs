namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// The statistics of one of a compared model's layers (a criterion, the suitability map, the
    /// located regions), held on its ComparisonModelRow. No file reads a member of it yet.
    /// </summary>
    public class CompareStatsInfo
    {
    }

    /// <summary>
    /// The statistics of a compared model's normalized suitability map. No file reads a member of it yet.
    /// </summary>
    public class NormalizedStatsInfo
    {
    }

    /// <summary>
    /// One located region of a compared model. No file reads a member of it yet.
    /// </summary>
    public class CompareRegionInfo
    {
    }

    /// <summary>
    /// The layer of a compared model shown in one of the compare panes (overview, compare, summarize,
    /// validate). No file reads a member of it yet.
    /// </summary>
    public class CompareLayerInfo
    {
    }
}
