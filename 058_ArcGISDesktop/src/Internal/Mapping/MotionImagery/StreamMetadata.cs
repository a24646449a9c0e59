using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping.MotionImagery
{
  /// <summary>One stream of a standalone video: its display name and its properties as name/value rows.</summary>
  public sealed class StreamMetadata
  {
    public string StreamName { get; set; }

    public ReadOnlyCollection<object> StreamInfo { get; set; }
  }
}
