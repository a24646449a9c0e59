/*
 * View for the pyramid levels page: after InitializeComponent, it writes its type name to the
 * trace log on each Loaded event.
 */
using System.Diagnostics;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  /// <summary>
  /// Interaction logic for Page4PyramidLevelsView.xaml
  /// </summary>
  public partial class Page4PyramidLevelsView : UserControl
  {
    public Page4PyramidLevelsView()
    {
      InitializeComponent();

      Loaded += (_, _) =>
      {
        Trace.WriteLine(string.Format("{0} Loaded.", this.GetType().Name));
      };
    }
  }
}
