using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>True when the layer's data is joined to other tables: its data connection is a relationship query table.</summary>
    public bool HasJoins => GetDataConnection() is CIMRelQueryTableDataConnection;
  }
}
