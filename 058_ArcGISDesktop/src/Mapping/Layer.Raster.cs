using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>The layer's address across the engine boundary: its project, its map's URI and its own URI.</summary>
    internal LayerURI GetFullURI() => new LayerURI { ProjectID = ProjectID, MapURI = Map?.URI, URI = URI };
  }
}
