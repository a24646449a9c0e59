namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  public partial class DataModelDesignerViewModel
  {
    /// <summary>The designer's contents (its types tree), made with the designer.</summary>
    private DataModelTocViewModel _tocViewModel;

    internal DataModelTocViewModel TocContent => _tocViewModel;
  }
}
