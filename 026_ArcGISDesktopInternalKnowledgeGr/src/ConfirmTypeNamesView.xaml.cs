using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for ConfirmTypeNamesView.xaml
  /// </summary>
  public partial class ConfirmTypeNamesView : MetroWindow
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConfirmTypeNamesView"/> class.
    /// </summary> 
    public ConfirmTypeNamesView()
    {
      // Loads the window layout defined in ConfirmTypeNamesView.xaml.
      InitializeComponent();
    }
  }
}
