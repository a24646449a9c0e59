using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The page owning dot density or chart rows (DotDensityChartItemContainer): told when a row's pie
  /// aggregation threshold or the exclusion row's patch shape changes, when an empty row gets a field
  /// (FieldAdded) or a row's field or expression changes, and asked for a custom patch shape and the
  /// renderer target whose fields the rows pick.
  /// </summary>
  internal interface IDotDensityChartItemContainerCallback
  {
    RendererTarget SelectedRendererTarget { get; }

    Task FieldAdded(DotDensityChartItemContainer container);

    Task SelectedFieldUpdated(DotDensityChartItemContainer container);

    Task PieAggregateThresholdUpdated(DotDensityChartItemContainer container);

    Task ExclusionPatchShapeChanged(DotDensityChartItemContainer container, PatchShapeViewModel oldPatchShapeVM, PatchShapeViewModel updatedPatchShapeVM);

    Task<PatchShapeViewModel> GetExclusionCustomPatchShapeViewModelFromPicker();
  }
}
