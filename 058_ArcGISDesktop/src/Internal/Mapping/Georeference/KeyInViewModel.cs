using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference
{
  /// <summary>
  /// The key-in dialog (KeyInView) of the move, scale and rotate tools: the values typed in go, on OK, to the
  /// current session's edit sketch as its move (X, Y shift), scale (X, Y factor) or rotation (X as the angle)
  /// properties, which the tool's sketch applies.
  /// </summary>
  internal sealed class KeyInViewModel : ViewModelBase
  {
    private double _x;
    private double _y;
    private bool? _dialogResult;

    public KeyInViewModel(GeorefPrepareToolType toolType)
    {
      ToolType = toolType;
      // A factor of 1 scales nothing; a shift or angle of 0 moves nothing.
      _x = _y = toolType == GeorefPrepareToolType.Scale ? 1.0 : 0.0;
      OkCommand = new RelayCommand(() =>
      {
        Apply();
        DialogResult = true;
      }, true);
      CancelCommand = new RelayCommand(() => DialogResult = false, true);
    }

    public GeorefPrepareToolType ToolType { get; }

    public double X { get => _x; set => SetProperty(ref _x, value, () => X); }

    public double Y { get => _y; set => SetProperty(ref _y, value, () => Y); }

    public ICommand OkCommand { get; }

    public ICommand CancelCommand { get; }

    public bool? DialogResult { get => _dialogResult; set => SetProperty(ref _dialogResult, value, () => DialogResult); }

    /// <summary>Hands the values to the current session's edit sketch; nothing happens without a session or its view.</summary>
    internal void Apply()
    {
      MapViewInternal view = SessionEditor.Instance.Current?.GetMapView();
      if (view == null)
        return;
      switch (ToolType)
      {
        case GeorefPrepareToolType.Move:
          Set(view, SketchProperty.esriSketchPropertyMoveX, X, false);
          Set(view, SketchProperty.esriSketchPropertyMoveY, Y, true);
          break;
        case GeorefPrepareToolType.Scale:
          Set(view, SketchProperty.esriSketchPropertyScaleX, X, false);
          Set(view, SketchProperty.esriSketchPropertyScaleY, Y, true);
          break;
        case GeorefPrepareToolType.Rotate:
          Set(view, SketchProperty.esriSketchPropertyRotationZ, X, true);
          break;
      }
    }

    private static void Set(MapViewInternal view, SketchProperty property, double value, bool final)
    {
      view.BeginEditSketchProperty(property);
      view.SetEditSketchProperty(property, value, final);
    }
  }
}
