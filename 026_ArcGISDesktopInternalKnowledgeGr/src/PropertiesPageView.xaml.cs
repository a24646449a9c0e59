/*
 * Builds the tab's XAML-declared content; the class adds nothing more.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class PropertiesPageView : DetailsTabBaseUserControl
  {
    public PropertiesPageView()
    {
      InitializeComponent();
    }
  }
}
