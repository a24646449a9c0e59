using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The gallery of the system styles' color ramps that the color ramp editor picks a ramp from (<see cref="ColorRamp"/>),
  /// each under its style item's name. A gallery that is not shown lists nothing.
  /// </summary>
  public class ColorRampGalleryVM : PropertyChangedBase
  {
    private readonly bool _show;
    private ColorRampVM _colorRamp;

    public ColorRampGalleryVM(bool show) => _show = show;

    public ObservableCollection<ColorRampVM> ColorRamps { get; } = new ObservableCollection<ColorRampVM>();

    /// <summary>The picked ramp.</summary>
    public ColorRampVM ColorRamp
    {
      get => _colorRamp;
      set => SetProperty(ref _colorRamp, value);
    }

    /// <summary>Lists the styles' ramps whose names match the search text (all for none).</summary>
    public async Task InitializeAsync(string searchString)
    {
      ColorRamps.Clear();
      if (!_show)
        return;
      var items = await QueuedTask.Run(() => StyleHelper.SearchItems(null, StyleItemType.ColorRamp, searchString ?? "", null));
      foreach (var item in items)
      {
        var ramp = ColorRampVM.BuildRampVM(item.GetObject() as CIMColorRamp, null, null, item.Name);
        if (ramp == null)
          continue;
        ramp.DisplayName = item.Name;
        ColorRamps.Add(ramp);
      }
    }
  }
}
