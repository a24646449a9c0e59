/*
 * View for the pyramid properties page: after building its XAML content, it writes its runtime
 * type name to the trace log whenever it raises Loaded.
 */
using ArcGIS.Desktop.Internal.Analyst3D.Utils;
using System.Diagnostics;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  /// <summary>
  /// Interaction logic for Page3PyramidPropertiesView.xaml
  /// </summary>
  public partial class Page3PyramidPropertiesView : UserControl
  {
    public Page3PyramidPropertiesView()
    {
      InitializeComponent();

      Loaded += (_, _) =>
      {
        Trace.WriteLine(string.Format("{0} Loaded.", this.GetType().Name));
      };
    }
  }
}
