using System;

namespace ArcGIS.Desktop.Internal.Mapping.Timelineing
{
  /// <summary>
  /// The properties of a timeline, swimlane, layer or lane data source as the engine hands them
  /// over, keyed by that object's property enum.
  /// </summary>
  public interface ITimelineGenericPropertySet<TPropertyEnum> where TPropertyEnum : Enum
  {
    /// <summary>Whether the set holds a value of the property.</summary>
    bool Contains(TPropertyEnum property);

    /// <summary>The value of the property as the engine passes it (null when the set holds none).</summary>
    object GetValue(TPropertyEnum property);
  }
}
