using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Bit values can be combined, so one status may report several restrictions at once; test with
  /// HasFlag or a bitwise AND, not equality.
  /// </summary>
  [Flags]
  public enum NetworkRestrictedStatusEnumFlag
  {
    /// <summary>
    /// Zero means no bits set, so it is the only value that means unrestricted.
    /// </summary>
    None = 0,                    //0		The network workspace is not restricted.
    ReadOnly = 1 << 0,           //1		The network workspace is read-only.
    NAExtensionLicense = 1 << 1, //2		The Network Analyst extension license is not available.
    ProductLevel = 1 << 2,       //4		This operation is not supported at the current ArcGIS product level.
    TransportationNetwork = 1 << 3, //8	The network structure has not yet been built for the network workspace.
    Compressed = 1 << 4,            //16	The network workspace is compressed.
    Editing = 1 << 5,               //32	The network workspace is currently being edited.
    SchemaLock = 1 << 6,            //64	The network workspace is locked by another user.
    /// <summary>
    /// Bit 15 leaves bits 7 to 14 free, so new reasons can be added below it without renumbering.
    /// </summary>
    UnknownSchema = 1 << 15,        // 32768 Unknown Schema
  }
}
