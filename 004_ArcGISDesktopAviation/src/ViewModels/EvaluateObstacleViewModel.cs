using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Aviation.Utilities.Enums;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  /// <summary>
  /// The obstacle evaluation: the obstacle being evaluated (its units, height and points), the
  /// OIS layer and elevation source the obstacle tool evaluates against, the coordinate format,
  /// the lines of the obstacles' labels and the coordinate under the mouse. The module hands it
  /// out as EvaluateObstacleVM.
  /// </summary>
  internal class EvaluateObstacleViewModel : DockPane
  {
    private CoordinateTypes _selectedCoordinateType = CoordinateTypes.DD;
    private string _selectedObserverLyrName = string.Empty;
    private MapPoint _point1;
    private string _mouseLocation = string.Empty;
    private ICommand _mouseMovePoint;

    internal const string DockPaneId = "esri_aviation_evaluateObstaclePane";

    public EvaluateObstacleViewModel()
    {
      CurrentEvaluateObstacle = new EvaluatedObstacle(string.Empty, null, string.Empty);
      // The label lines in the order GraphicUtils writes them.
      foreach (var property in new[] { "ObstacleCoordinate", "ObstacleElevation", "GroundElevation", "IntersectedSurfaces", "InersectedElevation", "DeltaHeight" })
        TextSymbolPropertiesCollection.Add(new TextSymbolProperty(property));
    }

    public EvaluatedObstacle CurrentEvaluateObstacle { get; }

    public ObservableCollection<TextSymbolProperty> TextSymbolPropertiesCollection { get; } = new ObservableCollection<TextSymbolProperty>();

    /// <summary>The format coordinates are shown and read in.</summary>
    public CoordinateTypes SelectedCoordinateType
    {
      get => _selectedCoordinateType;
      set => SetProperty(ref _selectedCoordinateType, value, () => SelectedCoordinateType);
    }

    /// <summary>The name of the obstacle identification surface layer that obstacles are evaluated against.</summary>
    public string SelectedObserverLyrName
    {
      get => _selectedObserverLyrName;
      set => SetProperty(ref _selectedObserverLyrName, value, () => SelectedObserverLyrName);
    }

    /// <summary>The current obstacle's elevation source.</summary>
    public IAviationElevationSource SelectedElevationSource
    {
      get => CurrentEvaluateObstacle.SelectedElevationSource;
      set => CurrentEvaluateObstacle.UpdateSelectedElevationSource(value);
    }

    /// <summary>The point of the coordinate point last selected in the current obstacle.</summary>
    public MapPoint Point1
    {
      get => _point1;
      set => SetProperty(ref _point1, value, () => Point1);
    }

    /// <summary>The coordinate under the mouse, in the selected format.</summary>
    public string MouseLocation
    {
      get => _mouseLocation;
      set => SetProperty(ref _mouseLocation, value, () => MouseLocation);
    }

    /// <summary>Takes the map point under the mouse (the obstacle tool sends it) into MouseLocation.</summary>
    public ICommand MouseMovePoint => _mouseMovePoint ??= new RelayCommand(point => MouseLocation = ConversionUtils.GetCoordinateString(point as MapPoint));

    /// <summary>Adds an evaluated point to the current obstacle and selects it.</summary>
    public void AddCoordinatePoint(CoordinatePoint point)
    {
      CurrentEvaluateObstacle.CoordinatePoints.Add(point);
      CurrentEvaluateObstacle.SelectedCoordinatePoint = point;
    }
  }
}
