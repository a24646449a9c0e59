using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    private const string SymbologyDockPaneID = "esri_mapping_symbologyDockPane";

    /// <summary>The symbology dock pane, made on the first call; null when it is not configured.</summary>
    internal static SymbologyDockPaneContentProvider InstantiateSymbologyDockPane()
    {
      return FrameworkApplication.DockPaneManager.Find(SymbologyDockPaneID) as SymbologyDockPaneContentProvider;
    }

    /// <summary>The identifier the symbology pane keeps the layer's contents under.</summary>
    internal static LayerContentIdentifier CreateLayerContentIdentifier(Layer layer)
    {
      return new LayerContentIdentifier(layer);
    }

    /// <summary>
    /// The renderer the contents selection points at. The contents select whole layers (see
    /// <see cref="MapTOC"/>), and a layer selected as a whole shows its own renderer, the default target.
    /// </summary>
    internal static RendererTarget GetRendererTargetBasedOnTOCSelection()
    {
      return RendererTarget.Default;
    }
  }
}
