namespace ArcGIS.Desktop.Defense.Common.Enums
{
    /// <summary>
    /// Enum to provide types of Mensuration and Survey UI input types.
    /// </summary>
    public enum MSEInputDataType
    {
        /// <summary>
        /// FGDB is pinned to zero, so FeatureDataSet becomes one; reordering changes stored values.
        /// </summary>
        FGDB = 0,
        FeatureDataSet
    }
}
