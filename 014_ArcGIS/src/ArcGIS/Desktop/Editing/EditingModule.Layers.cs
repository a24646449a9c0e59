using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>What the editing code asks the module about a layer: whether it shows, whether it may be edited, and the templates.</summary>
  internal sealed partial class EditingModule
  {
    /// <summary>The mapping module's internal face (the active contents and their selection).</summary>
    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    /// <summary>The editing templates of the map members (the internal module's manager).</summary>
    internal static TemplateManager TemplateManager => EditingModuleInternal.TemplateManager;

    /// <summary>
    /// Whether the layer shows: in the active view (it and every group layer above it switched on there) when asked,
    /// else whether the layer itself is switched on.
    /// </summary>
    internal static bool IsLayerVisible(Layer layer, bool inActiveView) =>
      layer != null && (inActiveView ? layer.IsVisibleInView(MapView.Active) : layer.IsVisible);

    /// <summary>Whether the map member's table is marked editable (a layer or standalone table with a table).</summary>
    internal static bool IsEditable(MapMember mapMember) => mapMember is IDisplayTable table && table.IsEditable;
  }
}
