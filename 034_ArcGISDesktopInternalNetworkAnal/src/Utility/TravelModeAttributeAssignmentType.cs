namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    /// <summary>
    /// Enumerate the list values used for assigning travel mode attributes.
    /// </summary>
    public enum TravelModeAttributeAssignmentType
    {
        /// <summary>
        /// No assignment.
        /// </summary>
        None,

        /// <summary>
        /// Defaults to the travelmode impedance attribute.
        /// </summary>
        Impedance,

        /// <summary>
        /// Standard time conversion.
        /// </summary>
        TimeCost,

        /// <summary>
        /// Standard distance conversion.
        /// </summary>
        DistanceCost,

        /// <summary>
        /// Restriction attributes.
        /// </summary>
        Restrictions,

        /// <summary>
        /// Hierarchy attribute.
        /// </summary>
        Hierarchy
    }
}
