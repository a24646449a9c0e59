using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map
{
  /// <summary>
  /// The map's table of transformation paths: the paths of one target map, whether they may be edited,
  /// and the event a path raises before it takes new endpoints (a handler refuses them by throwing
  /// DuplicateTransformPathException).
  /// </summary>
  public class TransformTableViewModel : PropertyChangedBase
  {
    private readonly ObservableCollection<TransformPath> _paths = new ObservableCollection<TransformPath>();
    private bool _isEditable;

    public TransformTableViewModel(string targetMapPath, bool isEditable)
    {
      TargetMapPath = targetMapPath;
      _isEditable = isEditable;
    }

    internal event EventHandler<CoordinateSystemsChangingEventArgs> CoordinateSystemsChanging;

    public string TargetMapPath { get; }

    public ObservableCollection<TransformPath> Paths => _paths;

    public bool IsEditable
    {
      get => _isEditable;
      set => SetProperty(ref _isEditable, value, () => IsEditable);
    }

    public void RemovePath(TransformPath transformPath) => _paths.Remove(transformPath);

    public void RaiseCoordinateSystemsChanging(TransformPath newTransformPath) =>
      CoordinateSystemsChanging?.Invoke(this, new CoordinateSystemsChangingEventArgs(newTransformPath));
  }
}
