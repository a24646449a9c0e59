using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery
{
  /// <summary>The module's members that the mapping part calls through IInternalMotionImageryModule.</summary>
  internal partial class MotionImageryModule : IInternalMotionImageryModule
  {
    /// <summary>The clipboard format of copied standalone videos (their data sources).</summary>
    private const string StandaloneVideosFormat = "ArcGIS StandaloneVideos";

    /// <summary>Seeks the open players of the source; with none open, players are opened on the active map's videos of the source and seeked after their first frame.</summary>
    async void IInternalMotionImageryModule.Seek(string source, TimeSpan time)
    {
      var panes = FrameworkApplication.Panes.OfType<IVideoPlayerPane>().Where(pane => IsOfSource(pane.Player?.Video, source)).ToList();
      if (panes.Count == 0 && InternalMappingModule?.ActiveMapView?.Map is IInternalMap map)
      {
        foreach (var video in map.StandaloneVideos.Where(video => IsOfSource(video, source)).ToList())
        {
          if (CreateVideoPlayerPane(video.URI, video.Map?.URI) is VideoPlayerPaneViewModel pane)
          {
            await pane.WaitForFirstFrame();
            await pane.WaitForFirstPacket();
            panes.Add(pane);
          }
        }
      }
      foreach (var pane in panes.Where(pane => pane.Player?.CanSeek == true))
        pane.Player.Seek(time, SeekType.PreciseTime);
    }

    private static bool IsOfSource(StandaloneVideo video, string source) =>
      video != null && string.Equals(video.Source, source, StringComparison.OrdinalIgnoreCase);

    /// <summary>A bookmark of the active player's video at its elapsed time, with the frame shown as its thumbnail.</summary>
    async Task IInternalMotionImageryModule.CreateBookmarkFromActivePlayerAsync()
    {
      if (ActivePlayerInternal is not { Video: { } video } player || InternalMappingModule is not { } mapping)
        return;
      double elapsed = player.ElapsedTime.Ticks;
      await mapping.CreateVideoBookmarkAsync(video.Name, video.Source, elapsed, Progressor.None);
      if ((player as VideoPlayerInternal)?.VideoPlayer is not { } videoPlayer)
        return;
      var exportParams = new ExportParams
      {
        ExportType = ExportType.FramesToImages,
        ProductPrefix = video.Name,
        TargetPath = Path.GetTempPath(),
        FrequencyUnit = PulseType.None,
        AddToMap = false
      };
      var thumbnailPath = await BackgroundTask.Run(() => videoPlayer.ExportFrame(exportParams, null), BackgroundProgressor.None);
      if (!string.IsNullOrEmpty(thumbnailPath))
        await mapping.UpdateVideoBookmarkThumbnailAsync(video.Source, elapsed, thumbnailPath, Progressor.None);
    }

    /// <summary>The data sources of the contents' selected standalone videos go to the clipboard; none clears it.</summary>
    Task IInternalMotionImageryModule.CopySelectedStandaloneVideosAsync() => QueuedTask.Run(() =>
    {
      var sources = InternalMappingModule?.ActiveTOC?.SelectedStandaloneVideos?.Select(video => video.Source).OfType<string>().Distinct().ToArray();
      if (sources == null || sources.Length == 0)
        VirtualClipboard.Clear();
      else
        VirtualClipboard.SetData(StandaloneVideosFormat, sources);
    });

    /// <summary>The copied standalone videos' data sources are added to the map.</summary>
    Task IInternalMotionImageryModule.PasteClipboardStandaloneVideosAsync(string mapURI) => QueuedTask.Run(() =>
    {
      if (InternalMappingModule?.FindMap(mapURI) is IInternalMap map && VirtualClipboard.GetData(StandaloneVideosFormat) is string[] sources)
        map.AddURIData(sources);
    });
  }
}
