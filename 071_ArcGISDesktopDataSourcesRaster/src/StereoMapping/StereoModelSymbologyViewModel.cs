using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  /// <summary>
  /// The stereo model symbology pane's content model; the pane activates the one it shows and
  /// deactivates the one it drops.
  /// </summary>
  internal class StereoModelSymbologyViewModel : PropertyChangedBase
  {
    private bool _isActive;

    public bool IsActive
    {
      get => _isActive;
      private set => SetProperty(ref _isActive, value);
    }

    public void Activate()
    {
      IsActive = true;
    }

    public void Deactivate()
    {
      IsActive = false;
    }
  }
}
