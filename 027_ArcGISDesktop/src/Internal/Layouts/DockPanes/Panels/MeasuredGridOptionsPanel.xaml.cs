/*
 * WPF UserControl code-behind whose only logic is loading the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Interaction logic for MeasuredGridOptionsPanel.xaml
  /// </summary>
  internal partial class MeasuredGridOptionsPanel : UserControl
  {
    public MeasuredGridOptionsPanel()
    {
      // Builds the XAML content; named elements stay null until this runs.
      InitializeComponent();
    }
  }
}
