using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The editing module's view of its tools: the active sketch tool, the tools that register themselves for their
  /// view models, and the construction tools of annotation and dimension layers (declared in their configuration categories).
  /// </summary>
  internal sealed partial class ToolManager
  {
    internal const string AnnotationToolsCategory = "esri_editing_construction_annotation";
    internal const string DimensionToolsCategory = "esri_editing_construction_dimension";

    /// <summary>The active tool where it is an editing sketch tool.</summary>
    internal SketchTool CurrentTool => FrameworkApplication.ActiveTool as SketchTool;

    internal IEnumerable<ComponentElement> FindAnnoToolInfo() => Tools(AnnotationToolsCategory);

    internal IEnumerable<ComponentElement> FindDimensionToolInfo() => Tools(DimensionToolsCategory);

    private static IEnumerable<ComponentElement> Tools(string category) =>
      Categories.GetComponentElements(category) ?? (IEnumerable<ComponentElement>)new ComponentElement[0];
  }
}
