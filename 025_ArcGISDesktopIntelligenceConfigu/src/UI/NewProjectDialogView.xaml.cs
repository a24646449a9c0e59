/*
 * Code-behind for a MetroWindow whose constructor only calls InitializeComponent to load its
 * XAML-defined layout.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
  /// <summary>
  /// Interaction logic for NewProjectDialogView.xaml
  /// </summary>
  internal partial class NewProjectDialogView : MetroWindow
  {
    public NewProjectDialogView()
    {
      this.InitializeComponent();
    }
  }
}
