namespace ArcGIS.Desktop.Drone2Map.Mensuration
{
    /// <summary>
    /// The kinds of measurement that the engine stores in a mensuration feature's measurementType
    /// field. No file gives the engine's numbers, so the kinds are numbered in the order of their
    /// names; AllFeatures stands for every kind and is never stored.
    /// </summary>
    internal enum MeasurementTypeEnum
    {
        AllFeatures = -1,
        Area,
        Area2D,
        Line,
        Point,
        Volume
    }
}
