using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.CommonControls;

/// <summary>A time zone of the time zone control's list, with the name of the Windows zone it maps from.</summary>
internal class TimeZoneControlData
{
  public IANATimeZoneData TimeZone { get; set; }

  /// <summary>The zone took its mapped name from a Windows zone.</summary>
  public bool MapsFromWindowsID { get; set; }

  /// <summary>The display name of the Windows zone the zone maps from.</summary>
  public string MappedDisplayName { get; set; }
}

/// <summary>How the time zone controls list the zones (the user's settings): by IANA id or Windows name, long or short names.</summary>
internal static class TimeZoneSettings
{
  public static bool DisplayIanaTimeZones => Properties.Settings.Default.DisplayIanaTimeZones;

  public static bool DisplayLongTimeZones => Properties.Settings.Default.DisplayLongTimeZones;
}
