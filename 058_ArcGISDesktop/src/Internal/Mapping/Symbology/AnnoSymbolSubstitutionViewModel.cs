using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's page of an annotation layer: the symbols its annotation classes draw with.
  /// </summary>
  internal class AnnoSymbolSubstitutionViewModel : SymbolizerViewModelBase
  {
    public AnnoSymbolSubstitutionViewModel(AnnotationLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }
  }
}
