/*
 * Two-value enum, Line or Point, with fixed numbers 0 and 1.
 */
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.LinearReferencing
{

  [DescriptionAttribute("")]
  public enum EventType
  {
    /// <summary>
    /// Explicit values keep each member's number unchanged if members are reordered.
    /// </summary>
    Line = 0,
    Point = 1,
  }
}
