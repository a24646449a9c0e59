namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// The options of the control detection step (the detect control task hands them to its output).
    /// </summary>
    internal class DetectControlParameters : BaseProcessingParameters
    {
    }
}
