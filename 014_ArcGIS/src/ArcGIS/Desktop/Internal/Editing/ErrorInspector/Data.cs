using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  /// <summary>
  /// A row of an error's details view: a field and its value, under the row that holds it (whose
  /// rows are its siblings).
  /// </summary>
  internal class Data
  {
    internal Data Parent { get; set; }
    internal List<Data> DataRows { get; set; }
    internal string Field { get; set; }
    internal object Value { get; set; }
  }
}
