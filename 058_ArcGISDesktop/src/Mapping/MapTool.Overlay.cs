using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapTool
  {
    /// <summary>The embeddable control made for OverlayControlID while the tool is active (null otherwise).</summary>
    protected EmbeddableControl OverlayEmbeddableControl => _overlayEmbeddableControl;
  }
}
