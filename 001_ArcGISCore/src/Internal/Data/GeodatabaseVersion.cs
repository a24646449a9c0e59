namespace ArcGIS.Core.Internal.Data
{
  /// <summary>
  /// Values are sequential ordinals, not version numbers, so ordering comparisons track release
  /// order. Never renumber an existing member, because stored or passed integers would then name a
  /// different release. Add new releases only at the end with the next value. For example, 12.1 is
  /// 4 and 13.0 is 12; their numeric difference says nothing about the version gap.
  /// </summary>
  public enum GeodatabaseVersion
  {
    /// <summary>
            /// Geodatabase 10.0.
    /// </summary>
    quaraRelVersion10 = 0,

    /// <summary>
            /// Geodatabase 10.1.
    /// </summary>
    quaraRelVersion101 = 1,

    /// <summary>
            /// Geodatabase 10.2.
    /// </summary>
    quaraRelVersion102 = 2,

    /// <summary>
            /// Geodatabase 10.2.1.
    /// </summary>
    quaraRelVersion1021 = 3,

    /// <summary>
            /// Geodatabase 12.1.
    /// </summary>
    quaraRelVersion121 = 4,

    /// <summary>
            /// Geodatabase 12.3.
    /// </summary>
    quaraRelVersion123 = 5,

    /// <summary>
            /// Geodatabase 12.4.
    /// </summary>
    quaraRelVersion124 = 6,

    /// <summary>
            /// Geodatabase 12.5.
    /// </summary>
    quaraRelVersion125 = 7,

    /// <summary>
            /// Geodatabase 12.6.
    /// </summary>
    quaraRelVersion126       = 8,

    /// <summary>
            /// Geodatabase 12.7.
    /// </summary>
    quaraRelVersion127       = 9,

    /// <summary>
            /// Geodatabase 12.8.
    /// </summary>
    quaraRelVersion128       = 10,

    /// <summary>
            /// Geodatabase 12.9.
    /// </summary>
    quaraRelVersion129       = 11,

    /// <summary>
            /// Geodatabase 13.0.
    /// </summary>
    quaraRelVersion130 = 12,

    /// <summary>
            /// Geodatabase 13.1.
    /// </summary>
    quaraRelVersion131 = 13,

    /// <summary>
            /// Geodatabase 13.2.
    /// </summary>
    quaraRelVersion132 = 14,

    /// <summary>
            /// Geodatabase 13.3.
    /// </summary>
    quaraRelVersion133 = 15,

    /// <summary>
            /// Geodatabase 13.4.
    /// </summary>
    quaraRelVersion134 = 16,

    /// <summary>
            /// Geodatabase 13.5.
    /// </summary>
    quaraRelVersion135 = 17,

    /// <summary>
            /// Geodatabase 13.6.
    /// </summary>
    quaraRelVersion136 = 18,

    /// <summary>
            /// Geodatabase 13.7.
    /// </summary>
    quaraRelVersion137 = 19,
  }
}
