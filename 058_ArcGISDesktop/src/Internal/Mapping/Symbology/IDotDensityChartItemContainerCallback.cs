using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The page owning dot density or chart rows (DotDensityChartItemContainer): told when a row's pie
  /// aggregation threshold or the exclusion row's patch shape changes, and asked for a custom patch shape.
  /// </summary>
  internal interface IDotDensityChartItemContainerCallback
  {
    Task PieAggregateThresholdUpdated(DotDensityChartItemContainer container);

    Task ExclusionPatchShapeChanged(DotDensityChartItemContainer container, PatchShapeViewModel oldPatchShapeVM, PatchShapeViewModel updatedPatchShapeVM);

    Task<PatchShapeViewModel> GetExclusionCustomPatchShapeViewModelFromPicker();
  }
}
