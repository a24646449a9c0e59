using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Arcade handle types.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal enum ArcadeHandleType
  {
    /// <summary>
    /// Dictionary.
    /// </summary>
    Dictionary,

    /// <summary>
    /// Geometry.
    /// </summary>
    Geometry,

    /// <summary>
    /// Feature.
    /// </summary>
    Feature,

    /// <summary>
    /// Table.
    /// </summary>
    Table,

    /// <summary>
    /// Database.
    /// </summary>
    Database,

    /// <summary>
    /// Timestamp offset.
    /// </summary>
    TimestampOffset,

    /// <summary>
    /// Time only.
    /// </summary>
    TimeOnly,

    /// <summary>
    /// Date only.
    /// </summary>
    DateOnly
  }

  /// <summary>
  /// Handles evaluation of Arcade items (Things like functions, datatypes, etc).
  /// </summary>
  [ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("969E318E-169E-4F9F-92F3-475E7DE271E9")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IArcadeHandle
  {
    /// <summary>
    /// Get handle.
    /// </summary>
    /// <returns>
    /// Handle.
    /// </returns>
		IntPtr GetHandle();

    /// <summary>
    /// Get wrapped hande.
    /// </summary>
    /// <returns>
    /// Arcade handle type.
    /// </returns>
    ArcadeHandleType GetHandleType();
  }
}
