/*
 * Checks when a history item for a remote raster job shows progress and may be polled for its
 * status. Each RFxHistoryItem wraps a Job stub that differs only in its fixed status. The stub's
 * portal info is a Properties set holding one portal URL, which the item compares with the URL
 * passed to CanPollForStatus.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RFxHistoryTests
  {
    // A remote raster analysis job not yet finished on the active portal is polled for its status
    // and shows progress; once it has finished it is no longer polled. (The job here is pending:
    // an executing one marks the project dirty through RFxHistoryManager, which needs WPF.)
    [Fact]
    public void ARunningRemoteJobOfTheActivePortalIsPolled()
    {
      var running = new RFxHistoryItem(null, new Job(esriHistoryItemStatus.Pending));
      var finished = new RFxHistoryItem(null, new Job(esriHistoryItemStatus.Succeeded));

      Assert.True(running.ShowProgress);
      // The stored URL is all lower case, so this passing shows that the item's portal comparison
      // ignores letter case, at least in the scheme and host.
      Assert.True(running.CanPollForStatus("HTTPS://portal.example/portal"));
      Assert.False(running.CanPollForStatus("https://other.example/portal"));
      Assert.False(finished.ShowProgress);
      Assert.False(finished.CanPollForStatus("https://portal.example/portal"));
    }

    private sealed class Properties : INativePropertySet
    {
      /// <summary>
      /// This is a list rather than a dictionary, so AddKeyValue allows duplicate keys. GetValue
      /// returns the first match, or null when the key is absent, and SetValue removes every match
      /// before appending, which moves the key to the end.
      /// </summary>
      private readonly List<KeyValuePair<string, object>> _pairs = new List<KeyValuePair<string, object>>();
      public int Count() => _pairs.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _pairs[p].Key; value = _pairs[p].Value; }
      public object GetValue(string Key) => _pairs.FirstOrDefault(p => p.Key == Key).Value;
      public bool ContainsKey(string key) => _pairs.Any(p => p.Key == key);
      public void AddKeyValue(string key, object value) => _pairs.Add(new KeyValuePair<string, object>(key, value));
      public void SetValue(string key, object value) { RemoveKey(key); AddKeyValue(key, value); }
      public void RemoveKey(string key) => _pairs.RemoveAll(p => p.Key == key);
    }

    private sealed class Job : IRFxHistoryItemInterop
    {
      private readonly esriHistoryItemStatus _status;
      private readonly Properties _portal = new Properties();
      public Job(esriHistoryItemStatus status) { _status = status; _portal.AddKeyValue("PortalURL", "https://portal.example/portal"); }
      public string GetID() => "rfx1";
      public string GetName() => "NDVI";
      public string GetDescription() => "";
      /// <summary>
      /// The new modifier hides object.GetType, so a call through the interface returns the history
      /// item type, while a call through an object reference still gives the CLR type.
      /// </summary>
      public new esriHistoryItemType GetType() => esriHistoryItemType.esriRemoteRasterJob;
      public esriHistoryItemStatus GetStatus() => _status;
      public string GetRFTPath() => "";
      public long GetStartTime() => 0;
      public long GetEndTime() => 0;
      public string GetRemoteJobID() => "job1";
      public INativePropertySet GetPortalInfo() => _portal;
      public string GetValidationMessages() => "[]";
      public string GetRemoteJobStateInfo() => "{}";
    }
  }
}
