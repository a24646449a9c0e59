namespace ArcGIS.Desktop.Framework
{
  /// <summary>A time zone by its IANA ID, with the names the time zone service gives it.</summary>
  public class IANATimeZoneData
  {
    public string TimeZoneId { get; set; }

    /// <summary>The short name (with the offset from UTC).</summary>
    public string DisplayName { get; set; }

    /// <summary>The long name.</summary>
    public string LongDisplayName { get; set; }

    /// <summary>The zone of the IANA ID with the service's names; null when the service does not know it.</summary>
    internal static IANATimeZoneData Create(string timeZoneID)
    {
      if (string.IsNullOrWhiteSpace(timeZoneID))
        return null;
      IANATimeZoneManager.TimeZoneService.GetTimeZoneDisplayFromID(timeZoneID, out string displayName, out string longDisplayName);
      if (string.IsNullOrWhiteSpace(displayName))
        return null;
      return new IANATimeZoneData { TimeZoneId = timeZoneID, DisplayName = displayName, LongDisplayName = longDisplayName };
    }
  }
}
