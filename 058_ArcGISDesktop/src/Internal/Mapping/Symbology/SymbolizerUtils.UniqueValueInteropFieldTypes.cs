using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>
    /// The field values of a unique value class as the engine gives them, for value fields of the given types (null when
    /// they are not known): the engine gives each value as its text, whatever its field's type.
    /// </summary>
    internal static ObservableCollection<FieldValues> GetUniqueValuesFromUniqueValueInterop(IUniqueValueInterop[] values, IReadOnlyList<esriFieldType> fieldTypes) =>
      GetUniqueValuesFromUniqueValueInterop(values);
  }
}
