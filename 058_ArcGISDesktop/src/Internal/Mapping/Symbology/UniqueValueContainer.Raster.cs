using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class UniqueValueContainer
  {
    /// <summary>A row of the raster unique value colorizer's grid, whose colors are drawn without a patch shape.</summary>
    public UniqueValueContainer(string label, string description, ObservableCollection<FieldValues> values, string heading, long count,
      ImageSource symbolImage, bool Default, bool visible)
      : this(label, description, values, heading, count, symbolImage, null, Default, visible)
    {
    }
  }
}
