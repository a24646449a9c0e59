namespace AvDLL
{
    /// <summary>
    /// Specifies metafile enumerated line-style values used to set the value of stroke-style or edge-style
    /// </summary>
    public enum CGMLineStyle
    {
        /// <summary>
        /// Values are written as CGM line-type codes, so order must not change.
        /// </summary>
        NONE,
        SOLID,
        DASHED,
        DOTTED,
        DASH_DOT,
        DASH_DOT_DOT
    }
}
