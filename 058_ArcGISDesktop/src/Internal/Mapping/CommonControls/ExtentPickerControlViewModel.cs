using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>The extent an extent picker holds (null until one is picked).</summary>
  public class ExtentPickerControlViewModel : PropertyChangedBase
  {
    private Envelope _extent;

    public Envelope Extent
    {
      get => _extent;
      set => SetProperty(ref _extent, value, () => Extent);
    }
  }

  /// <summary>The control that shows an extent picker's view model (its data context).</summary>
  public class ExtentPickerControl : UserControl
  {
  }
}
