using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>The value of a latitude or longitude edit, in decimal degrees whatever format it shows.</summary>
  public class LatLongEditControlViewModel : PropertyChangedBase
  {
    private double _ddValue;

    public double DDValue
    {
      get => _ddValue;
      set => SetProperty(ref _ddValue, value, () => DDValue);
    }
  }
}
