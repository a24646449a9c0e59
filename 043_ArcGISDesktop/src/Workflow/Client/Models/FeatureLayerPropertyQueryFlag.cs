namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// How reading a job's feature service properties went: read, the layer out of reach, or no feature
    /// (or survey) with the job's unique id, so the layer's default values are shown.
    /// </summary>
    internal enum FeatureLayerPropertyQueryFlag { Success, Unavailable, IncorrectUniqueId, IncorrectSurveyUniqueId }
}
