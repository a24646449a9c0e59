namespace ArcGIS.Desktop.Internal.MotionImagery
{
    /// <summary>
    /// Enum to identify various properties to label an object in Full-motion Video
    /// </summary>
    public enum VMTILabel
    {
        /// <summary>
        /// None label property.
        /// </summary>
        None = 0,
        /// <summary>
        /// Object ID label property.
        /// </summary>
        ObjectID = 1,
        /// <summary>
        /// Location label property.
        /// </summary>
        Location = 2,
        /// <summary>
        /// Confidence label property.
        /// </summary>
        Confidence = 3
    }
}
