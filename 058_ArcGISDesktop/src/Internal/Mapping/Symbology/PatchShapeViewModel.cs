using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A legend patch shape that a renderer page offers for a class's symbol.
  /// </summary>
  public class PatchShapeViewModel
  {
    public PatchShapeViewModel(PatchShape patchShape)
    {
      CIMPatchShape = patchShape;
    }

    /// <summary>A custom patch shape: the legend patch chosen for it.</summary>
    public PatchShapeViewModel(CIMLegendPatch customPatch) : this(PatchShape.Custom)
    {
      CustomPatch = customPatch;
    }

    public CIMLegendPatch CustomPatch { get; }

    /// <summary>
    /// The patch shape the renderer stores for the class.
    /// </summary>
    public PatchShape CIMPatchShape { get; }
  }
}
