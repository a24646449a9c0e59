using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  /// <summary>What the editing module hands on of an open error inspector: the data of its active row.</summary>
  internal interface IErrorInspector
  {
    /// <summary>The data of the active row (for a topology error, a TopoInspectorRowData); null without one.</summary>
    object ActiveRowData { get; }
  }

  /// <summary>The data of a topology error's row in the error inspector.</summary>
  internal class TopoInspectorRowData
  {
    /// <summary>The geometry type of the error.</summary>
    public mitaDorType geometryType;
  }
}
