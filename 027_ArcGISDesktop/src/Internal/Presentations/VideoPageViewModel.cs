using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// View model of a video page (a video file or an animated GIF): the part of the media played
  /// (start and end in seconds), its length, and the frames a GIF is played from.
  /// </summary>
  internal class VideoPageViewModel : MediaPageViewModel
  {
    private double _frameTime = double.NaN;

    public VideoPageViewModel(PresentationPage page, int index) : base(page, index)
    {
    }

    private VideoPresentationPage VideoPage => Page as VideoPresentationPage;

    public override string MediaURI => VideoPage?.VideoURL;

    public bool IsGIF => string.Equals(Path.GetExtension(MediaURI ?? string.Empty), ".gif", StringComparison.OrdinalIgnoreCase);

    public double StartTime => VideoPage?.StartTime ?? 0;

    public double EndTime => VideoPage?.EndTime ?? 0;

    public bool AutoPlay => VideoPage?.AutoPlay ?? false;

    /// <summary>The media's full length in seconds (0 until the media has been read); kept on the page.</summary>
    public double Duration
    {
      get => VideoPage?.FullLength ?? 0;
      set
      {
        if (VideoPage != null)
          VideoPage.FullLength = value;
      }
    }

    /// <summary>The engine's reader of the media's frames, where one has been handed over.</summary>
    public ServiceContracts.IPresentationMediaLoader MediaLoader { get; set; }

    public int FrameCount { get; private set; }

    /// <summary>Each GIF frame's end time: the frame delays added up.</summary>
    public ulong[] RunningFrameDelays { get; private set; }

    public override bool IsMediaFrameDirty => base.IsMediaFrameDirty || _frameTime != StartTime;

    /// <summary>The time at a fraction (0..1) of the played part, as m:ss (h:mm:ss past an hour).</summary>
    public string GetTimeLabel(double fraction)
    {
      double end = EndTime > StartTime && EndTime < TimeSpan.MaxValue.TotalSeconds ? EndTime : Duration;
      double seconds = StartTime + Math.Max(0, end - StartTime) * Math.Min(Math.Max(fraction, 0), 1);
      var time = TimeSpan.FromSeconds(Math.Round(seconds));
      return time.TotalHours >= 1 ? time.ToString(@"h\:mm\:ss") : time.ToString(@"m\:ss");
    }

    protected override void LoadMedia(string uri)
    {
      _frameTime = double.NaN;
      FrameCount = 0;
      RunningFrameDelays = null;
      if (MediaLoader == null)
      {
        if (IsGIF)
          base.LoadMedia(uri);
        return;
      }
      MediaLoader.Open(uri, IsGIF);
      BackgroundImageWidth = MediaLoader.GetWidth();
      BackgroundImageHeight = MediaLoader.GetHeight();
      FrameCount = MediaLoader.GetFrameCount();
      if (Duration <= 0)
        Duration = MediaLoader.GetDuration();
      ulong sum = 0;
      RunningFrameDelays = (MediaLoader.GetFrameDelays() ?? Array.Empty<ulong>()).Select(d => sum += d).ToArray();
    }

    public override Task UpdateMediaFrame()
    {
      _frameTime = StartTime;
      if (MediaLoader == null)
        return Task.CompletedTask;
      int width = BackgroundImageWidth, height = BackgroundImageHeight;
      double time = StartTime;
      return Task.Run(() =>
      {
        var buffer = MediaLoader.GetFrameAtTime(time);
        if (buffer == null || width <= 0 || height <= 0 || buffer.Length != width * height * 4)
          return;
        var bitmap = BitmapSource.Create(width, height, 96, 96, PixelFormats.Bgra32, null, buffer, width * 4);
        bitmap.Freeze();
        BackgroundImageSource = bitmap;
      });
    }
  }
}
