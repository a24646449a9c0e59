using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Interface representing an <see cref="ArcGIS.Desktop.Mapping.StandaloneTable"/> that is not present in a
  /// map, but is the source for an <see cref="ArcGIS.Desktop.Mapping.ITable"/>. 
  /// Defines the CanSetSymbology property associated with save/export tasks.
  /// </summary>
  public interface IInternalStandaloneTable
  {
    /// <summary>
    /// Returns whether this type supports Undo Redo.
    /// If it is a GDB table then it returns false
    /// If it is based on non-edit able layer(wms) then it returns null
    /// If it is edit able then it returns true
    /// </summary>
    bool? SupportsUndoRedo();

    /// <summary>
    /// Does the type support BrowseView
    /// Some tables like nitf will throw exceptions when the AttributeTable window is opened.
    /// </summary>
    bool SupportsAttributeTable();
  }


}
