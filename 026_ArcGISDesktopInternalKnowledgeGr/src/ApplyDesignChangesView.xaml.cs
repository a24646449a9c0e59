/*
 * Code-behind for a Metro-styled window. Its constructor only builds the layout declared in the
 * paired XAML through InitializeComponent and adds no logic of its own.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for ApplyDesignChangesView.xaml
  /// </summary>
  internal partial class ApplyDesignChangesView : MetroWindow
  {
    public ApplyDesignChangesView()
    {
      InitializeComponent();

    }
  }
}
