using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>A Windows time zone: its Windows ID and display name.</summary>
  public class TimeZoneData
  {
    public string WindowsId { get; set; }

    public string DisplayName { get; set; }
  }

  /// <summary>
  /// The Windows time zones, as the time zone service lists them (IANATimeZoneManager has the
  /// IANA ones); read once.
  /// </summary>
  public class TimeZoneManager
  {
    private static List<TimeZoneData> _timeZones;
    private static TimeZoneData _localTimeZone;

    internal TimeZoneManager()
    {
    }

    /// <summary>The Windows time zones, with the local one first when asked.</summary>
    internal static async Task<IReadOnlyList<TimeZoneData>> GetTimeZonesAsync(bool includeLocalTimeZone = true)
    {
      if (_timeZones == null)
      {
        await QueuedTask.Run(() =>
        {
          var zones = new List<TimeZoneData>();
          foreach (string id in IANATimeZoneManager.TimeZoneService.GetTimeZones() ?? new string[0])
          {
            TimeZoneData zone = Create(id);
            if (zone != null)
              zones.Add(zone);
          }
          _timeZones = zones;
        });
      }
      var result = new List<TimeZoneData>();
      TimeZoneData local = includeLocalTimeZone ? GetLocalTimeZoneInternal() : null;
      if (local != null)
        result.Add(local);
      result.AddRange(_timeZones);
      return result;
    }

    /// <summary>The computer's Windows time zone.</summary>
    internal static TimeZoneData GetLocalTimeZoneInternal() =>
      _localTimeZone ??= Create(IANATimeZoneManager.TimeZoneService.GetLocalTimeZone());

    private static TimeZoneData Create(string windowsID)
    {
      if (string.IsNullOrWhiteSpace(windowsID))
        return null;
      IANATimeZoneManager.TimeZoneService.GetTimeZoneDisplayFromID(windowsID, out string displayName, out _);
      return string.IsNullOrWhiteSpace(displayName) ? null : new TimeZoneData { WindowsId = windowsID, DisplayName = displayName };
    }
  }
}
