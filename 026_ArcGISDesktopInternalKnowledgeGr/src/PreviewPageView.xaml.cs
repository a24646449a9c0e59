/*
 * Code-behind that only loads the view's XAML content when constructed.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class PreviewPageView : DetailsTabBaseUserControl
  {
    public PreviewPageView()
    {
      InitializeComponent();
    }
  }
}
