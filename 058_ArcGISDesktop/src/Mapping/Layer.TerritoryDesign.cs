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
  }
}
