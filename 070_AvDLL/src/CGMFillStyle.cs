namespace AvDLL
{
    /// <summary>
    /// Specifies metafile enumerated interior-style values used to set the value of fill-style
    /// </summary>
    public enum CGMFillStyle
    {
        /// <summary>
        /// Written directly as CGM interior style codes; reordering changes the output.
        /// </summary>
        NO_FILL,
        SOLID,
        PATTERN,
        HATCH,
        EMPTY,
        GEOMETRIC_PATTERN,
        FILL_INTERPOLATED
    }
}
