namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// The color balancing step of the image collection; the mosaic dataset's color balance tool
    /// runs with the drone defaults (dodging over a second order surface), so the step carries no
    /// values of its own.
    /// </summary>
    internal class ColorBalancingParameters
    {
    }
}
