using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.MotionImagery.Events;

namespace ArcGIS.Desktop.MotionImagery
{
  /// <summary>
  /// The motion imagery module ("esri_motionimagery"): the measure type of the video measure tools, the
  /// mapping module, the native motion imagery service, the licence check of the panes and the video cache.
  /// </summary>
  internal class MotionImageryModule : Module
  {
    internal const string ModuleID = "esri_motionimagery";

    private static MotionImageryModule _this;
    private static IMotionImageryService _motionImageryService;

    public MotionImageryModule()
    {
      _this = this;
    }

    /// <summary>
    /// Hands each change of the active pane's player on as an ActivePlayerChangedEvent.
    /// </summary>
    protected override bool Initialize()
    {
      ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
      return true;
    }

    private static void OnActivePaneChanged(PaneEventArgs e)
    {
      var incoming = (e.IncomingPane as IPlayerPane)?.Player;
      var outgoing = (e.OutgoingPane as IPlayerPane)?.Player;
      if (incoming != outgoing)
        ActivePlayerChangedEvent.Publish(new ActivePlayerChangedEventArgs(Player.Create(incoming), Player.Create(outgoing)));
    }

    internal static MotionImageryModule Current => _this ??= FrameworkApplication.FindModule(ModuleID) as MotionImageryModule;

    internal static IInternalMappingModule InternalMappingModule => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    internal static IMotionImageryService MotionImageryService => _motionImageryService ??= ServiceManager.Find<IMotionImageryService>();

    /// <summary>The player of the active pane; null when the active pane holds no player.</summary>
    internal static PlayerInternal ActivePlayerInternal => (FrameworkApplication.Panes.ActivePane as IPlayerPane)?.Player;

    /// <summary>The open video player panes that play the video of the given URI.</summary>
    internal static IList<IVideoPlayerPane> GetVideoPlayerPanes(string videoURI) =>
      FrameworkApplication.Panes.OfType<IVideoPlayerPane>().Where(pane => pane.Player?.VideoURI == videoURI).ToList();

    /// <summary>
    /// Opens a video player pane on the video of the URI in the map of the URI; null when the map is not open or
    /// holds no such video.
    /// </summary>
    internal Pane CreateVideoPlayerPane(string videoURI, string mapURI)
    {
      if ((InternalMappingModule?.FindMap(mapURI) as IInternalMap)?.FindStandaloneVideo(videoURI) is not { } video)
        return null;
      var view = new CIMGenericView { ViewType = VideoPlayerPaneViewModel.PaneID, ViewableObjectPath = videoURI };
      return FrameworkApplication.Panes.Create(VideoPlayerPaneViewModel.PaneID, new VideoPlayerInternal(mapURI, video, view));
    }

    /// <summary>What the video measure tools measure.</summary>
    internal static MeasureType MeasureType { get; set; } = MeasureType.Distance;

    /// <summary>
    /// True when the image analyst licence is missing: the panes that call it hide themselves then.
    /// </summary>
    internal static bool ValidateLicense() => !LicensingUtilities.HasImageAnalystExtensionLicense(false);

    internal static Task<bool> ValidateLicenseAsync() => Task.Run(ValidateLicense);

    /// <summary>
    /// Deletes the files of the video cache folder, and with <paramref name="recursive"/> its subfolders too.
    /// </summary>
    internal static Task ClearVideoCacheAsync(string cacheFolderPath, bool recursive)
    {
      return Task.Run(() =>
      {
        if (string.IsNullOrEmpty(cacheFolderPath) || !Directory.Exists(cacheFolderPath))
          return;

        foreach (var file in Directory.GetFiles(cacheFolderPath))
          File.Delete(file);

        if (recursive)
        {
          foreach (var folder in Directory.GetDirectories(cacheFolderPath))
            Directory.Delete(folder, true);
        }
      });
    }
  }
}
