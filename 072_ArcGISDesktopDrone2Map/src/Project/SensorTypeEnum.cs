namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// The kind of sensor of a rig camera's project template, as a rig row names it.
    /// </summary>
    internal enum SensorTypeEnum
    {
        Generic
    }
}
