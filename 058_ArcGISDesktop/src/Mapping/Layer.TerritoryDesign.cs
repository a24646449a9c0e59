using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>
    /// The extent of the layer's data as the engine reports it, grown by the symbols drawn at its edges when
    /// expandForSymbols is true (as a zoom to the layer wants it); null when the engine gives none. Runs on the worker thread.
    /// </summary>
    public Envelope QueryExtent(bool expandForSymbols)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      string xml = MappingModule.Current.MapAuthoringService.QueryLayerExtent(ProjectID, -1, Map?.URI, new[] { URI }, false, expandForSymbols);
      return string.IsNullOrEmpty(xml) ? null : EnvelopeBuilder.FromXML(xml);
    }

    /// <summary>
    /// Points the layer at the data connection: the engine repairs the layer with it, updating the layer's definition when
    /// updateDefinitions is true (a layer whose table's columns changed reads its schema again). Runs on the worker thread.
    /// </summary>
    public void SetDataConnection(CIMDataConnection dataConnection, bool updateDefinitions)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.RepairMap(ProjectID, Map?.URI, URI, dataConnection.ToXml(), updateDefinitions, null);
      DataConnection = dataConnection;
    }
  }
}
