/*
 * Code-behind for a dialog window built on MetroWindow; its constructor just loads the
 * XAML-defined layout.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Export
{
  /// <summary>
  /// Interaction logic for SavePresetDialogView.xaml
  /// </summary>
  internal partial class SavePresetDialogView : MetroWindow
  {
    public SavePresetDialogView()
    {
      // Builds the XAML content; named elements are null until this call runs.
      InitializeComponent();
    }
  }
}
