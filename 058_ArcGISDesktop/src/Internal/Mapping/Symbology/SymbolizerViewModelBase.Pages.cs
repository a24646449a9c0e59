using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// What the feature renderer pages share beside the renderer they edit: the legend patch shapes
  /// their classes' symbols can be drawn in (chosen from the shapes of the layer's geometry type), the
  /// patch a symbol preview is drawn in, and the steps a page may take again on its layer's renderer.
  /// </summary>
  public abstract partial class SymbolizerViewModelBase
  {
    private static readonly PatchShape[] PointPatchShapes = { PatchShape.Point };
    private static readonly PatchShape[] LinePatchShapes =
    {
      PatchShape.LineHorizontal, PatchShape.LineZigZag, PatchShape.LineAngles, PatchShape.LineArc,
      PatchShape.LineCurve, PatchShape.LineTrail, PatchShape.LineHydro
    };
    private static readonly PatchShape[] AreaPatchShapes =
    {
      PatchShape.AreaRectangle, PatchShape.AreaRoundedRectangle, PatchShape.AreaPolygon, PatchShape.AreaCircle,
      PatchShape.AreaEllipse, PatchShape.AreaFootprint, PatchShape.AreaBoundary, PatchShape.AreaHydroPoly,
      PatchShape.AreaNaturalPoly, PatchShape.AreaSquare, PatchShape.AreaHexagonFlat, PatchShape.AreaHexagonPointy,
      PatchShape.AreaTrapezium
    };

    private bool _canChangePatchShape;
    private bool _isUpdating;
    private string _dockPaneErrorHelpContextID;

    /// <summary>The page works on its renderer; its controls wait.</summary>
    public bool IsUpdating
    {
      get => _isUpdating;
      set => SetProperty(ref _isUpdating, value);
    }

    /// <summary>The help topic of the error the page shows (null when it has none).</summary>
    public string DockPaneErrorHelpContextID
    {
      get => _dockPaneErrorHelpContextID;
      set => SetProperty(ref _dockPaneErrorHelpContextID, value);
    }

    /// <summary>The patch shapes the page's classes can be drawn in.</summary>
    public ObservableCollection<PatchShapeViewModel> PatchShapes { get; } = new ObservableCollection<PatchShapeViewModel>();

    /// <summary>The layer's geometry offers more than one patch shape, so a class's one can be changed.</summary>
    public bool CanChangePatchShape
    {
      get => _canChangePatchShape;
      protected set => SetProperty(ref _canChangePatchShape, value);
    }

    /// <summary>Changes the patch shape of the selected cells; given by the pages that show cells.</summary>
    public virtual ICommand EditCellSymbolPatchCmd => null;

    /// <summary>Changes the patch shape of the selected cells to one from the picker; given by the pages that show cells.</summary>
    public virtual ICommand EditCellSymbolPatchWithCustomPatchShapeCmd => null;

    /// <summary>
    /// Fills <see cref="PatchShapes"/> with the shapes of the geometry type the renderer draws, led by
    /// the default shape when addDefault.
    /// </summary>
    protected async Task InitPatchShapeCollection(IInternalFeatureRendererInfo featureRendererInfo, bool addDefault = true)
    {
      var shapeType = await QueuedTask.Run(() => featureRendererInfo.GetShapeType(CurrentRendererTarget));
      var shapes = shapeType switch
      {
        mitaDorType.mitaDorPoint or mitaDorType.mitaDorMultipoint => PointPatchShapes,
        mitaDorType.mitaDorPolyline => LinePatchShapes,
        mitaDorType.mitaDorPolygon or mitaDorType.mitaDorMultiPatch => AreaPatchShapes,
        _ => new PatchShape[0]
      };
      PatchShapes.Clear();
      if (addDefault)
        PatchShapes.Add(new PatchShapeViewModel(PatchShape.Default));
      foreach (var shape in shapes)
        PatchShapes.Add(new PatchShapeViewModel(shape));
      CanChangePatchShape = shapes.Length > 1;
    }

    /// <summary>The entry of <see cref="PatchShapes"/> for the patch shape, a new one when the list has none.</summary>
    protected PatchShapeViewModel GetPatchShapeViewModel(IInternalFeatureRendererInfo featureRendererInfo, PatchShape patchShape)
    {
      return PatchShapes.FirstOrDefault(p => p.CIMPatchShape == patchShape) ?? new PatchShapeViewModel(patchShape);
    }

    /// <summary>
    /// The patch of the given size a symbol preview is drawn in; a custom patch shape without its
    /// legend patch is drawn in the default one.
    /// </summary>
    internal PatchShapeArgs CreatePatchShapeArgs(IInternalFeatureRendererInfo featureRendererInfo, PatchShape patchShape, CIMLegendPatch customPatch, int width, int height)
    {
      PatchType patchType = patchShape switch
      {
        PatchShape.Default => PatchType.eDefault,
        PatchShape.Custom => customPatch != null ? PatchType.eCustom : PatchType.eDefault,
        _ => (PatchType)((int)patchShape - 1)
      };
      return new PatchShapeArgs { patchType = patchType, patchWidth = width, patchHeight = height };
    }
  }
}
