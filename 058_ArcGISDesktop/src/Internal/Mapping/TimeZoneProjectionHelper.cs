using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Moves times from one time reference (a time zone, with or without its daylight saving) to
  /// another: the same moment, read on the other zone's clock. A time without a reference is
  /// taken to be in the reference it is moved to.
  /// </summary>
  public static class TimeZoneProjectionHelper
  {
    /// <summary>A time of <paramref name="fromReference"/> read on the clock of <paramref name="toReference"/>.</summary>
    public static DateTime ProjectTimeToTimeReference(DateTime time, TimeReference fromReference, TimeReference toReference)
    {
      if (fromReference == null || toReference == null || SameClock(fromReference, toReference))
        return time;
      var unspecified = DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
      DateTime utc = unspecified - OffsetAt(fromReference, unspecified, false);
      return DateTime.SpecifyKind(utc + OffsetAt(toReference, utc, true), DateTimeKind.Unspecified);
    }

    /// <summary>
    /// A time instant or extent in <paramref name="toReference"/> (a copy; the value itself is
    /// not changed). Ends that are not given stay not given.
    /// </summary>
    public static TimeValue ProjectTimeValueToTimeReference(TimeValue value, TimeReference toReference)
    {
      if (value == null || toReference == null)
        return value;
      var fromReference = value.TimeReference;
      switch (value)
      {
        case TimeExtent extent:
          var projectedExtent = new TimeExtent { TimeReference = toReference };
          if (extent.StartTimeSpecified)
          {
            projectedExtent.StartTime = ProjectTimeToTimeReference(extent.StartTime, fromReference, toReference);
            projectedExtent.StartTimeSpecified = true;
          }
          if (extent.EndTimeSpecified)
          {
            projectedExtent.EndTime = ProjectTimeToTimeReference(extent.EndTime, fromReference, toReference);
            projectedExtent.EndTimeSpecified = true;
          }
          projectedExtent.Empty = extent.Empty;
          return projectedExtent;
        case TimeInstant instant:
          return new TimeInstant { Time = ProjectTimeToTimeReference(instant.Time, fromReference, toReference), TimeReference = toReference };
        default:
          return value;
      }
    }

    private static bool SameClock(TimeReference a, TimeReference b)
    {
      return string.Equals(ZoneId(a), ZoneId(b), StringComparison.OrdinalIgnoreCase) && a.RespectsDaylightSavingTime == b.RespectsDaylightSavingTime;
    }

    private static string ZoneId(TimeReference reference) =>
      !string.IsNullOrEmpty(reference.TimeZoneIanaID) ? reference.TimeZoneIanaID : reference.TimeZoneNameID ?? string.Empty;

    /// <summary>The zone's offset from UTC at a time (its standard offset when it does not respect daylight saving).</summary>
    private static TimeSpan OffsetAt(TimeReference reference, DateTime time, bool timeIsUtc)
    {
      var zone = FindZone(reference);
      if (zone == null)
        return TimeSpan.Zero;
      if (!reference.RespectsDaylightSavingTime)
        return zone.BaseUtcOffset;
      return timeIsUtc ? zone.GetUtcOffset(DateTime.SpecifyKind(time, DateTimeKind.Utc)) : zone.GetUtcOffset(time);
    }

    private static TimeZoneInfo FindZone(TimeReference reference)
    {
      foreach (var id in new[] { reference.TimeZoneIanaID, reference.TimeZoneNameID })
      {
        if (string.IsNullOrEmpty(id))
          continue;
        try
        {
          return TimeZoneInfo.FindSystemTimeZoneById(id);
        }
        catch (TimeZoneNotFoundException)
        {
        }
        catch (InvalidTimeZoneException)
        {
        }
      }
      return null;
    }
  }
}
