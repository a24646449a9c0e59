/*
 * View for the participants page: after InitializeComponent builds its XAML content, it writes its
 * type name to the trace log each time it raises Loaded.
 */
using System.Diagnostics;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  /// <summary>
  /// Interaction logic for Page2DefineParticipantsView.xaml
  /// </summary>
  public partial class Page2DefineParticipantsView : UserControl
  {
    public Page2DefineParticipantsView()
    {
      InitializeComponent();

      Loaded += (_, _) =>
      {
        Trace.WriteLine(string.Format("{0} Loaded.", this.GetType().Name));
      };
    }
  }
}
