namespace AvDLL
{
    /// <summary>
    /// Specifies metafile enumerated hatch-index values used to set the value of hatch-style
    /// </summary>
    public enum CGMHatchStyle
    {
        /// <summary>
        /// NONE is handled specially: no hatch element is written for it.
        /// </summary>
        NONE,
        HORIZONTAL,
        VERTICAL,
        POSITIVE_SLOPE,
        NEGATIVE_SLOPE,
        HORIZONTAL_VERTICAL_CROSS,
        /// <summary>
        /// Ordinals from HORIZONTAL upward are written as hatch indices.
        /// </summary>
        HATCH_DIAGONAL_CROSS
    }
}
