using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The main piece of the animation's commands: the view model they act on, playback and stepping
  /// between keyframes, and whether an export may start or be canceled.
  /// </summary>
  internal partial class AnimationVMCommands : PropertyChangedBase
  {
    private readonly AnimationViewModel _vm;
    private bool _exportWaiting;
    private bool _exportCanceled;
    private string _previewExportImageName;
    private string _lastExportedFilePath;
    private int _exportPreviewTimeout = 5000;
    private int _currentExportPreviewTimeout;
    private DelayedInvoker _invokerResetPreviewExport;
    private Task _taskResetPreviewExport;
    private readonly DelayedInvoker _invokerDelayedPreview = new DelayedInvoker(500);

    /// <summary>The view's transform to device pixels (its M11 and M22 scale the screen overlays of an export); identity until a view sets it.</summary>
    private Matrix _m = Matrix.Identity;

    internal AnimationVMCommands(AnimationViewModel vm)
    {
      _vm = vm;
    }

    /// <summary>The preview image follows the current time.</summary>
    internal bool AutoSyncPreviewImage { get; set; }

    /// <summary>
    /// Plays the animation from the current time (from the start when at the end) to its end, a
    /// frame at a time at the frame rate; Pause stops it.
    /// </summary>
    internal async void Play()
    {
      if (_vm.Playing || _vm.Duration <= TimeSpan.Zero || _vm.FrameRate <= 0)
        return;
      if (_vm.CurrentTime >= _vm.Duration)
        _vm.CurrentTime = TimeSpan.Zero;
      _vm.Playing = true;
      var frame = TimeSpan.FromSeconds(1.0 / _vm.FrameRate);
      while (_vm.Playing)
      {
        await Task.Delay(frame);
        if (!_vm.Playing)
          break;
        var next = _vm.CurrentTime + frame;
        _vm.CurrentTime = next < _vm.Duration ? next : _vm.Duration;
        if (_vm.CurrentTime >= _vm.Duration)
          _vm.Playing = false;
      }
    }

    internal void Pause() => _vm.Playing = false;

    /// <summary>Goes to the first keyframe after the current time.</summary>
    internal void StepNext()
    {
      Pause();
      double now = Math.Round(Math.Abs(_vm.CurrentTime.TotalSeconds), 3);
      var next = _vm.Keyframes.Select(key => key.Keyframe?.TrackTime).Where(time => time > now).Min();
      if (next != null)
        _vm.CurrentTime = TimeSpan.FromSeconds(next.Value);
    }

    /// <summary>Goes to the last keyframe before the current time.</summary>
    internal void StepPrevious()
    {
      Pause();
      double now = Math.Round(Math.Abs(_vm.CurrentTime.TotalSeconds), 3);
      var previous = _vm.Keyframes.Select(key => key.Keyframe?.TrackTime).Where(time => time < now).Max();
      if (previous != null)
        _vm.CurrentTime = TimeSpan.FromSeconds(previous.Value);
    }

    /// <summary>The track (the active one for null) has keyframes and no other export is running.</summary>
    internal bool CanExport(string trackName)
    {
      if (_vm.ExportingVideo && !_vm.ExportingPreview)
        return false;
      // The active track takes the keyframes as they are now, so that the export copies them.
      if (trackName == null || trackName == _vm.CurrentTrackName)
        _vm.GetActiveTrack();
      return _vm.FindTrack(trackName)?.Keyframes?.Length > 0;
    }

    /// <summary>
    /// Cancels the running export or preview: a video export stops at its next check, and the
    /// export's viewers are told to stop. fromHandler is true when the export's own handler asks.
    /// </summary>
    internal void CancelExport(bool fromHandler)
    {
      // Only a video export keeps the flag (it resets it when it stops); a preview just stops.
      if (_vm.ExportingVideo && !_vm.ExportingPreview)
        _exportCanceled = true;
      _vm.CancelExportAnimation();
    }

    /// <summary>Runs the preview export again a moment later (when the running one has finished).</summary>
    private void DelayExportPreviewImage(bool preview, bool savePreview, string saveFilePath, string trackName, AnimationExportParameters parameters)
    {
      _invokerDelayedPreview.InvokeTask(() =>
      {
        Export(preview, savePreview, saveFilePath, trackName, parameters);
        return Task.CompletedTask;
      });
    }
  }
}
