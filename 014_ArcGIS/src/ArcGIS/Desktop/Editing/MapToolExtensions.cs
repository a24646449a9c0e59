using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>How a tool overrides an editing option for its own sketch.</summary>
  public enum EditingOptionOverride
  {
    /// <summary>The tool takes the option as set.</summary>
    None,
    Disable,
    /// <summary>The tool sets the option for itself, apart from the option as set.</summary>
    SetIndependent,
  }

  /// <summary>The editing options a map tool overrides for its sketch.</summary>
  public static class MapToolExtensions
  {
    private static readonly ConditionalWeakTable<MapTool, StrongBox<EditingOptionOverride>> VertexEditingOverrides = new ConditionalWeakTable<MapTool, StrongBox<EditingOptionOverride>>();

    /// <summary>Overrides the "vertex editing while sketching" option for the tool's sketch.</summary>
    public static void SetVertexEditingWhileSketchingOverride(this MapTool tool, EditingOptionOverride value) =>
      VertexEditingOverrides.AddOrUpdate(tool, new StrongBox<EditingOptionOverride>(value));
  }
}
