using System;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Defines the valid types for the route id
  /// </summary>
  enum IdFieldType
  {
    /// <summary>
    /// Zero value, so an unset id type reads as Undefined.
    /// </summary>
    Undefined,

    String,

    Numeric,

    GUID,

    Date
  }
}
