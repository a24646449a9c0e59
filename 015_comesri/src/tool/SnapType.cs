namespace com.esri.tool
{
    /// <summary>
    /// SnapType per single position item - SnapType is resolved by precedence level so
    /// use &amp; to figure out what snapped.
    /// </summary>
    internal enum SnapType
    {
        /// <summary>
        /// None is 0 to be used as resolved SnapType object and to convert directly to integer from native code.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// These values are bit flags, so they can be combined and tested with &amp; and each has
        /// to stay a distinct power of two.
        /// </summary>
        POINT = 1,
        END_POINT = 2,
        VERTEX = 4,
        EDGE = 8,
        CENTER = 16,
        INTERSECTION = 32,
        TANGENT = 64,
        GRID = 128,
        FACE = 256,
        /// <summary>
        /// The high bits are set apart from the geometric snap kinds.
        /// </summary>
        GUIDE = 0x01000000,
        SHAPE = 0x04000000,
        Z_HISTORY = 0x08000000,
        //On top of the input SnapType give me also the SnapOverride result. No object will get this SnapType
        SNAP_OVERRIDE = 0x40000000,
    }
}
