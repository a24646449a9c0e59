using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
  /// <summary>A row of the restriction status renderer's grid: a restriction status with its label and symbol patch.</summary>
  internal sealed class RestrictionStatusSymbologyContainer : UVCBContainerBase
  {
    public RestrictionStatusSymbologyContainer(int status, string label, ImageSource symbolImage, PatchShapeViewModel patchShape)
      : base(label, string.Empty, symbolImage, patchShape)
    {
      Status = (RestrictionStatus)status;
    }

    /// <summary>The restriction status the row draws (the grid's value column).</summary>
    public RestrictionStatus Status { get; }
  }

  /// <summary>The restriction status renderer's adorner for traversable directions (the one-way arrow) with its label and symbol patch.</summary>
  internal sealed class TraversableDirectionsAdornerPointSymbologyContainer : UVCBContainerBase
  {
    public TraversableDirectionsAdornerPointSymbologyContainer(TraversableDirections traversableDirections, string label, ImageSource symbolImage, PatchShapeViewModel patchShape)
      : base(label, string.Empty, symbolImage, patchShape)
    {
      TraversableDirections = traversableDirections;
    }

    public TraversableDirections TraversableDirections { get; }
  }
}
