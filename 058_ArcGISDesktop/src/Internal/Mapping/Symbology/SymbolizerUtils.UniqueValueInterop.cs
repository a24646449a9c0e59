using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>The field values of a unique value class as the engine gives them: one entry per value, its fields' strings.</summary>
    internal static ObservableCollection<FieldValues> GetUniqueValuesFromUniqueValueInterop(IUniqueValueInterop[] values) =>
      new ObservableCollection<FieldValues>((values ?? new IUniqueValueInterop[0])
        .Select(v => new FieldValues(new ObservableCollection<string>(v.GetValues() ?? new string[0]))));
  }
}
