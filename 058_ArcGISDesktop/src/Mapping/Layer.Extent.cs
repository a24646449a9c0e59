using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>
    /// The extent of the layer's data as the engine reports it (in the map's spatial reference); null when the engine
    /// gives none. Runs on the worker thread.
    /// </summary>
    public Envelope QueryExtent()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      string xml = MappingModule.Current.MapAuthoringService.QueryLayerExtent(ProjectID, -1, Map?.URI, new[] { URI }, false);
      return string.IsNullOrEmpty(xml) ? null : EnvelopeBuilder.FromXML(xml);
    }
  }
}
