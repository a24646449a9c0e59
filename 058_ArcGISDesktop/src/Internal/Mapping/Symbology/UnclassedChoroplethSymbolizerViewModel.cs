using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's unclassed colors page: features colored along a color ramp by a numeric field, without classes.
  /// </summary>
  internal class UnclassedChoroplethSymbolizerViewModel : SymbolizerViewModelBase
  {
    public UnclassedChoroplethSymbolizerViewModel(IInternalFeatureRendererInfo layer, RendererTarget rendererTarget)
      : base(layer as Layer, rendererTarget)
    {
    }

    /// <summary>The number format picked in the format labels page: the renderer's classes are labelled anew with it.</summary>
    internal System.Threading.Tasks.Task NumberFormatChanged(ArcGIS.Core.CIM.CIMNumberFormat updatedNumberFormat, string identifier = null) =>
      RelabelClassBreaksAsync(updatedNumberFormat, identifier);
  }
}
