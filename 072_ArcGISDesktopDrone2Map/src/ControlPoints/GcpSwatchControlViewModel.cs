/*
 * Drives a swatch panel for one ground control point. SetControlSwatch sets the point and the
 * swatch being shown, and the commands act on that shared state. Previous and next step through
 * the point's ImageSwatches with wrap-around. Remove deletes the current swatch from the point and
 * saves, and add opens a window and then syncs swatches. Each change of the current swatch
 * re-derives IsShowGcpSwatch from whether the file exists. Popping the swatch out is left to a
 * delegate the owner supplies.
 */
using ArcGIS.Desktop.Drone2Map.Base;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
  class GcpSwatchControlViewModel : ViewModelBase
  {
    /// <summary>
    /// To execute add control photo
    /// </summary>
    public RelayCommand AddControlPhotoCommand { get; private set; }

    /// <summary>
    /// To execute delete control photo
    /// </summary>
    public RelayCommand RemoveSwatchCommand { get; private set; }
    /// <summary>
    /// Track current swatch is empty or not
    /// </summary>
    private bool _isShowGcpSwatch = false;

    /// <summary>
    /// Expose the pop out delegate
    /// </summary>
    internal Func<Task> PopSwatchOutAsync = null;

    public RelayCommand PopSwatchOutCommand { get; private set; }

    public RelayCommand PreviousImageCommand { get; private set; }
    public RelayCommand NextImageCommand { get; private set; }

    private IDroneProject _project;
    private GroundControlPoint _controlPoint;
    private string _currentControlSwatch;

    internal GcpSwatchControlViewModel(IDroneProject project)
    {
      _project = project;

      // Does nothing until an owner assigns PopSwatchOutAsync.
      PopSwatchOutCommand = new RelayCommand(async () =>
      {
        if (PopSwatchOutAsync != null)
        {
          await PopSwatchOutAsync();
        }
      });

      // Enabled only while a swatch path is set; empty or whitespace paths disable it.
      RemoveSwatchCommand = new RelayCommand(RemoveSwatchCommandAsync, () =>
      {
        return !string.IsNullOrWhiteSpace(CurrentControlSwatch);
      });

      AddControlPhotoCommand = new RelayCommand(AddControlPhotoAsync);

      // Stepping is enabled only with two or more swatches, since with one there is nothing to
      // move to.
      PreviousImageCommand = new RelayCommand(SetPreviousSwatch, () =>
      {
        return HasMultipleImageSwatches;
      });
      NextImageCommand = new RelayCommand(SetNextSwatch, () =>
      {
        return HasMultipleImageSwatches;
      });
    }

    /// <summary>
    /// The finalizer releases the project reference and disconnects the commands.
    /// </summary>
    ~GcpSwatchControlViewModel()
    {
      _project = null;
      RemoveSwatchCommand?.Disconnect();
      PopSwatchOutCommand?.Disconnect();
      PreviousImageCommand?.Disconnect();
      NextImageCommand?.Disconnect();
      RemoveSwatchCommand?.Disconnect();
    }

    public bool HasMultipleImageSwatches
    {
      get
      {
        if (_controlPoint?.ImageSwatches == null)
          return false;
        return _controlPoint.ImageSwatches.Count > 1;
      }
    }

    private Task AddControlPhotoAsync()
    {
      // The as cast hands null to the service when the project is not an IOMDroneProject; syncing
      // runs after the window call returns.
      Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService.ShowAddControlPhotoWindow(_project as IOMDroneProject, _controlPoint);
      Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService.TrySyncControlSwatch();
      return Task.CompletedTask;
    }

    private Task RemoveSwatchCommandAsync()
    {
      // With no project or point there is nothing to remove or save, so the command ends without
      // asking.
      if (_project == null
        || _controlPoint == null)
      {
        return Task.CompletedTask;
      }

      // Only a Yes answer proceeds, and the removal targets the swatch currently shown.
      if (DialogManager.ShowMessageBox(Strings.RemoveControlPhotoFromProjectQuestion, Strings.RemovePhotoFromControl, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
      {
        // Removal, save and sync run in order; an exception from any step skips the later steps
        // and is shown to the user.
        try
        {
          _controlPoint.RemoveImageSwatch(_currentControlSwatch);
          _project.SaveGroundControl();
          Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService.TrySyncControlSwatch();
        }
        catch (Exception ex)
        {
          DialogManager.ShowMessageBox(ex.Message, Strings.RemovePhotoFromControl, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      return Task.CompletedTask;
    }

    private void SetPreviousSwatch()
    {
      if (_controlPoint?.ImageSwatches == null)
        return;
      if (!_controlPoint.ImageSwatches.Any())
        return;

      string newSwatch = string.Empty;
      // A current path not found in the list gives -1, which falls back to the first swatch.
      int currentIndex = _controlPoint.ImageSwatches.IndexOf(CurrentControlSwatch);

      if (currentIndex < 0)
      {
        newSwatch = _controlPoint.ImageSwatches.FirstOrDefault();

      }
      else
      {
        try
        {
          // Wraps from the front to the end: with 3 swatches and the current one at index 0,
          // newIndex is -1, so index 2 is chosen.
          int newIndex = currentIndex - 1;
          newSwatch = _controlPoint.ImageSwatches[newIndex < 0 ? _controlPoint.ImageSwatches.Count - 1 : newIndex];
        }
        catch
        {
        }
      }
      // If the lookup threw, newSwatch stays empty and the shown swatch is cleared.
      CurrentControlSwatch = newSwatch;
    }

    private void SetNextSwatch()
    {
      if (_controlPoint?.ImageSwatches == null)
        return;
      if (!_controlPoint.ImageSwatches.Any())
        return;

      string newSwatch = string.Empty;
      int currentIndex = _controlPoint.ImageSwatches.IndexOf(CurrentControlSwatch);

      if (currentIndex < 0)
      {
        newSwatch = _controlPoint.ImageSwatches.FirstOrDefault();

      }
      else
      {
        try
        {
          // Wraps from the end to the front: with 3 swatches and the current one at index 2,
          // newIndex is 3, which equals Count, so index 0 is chosen.
          int newIndex = currentIndex + 1;
          newSwatch = _controlPoint.ImageSwatches[newIndex >= _controlPoint.ImageSwatches.Count ? 0 : newIndex];
        }
        catch
        {
        }
      }
      CurrentControlSwatch = newSwatch;
    }

    public bool IsShowGcpSwatch
    {
      get
      {
        return _isShowGcpSwatch;
      }
      set
      {
        SetProperty(ref _isShowGcpSwatch, value);
      }
    }

    /// <summary>
    /// The point is stored before the path so that the path setter's notification of
    /// HasMultipleImageSwatches reflects the new point.
    /// </summary>
    internal void SetControlSwatch(GroundControlPoint controlPoint, string swatchPath)
    {
      _controlPoint = controlPoint;
      CurrentControlSwatch = swatchPath;
    }

    public string CurrentControlSwatch
    {
      get
      {
        return _currentControlSwatch;
      }
      // Private, so the path changes only through SetControlSwatch and the stepping commands.
      private set
      {
        SetProperty(ref _currentControlSwatch, value);

        try
        {
          // The flag follows whether the swatch file exists.
          IsShowGcpSwatch = File.Exists(value);
        }
        catch
        {
          // Any exception from the existence check hides the swatch rather than propagating from
          // the setter.
          IsShowGcpSwatch = false;
        }

        // Raised on every path change because SetControlSwatch may have swapped the point, which
        // changes the swatch count.
        NotifyPropertyChanged(nameof(HasMultipleImageSwatches));
      }
    }
  }
}
