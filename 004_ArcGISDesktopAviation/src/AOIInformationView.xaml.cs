/*
 * Code-behind for a MetroWindow that does nothing beyond building its XAML-declared content when
 * constructed.
 */
using QuaneniaSoftware.Windows.Controls.DataGrid;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Aviation
{
  /// <summary>
  /// Interaction logic for AOIInformationView.xaml
  /// </summary>
  public partial class AOIInformationView : MetroWindow
  {
    public AOIInformationView()
    {
      // Loads the window's markup; controls declared in XAML are unavailable until this runs.
      InitializeComponent();
    }
  }
}
