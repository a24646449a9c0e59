using System.Windows.Controls;
using System.Windows;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// Interaction logic for ProjectSettingsView.xaml
  /// </summary>
  internal partial class ProjectSettingsView : UserControl
  {
    public ProjectSettingsView()
    {
      // Assigns gdbLabl, tblLabel and _addButton, which are null before this call.
      InitializeComponent();
    }
  }
}
