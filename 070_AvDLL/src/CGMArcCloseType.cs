namespace AvDLL
{
    /// <summary>
    /// Specifies metafile enumerated values describing how an arc is closed.
    /// </summary>
    public enum CGMArcCloseType
    {
        /// <summary>
        /// NONE is -1 so the remaining values keep their positions from zero.
        /// </summary>
        NONE = -1,
        OPEN = 0,
        CHORD = 1,
        PIE = 2
    }
}
