using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class UniqueValueContainer
  {
    /// <summary>A visible row of a legend class (the surface contour symbolizer's form): its field values and the group's heading as display value.</summary>
    public UniqueValueContainer(string label, string description, ObservableCollection<FieldValues> fieldValues, string displayValue, long count,
      ImageSource symbolImage, PatchShapeViewModel patchShape, bool isDefault)
      : this(label, description, fieldValues, displayValue, count, symbolImage, patchShape, isDefault, true)
    {
    }

    /// <summary>The values of the row's fields, under the name the surface symbolizers read.</summary>
    public ObservableCollection<FieldValues> Value => Values;
  }
}
