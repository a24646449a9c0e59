using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Drops the ticks of a date and time below a resolution (PropertyInfoModel keeps whole
  /// milliseconds of the values it edits); the kind and the offset stay as they are.
  /// </summary>
  internal static class DateTimeTruncation
  {
    internal static DateTime Truncate(this DateTime value, long resolutionTicks)
      => new DateTime(value.Ticks - value.Ticks % resolutionTicks, value.Kind);

    internal static DateTimeOffset Truncate(this DateTimeOffset value, long resolutionTicks)
      => new DateTimeOffset(value.Ticks - value.Ticks % resolutionTicks, value.Offset);
  }
}
