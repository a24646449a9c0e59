/*
 * Holds a control point and a swatch path for a swatch window and hands them to a
 * ControlPointSwatchViewModel that is built lazily on the first read of ControlPointSwatchVm. Once
 * that child exists, setting SwatchPath or ControlPoint passes the new value on to it. Before then
 * the values are only stored, and the child picks them up when it is created. Closing is delegated
 * to CloseAction, which the owner assigns.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
  /// <summary>
  /// View model for ControlPointSwatchWindowView.xaml
  /// </summary>
  internal class ControlPointSwatchWindowViewModel : ViewModelBase
  {
    /// <summary>
    /// Expose this to close the window
    /// </summary>
    public Action CloseAction = null;

    /// <summary>
    /// The wired up ControlPointSwatch control's ViewModel
    /// </summary>
    public ControlPointSwatchViewModel ControlPointSwatchVm
    {
      get
      {
        if (_controlPointSwatchVm == null)
        {
          // Assigned through the setter so SetProperty raises a change notification for the newly
          // built child.
          ControlPointSwatchVm = new ControlPointSwatchViewModel(_controlPoint, _swatchPath);
        }
        return _controlPointSwatchVm;
      }
      set
      {
        SetProperty(ref _controlPointSwatchVm, value);
      }
    }
    private ControlPoint _controlPoint;
    private ControlPointSwatchViewModel _controlPointSwatchVm;
    private string _swatchPath;

    public string SwatchPath
    {
      get
      {
        return _swatchPath;
      }
      set
      {
        SetProperty(ref _swatchPath, value);
        if (_controlPointSwatchVm != null)
        {
          _controlPointSwatchVm.CurrentControlSwatch = _swatchPath;
        }
      }
    }

    public ControlPoint ControlPoint
    {
      get
      {
        return _controlPoint;
      }
      set
      {
        SetProperty(ref _controlPoint, value);
        if (_controlPointSwatchVm != null)
        {
          _controlPointSwatchVm.Gcp = value;
        }
      }
    }

    internal ControlPointSwatchWindowViewModel(ControlPoint cp, string swatchPath)
    {
      // Runs before the child exists, so neither setter passes anything on here.
      SwatchPath = swatchPath;
      ControlPoint = cp;
    }

    /// <summary>
    /// Close the window
    /// </summary>
    public void Close()
    {
      CloseAction?.Invoke();
    }
  }
}
