/*
 * Code-behind of the documents tab; it only loads its XAML.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class DocumentsPageView : DetailsTabBaseUserControl
  {
    public DocumentsPageView()
    {
      InitializeComponent();
    }
  }
}
