using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Interaction logic for FindReplaceView.xaml
  /// </summary>
  public partial class FindReplaceView : UserControl
  {
    public FindReplaceView()
    {
      // Builds the named buttons and text boxes declared in the XAML.
      InitializeComponent();
    }
  }
}
