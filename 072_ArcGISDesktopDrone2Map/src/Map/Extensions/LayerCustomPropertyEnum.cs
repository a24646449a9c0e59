namespace ArcGIS.Desktop.Drone2Map.Map.Extensions
{
    /// <summary>
    /// The keys of the custom properties that the project writes on its layers (stored under the
    /// member's name). No file names one yet.
    /// </summary>
    public enum LayerCustomPropertyEnum
    {
    }
}
