using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>The layer's id in its map, as the engine's services name the layer.</summary>
    public int OIDValue => ((IInternalMapMember)this).ID;
  }
}
