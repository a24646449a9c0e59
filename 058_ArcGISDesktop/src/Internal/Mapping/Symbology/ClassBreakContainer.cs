using System.Windows.Media;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A row of the class breaks grid: a break (its upper bound), the excluded values row or the default
  /// (out of range) row, with its fill color, feature count and whether its patch shape can change.
  /// </summary>
  public class ClassBreakContainer : UVCBContainerBase
  {
    private double _upperBound;
    private CIMColor _fillColor;
    private int? _featureCount;

    public ClassBreakContainer(string label, double upperBound, ImageSource symbolImage, bool criticalBreak, CIMColor fillColor,
      PatchShapeViewModel patchShape, bool canChangePatchShape, string description, bool isExcluded, bool isDefaultBreak,
      SymbolizerViewModelBase parent, int? featureCount = null)
      : base(label, description, symbolImage, patchShape, parent)
    {
      _upperBound = upperBound;
      _fillColor = fillColor;
      _featureCount = featureCount;
      IsCriticalBreak = criticalBreak;
      ContainerCanChangePatchShape = canChangePatchShape;
      IsExcluded = isExcluded;
      IsDefaultBreak = isDefaultBreak;
    }

    public double UpperBound
    {
      get => _upperBound;
      set => SetProperty(ref _upperBound, value);
    }

    /// <summary>The color of the row's symbol (its fill, or its outline for the polygon outline target).</summary>
    public CIMColor FillColor
    {
      get => _fillColor;
      set => SetProperty(ref _fillColor, value);
    }

    /// <summary>The features the row draws; null when unknown.</summary>
    public int? FeatureCount
    {
      get => _featureCount;
      set => SetProperty(ref _featureCount, value);
    }

    public bool IsCriticalBreak { get; }

    public bool ContainerCanChangePatchShape { get; }

    /// <summary>The excluded values row.</summary>
    public bool IsExcluded { get; }

    /// <summary>The default (out of range) row.</summary>
    public bool IsDefaultBreak { get; }

    /// <summary>A row for another scale range of this one's symbol (see UVCBContainerBase.AddStop).</summary>
    public ClassBreakContainer Copy()
    {
      return new ClassBreakContainer(Label, UpperBound, SymbolImage, IsCriticalBreak, FillColor, SelectedPatchShape, ContainerCanChangePatchShape,
        Description, IsExcluded, IsDefaultBreak, ParentViewModel, FeatureCount)
      {
        SymbolReferenceXML = SymbolReferenceXML,
        SymbolReference = SymbolReference
      };
    }
  }
}
