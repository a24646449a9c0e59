using System;
using System.Xml.Serialization;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
  // The sharing processes' job log (the main log that the module watches and the sharing access reads).
  // Public, as the XML serializer that reads it requires.
  [XmlRoot("SharingProcessJobs")]
  public class SharingProcessJobs
  {
    [XmlElement("SharingJob")]
    public SharingJob[] Items { get; set; }
  }

  // One job of the log: its status, where it went, and the state of its snapshot and cache steps.
  public class SharingJob : PropertyChangedBase
  {
    public const string status_Unknown = "Unknown";
    public const string status_InProgress = "InProgress";
    public const string status_Succeeded = "Succeeded";
    public const string status_Failed = "Failed";
    public const string status_Canceling = "Canceling";
    public const string status_Manual = "Manual";
    // The type that the log and the update sharing list give a hosted map image service's item (the portal's other
    // item types are named as the portal names them: "Map Service", "Feature Service"...).
    public const string type_HostedMapService = "Hosted Map Service";

    public int JobID { get; set; }
    public string Name { get; set; }
    public string Status { get; set; } = status_Unknown;
    public string URL { get; set; }
    public string Portal { get; set; }
    public DateTime EndTime { get; set; }
    public string CreatingSnapshotStatus { get; set; }
    public string CacheStatus { get; set; }
    public bool TileServicePartialFailures { get; set; }

    [XmlIgnore] public string DisplayEndTime => EndTime.ToString();
    [XmlIgnore] public bool IsSucceeded => Status == status_Succeeded;
    [XmlIgnore] public bool IsFailed => Status == status_Failed;
    [XmlIgnore] public bool IsCanceling => Status == status_Canceling;
    [XmlIgnore] public bool IsRunning => Status == status_InProgress;

    // A job that builds a cache records the cache step's status; other jobs leave it empty.
    public bool HasCachedJob() => !string.IsNullOrEmpty(CacheStatus);
    public string GetCacheStatus() => HasCachedJob() ? CacheStatus : status_Unknown;
    public bool IsTileServicePartialFailures() => TileServicePartialFailures;

    private bool _isSelected;
    [XmlIgnore]
    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }
  }
}
