using ArcGIS.Desktop.Internal.Core;
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Custom object type used for InternalDragDrop. 
  /// </summary>
  public class DEFieldDragSource
  {
    /// <summary>
    /// Create a new DEFieldDragSource for Drag/Drop using domains.
    /// </summary>
    /// <param name="listFields"></param>
    public DEFieldDragSource(List<IDEFieldName> listFields)
    {
      // The list is stored as given, so later changes by the caller show through.
      ListFieldsNames = listFields;
    }
    /// <summary>
    /// The list of field names being dragged.
    /// </summary>
    public List<IDEFieldName> ListFieldsNames { get; }
  }
}
