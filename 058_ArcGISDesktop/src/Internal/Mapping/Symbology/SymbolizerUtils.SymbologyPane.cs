using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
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

    /// <summary>
    /// The scale symbols in real world units are sized at: the active map view's camera scale, 0 with
    /// no map view active.
    /// </summary>
    internal static double GetMapScaleForSymbol()
    {
      var mapView = MapView.Active?.MapViewInternal;
      return mapView == null ? 0.0 : mapView.Camera.Scale;
    }

    /// <summary>The size, in pixels, of the patch the symbol is drawn in (0, 0 when none is given). Runs on the MCT.</summary>
    internal static (int Width, int Height) QuerySymbolPatchSize(string symbolReferenceXML, bool useRealWorldSymbolSizes, PatchShape patchShape, CIMLegendPatch customLegendPatch)
    {
      var legendPatchPayload = customLegendPatch == null ? null : MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(customLegendPatch, CIMPayloadFormat.XML);
      var size = MappingModule.Current.MapAuthoringService.QuerySymbolPatchSize(Project.Current.GetID(), symbolReferenceXML, useRealWorldSymbolSizes, patchShape, legendPatchPayload);
      return size == null ? (0, 0) : (Convert.ToInt32(size.GetValue("Width")), Convert.ToInt32(size.GetValue("Height")));
    }
  }
}
