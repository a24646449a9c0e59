namespace ArcGIS.Desktop.Defense.Common.Enums
{
    /// <summary>
    /// Constants representing sides and corners of a polygon.
    /// </summary>
    public enum Sides
    {
        /// <summary>
        /// No side specified.
        /// </summary>
        None=0,
        
        /// <summary>
        /// Represents the east side of a polygon.
        /// </summary>
        East,

        /// <summary>
        /// Represents the west side of a polygon.
        /// </summary>
        West,

        /// <summary>
        /// Represents the north side of a polygon.
        /// </summary>
        North,

        /// <summary>
        /// Represents the south side of a polygon.
        /// </summary>
        South,

        /// <summary>
        /// Represents the north-west corner of a polygon.
        /// </summary>
        NorthWestCorner,

        /// <summary>
        /// Represents the north-east corner of a polygon.
        /// </summary>
        NorthEastCorner,

        /// <summary>
        /// Represents the south-west corner of a polygon.
        /// </summary>
        SouthWestCorner,

        /// <summary>
        /// Represents the south-east corner of a polygon.
        /// </summary>
        SouthEastCorner
    }
}
