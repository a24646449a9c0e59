namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The base of the video files a presentation is exported to: each page is shown for a time, at a frame rate.</summary>
  public abstract class VideoFormatBase : ExportFormat
  {
    /// <summary>The frames a second.</summary>
    public double FrameRate { get; set; } = 30;

    /// <summary>The video's quality (1 to 100) that sets its data rate.</summary>
    public int Quality { get; set; } = 50;

    /// <summary>Whether a page that advances on its own keeps its own time.</summary>
    public bool HonorPageAdvancement { get; set; } = true;

    /// <summary>The seconds a page is shown where it gives no time of its own.</summary>
    public double DefaultPageDuration { get; set; } = 2.0;
  }

  /// <summary>Export of a presentation to an animated GIF (.gif).</summary>
  public class AnimatedGIFFormat : VideoFormatBase
  {
    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.AnimatedGIF;
  }

  /// <summary>Export of a presentation to an AVI video (.avi).</summary>
  public class AVIVideoFormat : VideoFormatBase
  {
    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.AVI;
  }

  /// <summary>Export of a presentation to an MP4 video (.mp4).</summary>
  public class MP4VideoFormat : VideoFormatBase
  {
    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.MP4;
  }
}
