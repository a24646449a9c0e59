/*
 * Holds traffic data status flags, sizes, a cache path and an optional nested cache status, and
 * formats the key parts into a multi-line text summary. PrintImportantInfo writes the summary
 * between two delimiter lines. It pads six labels to a shared width and prints the current time.
 * When cache status exists, it adds the last update with hours elapsed and the time window. It
 * then adds the speed and road closure flags and any update messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal sealed class TrafficStatus
  {
    public bool isLastUpdateSuccessful { get; set; }
    public bool isUpdateInProgress { get; set; }
    public bool roadClosuresDataAvailable { get; set; }
    public bool speedDataAvailable { get; set; }
    public ulong roadClosuresDataSize { get; set; }
    public ulong speedsDataSize { get; set; }
    public ulong tempDataSize { get; set; }
    public string cachePath { get; set; } = string.Empty;
    public TrafficCacheStatus trafficCacheStatus { get; set; }

    public string PrintImportantInfo()
    {
      var info = $"";

      info += _delimiter + Environment.NewLine;

      // This is the length of the longest of the six aligned labels. Each label is right-padded to
      // it so the colons line up; labels of 12 and 20 characters both become 20 wide. The messages
      // heading is not padded.
      var labelMax = new List<string> { Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_CurrentTime,
                                        Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_LastUpdated,
                                        Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_StartWindow,
                                        Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_EndWindow,
                                        Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_SpeedDataFlag,
                                        Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_RoadClosureDataFlag }.Max(x => x.Length);

      // Read once so the current-time line and the elapsed-hours figure use the same instant.
      var now = DateTime.Now;

      var label = Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_CurrentTime.PadRight(labelMax, ' ');

      info += $"{label}: {now.ToShortDateString()} {now.ToLongTimeString()}{Environment.NewLine}";

      // Without cache status the three time lines are left out entirely rather than printed as
      // none.
      if (trafficCacheStatus != null)
      {
        label = Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_LastUpdated.PadRight(labelMax, ' ');

        if (trafficCacheStatus.lastUpdatedTime != 0)
        {
          var last = DateTimeOffset.FromUnixTimeMilliseconds(trafficCacheStatus.lastUpdatedTime).LocalDateTime;

          // Fractional hours since the last update, for example 90 minutes gives 1.5. The value is
          // negative if the stored time lies after now.
          var diff = (now - last).TotalHours;

          var msg = string.Format(Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_DiffFromNow, diff);

          info += $"{label}: {last.ToShortDateString()} {last.ToLongTimeString()} {msg}{Environment.NewLine}";
        }
        else
        {
          info += $"{label}: {Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_None}{Environment.NewLine}";
        }

        label = Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_StartWindow.PadRight(labelMax, ' ');

        if (trafficCacheStatus.startTimeWindow != 0)
        {
          var start = DateTimeOffset.FromUnixTimeMilliseconds(trafficCacheStatus.startTimeWindow).LocalDateTime;

          info += $"{label}: {start.ToShortDateString()} {start.ToLongTimeString()}{Environment.NewLine}";
        }
        else
        {
          info += $"{label}: {Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_None}{Environment.NewLine}";
        }

        label = Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_EndWindow.PadRight(labelMax, ' ');

        if (trafficCacheStatus.endTimeWindow != 0)
        {
          var end = DateTimeOffset.FromUnixTimeMilliseconds(trafficCacheStatus.endTimeWindow).LocalDateTime;

          info += $"{label}: {end.ToShortDateString()} {end.ToLongTimeString()}{Environment.NewLine}";
        }
        else
        {
          info += $"{label}: {Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_None}{Environment.NewLine}";
        }
      }

      label = Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_SpeedDataFlag.PadRight(labelMax, ' ');

      // Only a missing speed feed gets the warning suffix; the road closure line never gets one.
      var warning = speedDataAvailable ? "" : Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Label_Warning;

      // The flag is printed through bool formatting, giving True or False.
      info += $"{label}: {speedDataAvailable}{warning}{Environment.NewLine}";

      label = Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_RoadClosureDataFlag.PadRight(labelMax, ' ');

      info += $"{label}: {roadClosuresDataAvailable}{Environment.NewLine}";

      if (trafficCacheStatus != null)
      {
        var msgs = trafficCacheStatus.lastUpdatedMessages;

        // FirstOrDefault returns null for an empty array and also when the first element is null.
        // In either case the whole messages section is skipped, even if later entries exist.
        if (msgs.FirstOrDefault() != null)
        {
          info += $"{Res.TrafficSettingsPropertyPageViewRes.Live_Summary_Header_Label_Messages}:{Environment.NewLine}";

          foreach (var message in msgs)
          {
            // A message of type info, matched case-insensitively, shows only its description. Any
            // other type is appended in parentheses, so type Warning gives "   - text (Warning)".
            if (string.Equals(message.type, "info", StringComparison.OrdinalIgnoreCase))
            {
              info += $"   - {message.description}{Environment.NewLine}";
            }
            else
            {
              info += $"   - {message.description} ({message.type}){Environment.NewLine}";
            }
          }
        }
      }

      // The closing delimiter has no trailing newline.
      info += _delimiter;

      return info;
    }

    private readonly string _delimiter = "***************";
  }
}
