using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The view model's commands, playback, sampling and export state: what the animation's commands
  /// and the public Animation read and set.
  /// </summary>
  internal partial class AnimationViewModel
  {
    private AnimationVMCommands _cmds;
    private double _frameRate = 30;
    private bool _exportingVideo;
    private bool _exportingPreview;
    private bool _exportSucceeded;
    private bool _exportFailed;
    private string _exportError;
    private bool _playing;

    /// <summary>The commands of the animation (transport, keyframes, export).</summary>
    internal AnimationVMCommands Cmds => _cmds ??= new AnimationVMCommands(this);

    private AnimEditProperties _editPaneProps;

    /// <summary>The animation's edit pane properties, made with the view model on first use and following its events.</summary>
    internal AnimEditProperties EditPaneProps
    {
      get
      {
        if (_editPaneProps == null)
        {
          _editPaneProps = new AnimEditProperties(this);
          _editPaneProps.ConnectToEvents(true);
        }
        return _editPaneProps;
      }
    }

    /// <summary>Frames a second of playback and export: the active track's when it has one, else the last set (30 at first).</summary>
    public double FrameRate
    {
      get
      {
        var track = FindTrack(_currentTrackName);
        return track?.FrameRate > 0 ? track.FrameRate : _frameRate;
      }
      set
      {
        var track = FindTrack(_currentTrackName);
        if (track != null)
          track.FrameRate = value;
        SetProperty(ref _frameRate, value);
      }
    }

    /// <summary>The viewer that plays the animation; -1 when changes come from the API and no viewer is told.</summary>
    internal int CurrentViewerID { get; set; } = -1;

    /// <summary>The animation is playing.</summary>
    internal bool Playing
    {
      get => _playing;
      set => SetProperty(ref _playing, value);
    }

    /// <summary>The track time of the last keyframe (zero without keyframes).</summary>
    internal TimeSpan Duration =>
      _keyframes.Count == 0 ? TimeSpan.Zero : TimeSpan.FromSeconds(Math.Round(_keyframes.Max(key => key.Keyframe?.TrackTime ?? 0), 3));

    /// <summary>The frame shown at the time (the frames start at zero).</summary>
    internal int FrameFromTime(TimeSpan time) => (int)(Math.Round(Math.Abs(time.TotalSeconds), 3) * FrameRate);

    /// <summary>Done once the map's tracks are loaded; they load with the map, so nothing is waited on.</summary>
    internal Task WaitForLoadingTracks() => Task.CompletedTask;

    /// <summary>
    /// The keyframe values at each track time: before the first keyframe those of the first, after
    /// the last those of the last; between two keyframes each value goes from the earlier one's to
    /// the later one's by the later one's transition (a fixed, ignored, held or cut value stays at
    /// the earlier one's until the later keyframe). Values are interpolated in a straight line;
    /// the engine's curved camera paths are not followed. Empty without keyframes.
    /// </summary>
    internal CIMViewKeyframe[] GetValuesAtTimes(double[] times)
    {
      var keys = _keyframes.Select(key => key.Keyframe).Where(key => key != null).OrderBy(key => key.TrackTime).ToList();
      if (keys.Count == 0 || times == null)
        return new CIMViewKeyframe[0];
      return times.Select(time => ValuesAtTime(keys, time)).ToArray();
    }

    private static CIMViewKeyframe ValuesAtTime(List<CIMViewKeyframe> keys, double time)
    {
      int next = keys.FindIndex(key => key.TrackTime >= time);
      CIMViewKeyframe value;
      if (next < 0)
        value = keys[keys.Count - 1].Clone();
      else if (next == 0 || keys[next].TrackTime == time)
        value = keys[next].Clone();
      else
      {
        var before = keys[next - 1];
        var after = keys[next];
        double f = (time - before.TrackTime) / (after.TrackTime - before.TrackTime);
        value = before.Clone();
        var camera = value.Camera?.Camera;
        var camera2 = after.Camera?.Camera;
        if (camera != null && camera2 != null)
        {
          var t = after.Camera;
          camera.X = Interpolate(camera.X, camera2.X, f, t.XTransition);
          camera.Y = Interpolate(camera.Y, camera2.Y, f, t.YTransition);
          camera.Z = Interpolate(camera.Z, camera2.Z, f, t.ZTransition);
          camera.Heading = Interpolate(camera.Heading, camera2.Heading, f, t.HeadingTransition);
          camera.Pitch = Interpolate(camera.Pitch, camera2.Pitch, f, t.PitchTransition);
          camera.Roll = Interpolate(camera.Roll, camera2.Roll, f, t.RollTransition);
          camera.Scale = Interpolate(camera.Scale, camera2.Scale, f, t.ScaleTransition);
          value.Camera.FieldOfView = Interpolate(value.Camera.FieldOfView, after.Camera.FieldOfView, f, t.FieldOfViewTransition);
        }
        if (value.Time?.Time != null && after.Time?.Time != null)
        {
          value.Time.Time.StartTime = Interpolate(value.Time.Time.StartTime, after.Time.Time.StartTime, f, after.Time.StartTimeTransition);
          value.Time.Time.EndTime = Interpolate(value.Time.Time.EndTime, after.Time.Time.EndTime, f, after.Time.EndTimeTransition);
        }
        if (value.Range?.Range != null && after.Range?.Range != null)
        {
          value.Range.Range.Min = Interpolate(value.Range.Range.Min, after.Range.Range.Min, f, after.Range.MinTransition);
          value.Range.Range.Max = Interpolate(value.Range.Range.Max, after.Range.Range.Max, f, after.Range.MaxTransition);
        }
        if (value.Layers != null && after.Layers != null)
        {
          foreach (var layer in value.Layers)
          {
            var layer2 = after.Layers.FirstOrDefault(l => l.LayerURI == layer.LayerURI);
            if (layer2 != null)
              layer.Transparency = Interpolate(layer.Transparency, layer2.Transparency, f, layer2.TransparencyTransition);
          }
        }
      }
      value.TrackTime = time;
      return value;
    }

    private static bool Steps(AnimationTransition transition) => transition is AnimationTransition.Fixed or AnimationTransition.Ignored
      or AnimationTransition.Hold or AnimationTransition.Cut or AnimationTransition.Stepped or AnimationTransition.Immediate or AnimationTransition.None;

    private static double Interpolate(double from, double to, double f, AnimationTransition transition) =>
      Steps(transition) ? from : from + (to - from) * f;

    private static DateTime Interpolate(DateTime from, DateTime to, double f, AnimationTransition transition) =>
      Steps(transition) ? from : from.AddTicks((long)((to - from).Ticks * f));

    #region Export state
    internal bool ExportingVideo
    {
      get => _exportingVideo;
      set => SetProperty(ref _exportingVideo, value);
    }

    internal bool ExportingPreview
    {
      get => _exportingPreview;
      set => SetProperty(ref _exportingPreview, value);
    }

    internal bool ExportSucceeded
    {
      get => _exportSucceeded;
      set => SetProperty(ref _exportSucceeded, value);
    }

    internal bool ExportFailed
    {
      get => _exportFailed;
      set => SetProperty(ref _exportFailed, value);
    }

    internal string ExportError
    {
      get => _exportError;
      set => SetProperty(ref _exportError, value);
    }

    /// <summary>The folder exports go to when the user has chosen none: the user's documents' program folder.</summary>
    internal string DefaultExportFileFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ArcGIS");

    internal string ExportFileFolder { get; set; }
    internal string ExportFileName { get; set; } = "Animation";
    internal string ExportFileExt { get; set; } = ".mp4";
    internal int ResolutionX { get; set; } = 1280;
    internal int ResolutionY { get; set; } = 720;
    internal int StartFrame { get; set; }
    internal int EndFrame { get; set; } = -1;

    /// <summary>The video's data rate factor (5 to 150), the quality of an export: the active track's when it has one, else the last set (75 at first).</summary>
    internal double DataRateFactor
    {
      get
      {
        var track = FindTrack(_currentTrackName);
        return track?.DataRateFactor > 0 ? track.DataRateFactor : _dataRateFactor;
      }
      set
      {
        var track = FindTrack(_currentTrackName);
        if (track != null)
          track.DataRateFactor = value;
        _dataRateFactor = value;
      }
    }

    private double _dataRateFactor = 75;

    /// <summary>The chosen export preset (a "Draft" preset renders in draft mode); null for none.</summary>
    internal ExportPresetInfo ExportPreset { get; set; }

    /// <summary>The export file exists and can't be written.</summary>
    internal bool ExportFilePathLocked
    {
      get
      {
        var path = System.IO.Path.Combine(ExportFileFolder ?? DefaultExportFileFolder, (ExportFileName ?? string.Empty) + ExportFileExt);
        if (!System.IO.File.Exists(path))
          return false;
        try
        {
          using (System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None)) { }
          return false;
        }
        catch (Exception) { return true; }
      }
    }

    internal int ExportPreviewFrame { get; set; }
    internal bool ExportPreviewVisible { get; set; }
    internal ImageSource PreviewExportImage { get; set; }
    internal double SecondsToExportPreview { get; set; }
    internal bool LastExportFormatWasMovie { get; set; }
    internal bool SavingEdits { get; set; }
    internal bool CopyingMap { get; set; }
    internal bool ScalingSymbols { get; set; }
    internal bool CreatingViewer { get; set; }
    internal bool RestartingExport { get; set; }
    internal bool PausingThumbnails { get; set; }

    /// <summary>The keyframes' thumbnails are being drawn (no thumbnails are drawn without the engine's viewer).</summary>
    internal bool UpdatingThumbnails { get; private set; }

    /// <summary>Stops a full draw of the thumbnails.</summary>
    internal void CancelThumbnailFullDraw() => UpdatingThumbnails = false;

    /// <summary>The handler of the running export; its cancel stays signalled until the viewers are gone.</summary>
    internal ExportVideoHandler ExportHandler { get; set; }

    /// <summary>Tells the running export's viewers to stop.</summary>
    internal void CancelExportAnimation() => ExportHandler?.SignalCancel();

    /// <summary>The engine's animation service that draws and encodes the frames; null without the engine.</summary>
    internal ServiceContracts.IAnimationService AnimationService => ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ServiceContracts.IAnimationService>();

    /// <summary>Tells the bindings of the named property that it changed.</summary>
    internal void NotifyProp(string propertyName) => NotifyPropertyChanged(propertyName);

    /// <summary>A keyframe of the current view, as a command captures it (the screen overlays are the track's, not the keyframe's).</summary>
    internal Task<CIMViewKeyframe> CaptureNewKeyframe(bool append = false, int index = 0, CIMViewCamera inputCamera = null, bool includeOverlays = true) =>
      CaptureKeyframeAsync(inputCamera, index, append);
    #endregion

    /// <summary>An export preset: its name.</summary>
    internal sealed class ExportPresetInfo
    {
      internal string Name { get; set; }
    }
  }
}
