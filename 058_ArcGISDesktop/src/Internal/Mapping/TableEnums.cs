using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The values are powers of two, but the type has no Flags attribute. All = 255 sets every bit
  /// from 1 to 128.
  /// </summary>
  public enum TableCapabilities
  {
    Popups = 1,
    Selection = 4,
    Attributes = 8,
    MoveOut = 16,
    MoveWithin = 32,
    Remove = 64,
    Copy = 128,
    All = 255
  }

  /// <summary>
  /// Bits are spaced four apart: 1, 16, 256, 4096.
  /// </summary>
  [Flags]
  public enum TableFlags
  {
    eNone = 0,
    eIsJoined = 1,
    eHasRelates = 16,
    eCanSelect = 256,
    eHasOid = 4096,
    /// <summary>The names the table commands read the same flags by.</summary>
    Joined = eIsJoined,
    Related = eHasRelates,
    ExistingObjectId = eHasOid,
    /// <summary>The table's rows can be selected (a report's source that supports a selection set).</summary>
    Selection = eCanSelect
  }
}
