using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public sealed partial class StandaloneVideo
  {
    /// <summary>The source of the video (a file path or a stream URL) as its data connection holds it.</summary>
    public string Source => GetDefinition()?.DataConnection?.URI;

    /// <summary>False when the source's connection needs the user's credentials.</summary>
    public bool IsAnonymousConnection => GetDefinition()?.DataConnection?.Anonymous ?? true;

    public bool IsFrameCenterGraphicVisible => GetDefinition()?.FrameCenterGraphic?.Visible ?? false;

    public bool IsFrameOutlineGraphicVisible => GetDefinition()?.FrameOutlineGraphic?.Visible ?? false;

    public bool IsPlatformTrailGraphicVisible => GetDefinition()?.PlatformTrailGraphic?.Visible ?? false;

    public bool IsPlatformPositionGraphicVisible => GetDefinition()?.PlatformPositionGraphic?.Visible ?? false;
  }
}
